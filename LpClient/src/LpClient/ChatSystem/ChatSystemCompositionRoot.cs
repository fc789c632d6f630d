/*
 * Wires the chat scene's inspector-assigned displayers and panels into the chat managers when the
 * object is enabled. Setup runs at most once per component, and only once the player exists in the
 * client cache. If the player is not ready yet, setup waits for the next OnEnable. The channel
 * manager gets its four channel displayers first, then the friend list displayer gets the
 * FriendList instance, then the UI controller gets the friend management panels and chat objects.
 */
using LpClient.ChatSystem.ChatChannels;
using LpClient.ChatSystem.ChatChannelDisplayers;
using LpClient.ChatSystem.FriendList;
using LpClient.GameEvents;
using LpClient.UIRevamped;
using UnityEngine;

namespace LpClient.ChatSystem
{
    public class ChatSystemCompositionRoot: MonoBehaviour
    {
        public GameObject NormalChat, EventChat;
        public CurrentFriendManagement CurrentFriendManagement;
        public NewFriendManagement NewFriendManagement;
        public FriendListDisplayer FriendListDisplayer;
        public EventChannelDisplayer EventChannelDisplayer;
        public FriendChannelDisplayer FriendChannelDisplayer;
        public AllianceChannelDisplayer AllianceChannelDisplayer;
        public GlobalChannelDisplayer GlobalChannelDisplayer;
	    public ChatToggleButton ChatToggler;

        public bool IsInitialized { get; set; }

        void OnEnable()
        {
            TryInitializing();
        }

        void TryInitializing()
        {
            if (ClientCache.IsPlayerCreated && !IsInitialized)
            {
                // Set before the setup calls, so the guard stays closed even if a later call
                // throws.
                IsInitialized = true;
                ChatChannelManager.Instance.InitializeDisplayers(GlobalChannelDisplayer, AllianceChannelDisplayer, FriendChannelDisplayer, EventChannelDisplayer);
                var friendList = FriendList.FriendList.Instance;
                FriendListDisplayer.Initialize(friendList);
                // The friend channel displayer is passed both as a component and as its
                // GameObject. The GameObject goes in the final slot, after the normal and event
                // chat objects.
                ChatUiController.Instance.Initialize(CurrentFriendManagement, NewFriendManagement, FriendChannelDisplayer, NormalChat, EventChat, FriendChannelDisplayer.gameObject);         
            }
        }
    }
}
