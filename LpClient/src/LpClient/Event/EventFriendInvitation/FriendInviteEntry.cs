/*
 * Displays one friend in the invite list and forwards a press of its button to the panel's
 * controller.
 */
using LpClient.GUI;
using LpClient.GUI.Generic.CollectionEntries;
using LpClient.Localization;
using UnityEngine;

namespace LpClient.Event.EventFriendInvitation
{
    public class FriendInviteEntry : MonoBehaviour, ICollectionEntry
    {
        public UILabel NameLabel;
        public UIButton InviteButton;

        private EventInvitation _data;
        private EventFriendInviteController _eventFriendInviteController;

        private void Awake()
        {
            // Finds the controller in the scene once, on wake; `Invite` relies on it being
            // present.
            _eventFriendInviteController = FindObjectOfType<EventFriendInviteController>();
            InviteButton.SetText(LocalizationManager.Instance.UITexts.FriendInviteButton);
        }

        public void DisplayData(object o)
        {
            // Data that is not an `EventInvitation` leaves the entry unchanged.
            EventInvitation f = o as EventInvitation;
            if (f != null)
            {
                NameLabel.text = f.Name;
                _data = f;
                // Friends already invited get a disabled button, so a second invite cannot be sent
                // from this row.
                InviteButton.SetIsEnabled(!f.IsInvited);
            }
        }

        public void Invite()
        {
            // Disabled at once, before the controller redraws the list from the updated
            // invitation.
            InviteButton.SetIsEnabled(false);
            _eventFriendInviteController.Invite(_data.FriendId);
        }
    }
}
