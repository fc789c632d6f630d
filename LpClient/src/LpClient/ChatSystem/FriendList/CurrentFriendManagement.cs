/*
 * A player-info popup shows a player's name and level, along with buttons to block, remove, or
 * invite to an alliance. Show fills the popup in, and toggles it: calling Show again for the
 * player already on screen hides the popup instead. The level comes from ClientCache.CachedFriends
 * when that entry is under ten minutes old. Otherwise a GetPlayerRequest is sent, its result is
 * cached, and it is shown only if the popup still targets that player. HandlePlayer enables the
 * invite button only when the own client is in an alliance and the target player is not.
 */
using LpClient.GameEvents;
using LpClient.Localization;
using LpClient.Network.PhotonEngine;
using LpClient.UIRevamped._Generic;
using LpClient.Utility;
using LpClient.Utility.Generic;
using UnityEngine;

using Common.Enum;

using System;
using System.Collections.Generic;
using LpClient.Metrics;
using LpClient.GUI.Toast;

namespace LpClient.ChatSystem.FriendList
{
    public class CurrentFriendManagement : MonoBehaviour
    {
        /// <summary>
        /// Added to localPosition after the world position is set. For example, with (200, 0, 0)
        /// the popup sits 200 local units to the right of the anchor.
        /// </summary>
        public Vector3 ContactInfoOffset = new Vector3(200, 0, 0);

        public UILabel Name;
        public UILabel Level;
        public UILabel RemoveLabel;
        public UILabel BlockLabel;
        public UILabel InviteToAllianceLabel;
        public UILabel InviteSentLabel;
        
        public UIButton InviteToAllianceButton;
        public UIButton DisabledInviteToAllianceButton;
        public UIButton BlockButton;
        public UIButton RemoveButton;
        
        /// <summary>
        /// Holds players invited while this component exists. It is never cleared, so reopening the
        /// popup for them shows the "sent" label.
        /// </summary>
        readonly List<Guid> _invitedPlayers = new List<Guid>();

        /// <summary>
        /// The player currently shown. Show sets it, the buttons read it, and the async level
        /// response checks against it.
        /// </summary>
        System.Guid _playerId;

        void Awake()
        {
            RemoveLabel.text = LocalizationManager.Instance.UITexts.FriendRequestRemove;
            BlockLabel.text = LocalizationManager.Instance.UITexts.FriendRequestBlock;
            InviteToAllianceLabel.text = LocalizationManager.Instance.UITexts.InviteToAllianceButton;
            InviteSentLabel.text = LocalizationManager.Instance.UITexts.AllianceInviteSent;
            // The disabled invite button explains itself with a toast. "Not in alliance" takes
            // priority. When the own client is in an alliance and the target is not, no toast is
            // shown.
            DisabledInviteToAllianceButton.onClick.Add(new EventDelegate(() =>
            {
                var cachedFriend = ClientCache.CachedFriends[_playerId];
                var ownClientIsInAlliance = ClientCache.IsInAlliance;
                var foundPlayerIsInAlliance = cachedFriend.PlayerCommon.AllianceId != Guid.Empty;

                if (!ownClientIsInAlliance)
                {
                    Toaster.Instance.CreateNotificationToast(ToastType.YouAreNotInAlliance);
                    return;
                }

                if (foundPlayerIsInAlliance)
                {
                    Toaster.Instance.CreateNotificationToast(ToastType.PlayerAlreadyInAlliance);
                }
            }));
            InviteToAllianceButton.onClick.Add(new EventDelegate(InviteToAllianceRequest));
            
        }
        
