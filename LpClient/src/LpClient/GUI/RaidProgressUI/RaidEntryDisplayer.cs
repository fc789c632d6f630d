/*
 * Shows the raid progress panel for an alliance station. OnEnable hides the content and fills in
 * localized column headers. DisplayRaidEntries reveals the content, resets the status widgets,
 * fills in one status area and lists the raids through RaidListEntries. For another alliance's
 * station, the player's alliance raid on it is shown with progress and time left, or a
 * not-attacking message appears. For the player's own station, a message says whether it is under
 * attack.
 */
using System;
using System.Linq;
using CommonData.EntityCommons;
using LpClient.GameEvents;
using LpClient.GUI.AllianceStationUI;
using LpClient.GUI.Generic.CollectionEntries;
using LpClient.Localization;
using LpClient.NewInputSystem.InputProcessingWrapper.UI;
using LpClient.Utility;
using UnityEngine;

namespace LpClient.GUI.RaidProgressUI
{
    public class RaidEntryDisplayer : MonoBehaviour
	{
        public GameObject Content;

        public DoubleBarPanelClip PlayerAllianceRaidProgressBar;
        public TimerDisplay PlayerAllianceRaidTimeleft;

        [Header("Labels")]
        public UILabel CenterStatusText;

        public UILabel PlayerAllianceRaidStatus;
        public UILabel  HeaderLabel;
        public UILabel AllianceNameHeader;
        public UILabel AllianceTimeLeftHeader;
        public UILabel AllianceProgressHeader;

        public ListEntries RaidListEntries;
        
        public RaidEntryDisplayer()
		{
			
		}

        private void OnEnable()
        {
            // Content stays hidden until DisplayRaidEntries runs, so only the headers show until
            // data is passed in.
            Content.SetState(false);
            HeaderLabel.text = LocalizationManager.Instance.UITexts.RaidProgressHeader;
            AllianceNameHeader.text = LocalizationManager.Instance.UITexts.RaidProgressNameHeader;
            AllianceTimeLeftHeader.text= LocalizationManager.Instance.UITexts.RaidProgressTimeLeftHeader;
            AllianceProgressHeader.text = LocalizationManager.Instance.UITexts.RaidProgressProgressHeader;
        }

        private void OnDisable()
        {
            transform.SetState(false);
        }

		public void DisplayRaidEntries(AllianceRaidCommon[] raidCommons, Guid allianceId)
        {
            Content.SetState(true);
            // Old rows are cleared first, so repeated calls do not stack entries.
            RaidListEntries.ClearEntries();

            var list = raidCommons.ToList();
			
			// Every status widget is hidden first, so only the branch below decides what shows,
			// and each branch turns on just the pieces it uses.
			PlayerAllianceRaidProgressBar.SetState(false);
			PlayerAllianceRaidTimeleft.SetState(false);
            CenterStatusText.gameObject.SetActive(false);
			PlayerAllianceRaidStatus.SetState(false);
            // The station counts as the player's own only when allianceId equals the cached
            // player's AllianceId.
            if (allianceId != ClientCache.OwnPlayer.AllianceId)
            {
                ShowOtherStation(list);
            }
			else
			{
                ShowOwnStation(list);
			}

		    // The full list is shown in both cases, including the player's alliance raid already
		    // summarised above it.
		    RaidListEntries.DisplayCollection(list);
        }

        private void ShowOtherStation(System.Collections.Generic.List<AllianceRaidCommon> list)
        {
            // Only the first raid whose attacker is the player's alliance drives the status, bar
            // and timer, even if the station has several raids.
            var ownAllianceRaid = list.FirstOrDefault(r => r.AttackerAllianceId == ClientCache.OwnPlayer.AllianceId);

            if (ownAllianceRaid != null)
            {
                PlayerAllianceRaidStatus.text = LocalizationManager.Instance.UITexts.RaidOwnStatus;
                PlayerAllianceRaidStatus.SetState(true);
                PlayerAllianceRaidProgressBar.SetState(true);
                PlayerAllianceRaidTimeleft.SetState(true);

				RaidProgressEntry.SolveTimeremaining(PlayerAllianceRaidTimeleft, ownAllianceRaid, () => { });
                // Progress is a percentage scaled to a 0 to 1 fill, so 45 gives 0.45.
                PlayerAllianceRaidProgressBar.FillRate = ownAllianceRaid.Progress/100f;
            }
            else
            {
                CenterStatusText.gameObject.SetActive(true);
                CenterStatusText.text = LocalizationManager.Instance.UITexts.RaidNotCurrentlyAttacking;
            }
        }

        private void ShowOwnStation(System.Collections.Generic.List<AllianceRaidCommon> list)
        {
            CenterStatusText.gameObject.SetActive(true);
            // On the player's own station, any raid in the list, from any attacker, counts as
            // under attack. An empty list shows the no-raids message.
            if (list.Any())
            {
                CenterStatusText.text = LocalizationManager.Instance.UITexts.RaidOwnStationUnderAttack;
            }
            else
            {
                CenterStatusText.text = LocalizationManager.Instance.UITexts.RaidNoneGoingOn;
            }
        }
    }
	
}
