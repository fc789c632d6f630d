/*
 * Shows the alliance chat channel, or a localized no-alliance notice in its place when the player
 * is not in an alliance. SetIsInAlliance stores the membership flag and refreshes. The overridden
 * UpdateChannel swaps the two panels and loads messages only for members.
 */
using LpClient.ChatSystem.ChatChannels;
using LpClient.GameEvents;
using Common.Logic;
using LpClient.Localization;
using UnityEngine;
using Common.NetworkCodes;
using LpClient.GUI.StationRepairUI;
using LpClient.Utility;
using LpClient.UIRevamped.StationUpgrade;

namespace LpClient.ChatSystem.ChatChannelDisplayers
{
    public class AllianceChannelDisplayer : ChatChannelDisplayer
    {
        public Transform DisplayNoAlliance;
        public UILabel NoAllianceLabel;
        public StationUpgradeDonationDisplayer StationUpgradeDonation;
        public StationRepairDisplayer StationRepairContribution;

        private bool _isInAlliance;

        public override ChatChannels.ChannelType ChannelType
        {
            get { return ChatChannels.ChannelType.Alliance; }
        }

        #region Normal methods

        public void SetIsInAlliance(bool isInAlliance)
        {
            _isInAlliance = isInAlliance;
            UpdateChannel();
        }

        /// <summary>
        /// Every refresh from the base class passes through here, including Start, OnEnable and
        /// channel events. No messages load while _isInAlliance is false, which is its value until
        /// SetIsInAlliance(true) is called.
        /// </summary>
        protected override void UpdateChannel()
        {
            if (!_isInAlliance)
            {
                NoAllianceLabel.text = LocalizationManager.Instance.UITexts.ChatNoAlliance;
                if (DisplayNoAlliance != null)
                {
                    DisplayNoAlliance.SetState(true);
                }

                if (ChatChannelContainer != null)
                {
                    ChatChannelContainer.SetState(false);
                }
            }
            else
            {
                if (ChatChannelContainer != null)
                {
                    ChatChannelContainer.SetState(true);
                }

                if (DisplayNoAlliance != null)
                {
                    DisplayNoAlliance.SetState(false);
                }

                UpdateMessages();
            }
        }

        /// <summary>
        /// Lets outside code trigger the protected refresh, including the membership check.
        /// </summary>
        public void ReUpdateMessages()
        {
            UpdateChannel();
        }

        #endregion
    }
}
