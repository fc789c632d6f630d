/*
 * Fills the HUD panel with the local player's level, XP progress, name and score, plus the
 * alliance name, alliance credit and role badge when the player is in an alliance. While enabled
 * it listens to eleven game events, and each handler redraws the panel through DisplayInfos.
 * OnDisable removes the same listeners. DisplayInfos branches on alliance membership. Without an
 * alliance it draws synchronously. With one it waits for the alliance callback, and for a stations
 * callback when none are cached, before DisplayAlliance draws everything. The static Instance is
 * reassigned in Awake, in OnEnable and once a second by SetSelfInstance.
 */
using CommonData.EntityCommons;
using CommonData.SharedDataInterfaces;
using CommonData.TypeEnums;
using Common.Constants;
using LpClient;
using LpClient.Alliance;
using LpClient.GalaxyMap.GameEvent;
using LpClient.GameEvents;
using LpClient.GameEvents.InheritedGameEvents.AllianceStationEvents;
using LpClient.GameEvents.InheritedGameEvents.PlayerEvents;
using LpClient.GameEvents.InheritedGameEvents.SceneEvents;
using LpClient.GameState;
using LpClient.Localization;
using LpClient.Metrics;
using LpClient.UIRevamped.GemShop;
using LpClient.UIRevamped.ResourceBar;
using LpClient.Utility;
using System.Linq;
using UnityEngine;

namespace LpClient.UIRevamped
{
	public class UserInfoDisplayer : MonoBehaviour
	{
		/// <summary>
		/// Points at the displayer that last assigned itself. UserInfoTargetDisplayer overrides
		/// Awake and OnEnable without calling these versions, so it never takes this slot.
		/// </summary>
		public static UserInfoDisplayer Instance;

		public UILabel UserLevelLabel;

		public UISprite UserXPFilledSprite;

		public UILabel UserNameLabel;

		public UILabel UserAllianceLabel;

		public ResourceInfoDisplayer ResourceInfoDisplayer;

		public UILabel AllianceCreditAmountLabel;

		public ResourceBarEntry AllianceCreditBarEntry;

		public UILabel AchivementPointLabel;

		public Transform AchievementPointContainer;

		public UILabel ExplainBadge;

		public UILabel ExplainAchievementPoint;

		public GemShopDisplayer GemShop;

		public RoleBadgeIcon RoleBadgeDisplay;

		/// <summary>
		/// Layout position of the achievement point container, captured in Awake.
		/// DisplayAllianceInfo moves the container back here, and DisplayWithoutAlliance moves it
		/// up to where the alliance label sits.
		/// </summary>
		protected Vector3 _originAchievementPointContainer;

		protected virtual void Awake()
		{
			UserInfoDisplayer.Instance = this;
			// Captured before any display call moves the container, so it holds the layout's
			// starting position.
			this._originAchievementPointContainer = this.AchievementPointContainer.transform.localPosition;
			this.ExplainAchievementPoint.text = LocalizationManager.Instance.UITexts.BubbleTexts.AchievementPoint;
		}

