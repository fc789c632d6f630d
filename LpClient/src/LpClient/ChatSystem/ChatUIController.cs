/*
 * A single shared controller holds references to the chat panels and friend widgets, and switches
 * which of them are visible. Initialize has to run first, because every field is null until then.
 * ShowNormalChat and ShowEventChat do nothing before that point. The donation, repair and
 * alliance-refresh actions reach their panels through ChatRoot, which is found from the normal
 * chat object's parent. Each of those actions does nothing while ChatRoot is null.
 */
using LpClient.ChatSystem.ChatChannelDisplayers;
using LpClient.ChatSystem.FriendList;
using UnityEngine;
using CommonData.EntityCommons;
using LpClient.GameEvents;
using LpClient.UIRevamped.StationUpgrade;
using LpClient.Utility;
using LpClient.Utility.Generic;
using System;
using LpClient.GUI.StationRepairUI;

namespace LpClient.ChatSystem
{
    public class ChatUiController
    {
        /// <summary>
        /// The instance is created eagerly, and the private constructor keeps it the only one.
        /// </summary>
        private static readonly ChatUiController _instance = new ChatUiController();

        private FriendList.CurrentFriendManagement _currentFriendManagement;
        private NewFriendManagement _newFriendManagement;
        private FriendChannelDisplayer _friendChannelDisplayer;
        
        private GameObject _normalChat;
        private GameObject _eventChat;
        private GameObject _friendChat;

        private ChatUiController()
        {
        }

        public static ChatUiController Instance
        {
            get
            {
                return _instance;
            }
        }

        public ChatSystemCompositionRoot ChatRoot
        {
            get
            {
                // ChatRoot is looked up again on every access. It is null before Initialize, and
                // also when the normal chat object has no parent.
                if (_normalChat == null || _normalChat.transform.parent == null)
                {
                    return null;
                }

                return _normalChat.transform.parent.GetComponent<ChatSystemCompositionRoot>();
            }
        }

        public void Initialize(CurrentFriendManagement currentFriendManagement, NewFriendManagement newFriendManagement, FriendChannelDisplayer friendChannelDisplayer, GameObject normalChat, GameObject eventChat, GameObject friendChat)
        {
            _currentFriendManagement = currentFriendManagement;
            _newFriendManagement = newFriendManagement;
            _friendChannelDisplayer = friendChannelDisplayer;
            // The player-info popup and the private chat displayer start hidden.
            // ShowCurrentFriendManagement and ShowPrivateChat bring them back.
            _currentFriendManagement.gameObject.SetActive(false);
            _friendChannelDisplayer.gameObject.SetActive(false);

            _normalChat = normalChat;
            _eventChat = eventChat;
            _friendChat = friendChat;
        }

        public void ShowNormalChat()
        {
            // Normal and event chat are shown one at a time, so both references must be set before
            // either can be switched.
            if (_normalChat != null && _eventChat != null)
            {
                _normalChat.SetActive(true);
                _eventChat.SetActive(false);
            }
        }

        public void ShowEventChat()
        {
            if (_normalChat != null && _eventChat != null)
            {
                _normalChat.SetActive(false);
                _eventChat.SetActive(true);
            }
        }

        public void ShowCurrentFriendManagement(Guid playerId, string playerName, Transform friendTransform, bool isFriendManagement)
        {
            // The popup is placed at the world position of the clicked entry's transform. Friend
            // chat and the new-friend panel are then hidden.
            _currentFriendManagement.Show(playerId, playerName, friendTransform.position, isFriendManagement);
            _friendChat.SetActive(false);
            _newFriendManagement.gameObject.SetActive(false);
        }

        public void ShowPrivateChat(FriendList.Friend friend)
        {
            // A private chat opens only while the chat panel is showing. Otherwise the call
            // changes nothing.
            if (ChatRoot.ChatToggler.IsChatShowing)
            {
                _friendChannelDisplayer.DisplayPrivateChat(friend);
                ChatChannelManager.Instance.DisplayFriendChannel(ClientCache.OwnPlayer.Id, friend);
                _friendChannelDisplayer.gameObject.SetActive(true);
                _newFriendManagement.gameObject.SetActive(false);
                _currentFriendManagement.gameObject.SetActive(false);
                
                return;
            }
        }

        public void ShowDonationUI(NewGalaxyObjectCommon stationObj)
        {
            if (ChatRoot != null)
            {
                // The donation and repair paths both set DisableChatCollider's state to false
                // before opening their panel.
                ChatRoot.ChatToggler.DisableChatCollider.SetState(false);
                // The selected station is stored on DonationController before the donation panel
                // is activated.
                DonationController.Instance.CurrentSelected = stationObj;
                ChatRoot.AllianceChannelDisplayer.StationUpgradeDonation.SetState(true);
            }
        }

        public void ShowRepairContributionUI(NewGalaxyObjectCommon stationId)
        {
            if (ChatRoot != null)
            {
                ChatRoot.ChatToggler.DisableChatCollider.SetState(false);


                var displayer = ChatRoot.AllianceChannelDisplayer.StationRepairContribution;
                displayer.SetState(true);
                // Display receives an empty callback, so nothing extra runs through it.
                displayer.Display(stationId, () => { });

            }
        }

        public void ReUpdateAllianceChat()
        {
            if (ChatRoot != null)
            {
                ChatRoot.AllianceChannelDisplayer.ReUpdateMessages();
            }
        }
        
        void OnApplicationPause(bool isPaused)
        {
            // Sets hideInput on every pause change, whatever the value of isPaused.
            TouchScreenKeyboard.hideInput = true;
        }
    }
}