        public void Show(Guid playerId, string playerName, Vector3 position, bool isFriendManagement)
        {
            if (_invitedPlayers.Contains(playerId))
            {
                InviteSentLabel.gameObject.SetState(true);
                InviteToAllianceButton.gameObject.SetState(false);
            } 
            else
            {
                InviteSentLabel.gameObject.SetState(false);
                InviteToAllianceButton.gameObject.SetState(true);
            }
            
            // The level shows a placeholder and the invite button stays disabled until
            // HandlePlayer runs.
            Level.text = "?";
            InviteToAllianceButton.isEnabled = false;

            if (isFriendManagement)
            {
                BlockButton.SetState(true);
                RemoveButton.SetState(true);
            }
            else
            {
                BlockButton.SetState(false);
                RemoveButton.SetState(false);
            }

            // This check runs before _playerId is updated, so it compares against the previous
            // player. The same player while the popup is visible means the popup closes.
            if (CheckIfDisable(playerId))
            {
                gameObject.SetActive(false);
                return;
            }

            _playerId = playerId;

            GetLevelFromFriendCache(playerId);

            Name.text = playerName;
            transform.position = position;
            transform.localPosition += ContactInfoOffset;
            gameObject.SetActive(true);

            MetricsWrapper.LogMetrics("chat:playerInfo:entered");
        }

        private void GetLevelFromFriendCache(Guid playerId)
        {
            if (ClientCache.CachedFriends.ContainsKey(playerId))
            {
                // For example, an entry fetched at 12:00 UTC is reused until 12:10. After that,
                // the player is requested again.
                if (ClientCache.CachedFriends[playerId].FetchTime.AddMinutes(10) > DateTime.UtcNow)
                {
                    HandlePlayer(playerId);
                    return;
                }
            }
            
            // The level is blanked while the request is pending.
            Level.text = string.Empty;
            MessageHandler.Instance.SendOperation(new GetPlayerRequest(playerId,
                (short returnCode, CommonData.EntityCommons.PlayerCommon playerCommon) =>
                {
                    if (playerCommon != null)
                    {
                        ClientCache.CachedFriends[playerCommon.Id] = new FriendCacheData(playerCommon, DateTime.UtcNow);
                        // A late response for another player is still cached, but it does not
                        // change the labels.
                        if (playerId == _playerId)
                        {
                            HandlePlayer(playerId);
                        }
                    }
                }));
        }

        private void HandlePlayer(Guid playerId)
        {
            var playerCommon = ClientCache.CachedFriends[playerId];
            Level.text = playerCommon.PlayerCommon.Level.ToString();

            var ownClientIsInAlliance = ClientCache.IsInAlliance;
            var foundClientIsInAlliance = playerCommon.PlayerCommon.AllianceId != Guid.Empty;

            // The button is enabled only when the own client is in an alliance and the target
            // player has an empty AllianceId.
            if (!ownClientIsInAlliance || foundClientIsInAlliance)
            {
                InviteToAllianceButton.isEnabled = false;
            }
            else
            {
                InviteToAllianceButton.isEnabled = true;
            }

            // The color is refreshed here because isEnabled may have just changed.
            InviteToAllianceButton.GetComponent<ButtonDisabledColor>().UpdateColor();
        }
        
        private bool CheckIfDisable(Guid playerId)
        {
            if (_playerId == playerId && gameObject.activeSelf)
            {
                return true;
            }

            return false;
        }

        public void BlockRequest()
        {
            // Block and Remove hide the popup first, then send their request with a callback that
            // does nothing.
            gameObject.SetActive(false);
            FriendList.Instance.BlockPlayerRequest(_playerId, (e) => {});
        }

        public void RemoveRequest()
        {
            gameObject.SetActive(false);
            FriendList.Instance.RemoveFriendRequest(_playerId, (e) =>{});
        }

        void InviteToAllianceRequest()
        {
            // The UI and toast switch to the "sent" state before the request goes out. The player
            // is added to the invited list whatever the response is.
            InviteSentLabel.gameObject.SetState(true);
            InviteToAllianceButton.gameObject.SetState(false);
            
            Toaster.Instance.CreateNotificationToast(ToastType.AllianceInviteSent, UnityEngine.Color.green);
            
            MessageHandler.Instance.SendOperation(new Common.ClientRequests.Alliance.InviteToAllianceRequest(_playerId, s => {}));
            _invitedPlayers.Add(_playerId);
        }
    }
}
