/*
 * Alliance raid attack mode. StartGame starts VCR recording and loads the cached alliance attack
 * start. Ending stops recording, uploads final damages and then sends the end-alliance-attack
 * request before running the continuation. After the base end handling, the own alliance's raid
 * cache gets a new raid attack stamped with the current server time.
 */
using Combat;
using Common.Enum;
using Common.NetworkCodes;
using LpClient.GameEvents;
using LpClient.Network;
using LpClient.Network.PhotonEngine;
using LpClient.UIRevamped;
using LpClient.Utility.Generic;

namespace LpClient.Combat.GameModes.ConcreteModes
{
    public class AllianceAttack : PlayerAttackBase
    {
        public override GameMode GameMode
        {
            get { return global::Combat.GameMode.AllianceAttack; }
        }

        public override void StartGame()
        {
            Vcr.StartRecording();
            HandleAllianceAttackStartLoaded(ClientCache.AllianceAttackStartCommon);
        }

        public override void DoEndInternal(bool won, AttackResultCause attackResultCause)
        {
            base.DoEndInternal(won, attackResultCause);
            ClientCache.AllianceCache.OwnAllianceData.OwnAllianceRaidCache.RaidAttack = new CommonData.EntityCommons.RaidAttackCommon()
            {
                StartTime = ServerTime.UtcNow
            };
        }

        protected override void SendEndAttackRequest(bool won, System.Action action)
        {
            Vcr.StopRecording();
            // Both the success and the error callback go on to CallBack, so a failed damage upload
            // still ends the attack on the server.
            SocialAttackManager.UpdateFinalDamagesToServer(() => CallBack(action), (code, subErrorCode) => CallBack(action));
        }

        private void CallBack(System.Action action)
        {
            // The request carries the raid id, the attack id and the ids of dead units.
            MessageHandler.Instance.SendOperation(new EndAllianceAttackRequest(ClientCache.AllianceAttackStartCommon.Raid.AllianceRaidId, ClientCache.AllianceAttackStartCommon.AttackId, ProgressCounter.GetDeadUnitIds(), s =>
            {
                action();
            }));
        }

        protected override void HandleSocialAttackInterupptedLost()
        {
            GenericPopupOneButton popup = PopupSpawner.Instance.SpawnOneButtonPopup(PopupType.RaidEnded);
            // The popup can't be dismissed through the overlay, so its button is the only way back
            // to the galaxy map.
            popup.IsClosingOverlayEnabled = false;
            popup.AcceptButton.onClick.Add(new EventDelegate(() => { GameState.GameStateManager.Instance.SwitchState(GameState.GameState.GalaxyMap, true); }));
        }
    }
}
