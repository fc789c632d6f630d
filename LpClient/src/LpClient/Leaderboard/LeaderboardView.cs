/*
 * Shows six leaderboard lists in a Unity panel and pulls their data from LeaderBoardController.
 * Awake registers the view with the controller and hooks each assigned list's OnEnabled event. A
 * board is requested only the first time its list is enabled, and later enables reuse the cached
 * copy. Each Show method toggles one shared loading displayer, which is on while the board is
 * null; otherwise it clears the list and redraws it. Start fills the header and tab labels from
 * the localization manager.
 */
using CommonData.EntityCommons;
using LpClient.GUI.Generic;
using LpClient.GUI.LeaderboardUI;
using LpClient.LoadScene;
using LpClient.Localization;
using LpClient.UIRevamped.UiSpawner;
using LpClient.Utility;
using LpClient.Utility.Generic;
using UnityEngine;

namespace LpClient.Leaderboard
{
    public class LeaderboardView : MonoBehaviour
    {
        public UILabel HeaderLabel;
        
        public TabController GlobalTab;
        public TabController LocalTab;
        public TabController FriendTab;

        public TabController[] AllTimes;
        public TabController[] Dailies;

        [Header("Lists")]
        public ListLeaderboardEntries GlobalList;
        public ListLeaderboardEntries GlobalDailyList;
        public ListLeaderboardEntries LocalList;
        public ListLeaderboardEntries LocalDailyList;
        public ListLeaderboardEntries FriendList;
        public ListLeaderboardEntries AllianceList;

        /// <summary>
        /// Must be assigned in the inspector: Awake calls SetView on it first, and every OnEnabled
        /// handler reads boards from it.
        /// </summary>
        public LeaderBoardController LeaderboardController;
        /// <summary>
        /// Per-list caches. A null value makes the next OnEnabled ask the controller again, so a
        /// board that came back null is requested again on the next enable.
        /// </summary>
        private LeaderboardDataCommon _globalList;
        private LeaderboardDataCommon _globalDailyList;
        private LeaderboardDataCommon _localList;
        private LeaderboardDataCommon _localDailyList;
        private LeaderboardEntryCommon[] _friendEntries;
        private LeaderboardDataCommon _allianceList;
        private SynchronousLoadingDisplayer _loading;
        /// <summary>
        /// Created on first use through UiSpawner and reused afterwards. All six lists share this
        /// one loading indicator, so whichever Show call ran last decides whether it is visible.
        /// </summary>
        private SynchronousLoadingDisplayer Loading
        {
            get
            {
                if (_loading == null)
                {
                    _loading = SingletonMonoBehaviourSimple<UiSpawner>.Instance.Spawn<SynchronousLoadingDisplayer>(true);
                }

                return _loading;
            }
        }

        private void Awake()
        {
            LeaderboardController.SetView(this);
            
            if (GlobalList != null)
                GlobalList.OnEnabled += () =>
                {
                    // When the board comes back null, as LeaderBoardData's getters do before a
                    // reply arrives, ShowGlobalBoard(null) turns the loading indicator on and the
                    // cache stays null.
                    if (_globalList == null)
                    {
                        _globalList = LeaderboardController.GetGlobalBoard();
                        ShowGlobalBoard(_globalList);
                    }
                };
            
            if (GlobalDailyList != null)
                GlobalDailyList.OnEnabled += () =>
                {
                    if (_globalDailyList == null)
                    {
                        _globalDailyList = LeaderboardController.GetGlobalDailyBoard();
                        ShowGlobalDailyBoard(_globalDailyList);
                    }
                };

            if (LocalList != null)
                LocalList.OnEnabled += () =>
                {
                    if (_localList == null)
                    {
                        _localList = LeaderboardController.GetLocalBoard();
                        ShowLocalBoard(_localList);
                    }
                };

            if (LocalDailyList != null)
                LocalDailyList.OnEnabled += () =>
                {
                    if (_localDailyList == null)
                    {
                        _localDailyList = LeaderboardController.GetLocalDailyBoard();
                        // Unlike the other five handlers, this one does not pass a null local
                        // daily board on, so no loading indicator is shown for this list while it
                        // waits.
                        if (_localDailyList != null)
                        {
                            ShowLocalDailyBoard(_localDailyList);
                        }
                    }
                };

            if (FriendList != null)
                FriendList.OnEnabled += () =>
                {
                    if (_friendEntries == null)
                    {
                        _friendEntries = LeaderboardController.GetFriendEntries();
                        ShowFriendBoard(_friendEntries);
                    }
                };

            if (AllianceList != null)
                AllianceList.OnEnabled += () =>
                {
                    if (_allianceList == null)
                    {
                        _allianceList = LeaderboardController.GetAllianceBoard();
                        ShowAllianceBoard(_allianceList);
                    }
                };
        }

