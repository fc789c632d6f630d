/*
 * Galaxy-object viewing step aimed at the own player's home; cluster, area and galaxy slot number
 * all come from ClientCache.OwnPlayer and are read again on each access.
 */
using CommonData;
using LpClient.GameEvents;

namespace LpClient.Tutorial.TUT_Extensions
{
    public class TUT_ViewHome : TUT_ViewGalaxyObject
	{
        protected override GalaxyPositionData TargetPositionData
        {
            get
            {
                return new GalaxyPositionData
                {
                    ClusterId = ClientCache.OwnPlayer.ClusterId,
                    AreaId = ClientCache.OwnPlayer.AreaId,
                    Slot = ClientCache.OwnPlayer.GalaxySlotNumber,
                };
            }
        }

    }
}
