/*
 * Fills one raid row: attacker alliance name, progress bar and remaining time. The name takes the
 * own colour when the attacker is the player's alliance and is white otherwise. The static time
 * helper computes the raid end from its start plus the configured length and is public, so callers
 * can drive any timer and callback with it.
 */
using System;
using CommonData.EntityCommons;
using Common;
using Common.Constants;
using Common.Logic;
using LpClient.ClientLogic;
using LpClient.GameEvents;
using LpClient.GUI.Generic.CollectionEntries;
using LpClient.Localization;
using LpClient.Network;
using LpClient.NewInputSystem.InputProcessingWrapper.UI;
using LpClient.Utility;
using UnityEngine;

namespace LpClient.GUI.RaidProgressUI
{
    public class RaidProgressEntry : MonoBehaviour, ICollectionEntry
    {
        public UILabel AttackerNameLabel;
        public DoubleBarPanelClip ProgressLabel;
        public TimerDisplay TimeLeft;

        public void DisplayData(object o)
        {
            // A non-AllianceRaidCommon argument throws here; null passes the cast and leaves the
            // row unchanged.
            AllianceRaidCommon raidCommon = (AllianceRaidCommon)o;

            if (raidCommon != null)
            {
                AttackerNameLabel.text = raidCommon.AttackerAllianceName;
                // Progress is a percentage; 45 fills the bar to 0.45.
                ProgressLabel.FillRate = raidCommon.Progress / 100f;
                // When this row's countdown ends, the row hides itself.
                SolveTimeremaining(TimeLeft, raidCommon, () => { this.gameObject.SetState(false); });
                if (raidCommon.AttackerAllianceId == ClientCache.OwnPlayer.AllianceId)
                {
                    AttackerNameLabel.color = ClientConstants.OwnColorUi;
                }
                else
                {
                    AttackerNameLabel.color = Color.white;
                }
            }
        }

        public static void SolveTimeremaining(TimerDisplay timer, AllianceRaidCommon raidCommon, Action timerCallBack)
        {
            AllianceRaidConstant allianceRaidConstant = Conf.Instance.AllianceRaidConstant;
            int raidLengthSeconds = allianceRaidConstant.RaidLengthSeconds;
            DateTime raidEnd = raidCommon.StartTime + TimeSpan.FromSeconds(raidLengthSeconds);
            double remaining = (raidEnd - ServerTime.UtcNow).TotalSeconds;
            // A raid already past its end leaves the timer as it was and never invokes the
            // callback.
            if (remaining > 0)
            {
                timer.SetTimeLeft(remaining, timerCallBack);
            }
        }
    }
}
