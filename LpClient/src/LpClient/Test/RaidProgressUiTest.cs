/*
 * Test scene component that feeds the raid progress display with ten hand-made raids when the
 * scene starts.
 */
using System;
using CommonData.EntityCommons;
using LpClient.GUI.RaidProgressUI;
using UnityEngine;

namespace LpClient.Test
{
    public class RaidProgressUiTest : MonoBehaviour
    {
        public RaidEntryDisplayer RaidEntryDisplayer;

        /// <summary>
        /// Start times are computed from DateTime.UtcNow at Start, so the elapsed times shown are
        /// fixed relative to the moment the scene began.
        /// </summary>
        void Start()
        {
            var defendingAllianceId = Guid.NewGuid();

            // Start times range from two hours to twenty minutes before now, and progress runs
            // from 12 to 78. Seven entries share the same one-hour offset and progress of 12, and
            // differ only by attacker name.
            var raids = new AllianceRaidCommon[]
            {
                new AllianceRaidCommon() {AttackerAllianceName = "TheAlliance", StartTime = DateTime.UtcNow.AddMinutes(-45), Progress = 21},
                new AllianceRaidCommon() {AttackerAllianceName = "AllianceX", StartTime = DateTime.UtcNow.AddMinutes(-20), Progress = 30},
                new AllianceRaidCommon() {AttackerAllianceName = "AllianceY", StartTime = DateTime.UtcNow.AddHours(-2), Progress = 78},
                new AllianceRaidCommon() {AttackerAllianceName = "AllianceZ", StartTime = DateTime.UtcNow.AddHours(-1), Progress = 12},
                new AllianceRaidCommon() {AttackerAllianceName = "AllianceA", StartTime = DateTime.UtcNow.AddHours(-1), Progress = 12},
                new AllianceRaidCommon() {AttackerAllianceName = "AllianceB", StartTime = DateTime.UtcNow.AddHours(-1), Progress = 12},
                new AllianceRaidCommon() {AttackerAllianceName = "AllianceC", StartTime = DateTime.UtcNow.AddHours(-1), Progress = 12},
                new AllianceRaidCommon() {AttackerAllianceName = "AllianceD", StartTime = DateTime.UtcNow.AddHours(-1), Progress = 12},
                new AllianceRaidCommon() {AttackerAllianceName = "AllianceE", StartTime = DateTime.UtcNow.AddHours(-1), Progress = 12},
                new AllianceRaidCommon() {AttackerAllianceName = "AllianceF", StartTime = DateTime.UtcNow.AddHours(-1), Progress = 12},
            };

            RaidEntryDisplayer.DisplayRaidEntries(raids, Guid.Empty );
        }
    }
}
