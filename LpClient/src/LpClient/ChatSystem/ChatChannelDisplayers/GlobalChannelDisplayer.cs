/*
 * Displays the global chat channel. After the base initialization it writes the localized chat tab
 * title into the TabController header.
 */
using LpClient.ChatSystem.ChatChannels;
using LpClient.GUI.Generic;
using LpClient.Localization;

namespace LpClient.ChatSystem.ChatChannelDisplayers
{
    public class GlobalChannelDisplayer : ChatChannelDisplayer
    {
        public TabController TabController;

        public override ChannelType ChannelType
        {
            get
            {
                return ChannelType.Global;
            }
        }

		protected override void InitializeDisplay ()
		{
			base.InitializeDisplay();
			TabController.SetTabHeader(LocalizationManager.Instance.UITexts.ChatTabHeader);
		}
    }
}
