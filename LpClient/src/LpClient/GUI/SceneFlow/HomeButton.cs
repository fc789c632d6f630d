using CommonData;
using CommonData.EntityCommons;
using CommonData.TypeEnums;
using LpClient.GameEvents;
using UnityEngine;

namespace LpClient.GUI.SceneFlow
{
    /// <summary>
    /// Points the shared galaxy selection at the player's own home, so later map code treats it as
    /// the selected object.
    /// </summary>
    public class HomeButton : MonoBehaviour
    {
        public void SetHomeGalaxyObject()
        {
            // The selected object, its alliance and its coordinate are set together; other code
            // reading one expects the others to match.
            ClientCache.CurrentSelectedGalaxyObjectAllianceId = ClientCache.OwnPlayer.AllianceId;
            ClientCache.CurrentSelectedNewGalaxyObjectCommon = new NewGalaxyObjectCommon
            {
                TargetId = ClientCache.OwnPlayer.Id,
                Type = (byte) GalaxyObjectType.Player
            };
            ClientCache.CurrentSelectedGalaxyObjectCoordinate = new GalaxyPositionData
            {
                ClusterId = ClientCache.OwnPlayer.ClusterId,
                AreaId = ClientCache.OwnPlayer.AreaId,
                Slot = (byte) ClientCache.OwnPlayer.GalaxySlotNumber
            };
        }
    }
}
