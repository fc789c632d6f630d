/*
 * Galaxy-object viewing step whose target is slot 253 in the own player's current cluster and
 * area, built fresh from ClientCache on each read.
 */
using CommonData;
using LpClient.GameEvents;

namespace LpClient.Tutorial.TUT_Extensions
{
    public class TUT_ViewCompletedBotsLab : TUT_ViewGalaxyObject
	{
        protected override GalaxyPositionData TargetPositionData
        {
            get
            {
                return new GalaxyPositionData
                {
                    ClusterId = ClientCache.OwnPlayer.ClusterId,
                    AreaId = ClientCache.OwnPlayer.AreaId,
                    Slot = 253,
                };
            }
        }
        
    }
}
