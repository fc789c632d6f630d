/*
 * Runs a live attack against a player or a bot target. Starting records the fight and feeds the
 * cached attack-start data into the shared start handlers. Ending reports the result to the
 * server. Both steps branch on the cached galaxy object type: a Player target uses the player
 * start data and EndAttackRequest, and every other type uses the AI start data and
 * EndAiAttackRequest. In both cases the server reply is stored in the client cache, any captured
 * target is passed to loot delivery and to the owned captured planets, and only then does the
 * caller's end action run.
 */
using System;
using Combat;
using CommonData.EntityCommons;
using CommonData.TypeEnums;
using LpClient.Combat.DebugAndTest;
using LpClient.Combat.DeterministicSimulation;
using LpClient.Combat.UI;
using LpClient.GameEvents;
using LpClient.GameEvents.InheritedGameEvents.DailyTasks;
using LpClient.Network;
using LpClient.Network.PhotonEngine;
using LpClient.Network.Tests;
using LpClient.Utility.Generic;

namespace LpClient.Combat.GameModes.ConcreteModes
{
    public class NormalAttack : NormalAttackBase
    {
        public override GameMode GameMode { get { return GameMode.NormalAttack; } }

        public override void StartGame()
        {
            // Recording starts here and is stopped in SendEndAttackRequest, whose returned data is
            // sent to the server as the replay of this fight.
            Vcr.StartRecording();

            if (ClientCache.AttackCache.CurrentGalaxyObjectType == GalaxyObjectType.Player)
            {
                HandlePlayerAttackStartLoaded(ClientCache.PlayerAttackStartCommon);
            }
            else
            {
                HandleAiAttackStartLoaded(ClientCache.AiAttackStartCommon);
                // Only non-player targets try to start the attack tutorial.
                AttackTutorial.TryStartAttackTutorial();
            }
        }

        protected override void SendEndAttackRequest(bool won, Action doEndInternalAction)
        {
            // These values are read before the request is sent and captured by the response
            // callbacks, so the callbacks do not read the selection again when the reply arrives.
            var deadUnitIds = ProgressCounter.GetDeadUnitIds();
            var replayData = Vcr.StopRecording();
            var clusterId = ClientCache.CurrentSelectedGalaxyObjectCoordinate.ClusterId;
            var areaIndex = ClientCache.CurrentSelectedGalaxyObjectCoordinate.AreaId;
            var slotIndex = ClientCache.CurrentSelectedGalaxyObjectCoordinate.Slot;

            AttackType attackType;
            if (ClientCache.AttackCache.CurrentGalaxyObjectType == GalaxyObjectType.Player)
            {
                MessageHandler.Instance.SendOperation(new EndAttackRequest(ClientCache.AttackCache.TargetId, ClientCache.PlayerAttackStartCommon.AttackId, won, deadUnitIds, replayData, AttackDailyTaskListener.CombatDailyTasksCommon, (returnCode, result) =>
                {
                    ClientCache.EndAttackResponse = result;
                    if (result.PlayerCaptured != null)
                    {
                        LootDelivery.LootDeliveryController.Instance.AddCaptured(result.PlayerCaptured);
                        ClientCache.OwnCapturedPlanets.AddCapturedPlayer(result.PlayerCaptured, clusterId, areaIndex, slotIndex);
                    }

                    // The end action runs only after the response has been stored in
                    // ClientCache.EndAttackResponse and any capture has been recorded.
                    doEndInternalAction();
                }));

                attackType = AttackType.Player;
            }
            else
            {
                MessageHandler.Instance.SendOperation(new EndAiAttackRequest(won, deadUnitIds, ClientCache.AiAttackStartCommon.AttackId, replayData, AttackDailyTaskListener.CombatDailyTasksCommon, (returnCode, result) =>
                {
                    ClientCache.EndAiAttackResult = result;

                    if (result.BotsCaptured != null)
                    {
                        LootDelivery.LootDeliveryController.Instance.AddCaptured(result.BotsCaptured);
                        ClientCache.OwnCapturedPlanets.AddCapturedBots(result.BotsCaptured, clusterId, areaIndex, slotIndex);
                    }

                    // As in the player branch, the end action waits until the AI result has been
                    // cached in ClientCache.EndAiAttackResult.
                    doEndInternalAction();
                }));

                attackType = AttackType.Bots;
            }

            // The daily-task event fires as soon as the request is sent, without waiting for the
            // reply; attackType records which branch was taken.
            GameEvents.Events.Fire(new AttackDailyTasksRecordedEvent(AttackDailyTaskListener.CombatDailyTasksCommon, won, attackType));
        }
    }
}
