/*
 * Decides whether entering the build state must reload its scene, by keeping a deep copy of the
 * last selected target and comparing each new selection against it.
 */
using System.Linq;
using CommonData.EntityCommons;
using CommonData.TypeEnums;
using LpClient.GalaxyMap.Objects.GalaxyObject;
using LpClient.GameEvents;

namespace LpClient.GameState.BuildState
{
    public class BuildStatePersistentLogic : IGameStatePersistentLogic
    {
        NewGalaxyObjectCommon _previousSelectedNewGalaxyObjectCommon = null;

        readonly GalaxyObjectType[] _typesThatNeedReload = new GalaxyObjectType[]{GalaxyObjectType.Constructor, GalaxyObjectType.Industry, GalaxyObjectType.ScienceLab, GalaxyObjectType.Mouth};
        bool _isFirstLoad = false;


        public bool NeedReload()
        {						
	        // Until a player exists, every call reloads. The first call after the player is
	        // created sets the flag, so later comparisons start from the copy taken here.
	        if(!_isFirstLoad)
	        {
	        	if(ClientCache.IsPlayerCreated)
	        	{
	        		_isFirstLoad =true;
	        	}
	        	
		        _previousSelectedNewGalaxyObjectCommon = ClientCache.CurrentSelectedNewGalaxyObjectCommon.MakeDeepCopy();
		        return true;
	        }


	        var currentSelectedTargetType = (GalaxyObjectType)ClientCache.CurrentSelectedNewGalaxyObjectCommon.Type;
	        // Constructor, Industry, ScienceLab and Mouth targets reload every time. Any other
	        // type reloads only when it is not the same target as the stored copy.
	        if(_typesThatNeedReload.Contains(currentSelectedTargetType) || !_previousSelectedNewGalaxyObjectCommon.IsSameTarget(ClientCache.CurrentSelectedNewGalaxyObjectCommon))
	        {
		        _previousSelectedNewGalaxyObjectCommon = ClientCache.CurrentSelectedNewGalaxyObjectCommon.MakeDeepCopy();
		        return true;
	        }

	        return false;
        }
    }
}
