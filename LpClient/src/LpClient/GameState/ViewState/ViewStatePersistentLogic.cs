using System.Linq;
using CommonData;
using CommonData.EntityCommons;
using CommonData.TypeEnums;
using LpClient.GalaxyMap.Objects.GalaxyObject;
using LpClient.GameEvents;

namespace LpClient.GameState.ViewState
{
    /// <summary>
    /// Like the build logic, but a coordinate change also forces reload.
    /// </summary>
    public class ViewStatePersistentLogic : IGameStatePersistentLogic
    {
        /// <summary>
        /// These start null and the change checks call methods on them, so the first call depends
        /// on IsSameTarget and IsSameCoordinate handling a null receiver.
        /// </summary>
        NewGalaxyObjectCommon _previousSelectedNewGalaxyObjectCommon = null;
        GalaxyPositionData _previousSelectedGalaxyObjectCoordinate = null;

        readonly GalaxyObjectType[] _typesThatNeedReload = new GalaxyObjectType[] { GalaxyObjectType.Constructor, GalaxyObjectType.Industry, GalaxyObjectType.ScienceLab, GalaxyObjectType.Mouth };

        public ViewStatePersistentLogic()
        {
            // A state other than the map loads over what the view showed (the station sets the
            // selected player to the own one, an attack wrecks the target's buildings), so the
            // next view loads again, the same target too.
            Events.AddListener<GameEvents.InheritedGameEvents.GameStatePostSwitchEvent>(e =>
            {
                if (e.ToState != GameState.View && e.ToState != GameState.GalaxyMap)
                {
                    _previousSelectedNewGalaxyObjectCommon = null;
                }
            });
        }

        public bool NeedReload()
        {
            var currentSelectedTargetType = (GalaxyObjectType)ClientCache.CurrentSelectedNewGalaxyObjectCommon.Type;
            if (_typesThatNeedReload.Contains(currentSelectedTargetType) || !_previousSelectedNewGalaxyObjectCommon.IsSameTarget(ClientCache.CurrentSelectedNewGalaxyObjectCommon)
                || !_previousSelectedGalaxyObjectCoordinate.IsSameCoordinate(ClientCache.CurrentSelectedGalaxyObjectCoordinate))
            {
                // Both snapshots are refreshed together so the next comparison uses a matching
                // pair.
                _previousSelectedNewGalaxyObjectCommon = ClientCache.CurrentSelectedNewGalaxyObjectCommon.MakeDeepCopy();
                _previousSelectedGalaxyObjectCoordinate = ClientCache.CurrentSelectedGalaxyObjectCoordinate.MakeDeepCopy();
                return true;
            }
            return false;
        }
    }
}