		protected virtual void OnEnable()
		{
			UserInfoDisplayer.Instance = this;
			// OnDisable removes these same eleven subscriptions, so adding or dropping an event
			// means changing both lists together.
			Events.AddListener<PlayerInfoChangeEvent>(new Events.EventDelegate<PlayerInfoChangeEvent>(this.HandleEvent));
			Events.AddListener<PlayerBuildingFinishedConstructionEvent>(new Events.EventDelegate<PlayerBuildingFinishedConstructionEvent>(this.HandleEvent));
			Events.AddListener<BuildSceneLoadedEvent>(new Events.EventDelegate<BuildSceneLoadedEvent>(this.HandleEvent));
			Events.AddListener<MapLoadedEvent>(new Events.EventDelegate<MapLoadedEvent>(this.HandleEvent));
			Events.AddListener<AllianceJoinEvent>(new Events.EventDelegate<AllianceJoinEvent>(this.HandleEvent));
			Events.AddListener<AllianceLeaveEvent>(new Events.EventDelegate<AllianceLeaveEvent>(this.HandleEvent));
			Events.AddListener<StationBuildingStartHealDoneEvent>(new Events.EventDelegate<StationBuildingStartHealDoneEvent>(this.HandleEvent));
			Events.AddListener<StationRaidStartEvent>(new Events.EventDelegate<StationRaidStartEvent>(this.HandleEvent));
			Events.AddListener<RelicStartRaidEvent>(new Events.EventDelegate<RelicStartRaidEvent>(this.HandleEvent));
			Events.AddListener<StationAttackStartEvent>(new Events.EventDelegate<StationAttackStartEvent>(this.HandleEvent));
			Events.AddListener<AllianceSetPlayerRoleEvent>(new Events.EventDelegate<AllianceSetPlayerRoleEvent>(this.HandleEvent));
			// Draws once straight away so the panel is filled before any event arrives.
			this.DisplayInfos();
			// Starting 0.5 s after enabling and repeating every second, this reclaims Instance for
			// this object if another displayer has set it. The CancelInvoke in OnDisable stops the
			// repeats.
			base.InvokeRepeating("SetSelfInstance", 0.5f, 1f);
		}

		private void HandleEvent(AllianceSetPlayerRoleEvent e)
		{
			this.DisplayInfos();
		}

		private void OnDisable()
		{
			Events.RemoveListener<PlayerInfoChangeEvent>(new Events.EventDelegate<PlayerInfoChangeEvent>(this.HandleEvent));
			Events.RemoveListener<PlayerBuildingFinishedConstructionEvent>(new Events.EventDelegate<PlayerBuildingFinishedConstructionEvent>(this.HandleEvent));
			Events.RemoveListener<BuildSceneLoadedEvent>(new Events.EventDelegate<BuildSceneLoadedEvent>(this.HandleEvent));
			Events.RemoveListener<MapLoadedEvent>(new Events.EventDelegate<MapLoadedEvent>(this.HandleEvent));
			Events.RemoveListener<AllianceJoinEvent>(new Events.EventDelegate<AllianceJoinEvent>(this.HandleEvent));
			Events.RemoveListener<AllianceLeaveEvent>(new Events.EventDelegate<AllianceLeaveEvent>(this.HandleEvent));
			Events.RemoveListener<StationBuildingStartHealDoneEvent>(new Events.EventDelegate<StationBuildingStartHealDoneEvent>(this.HandleEvent));
			Events.RemoveListener<StationRaidStartEvent>(new Events.EventDelegate<StationRaidStartEvent>(this.HandleEvent));
			Events.RemoveListener<RelicStartRaidEvent>(new Events.EventDelegate<RelicStartRaidEvent>(this.HandleEvent));
			Events.RemoveListener<StationAttackStartEvent>(new Events.EventDelegate<StationAttackStartEvent>(this.HandleEvent));
			Events.RemoveListener<AllianceSetPlayerRoleEvent>(new Events.EventDelegate<AllianceSetPlayerRoleEvent>(this.HandleEvent));
			// Stops the repeating SetSelfInstance started in OnEnable.
			base.CancelInvoke();
		}

		public void LevelExpIconOnClick()
		{
			// Only logs a UI metric and changes nothing on screen.
			MetricsWrapper.LogUiMetrics("misc:levelXpIcon", null);
		}

		private void HandleEvent(PlayerInfoChangeEvent e)
		{
			this.DisplayInfos();
		}

		private void HandleEvent(BuildSceneLoadedEvent e)
		{
			this.DisplayInfos();
		}

		private void HandleEvent(MapLoadedEvent e)
		{
			this.DisplayInfos();
		}

		private void HandleEvent(PlayerBuildingFinishedConstructionEvent e)
		{
			this.DisplayInfos();
			// Besides redrawing, this forces the resource bar to refresh, because a finished
			// building can change what that bar shows.
			this.ForceResourceInfoDisplayerRefresh();
		}

		private void HandleEvent(AllianceJoinEvent e)
		{
			this.DisplayInfos();
		}

		private void HandleEvent(AllianceLeaveEvent e)
		{
			this.DisplayInfos();
		}

