/*
 * Reports damage in an alliance raid, fetches building health and, while running, polls the server
 * for heal drones. OnUpdate adds up fixed-point time, and after each interval it requests heals
 * and passes them to the heal drone manager. StartUpdatingToServer has to run first, because it
 * sets the interval and starts listening for the scene-end event. That event's result is sent with
 * every later damage report. Each report carries only the replay bytes recorded since the previous
 * one.
 */
using System;
using Combat;
using Combat.Network.Requests;
using Combat.Network.Requests.StationBuilding;
using CommonData.EntityCommons;
using LpClient.GameEvents;
using LpClient.GameEvents.InheritedGameEvents.SceneEvents;
using LpClient.Network;
using LpClient.Network.PhotonEngine;
using Common;
using Common.Constants;
using Common.MathUtils.FixedPointMath;
using Common.NetworkCodes;

namespace LpClient.Combat.SocialAttack
{
    public class AllianceAttackManager : SocialAttackManager
    {
        /// <summary>
        /// Time gathered since the last heal request.
        /// </summary>
        private FInt _currentTime;
        /// <summary>
        /// Stays zero until StartUpdatingToServer reads the configured rate.
        /// </summary>
        private FInt _interval;
        /// <summary>
        /// Updated by the scene-end listener and sent in each damage report.
        /// </summary>
        private bool _isWon;

        public AllianceAttackManager(CombatBuildingManager combatBuildingManager, ArmySpawner armySpawner, VCR vcr) : base(combatBuildingManager, armySpawner, vcr)
        {
        }

        public override void OnUpdate(FInt deltaTime)
        {
            base.OnUpdate(deltaTime);
            if (IsOn)
            {
                _currentTime += deltaTime;
                if (_currentTime >= _interval)
                {
                    GetHeals();
                    // Reset to zero rather than reduced by the interval, so overshoot is lost:
                    // with an interval of 2, steps of 1.5 and 0.7 reach 2.2 and the next count
                    // starts at 0, not 0.2.
                    _currentTime = new FInt(0d);
                }
            }
        }

        public override void StartUpdatingToServer()
        {
            base.StartUpdatingToServer();
            // The configured heal rate is converted to fixed point to match the time passed to
            // OnUpdate.
            _interval = new FInt(Conf.Instance.NetworkConstant.AllianceAttackGetHealsRate);

            // The attacker's win flag is recorded when the attack scene ends.
            Events.AddListener<AttackSceneEndEvent>(e => _isWon = e.DidAttackerWin);
        }

        public override void GetHealths(Action<short, BuildingHealthStateCommon[]> callBack)
        {
            // The target and raid ids are read from the client cache at call time.
            Guid targetId = ClientCache.AttackCache.TargetId;
            Guid raidId = ClientCache.AllianceAttackStartCommon.Raid.AllianceRaidId;

            var message = new GetBuildingDamagesAttackerRequest(targetId, raidId, callBack);
            MessageHandler.Instance.SendOperation(message);
        }

        protected override void SendDamagesToServer(
            BuildingDamageStateCommon[] attackStates, bool final,
            Action callBack = null, Action<ErrorCode, byte> errorCallBack = null)
        {
            // The base class ErrorCallBack is used when the caller gives no error handler.
            errorCallBack = errorCallBack ?? ErrorCallBack;

            var targetId = ClientCache.AttackCache.TargetId;
            var playerAllianceId = ClientCache.OwnPlayer.AllianceId;
            var targetAllianceId = ClientCache.CurrentSelectedGalaxyObjectAllianceId;
            var raidId = ClientCache.AllianceAttackStartCommon.Raid.AllianceRaidId;
            var attackId = ClientCache.AllianceAttackStartCommon.AttackId;
            byte[] replayData = Vcr.GetRangeFromReplayStream(LastReplayStreamIndex);
            // Moves the index past the bytes just taken so the next report continues from here; at
            // index 100 with 40 bytes, the next report starts at 140.
            LastReplayStreamIndex += replayData.Length;


            DoDamageAllianceAttackRequest message = new DoDamageAllianceAttackRequest(attackStates,
                targetId, playerAllianceId, targetAllianceId, raidId, attackId,
                _isWon, final, DestroyedUnitsSinceLastUpdate.ToArray(), replayData,
                (returnCode, healtState) =>
                {
                    // A report the server already has goes to the error handler with the anticheat
                    // index; client health is not updated and callBack is not invoked.
                    if (returnCode == (short)ErrorCode.AttackDamageAlreadySent)
                    {
                        errorCallBack((ErrorCode)returnCode, (byte)DoDamageErrorIndex.AnticheatError);
                    }
                    else
                    {
                        // In every other case the returned health state is applied before callBack
                        // runs.
                        UpdateHealthsOnClient(returnCode, healtState);

                        if (callBack != null)
                            callBack();
                    }
                }, errorCallBack);

            MessageHandler.Instance.SendOperation(message);
        }
        
        private void GetHeals()
        {
            Guid targetId = ClientCache.AttackCache.TargetId;
            Guid attackerAllianceId = ClientCache.CurrentSelectedGalaxyObjectAllianceId;
            
            // The response's first value is ignored; only the drone list goes to the heal drone
            // manager.
            var messageForHeals = new GetStationBuildingHealsRequest(attackerAllianceId, targetId, (e, h) =>
            {
                HealDroneManager.Instance.UpdateHealDrones(h);
            });
            MessageHandler.Instance.SendOperation(messageForHeals);
        }

    }
}
