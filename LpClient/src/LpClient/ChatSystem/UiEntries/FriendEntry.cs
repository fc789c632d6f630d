/*
 * Shows one entry in the friend list: an established friend with name, last message, time and
 * online dot, or, for any other status, a name with a cancel option. DisplayData picks the layout
 * from the friend's status, and for friends UpdateMessage fills in the last message and, for an
 * event invite, the join button. Update then runs every frame, rewriting the time-ago text and
 * recoloring the dot only when the online flag changes. The button handlers pass the stored
 * friend's data to ChatUiController, FriendList or JoinEventLogic.
 */
using CommonData.TypeEnums;
using LpClient;
using LpClient.ChatSystem.FriendList;
using LpClient.Event;
using LpClient.GUI;
using LpClient.GUI.Generic.CollectionEntries;
using LpClient.Localization;
using LpClient.Network;
using LpClient.PusherChannelWrapper.PushMessageModels;
using LpClient.UIRevamped;
using LpClient.Utility;
using UnityEngine;

namespace LpClient.ChatSystem.UiEntries
{
	public class FriendEntry : MonoBehaviour, ICollectionEntry
	{
		public UILabel NameLabel;
		public UILabel CancelNameLabel;
		public UILabel MessageLabel;
		public UILabel TimeAgoLabel;
		public UILabel PendingRequestLabel;
		public GameObject ManagemenButton;
		public UISprite OnlineStatusSprite;
		public UIButton JoinEventButton;
		public Color OnlineColor, OfflineColor;
		/// <summary>
		/// Online state last painted, compared with the friend's current state each frame.
		/// </summary>
		private bool _isOnline;
		public Transform CancelContainer;
		private Friend _friend;
		/// <summary>
		/// Last message shown; Update keeps reformatting its age.
		/// </summary>
		private ChatMessageBase _msg;
		/// <summary>
		/// Set only when the last message is an event invite; JoinEvent does nothing while it is
		/// null.
		/// </summary>
		private EventInvitePushMessageAdapter _eventInvite;

		public void DisplayData(object o)
		{
			// as-cast: a non-Friend argument makes friend null, and the status switch then throws
			// NullReferenceException.
			Friend friend = o as Friend;
			_friend = friend;

			switch (friend.Status)
			{
				// Every status other than Friends uses the cancel layout and hides the message,
				// time, status dot and both buttons.
				default:
					TimeAgoLabel.gameObject.SetActive(false);
					NameLabel.gameObject.SetActive(false);
					MessageLabel.gameObject.SetActive(false);
					CancelContainer.SetState(true);
					OnlineStatusSprite.gameObject.SetActive(false);
					ManagemenButton.SetActive(false);
					JoinEventButton.gameObject.SetActive(false);
					break;

				case FriendStatus.Friends:
					CancelContainer.SetState(false);
					TimeAgoLabel.gameObject.SetActive(true);
					NameLabel.gameObject.SetActive(true);
					MessageLabel.gameObject.SetActive(true);
					OnlineStatusSprite.gameObject.SetActive(true);
					ManagemenButton.SetActive(true);
					// Cleared before UpdateMessage, which leaves the time text untouched when the
					// message has no timestamp.
					MessageLabel.text = string.Empty;
					TimeAgoLabel.text = string.Empty;
					UpdateMessage();
					break;
			}

			NameLabel.text = friend.Name;
			CancelNameLabel.text = friend.Name;
			_isOnline = friend.IsOnline;
			SetOnlineStatusColor();
			JoinEventButton.SetText(LocalizationManager.Instance.UITexts.FriendJoinEvent);

			UIButton cancelButton = CancelContainer.GetComponentInChildren<UIButton>();
			if (cancelButton != null)
			{
				cancelButton.SetText(LocalizationManager.Instance.UITexts.Cancel);
			}

			PendingRequestLabel.text = LocalizationManager.Instance.UITexts.FriendPendingRequest;
		}

		private void UpdateMessage()
		{
			_msg = _friend.LastMessage();
			if (_msg != null)
			{
				if (_msg is EventInvitePushMessageAdapter)
				{
					ChatMessageDisplayConfig displayConfig = _msg.GetDisplayConfig();
					_eventInvite = _msg as EventInvitePushMessageAdapter;
					// An invite shows fixed localized text instead of its message; the button is
					// shown per the config and is clickable only while the event is on.
					MessageLabel.text = LocalizationManager.Instance.Chat.EventInvitationText;
					JoinEventButton.gameObject.SetActive(displayConfig.ButtonActive);
					JoinEventButton.SetIsEnabled(_eventInvite.IsEventOn);
				}
				else
				{
					// e.g. sender "Kira" and message "hi" show as "Kira: hi".
					MessageLabel.text = _msg.Name + ": " + _msg.Message;
					JoinEventButton.gameObject.SetActive(false);
				}

				if (_msg.Timestamp != default(System.DateTime))
				{
					// This uses ConvertTimeSpan, but Update overwrites the label with the
					// seconds-free format on the next frame.
					TimeAgoLabel.text = TimeFormatter.ConvertTimeSpan(
						ServerTime.UtcNow - _msg.Timestamp
					);
				}
			}
			else
			{
				MessageLabel.text = string.Empty;
				TimeAgoLabel.text = string.Empty;
				JoinEventButton.gameObject.SetActive(false);
			}
		}

		public void JoinEvent()
		{
			if (_eventInvite != null)
			{
				ChatToggleButton.CurrentActiveChatToggleButton.ToggleChat();
				JoinEventLogic.JoinEventThroughFriendInvitation(
					_eventInvite.EventId,
					_eventInvite.ClusterId,
					_eventInvite.AreaId,
					() =>
					{
						JoinEventButton.gameObject.SetActive(false);
					}
				);
			}
		}

		private void Update()
		{
			if (_friend == null)
			{
				return;
			}

			// Recomputed every frame, unlike ChatMessageEntry's timed refresh.
			if (_msg != null && _msg.Timestamp != default(System.DateTime))
			{
				TimeAgoLabel.text = TimeFormatter.ConvertTimeSpanWithoutSeconds(
					ServerTime.UtcNow - _msg.Timestamp
				);
			}

			if (_isOnline != _friend.IsOnline)
			{
				_isOnline = _friend.IsOnline;
				SetOnlineStatusColor();
			}
		}

		private void SetOnlineStatusColor()
		{
			OnlineStatusSprite.color = _isOnline ? OnlineColor : OfflineColor;
		}

		public void ShowContactManagement()
		{
			ChatUiController.Instance.ShowCurrentFriendManagement(
				_friend.Id,
				_friend.Name,
				transform,
				true
			);
		}

		public void DisplayChatChannel()
		{
			// Only established friends open a private chat; other statuses do nothing.
			switch (_friend.Status)
			{
				case FriendStatus.Friends:
					ChatUiController.Instance.ShowPrivateChat(_friend);
					break;
			}
		}

		public void CancelRequest()
		{
			// The result callback is empty, so this entry is not changed here.
			FriendList.FriendList.Instance.CancelFriendRequest(_friend.Id, (a) => { });
		}
	}
}
