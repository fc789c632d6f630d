/*
 * Shows a countdown for the own alliance's attack raid against the currently selected galaxy
 * object. The container is hidden when there is no such raid or it is completed. The end time is
 * the raid start plus the configured raid length, and when the countdown finishes the game state
 * reloads into View.
 */
using System;
using CommonData.EntityCommons;
using Common.Constants;
using LpClient.GameEvents;
using LpClient.GameState;
using LpClient.Network;
using LpClient.NewInputSystem.InputProcessingWrapper.UI;
using LpClient.Utility;
using UnityEngine;

namespace LpClient.GUI.AllianceStationUI
{
    public class AllianceRaidTimer : MonoBehaviour
    {
        public TimerDisplay Timer;
        public Transform TimerContainer;

        public void CheckTimer()
        {
            Guid targetId = ClientCache.CurrentSelectedNewGalaxyObjectCommon.TargetId;
            AllianceRaidCommon attackerRaid = ClientCache.AllianceCache.OwnAllianceData.OwnAllianceRaidCache.AttackerRaid;

            if (attackerRaid != null && attackerRaid.TargetId == targetId && !attackerRaid.IsCompleted)
            {
                TimerContainer.SetState(true);
                UpdateRaidTimer(attackerRaid);
            }
            else
            {
                TimerContainer.SetState(false);
            }
        }

        private void UpdateRaidTimer(AllianceRaidCommon currentDefRaidCommon)
        {
            DateTime raidEnd = currentDefRaidCommon.StartTime +
                               TimeSpan.FromSeconds(Conf.Instance.AllianceRaidConstant.RaidLengthSeconds);
            // A raid already past its end returns without touching the timer, but the container
            // stays shown from CheckTimer.
            if (raidEnd <= ServerTime.UtcNow)
            {
                return;
            }

            // Remaining seconds by server time: a 3600 s raid with 2700 s elapsed leaves 900 s.
            Timer.SetTimeLeft((raidEnd - ServerTime.UtcNow).TotalSeconds,
                () => GameStateManager.Instance.ReloadState(GameState.GameState.View));

            TimerContainer.SetState(true);
        }
    }
}
