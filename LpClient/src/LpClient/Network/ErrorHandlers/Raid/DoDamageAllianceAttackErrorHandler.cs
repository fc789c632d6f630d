/*
 * Handles server rejections of the alliance-attack damage request. Only OperationDenied is
 * overridden here, and other error kinds are left to DefaultErrorHandler. A RaidWon sub-code is
 * reported as OkOutOfSync. A RaidOver sub-code shows a one-button popup whose accept button
 * refreshes the player's own area and the attacked area, marks the attacker raid completed,
 * selects the player's own object and switches to the Build state.
 */
using Common.NetworkCodes;
using Common.NetworkCodes.RequestErrorCodes;
using LpClient.Audio;
using LpClient.GalaxyMap.Manager.MapSystem;
using LpClient.GameEvents;
using LpClient.GameState;
using LpClient.Localization;
using LpClient.UIRevamped;
using LpClient.Utility.Generic;

namespace LpClient.Network.ErrorHandlers.Raid
{
    public class DoDamageAllianceAttackErrorHandler : DefaultErrorHandler
    {
        public override MessageSubCode MessageSubCode
        {
            get { return MessageSubCode.DoAllianceAttackDamage; }
        }

        protected override ErrorCode HandleOperationDenied(ErrorCode errorCode, int subErrorCode, string debugMessage)
        {
            // The integer sub-code is read as a RaidErrorCode value to choose the reaction.
            switch ((RaidErrorCode)subErrorCode)
            {
                // RaidWon shows no popup and turns the denial into OkOutOfSync.
                case RaidErrorCode.RaidWon: return ErrorCode.OkOutOfSync;
                case RaidErrorCode.RaidOver:
                    // The delegate is built here but runs only when the accept button is clicked.
                    // It reads the raid cache at click time and skips the raid-area refresh when
                    // the cache or its AttackerRaid is null.
                    var forceReloadAfterPopupClose = new EventDelegate(() =>
                        {
                            MapManager.Instance.AreaHandler.ForceAreaUpdate(ClientCache.OwnPlayer.ClusterId, ClientCache.OwnPlayer.AreaId);
                            var allianceCache = ClientCache.AllianceCache.OwnAllianceData.OwnAllianceRaidCache;
                            if (allianceCache != null && allianceCache.AttackerRaid != null)
                            {
                                MapManager.Instance.AreaHandler.ForceAreaUpdate(allianceCache.AttackerRaid.ClusterId, allianceCache.AttackerRaid.AreaId);
                                allianceCache.MarkAttackerRaidCompleted(allianceCache.AttackerRaid.TargetId);
                            }
                            ClientCache.CurrentSelectedNewGalaxyObjectCommon = new CommonData.EntityCommons.NewGalaxyObjectCommon
                            {
                                TargetId = ClientCache.OwnPlayer.Id,
                                Type = (byte)CommonData.TypeEnums.GalaxyObjectType.Player
                            };
                            GameStateManager.Instance.SwitchState(GameState.GameState.Build, false);
                        });

                    var popup = PopupSpawner.Instance.SpawnOneButtonPopup(MessageSubCode, subErrorCode, typeof(RaidErrorCode));
                    // With the closing overlay off, the popup is not dismissed through the
                    // overlay, so the reload delegate is not skipped that way.
                    popup.IsClosingOverlayEnabled = false;
                    popup.AcceptButton.onClick.Add(forceReloadAfterPopupClose);
                    return ErrorCode.OperationDenied;
                // Any other sub-code returns OperationDenied without a popup.
                default:
                    return ErrorCode.OperationDenied;
            }
        }

    }
}
