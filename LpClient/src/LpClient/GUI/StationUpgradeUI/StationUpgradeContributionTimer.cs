/*
 * Tracks the cooldown between station upgrade contributions. CheckIfContributionPossible stores
 * the last contribution and checks it. While the cooldown runs, the label shows the remaining time
 * and Update rechecks every frame, so the countdown refreshes. Once the delay has passed, the
 * label hides and OnContributionPossible fires.
 */
using Common.Constants;
using CommonData.EntityCommons;
using LpClient.Localization;
using LpClient.Network;
using LpClient.Utility;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace LpClient.GUI.StationUpgradeUI
{
    public class StationUpgradeContributionTimer : MonoBehaviour
    {
        public delegate void TimerEvent();
        public event TimerEvent OnContributionPossible = () => { };
        public UILabel ContributeLaterText;

        private bool _disabled;
        private ContributionCommon _contributionCommon;

        void Update()
        {
            if (_disabled)
            {
                Check();
            }
        }

        /// <summary>
        /// Returns true, and raises OnContributionPossible, when no contribution is stored or the
        /// delay has passed.
        /// </summary>
        public bool CheckIfContributionPossible(ContributionCommon contributionCommon)
        {
            _contributionCommon = contributionCommon;
            return Check();
        }

        bool Check()
        {
            if (_contributionCommon != null)
            {
                var constant = Conf.Instance.AllianceConstant;
                var timeSinceLastContribution = (ServerTime.UtcNow - _contributionCommon.LastContributed).TotalMinutes;
                // Example: with a 60-minute delay and a contribution 45 minutes ago, contribution
                // reopens 15 minutes from now and the label counts down from that.
                if (timeSinceLastContribution < constant.StationUpgradeContributionDelayMinutes)
                {
                    var contributionDate = _contributionCommon.LastContributed.AddMinutes(constant.StationUpgradeContributionDelayMinutes);
                    var secondsToContributionAvailable = (contributionDate - ServerTime.UtcNow).TotalSeconds;
                    DisableContribution(secondsToContributionAvailable);
                    _disabled = true;

                    return false;
                }
            }

            // Reached with no stored contribution or once the delay is over; Update stops
            // rechecking after this.
            _disabled = false;
            ContributeLaterText.gameObject.SetActive(false);
            OnContributionPossible();
            return true;
        }

        void DisableContribution(double secondsToContributionAvailable)
        {
            var timeSpan = TimeSpan.FromSeconds(secondsToContributionAvailable);
            ContributeLaterText.gameObject.SetActive(true);
            var key = LocalizationManager.Instance.UITexts.StationUpgradeContributionCooldown;
            // The "TimeSpan" placeholder is filled with the formatted remaining time.
            key = StringLogic.ProcessConstantString(key, new Dictionary<string, string>
            {
                {"TimeSpan", TimeFormatter.ConvertTimeSpan(timeSpan)}
            });
            ContributeLaterText.text = key;
        }
    }
}
