/*
 * Unity panel for answering friend requests and searching players by name. Each enable clears old
 * search results, subscribes to FriendList.Instance so the list of incoming invites redraws on
 * updates, and fills the labels with localized text. SearchByName trims the input, enforces a
 * configured minimum length and sends a synchronous name lookup. The results are filtered in two
 * passes before display, and OnSearchRequest reports whether anything remained.
 */
using System.Collections.Generic;
using System.Linq;
using Common.Constants;
using Combat.Network.Requests.Friend;
using CommonData.EntityCommons;
using CommonData.TypeEnums;
using LpClient.GameEvents;
using LpClient.GUI.Generic;
using LpClient.LoadScene;
using LpClient.Utility;
using LpClient.Utility.Generic;
using UnityEngine;
using LpClient.GUI.Generic.CollectionEntries;
using LpClient.Localization;

namespace LpClient.ChatSystem.FriendList
{
    public class NewFriendManagement : MonoBehaviour
    {
        public UILabel NoFriendRequestLabel;

        public GameObject NoneFoundContainer;

        public UILabel NoneFoundLabel;

        public ListEntries RequestEntries;

        public ListEntries SearchEntries;

        public UILabel SearchInputLabel;

        public Transform SearchLoadingContainer;

        public UIScrollView SearchScrollView;

        public UILabel Header;

        public TabController SearchTab;

        public TabController RequestTab;

        public Transform QueryStringTooShort;

        public UILabel QueryStringTooShortLabel;

        public delegate void FriendDisplayEvent(bool success);

        /// <summary>
        /// Starts with an empty handler, so raising it without subscribers is harmless.
        /// </summary>
        public event FriendDisplayEvent OnSearchRequest = Success => { };

        private void OnEnable()
        {
            SearchEntries.ClearEntries();
            FriendList.Instance.OnFriendsUpdated += RefreshRequestsWaitingConfirmation;
            RefreshRequestsWaitingConfirmation();
            Header.text = LocalizationManager.Instance.UITexts.FriendManageHeader;
            SearchTab.SetTabHeader(LocalizationManager.Instance.UITexts.FriendManageSearch);
            RequestTab.SetTabHeader(LocalizationManager.Instance.UITexts.FriendManageRequest);
            SearchInputLabel.text = LocalizationManager.Instance.UITexts.FriendSearchInputText;
            NoFriendRequestLabel.text = LocalizationManager.Instance.UITexts.FriendNoRequest;
            NoneFoundLabel.text = LocalizationManager.Instance.UITexts.FriendNoneFound;
            QueryStringTooShortLabel.text = LocalizationManager.Instance.UITexts.QueryStringTooShort;
        }

        /// <summary>
        /// Does nothing when RequestEntries is missing. It lists only IncomingInvite friends and
        /// shows the "no request" label when there are none; DisplayCollection is still called with
        /// an empty array.
        /// </summary>
        private void RefreshRequestsWaitingConfirmation()
        {
            if (RequestEntries != null)
            {
                RequestEntries.ClearEntries();
                var friends = new List<Friend>();
                foreach (var friend in FriendList.Instance.CurrentFriends)
                {
                    var status = friend.Status;
                    if (status == FriendStatus.IncomingInvite && status != null)
                    {
                        friends.Add(friend);
                    }
                }

                if (friends.Any())
                {
                    NoFriendRequestLabel.gameObject.SetActive(false);
                }
                else
                {
                    NoFriendRequestLabel.gameObject.SetActive(true);
                }

                RequestEntries.DisplayCollection(friends.ToArray());
            }
        }

        public void SearchByName()
        {
            var queryString = SearchInputLabel.text;
            // Trimming keeps surrounding spaces from counting toward the minimum; if the minimum
            // were 3, "  ab " would become "ab" and show the too-short hint.
            queryString = queryString.Trim();

            // Both hints are hidden before each attempt, so only the outcome of this search is
            // shown.
            QueryStringTooShort.SetState(false);
            NoneFoundContainer.SetState(false);

            if (queryString.Length >= Conf.Instance.StringLengthConstant.FriendQueryMinLength)
            {
                // Old results are cleared only for a long enough query; a query that is too short
                // leaves the previous results on screen.
                SearchEntries.ClearEntries();
                SearchScrollView.ResetPosition();
                SynchronousMessageHandler.Instance.SendSynchronousOperation(
                    new GetFriendByNameRequest(queryString,
                        (s, playerSearchResults) =>
                        {
                            // The blocked-by filter runs first, then CleanSearchResults; an empty
                            // result after filtering reports false even if the server found
                            // players.
                            var newSearchResults = ClearSearchResultOfBlocked(playerSearchResults);
                            playerSearchResults = newSearchResults.ToArray();
                            playerSearchResults = CleanSearchResults(playerSearchResults);
                            SearchEntries.DisplayCollection(playerSearchResults);

                            if (playerSearchResults.Length == 0)
                            {
                                NoneFoundContainer.SetState(true);
                                OnSearchRequest(false);
                            }
                            else
                            {
                                OnSearchRequest(true);
                            }
                        }));
            }
            else
            {
                QueryStringTooShort.SetState(true);
            }
        }

        /// <summary>
        /// Drops players who have blocked the local player (BlockedByFriend). Friendstatus throws
        /// for a known id whose status is null.
        /// </summary>
        private static List<PlayerNameCommon> ClearSearchResultOfBlocked(PlayerNameCommon[] playerSearchResults)
        {
            var newSearchResults = new List<PlayerNameCommon>();
            foreach (var playerNameCommon in playerSearchResults)
            {
                if (FriendList.Instance.HasFriendWithId(playerNameCommon.PlayerId))
                {
                    if (FriendList.Instance.Friendstatus(playerNameCommon.PlayerId) == FriendStatus.BlockedByFriend)
                    {
                        continue;
                    }
                }
                newSearchResults.Add(playerNameCommon);
            }
            return newSearchResults;
        }

        /// <summary>
        /// Keeps players not in the roster, plus those the local player has blocked; it drops the
        /// own player and any other known relation. Example: results own, X (Friends), Y
        /// (BlockedFriend), Z (unknown) give Y and Z.
        /// </summary>
        private PlayerNameCommon[] CleanSearchResults(PlayerNameCommon[] commons)
        {
            var result = new List<PlayerNameCommon>();

            foreach (var playerNameCommon in commons)
            {
                if (playerNameCommon.PlayerId != ClientCache.OwnPlayer.Id)
                {
                    if (FriendList.Instance.HasFriendWithId(playerNameCommon.PlayerId))
                    {
                        if (FriendList.Instance.Friendstatus(playerNameCommon.PlayerId) == FriendStatus.BlockedFriend)
                        {
                            result.Add(playerNameCommon);
                        }
                    }
                    else
                    {
                        result.Add(playerNameCommon);
                    }
                }
            }
            return result.ToArray();
        }
    }
}
