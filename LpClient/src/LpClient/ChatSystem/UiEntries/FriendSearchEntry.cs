/*
 * Shows one player search result with a button that sends that player a friend invite through
 * FriendList.
 */
using LpClient.ChatSystem.FriendList;
using CommonData.EntityCommons;
using LpClient.GUI;
using LpClient.GUI.Generic.CollectionEntries;
using LpClient.Localization;
using LpClient.Utility;
using UnityEngine;
using LpClient.UIRevamped;

namespace LpClient.ChatSystem.UiEntries
{
	public class FriendSearchEntry : MonoBehaviour, ICollectionEntry
	{
		public UILabel NameLabel;
		public UIButton RequestButton;

		private PlayerNameCommon _data;

		public void DisplayData(object o)
		{
			RequestButton.SetState(true);
			RequestButton.SetText(LocalizationManager.Instance.UITexts.FriendRequestAdd);

			PlayerNameCommon playerNameCommon = o as PlayerNameCommon;
			if (playerNameCommon != null)
			{
				// e.g. name "Nova" with suffix "42" shows as "Nova.42".
				NameLabel.text = playerNameCommon.Name + "." + playerNameCommon.NameSuffix;
				_data = playerNameCommon;
			}
		}

		public void Request()
		{
			FriendList.FriendList.Instance.InviteFriendRequest(_data.PlayerId, _data.Name, b => { });
			// Hidden after sending, so this entry cannot send the invite twice; DisplayData shows
			// it again for the next result.
			RequestButton.SetState(false);
		}
	}
}
