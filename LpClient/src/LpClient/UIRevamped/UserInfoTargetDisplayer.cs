/*
 * Variant of the HUD panel that describes the currently selected target instead of the local
 * player. It subscribes to no events. OnEnable instead polls DisplayInfos every second, starting
 * without delay. Each pass draws the selected player's basic info, always uses the no-alliance
 * layout, and hides the achievement container when the selected object's type is listed in
 * NoAchievement. Awake and OnEnable override the base versions without calling them, so this
 * instance never sets UserInfoDisplayer.Instance.
 */
using CommonData.EntityCommons;
using CommonData.TypeEnums;
using LpClient;
using LpClient.Alliance;
using LpClient.GameEvents;
using LpClient.Localization;
using LpClient.Utility;
using System;
using System.Collections.Generic;

namespace LpClient.UIRevamped
{
	public class UserInfoTargetDisplayer : UserInfoDisplayer
	{
		/// <summary>
		/// Selecting an object of one of these types hides the achievement point container.
		/// </summary>
		private static List<GalaxyObjectType> NoAchievement = new List<GalaxyObjectType>
		{
			GalaxyObjectType.Black_Hole,
			GalaxyObjectType.Anomaly,
			GalaxyObjectType.Planet,
			GalaxyObjectType.Station,
			GalaxyObjectType.Warp_Gate,
			GalaxyObjectType.NPC_InitialBase
		};

		protected override void Awake()
		{
			this.ExplainAchievementPoint.text = LocalizationManager.Instance.UITexts.BubbleTexts.AchievementPoint;
		}

		private void Start()
		{
			// The overridden Awake skips the base's position capture, so the layout position is
			// captured here instead.
			this._originAchievementPointContainer = this.AchievementPointContainer.transform.localPosition;
		}

		protected override void OnEnable()
		{
			base.InvokeRepeating("DisplayInfos", 0f, 1f);
		}

		public override void DisplayInfos()
		{
			Guid currentSelectedGalaxyObjectAllianceId = ClientCache.CurrentSelectedGalaxyObjectAllianceId;
			if (ClientCache.CurrentSelectedPlayer != null)
			{
				// Player info is drawn only when a player is selected. Otherwise the labels keep
				// their previous values.
				this.DisplayPlayerBasicInfo(ClientCache.CurrentSelectedPlayer);
			}
			this.DisplayWithoutAlliance();
			if (ClientCache.CurrentSelectedNewGalaxyObjectCommon != null)
			{
				// The selected object's numeric Type is cast to GalaxyObjectType before the
				// lookup.
				bool show = !UserInfoTargetDisplayer.NoAchievement.Contains((GalaxyObjectType)ClientCache.CurrentSelectedNewGalaxyObjectCommon.Type);
				this.AchievementPointContainer.SetState(show);
			}
		}
	}
}