		private void HandleEvent(StationBuildingStartHealDoneEvent e)
		{
			this.DisplayInfos();
		}

		private void HandleEvent(StationRaidStartEvent e)
		{
			this.DisplayInfos();
		}

		private void HandleEvent(RelicStartRaidEvent e)
		{
			this.DisplayInfos();
		}

		private void HandleEvent(StationAttackStartEvent e)
		{
			this.DisplayInfos();
		}

		public void ForceResourceInfoDisplayerRefresh()
		{
			this.ResourceInfoDisplayer.ForceRefresh();
		}

		/// <summary>
		/// The alliance path finishes inside callbacks, so it may draw after this method has
		/// returned. The no-alliance path draws before returning.
		/// </summary>
		public virtual void DisplayInfos()
		{
			string playersAllianceName;
			OwnAllianceDataCache ownAllianceData = ClientCache.AllianceCache.OwnAllianceData;
			if (ownAllianceData.IsInAlliance)
			{
				// All alliance drawing happens in this callback. If it delivers null, nothing is
				// redrawn and the labels keep their earlier values.
				ownAllianceData.GetAlliance(delegate(AllianceCommon alliance)
				{
					if (alliance != null)
					{
						playersAllianceName = alliance.Name;
						// The credit label is set before the station lookup, formatted with no
						// decimals, so it updates even while stations are still being fetched.
						this.AllianceCreditAmountLabel.text = alliance.AllianceCredit.ToString("0");
						// Stations are requested only when the cached array is null or empty.
						// Otherwise the cached array is used directly.
						if (ownAllianceData.Stations == null || ownAllianceData.Stations.Length == 0)
						{
							ownAllianceData.GetStations(delegate(AllianceStationCommon[] stations)
							{
								this.DisplayAlliance(stations, alliance, playersAllianceName, ownAllianceData.OwnAllianceRole);
								return;
							});
						}
						else
						{
							this.DisplayAlliance(ownAllianceData.Stations, alliance, playersAllianceName, ownAllianceData.OwnAllianceRole);
						}
					}
					return;
				});
				return;
			}
			else
			{
				// The no-alliance path draws player info, clears the alliance area and refreshes
				// the resource bar, in that order.
				this.DisplayPlayerBasicInfo(ClientCache.OwnPlayer);
				this.DisplayWithoutAlliance();
				this.ResourceInfoDisplayer.Display();
				return;
			}
		}

		private void DisplayAlliance(AllianceStationCommon[] stations, AllianceCommon alliance, string playersAllianceName, AllianceRoleType allianceRole)
		{
			// Only the first station whose subtype is the alliance bank drives the credit bar.
			// With no bank, the credit bar entry keeps its previous data while the rest of the
			// panel still updates.
			AllianceStationCommon allianceStationCommon = stations.FirstOrDefault((AllianceStationCommon s) => s.SubType == (int)AllianceStationType.AllianceBank);
			if (allianceStationCommon != null)
			{
				AllianceStationConstant stationConstant = Conf.Instance.GetStationConstant((AllianceStationType)allianceStationCommon.SubType);
				// The bank's level indexes the configured capacity and protection tables.
				// Protected is a percentage of the current credit, truncated by the int cast. For
				// example, 20 percent of 1,500 credit gives 20 * 1500 / 100 = 300.
				this.AllianceCreditBarEntry.DisplayData(new ResourceBarEntryData
				{
					CurrencyInfoData = new Currency.CurrencyInfoEntryData(CurrencyType.AllianceCredit, alliance.AllianceCredit),
					Max = (long)stationConstant.Capacity[allianceStationCommon.Level],
					Protected = (int)(stationConstant.ProtectionPercentage[allianceStationCommon.Level] * (float)alliance.AllianceCredit / 100f)
				});
			}
			this.DisplayPlayerBasicInfo(ClientCache.OwnPlayer);
			this.DisplayAllianceInfo(playersAllianceName, new AllianceRoleType?(allianceRole));
			this.ResourceInfoDisplayer.Display();
		}

