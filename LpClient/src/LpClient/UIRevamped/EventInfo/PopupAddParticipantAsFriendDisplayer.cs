/*
 * Popup shown for a tapped event participant, offering a friend request when one makes sense.
 * SetParticipantData stores the entry data and chooses between a status text and the add-friend
 * button. AddFriend sends the request for the stored player and closes the popup.
 */
using UnityEngine;

using LpClient.ChatSystem.FriendList;
using LpClient.GameEvents;
using LpClient.Localization;
using LpClient.GUI.Generic;
using LpClient.GUI;

namespace LpClient.UIRevamped.EventInfo
{
    public class PopupAddParticipantAsFriendDisplayer : MonoBehaviour
    {
        public UILabel FriendshipStatus;
        public GameObject AddFriendButton;

        private SharedEventParticipantEntryData _data;

        public void SetParticipantData(SharedEventParticipantEntryData data)
        {
            _data = data;
            DisplayFriendship();

            NGUIExtensions.SetText(AddFriendButton.GetComponent<UIButton>(), LocalizationManager.Instance.UITexts.FriendRequestAddFriend);
        }

        public void AddFriend()
        {
            // The request's completion callback does nothing, and the popup closes right after
            // sending.
            FriendList.Instance.InviteFriendRequest(_data.PlayerId, _data.PlayerName, (bool a) => { });

            // close
            GetComponent<TouchClose>().Close();
        }

        /// <summary>
        /// An existing friend shows their localized friend status, and the local player sees the
        /// self message. Anyone else gets an empty status, which SetFriendshipStatus turns into the
        /// add-friend button.
        /// </summary>
        private void DisplayFriendship()
        {
            var status = string.Empty;

            if (FriendList.Instance.HasFriendWithId(_data.PlayerId))
            {
                status = LocalizationManager.Instance.Friend.GetFriendStatus(FriendList.Instance.Friendstatus(_data.PlayerId)).Message;
            }
            else if (ClientCache.OwnPlayer.Id == _data.PlayerId)
            {
                status = LocalizationManager.Instance.Friend.FriendSelfMessage;
            }

            SetFriendshipStatus(status);
        }

        /// <summary>
        /// An empty or null status shows the button and hides the label; any other text hides the
        /// button and shows the text.
        /// </summary>
        private void SetFriendshipStatus(string status)
        {
            if (string.IsNullOrEmpty(status))
            {
                AddFriendButton.SetActive(true);
                FriendshipStatus.gameObject.SetActive(false);
            }
            else
            {
                AddFriendButton.SetActive(false);
                FriendshipStatus.gameObject.SetActive(true);
                FriendshipStatus.text = status;
            }
        }
    }
}
