/*
 * Reports damage for event attacks. Each report carries the replay bytes recorded since the
 * previous report and the attacker's win flag, which is set when the attack scene ends.
 */
using System;
using Combat;
using Combat.Network.Requests;
using LpClient.GameEvents;
using LpClient.GameEvents.InheritedGameEvents.SceneEvents;
using LpClient.Network.PhotonEngine;
using Common.NetworkCodes;
using CommonData.EntityCommons;

namespace LpClient.Combat.SocialAttack
{
    using Common.Constants;
    using Common.MathUtils.FixedPointMath;
    using LpClient.Network;

    public class EventAttackManager : SocialAttackManager
    {
        /// <summary>
        /// Stays false unless the scene-end event arrives after StartUpdatingToServer.
        /// </summary>
        bool _won = false;

        public EventAttackManager(CombatBuildingManager combatBuildingManager, ArmySpawner armySpawner, VCR vcr) :
            base(combatBuildingManager, armySpawner, vcr)
        {
        }

        public override void StartUpdatingToServer()
        {
            base.StartUpdatingToServer();

            Events.AddListener<AttackSceneEndEvent>(e => { _won = e.DidAttackerWin; });
        }


        /// <summary>
        /// do damage
        /// </summary>
        protected override void SendDamagesToServer(BuildingDamageStateCommon[] attackStates, bool final,
            Action callBack = null, Action<ErrorCode, byte> errorCallBack = null)
        {
            byte[] replayData = Vcr.GetRangeFromReplayStream(LastReplayStreamIndex);

            // Moves the index past the bytes taken, so the next report carries only newer replay
            // data.
            LastReplayStreamIndex += replayData.Length;

            errorCallBack = errorCallBack ?? ErrorCallBack;

            MessageHandler.Instance.SendOperation(new DoEventDamageRequest(ClientCache.AttackCache.TargetId, 
                ClientCache.EventAttackStartCommon.InstanceId,
                ClientCache.EventAttackStartCommon.AttackId, attackStates,
                _won, final, replayData, (errorCode, damageStates) =>
            {
                // A report the server already has goes to the error handler with the anticheat
                // index, skipping the client update and callBack.
                if (errorCode == (int)ErrorCode.AttackDamageAlreadySent)
                {
                    errorCallBack((ErrorCode)errorCode, (byte)DoDamageErrorIndex.AnticheatError);
                }
                else
                {
                    // Any other code, error codes included, is passed on with the damage states.
                    UpdateDamagesOnClient(errorCode, damageStates);

                    if (callBack != null)
                        callBack();
                }
            }, errorCallBack));

        }
    }


}
