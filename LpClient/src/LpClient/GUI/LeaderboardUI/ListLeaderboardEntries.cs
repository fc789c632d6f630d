/*
 * Lists a leaderboard as the top entries, then a gap, then the entries around the player's own
 * rank. Rows are numbered through SetPropertiesOnEntry as each entry is created, and OnEnabled is
 * raised whenever the list becomes active.
 */
using CommonData.EntityCommons;
using LpClient.GUI.Generic.CollectionEntries;
using UnityEngine;

namespace LpClient.GUI.LeaderboardUI
{
    public class ListLeaderboardEntries : ListEntries
    {
        public event LeaderboardListEvent OnEnabled = () => { };

        public Vector3 OwnRankOffset = new Vector3(0, -500, 0);
        private int _rank;

        private void Start()
        {
            // For an object that is active from the start, OnEnable and Start both raise the
            // event.
            if (gameObject.activeSelf)
            {
                OnEnabled.Invoke();
            }
        }

        private void OnEnable()
        {
            OnEnabled.Invoke();
        }

        public void DisplayLeaderboarData(LeaderboardDataCommon leaderboardDataCommon)
        {
            _rank = 1;
            // Each call resets the gap to 200 units down, replacing any inspector value.
            OwnRankOffset = new Vector3(0, -200, 0);
            DisplayCollection(leaderboardDataCommon.Top);
            NextPos += OwnRankOffset;
            // Surrounding rows are numbered from Rank - 2 upward as each passes through
            // SetPropertiesOnEntry, so an own Rank of 10 numbers them 8, 9, 10 and onward.
            _rank = leaderboardDataCommon.Rank - 2;
            if (leaderboardDataCommon.SurroundingEntries != null)
            {
                DisplayAdditional(leaderboardDataCommon.SurroundingEntries);
            }
        }

        protected override void SetPropertiesOnEntry(GameObject entry)
        {
            var leaderboardEntry = entry.GetComponent<LeaderboardEntry>();
            if (leaderboardEntry != null)
            {
                leaderboardEntry.Rank = _rank;
            }
            // The counter advances even for entries without a LeaderboardEntry component, so
            // numbers follow creation order.
            _rank++;
        }

        public void DisplayLeaderboarEntries(LeaderboardEntryCommon[] leaderboardDataCommon)
        {
            _rank = 1;
            DisplayCollection(leaderboardDataCommon);
        }

        public delegate void LeaderboardListEvent();
    }
}