		/// <summary>
		/// Used by both displayers: this class passes the local player, and UserInfoTargetDisplayer
		/// passes the selected player.
		/// </summary>
		protected void DisplayPlayerBasicInfo(IPlayerData player)
		{
			this.UserLevelLabel.text = player.Level.ToString("0");
			PlayerConstant playerConstant = Conf.Instance.PlayerConstant;
			// LevelThreshold holds the cumulative XP at which each level starts, and Level + 1
			// must be a valid index. For example, with thresholds [0, 100, 250, 450], level 2 and
			// TotalXP 300, the XP into the level is 50 and the XP for the level is 200. That gives
			// a fill of 0.25 and a badge reading 50 of 200. Level 3 is the last index and takes
			// the max-level branch.
			if (player.Level < playerConstant.LevelThreshold.Length - 1)
			{
				int xpIntoLevel = player.TotalXP - playerConstant.LevelThreshold[player.Level];
				int xpForLevel = playerConstant.LevelThreshold[player.Level + 1] - playerConstant.LevelThreshold[player.Level];
				this.UserXPFilledSprite.fillAmount = (float)xpIntoLevel / (float)xpForLevel;
				string badgeText = LocalizationManager.Instance.UITexts.BubbleTexts.PlayerBadge;
				// Passes placeholder names paired with their values, name first, to fill the
				// localized badge text.
				badgeText = StringLogic.Process(badgeText, new string[]
				{
					"CurrentXP",
					xpIntoLevel.ToString("0"),
					"TotalXPToNext",
					xpForLevel.ToString("0")
				});
				this.ExplainBadge.text = badgeText;
			}
			else
			{
				// At max level the XP bar is emptied rather than filled, and a fixed max-level
				// text replaces the XP numbers.
				this.UserXPFilledSprite.fillAmount = 0f;
				this.ExplainBadge.text = LocalizationManager.Instance.UITexts.BubbleTexts.PlayerBadgeMaxLevel;
			}
			this.UserNameLabel.text = player.Name;
			// The score label is optional on the prefab, so it is checked before use.
			if (this.AchivementPointLabel != null)
			{
				this.AchivementPointLabel.text = player.Score.ToString("0");
			}
		}

		/// <summary>
		/// Shows the role badge only when a role is given and the player is either in the galaxy
		/// map or in the base state viewing their own base. The selected object's TargetId is read
		/// only in the base state, because the &amp;&amp; short-circuits otherwise.
		/// </summary>
		public void DisplayAllianceInfo(string allianceName, AllianceRoleType? role = null)
		{
			this.UserAllianceLabel.text = allianceName;
			// Puts the achievement container back at its layout position in case
			// DisplayWithoutAlliance moved it.
			this.AchievementPointContainer.transform.localPosition = this._originAchievementPointContainer;
			if (this.RoleBadgeDisplay != null)
			{
				GameState.GameState currentState = GameStateManager.Instance.CurrentState();
				bool viewingOwnBase = currentState == GameState.GameState.Base && ClientCache.CurrentSelectedNewGalaxyObjectCommon.TargetId == ClientCache.OwnPlayer.Id;
				if (role.HasValue && (viewingOwnBase || currentState == GameState.GameState.GalaxyMap))
				{
					this.RoleBadgeDisplay.SetIcon(role.Value);
					this.RoleBadgeDisplay.SetState(true);
					// Anchors are refreshed after the badge is shown so its layout follows the new
					// icon.
					this.RoleBadgeDisplay.GetComponent<UIWidget>().UpdateAnchors();
				}
				else
				{
					this.RoleBadgeDisplay.gameObject.SetState(false);
				}
			}
		}

		/// <summary>
		/// Moves the achievement container into the empty alliance label's place, clears the label
		/// and hides the role badge.
		/// </summary>
		protected void DisplayWithoutAlliance()
		{
			this.AchievementPointContainer.transform.localPosition = this.UserAllianceLabel.transform.localPosition;
			this.UserAllianceLabel.text = string.Empty;
			if (this.RoleBadgeDisplay != null)
			{
				this.RoleBadgeDisplay.gameObject.SetState(false);
			}
		}

		private void SetSelfInstance()
		{
			UserInfoDisplayer.Instance = this;
		}
	}
}
