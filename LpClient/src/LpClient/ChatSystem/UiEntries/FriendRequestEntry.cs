/*
 * Shows one friend request with accept, reject and block buttons, whose labels are localized once
 * in Awake. Accepting sends the acceptance to FriendList and hides the whole entry. Rejecting
 * sends a rejection and swaps the accept and reject buttons for the block button.
 */
using LpClient;
using LpClient.ChatSystem.FriendList;
using LpClient.GUI.Generic.CollectionEntries;
using LpClient.Localization;
using LpClient.Utility;
using UnityEngine;

namespace LpClient.ChatSystem.UiEntries
{
	public class FriendRequestEntry : MonoBehaviour, ICollectionEntry
	{
		public UILabel NameLabel;
		public Transform AcceptButton;
		public Transform RejectButton;
		public Transform BlockButton;
		public Transform AcceptedContainer;
		public Transform BlockedContainer;
		public UILabel AcceptButtonLabel, RejectButtonLabel, BlockButtonLabel;

		private Friend _friend;

		private void Awake()
		{
			AcceptButtonLabel.text =
				LocalizationManager.Instance.UITexts.FriendRequestAccept;
			RejectButtonLabel.text =
				LocalizationManager.Instance.UITexts.FriendRequestReject;
			BlockButtonLabel.text =
				LocalizationManager.Instance.UITexts.FriendRequestBlock;
		}

		public void DisplayData(object o)
		{
			Friend friend = o as Friend;
			// A non-Friend argument is ignored and the previous friend stays stored.
			if (friend != null)
			{
				_friend = friend;

				NameLabel.text = _friend.Name;
				AcceptButton.SetState(true);
				RejectButton.SetState(true);
				AcceptedContainer.SetState(false);
			}
		}

		public void Accept()
		{
			FriendList.FriendList.Instance.AcceptFriendRequest(_friend.Id);
			AcceptButton.SetState(false);
			RejectButton.SetState(false);
			gameObject.SetState(false);
		}

		public void Refuse()
		{
			// The rejection result is ignored; the entry stays visible with only the block button.
			FriendList.FriendList.Instance.RejectFriendRequest(_friend.Id, b => { });
			AcceptButton.SetState(false);
			RejectButton.SetState(false);
			BlockButton.SetState(true);
		}
	}
}
