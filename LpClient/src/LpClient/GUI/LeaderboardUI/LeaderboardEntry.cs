/*
 * Fills one leaderboard row from a LeaderboardEntryCommon with name, level, score and the Rank the
 * owning list set before DisplayData. The row is highlighted for the player's own entry or own
 * alliance. Awake picks the explanation text for alliance or player points, and a click is logged
 * as a UI metric.
 */
using CommonData.EntityCommons;
using LpClient.GameEvents;
using LpClient.Localization;
using LpClient.Metrics;
using LpClient.Utility;
using UnityEngine;
using LpClient.GUI.Generic.CollectionEntries;

namespace LpClient.GUI.LeaderboardUI
{
    public class LeaderboardEntry : MonoBehaviour, ICollectionEntry
    {


        public UILabel RankLabel;
        public UILabel Name;
        public UILabel Level;
        public UILabel Score;
        public UILabel ExplainLabel;

        public bool IsAlliance;

		public LeaderboardEntry()
		{
			
		}

        public static Color OwnPlayerColor = new Color(1f, 1f, 0f); //Yellow
        public static Color OtherPlayerColor = new Color(1f, 1f, 1f); //white

        /// <summary>
        /// Set by the list before DisplayData, which prints it with a trailing dot, so 3 becomes
        /// "3.".
        /// </summary>
        public int Rank { get; set; }

        void Awake()
        {
            if(IsAlliance)
            {
                ExplainLabel.text = LocalizationManager.Instance.UITexts.BubbleTexts.AlliancePoint;
            }
            else
            {
                ExplainLabel.text = LocalizationManager.Instance.UITexts.BubbleTexts.AchievementPoint;
            }
        }

        public void DisplayData(object o)
        {
            // Any other type of object leaves the labels untouched.
            if (o is LeaderboardEntryCommon)
            {
                var entryCommon = o as LeaderboardEntryCommon;
                Name.text = entryCommon.Name;

                // For the player's own row the level is taken from the client cache rather than
                // from the entry.
                if (entryCommon.Id == ClientCache.OwnPlayer.Id)
                {
                    Level.text = ClientCache.OwnPlayer.Level.ToString();
                }
                else
                {
                    Level.text = entryCommon.Level.ToString();
                }

                Score.text = entryCommon.Score.ToString();
                RankLabel.text = Rank + ".";
                // && binds tighter than ||, so the row is highlighted when its id equals the
                // player's id or the player's alliance id; the second case covers rows on alliance
                // boards.
                if (ClientCache.OwnPlayer != null && entryCommon.Id == ClientCache.OwnPlayer.Id || entryCommon.Id == ClientCache.OwnPlayer.AllianceId)
                {
                    Name.color = OwnPlayerColor;
                }
                else
                {
                    Name.color = OtherPlayerColor;
                }
            }
        }

    	public void OnClick()
		{
			MetricsWrapper.LogUiMetrics("misc:leaderBoardEntry");
		}

    }
}
