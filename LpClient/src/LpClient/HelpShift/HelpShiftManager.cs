using System;
using System.Collections.Generic;
using LpClient.Utility.Generic;
using UnityEngine;

namespace LpClient.HelpShift
{
    /// <summary>
    /// The game's side of the Helpshift support chat: remembers the device token and whether
    /// support was set up, counts support messages that arrived as push notifications and were not
    /// read yet, and tells listeners when that count changes. No support service is reached from
    /// this build, so nothing but pushes adds to the count.
    /// </summary>
    public class HelpShiftManager : SingletonMonoBehaviourSimple<HelpShiftManager>
    {
        public event Action<int> OnNotificationAmountChanged = amount => { };

        private int _unreadCount;

        public bool IsInitialized { get; private set; }
        public bool IsLoggedIn { get; private set; }
        public string DeviceToken { get; private set; }

        /// <summary>
        /// Sets support up for the signed-in player.
        /// </summary>
        public void Initialize()
        {
            IsInitialized = true;
            IsLoggedIn = true;
        }

        /// <summary>
        /// Sets support up before any login, for players who cannot sign in.
        /// </summary>
        public void InitializeWithoutLogin()
        {
            IsInitialized = true;
            IsLoggedIn = false;
        }

        public void RegisterDeviceToken(string deviceToken)
        {
            DeviceToken = deviceToken;
        }

        /// <summary>
        /// Opening the conversation shows every waiting message, so the unread count drops to zero.
        /// </summary>
        public void OnShowConversationClick()
        {
            if (!IsInitialized)
            {
                Debug.LogWarning("HelpShift conversation requested before HelpShift was initialized");
                return;
            }
            SetUnreadCount(0);
        }

        /// <summary>
        /// A Helpshift push stands for one new support message.
        /// </summary>
        public void HandlePushNotification(Dictionary<string, object> pushNotificationData)
        {
            SetUnreadCount(_unreadCount + 1);
        }

        public int GetNotificationCount(bool forceCheck)
        {
            return _unreadCount;
        }

        /// <summary>
        /// The count is handed out through OnNotificationAmountChanged.
        /// </summary>
        public void GetNotificationCountAsync(bool forceCheck)
        {
            OnNotificationAmountChanged(_unreadCount);
        }

        private void SetUnreadCount(int count)
        {
            if (_unreadCount == count)
            {
                return;
            }
            _unreadCount = count;
            OnNotificationAmountChanged(_unreadCount);
        }
    }
}