        private void Start()
        {
            if (HeaderLabel != null)
                HeaderLabel.text = LocalizationManager.Instance.UITexts.LeaderboardHeader;

            if (GlobalTab != null)
                GlobalTab.SetTabHeader(LocalizationManager.Instance.UITexts.LeaderboardGlobalTab);
            if (LocalTab != null)
                LocalTab.SetTabHeader(LocalizationManager.Instance.UITexts.LeaderboardLocalTab);
            if (FriendTab != null)
                FriendTab.SetTabHeader(LocalizationManager.Instance.UITexts.LeaderboardFriendTab);

            // The AllTimes and Dailies arrays are iterated without the null checks used for the
            // single tabs above, so both must be assigned.
            foreach (var time in AllTimes)
            {
                time.SetTabHeader(LocalizationManager.Instance.UITexts.LeaderboardAllTimeText);
            }
            foreach (var daily in Dailies)
            {
                daily.SetTabHeader(LocalizationManager.Instance.UITexts.LeaderboardDailyText);
            }
        }

        public void ShowGlobalBoard(LeaderboardDataCommon leaderboardData)
        {
            // Returning before touching Loading means no loading displayer is spawned for a list
            // this view does not have.
            if (GlobalList == null)
            {
                return;
            }

            // True when the board is null, so the indicator shows while the view waits and hides
            // as soon as a board is passed in.
            Loading.transform.SetState(leaderboardData == null);

            if (leaderboardData != null)
            {
                // Clearing first keeps entries from an earlier board from remaining when a
                // refreshed board is drawn.
                GlobalList.ClearEntries();
                GlobalList.DisplayLeaderboarData(leaderboardData);
            }
        }

        public void ShowGlobalDailyBoard(LeaderboardDataCommon leaderboardData)
        {
            if (GlobalDailyList == null)
            {
                return;
            }

            Loading.transform.SetState(leaderboardData == null);

            if (leaderboardData != null)
            {
                GlobalDailyList.ClearEntries();
                GlobalDailyList.DisplayLeaderboarData(leaderboardData);
            }
        }

        public void ShowLocalBoard(LeaderboardDataCommon leaderboardData)
        {
            if (LocalList == null)
            {
                return;
            }

            Loading.transform.SetState(leaderboardData == null);

            if (leaderboardData != null)
            {
                LocalList.ClearEntries();
                LocalList.DisplayLeaderboarData(leaderboardData);
            }
        }

        public void ShowLocalDailyBoard(LeaderboardDataCommon leaderboardData)
        {
            if (LocalDailyList == null)
            {
                return;
            }

            Loading.transform.SetState(leaderboardData == null);

            if (leaderboardData != null)
            {
                LocalDailyList.ClearEntries();
                LocalDailyList.DisplayLeaderboarData(leaderboardData);
            }
        }

        public void ShowFriendBoard(LeaderboardEntryCommon[] leaderboardEntries)
        {
            if (FriendList == null)
            {
                return;
            }

            Loading.transform.SetState(leaderboardEntries == null);

            if (leaderboardEntries != null)
            {
                FriendList.ClearEntries();
                // Friend boards are plain entry arrays, so the entries method is used instead of
                // the one that takes a whole board.
                FriendList.DisplayLeaderboarEntries(leaderboardEntries);
            }
        }

        public void ShowAllianceBoard(LeaderboardDataCommon leaderboardData)
        {
            if (AllianceList == null)
            {
                return;
            }

            Loading.transform.SetState(leaderboardData == null);
            if (leaderboardData != null)
            {
                AllianceList.ClearEntries();
                // Only the Top entries are passed on, so this method does not show the
                // SurroundingEntries or Rank of an alliance board.
                AllianceList.DisplayLeaderboarEntries(leaderboardData.Top);
            }
        }
    }
}
