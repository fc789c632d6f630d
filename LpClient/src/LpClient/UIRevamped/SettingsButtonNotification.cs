/*
 * Shows a notification count badge on the settings button from HelpShiftManager's count: it
 * subscribes to the change event in Awake, unsubscribes in OnDestroy and requests an asynchronous
 * count on each enable.
 */
using LpClient.HelpShift;
using LpClient.Utility;
using LpClient.Utility.Generic;
using UnityEngine;

namespace LpClient.UIRevamped
{
    public class SettingsButtonNotification : MonoBehaviour
    {
        public bool ForceCheck;

        public UILabel TotalCountLabel;
        public Transform TotalCountContainer;

        private int _totalCount = 0;
        
        private void Awake()
        {
            SingletonMonoBehaviourSimple<HelpShiftManager>.Instance.OnNotificationAmountChanged += NotificationAmountChanged;
            TotalCountContainer.SetState(false);
        }

        private void OnDestroy()
        {
            // The Unity object check skips the unsubscribe when the manager instance is null or
            // already destroyed.
            if (SingletonMonoBehaviourSimple<HelpShiftManager>.Instance)
            {
                SingletonMonoBehaviourSimple<HelpShiftManager>.Instance.OnNotificationAmountChanged -= NotificationAmountChanged;
            }
        }

        void OnEnable()
        {
            UpdateTotalNotificationCountAsync();
        }
        
        public void UpdateTotalNotificationCount()
        {
            _totalCount = SingletonMonoBehaviourSimple<HelpShiftManager>.Instance.GetNotificationCount(ForceCheck);
            TotalCountLabel.text = FormatNumber(_totalCount);
            TotalCountContainer.SetState(_totalCount > 0);
        }

        /// <summary>
        /// Writes nothing itself; the label here changes only through NotificationAmountChanged or
        /// UpdateTotalNotificationCount.
        /// </summary>
        public void UpdateTotalNotificationCountAsync()
        {
            SingletonMonoBehaviourSimple<HelpShiftManager>.Instance.GetNotificationCountAsync(ForceCheck);
        }

        void NotificationAmountChanged(int amount)
        {
            _totalCount = amount;
            TotalCountLabel.text = FormatNumber(_totalCount);
            TotalCountContainer.SetState(_totalCount > 0);
        }

        string FormatNumber(int number)
        {
            // Counts up to 99 print as digits and larger ones as "+"; for example, 7 gives "7" and
            // 150 gives "+". Zero formats to an empty string with "#", but the container is hidden
            // then.
            return (number <= 99) ? number.ToString("#") : "+";
        }
    }
}
