/*
 * Renders one chat message as a list entry and handles its buttons. DisplayData takes a
 * ChatMessageBase and reads its display config. It then picks either a name-and-message layout or
 * a centered activity layout, with an optional action button, an alliance-point-loss amount and a
 * gem-donation amount. Finally it refreshes the time-ago text and calls ReAlign, which recomputes
 * the size and bounds that GetSize and GetBounds return. ActionClick and ActionDisabledClick read
 * the config again from the stored message to decide what the button does, and while enabled the
 * entry refreshes its time-ago label on a repeating timer.
 */
using Common.Enum;
using CommonData.EntityCommons;
using CommonData.TypeEnums;
using LpClient;
using LpClient.Alliance;
using LpClient.Effects;
using LpClient.Event;
using LpClient.GalaxyMap.UI;
using LpClient.GameEvents;
using LpClient.GameState;
using LpClient.GUI;
using LpClient.GUI.Generic.CollectionEntries;
using LpClient.GUI.Toast;
using LpClient.Localization;
using LpClient.Metrics;
using LpClient.Network;
using LpClient.PusherChannelWrapper.PushMessageModels;
using LpClient.PusherChannelWrapper.PushMessageModels.Alliance;
using LpClient.PusherChannelWrapper.PushMessageModels.Alliance.Base;
using LpClient.PusherChannelWrapper.PushMessageModels.Alliance.Raid;
using LpClient.UIRevamped;
using LpClient.UIRevamped._Generic;
using LpClient.UIRevamped.AllianceInfo;
using LpClient.Utility;
using LpClient.Utility.Generic;
using System;
using UnityEngine;
using NewGalaxyObjectCommon = CommonData.EntityCommons.NewGalaxyObjectCommon;
using Object = UnityEngine.Object;
using PlayerNameCommon = CommonData.EntityCommons.PlayerNameCommon;

namespace LpClient.ChatSystem.UiEntries
{
	public class ChatMessageEntry : MonoBehaviour, ICollectionEntry, ISizeable
	{
		[Header("Normal Chat")]
		public Transform NormalChatContainer;
		public UILabel NameLabel;
		public UILabel MessageLabel;
		public UILabel TimeAgoLabel;
		public UIWidget SelfWidget;
		public UIWidget Background;
		public UIWidget MetricButtonWidget;
		public AutoFit MessageAutoFitResizer;
		public AutoFit AllianceAutoFitResizer;

		[Header("Button")]
		public Transform ActivityContainer;

		public UILabel ActivityLabel;

		[Header("Action Button")]
		public Transform ActionButtonContainer;

		public UILabel ActionButtonLabel;
		public UIButton ActionButton;

		[Header("Lost Alliance Point")]
		public Transform LostAlliancePointContainer;

		public UILabel LostAlliancePointAmount;

		[Header("Gem Donation")]
		public Transform GemDonationContainer;

		public UILabel GemDonationAmount;

		[Header("Settings")]
		public Color Green;

		public Color Red, Yellow, White;

		[Header("Show more button")]
		public UI2DSprite ShowMoreButtonSprite;

		/// <summary>
		/// Message last passed to DisplayData; the button handlers read it without a null check, so
		/// they rely on DisplayData having run first.
		/// </summary>
		private ChatMessageBase _data;
		/// <summary>
		/// Last time-ago text written, so the label is only reassigned when the formatted text
		/// actually changes.
		/// </summary>
		private string _lastString = string.Empty;
		private Vector2 _size;
		private Bounds _bounds;
		/// <summary>
		/// Seconds between time-ago refreshes, used both in OnEnable and when the app resumes from
		/// pause.
		/// </summary>
		private float _updateInterval = 1f;
		/// <summary>
		/// Copied from the display config in DisplayData; HandleShowMore does nothing while it is
		/// false.
		/// </summary>
		private bool _showMoreButtonActive = false;

		private void Awake()
		{
			// The click is wired once here; whether it acts is decided per message by
			// _showMoreButtonActive.
			MetricButtonWidget.GetComponent<UIButton>().onClick.Add(new EventDelegate(HandleShowMore));
		}

		private void HandleShowMore()
		{
			if (_showMoreButtonActive)
			{
				// Opens friend management for the message's sender, anchored to this entry's
				// transform; FriendEntry makes the same call with true as the last argument.
				ChatUiController.Instance.ShowCurrentFriendManagement(
					_data.PlayerId,
					_data.Name,
					transform,
					false
				);
			}
		}

		public void DisplayData(object o)
		{
			// Direct cast: an argument that is not a ChatMessageBase throws InvalidCastException.
			_data = (ChatMessageBase)o;

			ChatMessageDisplayConfig displayConfig = _data.GetDisplayConfig();

			_showMoreButtonActive = displayConfig.ShowMoreButtonActive;
			ShowMoreButtonSprite.gameObject.SetState(_showMoreButtonActive);
			// Hidden first so a normal chat message never keeps an action button from an earlier
			// message; only the middle-message and gem-donation branches below turn it back on.
			ActionButtonContainer.SetState(false);

			NormalChatContainer.SetState(!displayConfig.UseMiddleMessage);
			ActivityContainer.SetState(displayConfig.UseMiddleMessage);
			// The lost-points row needs both flags, so it stays hidden in the normal layout even
			// when ShowAlliancePointLost is set.
			LostAlliancePointContainer.SetState(
				displayConfig.UseMiddleMessage && displayConfig.ShowAlliancePointLost
			);

			if (displayConfig.UseMiddleMessage)
			{
				ActivityLabel.text = _data.Message;
				ActivityLabel.color = GetTextColor(displayConfig.Color);
				ActionButtonLabel.text = LocalizationManager.Instance.Chat.GetButtonLocalizationButtonData(displayConfig.ButtonType).ButtonText;
				ActionButton.SetIsEnabled(displayConfig.ButtonActive);
				// The row is shown for any button type except None; ButtonActive, set just above,
				// only decides whether the button is enabled.
				ActionButtonContainer.SetState(displayConfig.ButtonType != ActionButtonType.None);

				if (displayConfig.ShowAlliancePointLost && _data is DefenderStationRaidLostPushMessageAdapter)
				{
					// Shows the negated Value, so a raid with Value 25 displays "-25".
					LostAlliancePointAmount.text = (-((DefenderStationRaidLostPushMessageAdapter)_data).Value).ToString();
				}
			}
			else
			{
				NameLabel.text = _data.Name;
				MessageLabel.text = _data.Message;
			}

			// Runs after the layout branch, so for a gem donation it overrides the action button's
			// label, enabled state and visibility set above.
			if (_data is AllianceGemDonationPushMessageAdapter msgAdapter)
			{
				// The sender of the donation gets no button; everyone else gets a claim button
				// that stays enabled until the cache records this DonationId as redeemed.
				if (!msgAdapter.IsMessageForSelf)
				{
					ActionButtonLabel.text = LocalizationManager.Instance.Chat.GetButtonLocalizationButtonData(ActionButtonType.ClaimChestDonate).ButtonText;
					ActionButton.SetIsEnabled(
						!ClientCache.GemDonationCache.IsDonationRedeemed(msgAdapter.DonationId)
					);
					ActionButtonContainer.SetState(true);
				}
				else
					ActionButtonContainer.SetState(false);

				GemDonationAmount.text = msgAdapter.GemCount.ToString();
				GemDonationContainer.SetState(true);
			}
			else
				GemDonationContainer.SetState(false);

			// Refreshes the time text at once instead of waiting for the next repeating call, then
			// re-measures the entry.
			UpdateTimeAgo();
			ReAlign();
		}

		/// <summary>
		/// Refreshes the anchors and auto-fit bounds of the visible parts after DisplayData changed
		/// them, then stores the entry's bounds derived from Background.
		/// </summary>
		private void ReAlign()
		{
			if (GemDonationContainer.gameObject.activeInHierarchy)
			{
				UIWidget donationWidget = GemDonationContainer.GetComponent<UIWidget>();
				Vector3 localPos = ActivityLabel.transform.localPosition;
				localPos.y -= ((ActivityLabel.height / 2) + (donationWidget.height / 2));
			}

			AllianceAutoFitResizer.RecalculateBounds();

			if (ActionButton.gameObject.activeInHierarchy)
			{
				ActionButton.GetComponent<UIWidget>().UpdateAnchors();
				ActionButton.SetState(!ActionButton.isActiveAndEnabled);
				ActionButton.SetState(!ActionButton.isActiveAndEnabled);
			}

			MessageAutoFitResizer.RecalculateBounds();
			TimeAgoLabel.UpdateAnchors();
			Background.UpdateAnchors();
			MetricButtonWidget.UpdateAnchors();

			// Keeps the background's vertical extent but forces the horizontal center to 0 and the
			// width to SelfWidget's; e.g. center (12, -40) and size (300, 80) with
			// SelfWidget.width 500 become center (0, -40) and size (500, 80), so GetSize returns
			// (500, 80).
			_bounds = Background.CalculateBounds(transform);
			_bounds = new Bounds(
				new Vector3(0, _bounds.center.y),
				new Vector3(SelfWidget.width, _bounds.size.y)
			);
			_size = _bounds.size;
		}

		public void OnClick()
		{
			MetricsWrapper.LogUiMetrics("misc:chatEntry");
		}

		public void ActionClick()
		{
			// The config is read again from _data, and each case below casts _data to the adapter
			// type that goes with its button type; a message whose config and type disagree throws
			// InvalidCastException.
			ChatMessageDisplayConfig displayConfig = _data.GetDisplayConfig();

			switch (displayConfig.ButtonType)
			{
				case ActionButtonType.ContributeRepair:
					// Closes the chat before opening the repair contribution view for the
					// message's station.
					ChatToggleButton.CurrentActiveChatToggleButton.ToggleChat();
					AllianceStationPushMessageAdapter stationPushMsg = (AllianceStationPushMessageAdapter)_data;
					ChatUiController.Instance.ShowRepairContributionUI(new NewGalaxyObjectCommon
					{
						TargetId = stationPushMsg.StationId,
					});
					break;
				case ActionButtonType.Defend:
					ChatToggleButton.CurrentActiveChatToggleButton.ToggleChat();
					// Marks the attacked station or relic as the selected galaxy object and
					// refreshes the attack cache; a message of neither type leaves the previous
					// selection in place but still switches state below.
					OwnAllianceDataCache ownAllianceData = ClientCache.AllianceCache.OwnAllianceData;

					if (_data is StationUnderAttackPushMessageAdapter)
					{
						StationUnderAttackPushMessageAdapter stationMsg = (StationUnderAttackPushMessageAdapter)_data;
						// Looks the station up in the own-alliance cache to fill sub type and
						// level, both narrowed to byte.
						AllianceStationCommon station = ownAllianceData.GetStationById(stationMsg.StationId);
						ClientCache.CurrentSelectedNewGalaxyObjectCommon = new NewGalaxyObjectCommon
						{
							TargetId = stationMsg.StationId,
							Type = (byte)GalaxyObjectType.AllianceStation,
							SubType = (byte)station.SubType,
							Level = (byte)station.Level
						};
						MapViewButton.UpdateAttackCache(ClientCache.CurrentSelectedNewGalaxyObjectCommon);
					}
					else if (_data is RelicUnderAttackPushMessageAdapter)
					{
						RelicUnderAttackPushMessageAdapter relicMsg = (RelicUnderAttackPushMessageAdapter)_data;
						RelicCommon relic = ownAllianceData.GetRelicById(relicMsg.RelicId);
						ClientCache.CurrentSelectedNewGalaxyObjectCommon = new NewGalaxyObjectCommon
						{
							TargetId = relicMsg.RelicId,
							Type = (byte)GalaxyObjectType.Relic,
							SubType = (byte)relic.RelicType,
							Level = (byte)relic.Level
						};
						MapViewButton.UpdateAttackCache(ClientCache.CurrentSelectedNewGalaxyObjectCommon);
					}

					// The selected object is always treated as belonging to the player's own
					// alliance.
					ClientCache.CurrentSelectedGalaxyObjectAllianceId = ClientCache.OwnPlayer.AllianceId;

					// Members allowed to build enter Build state and everyone else View; e.g. a
					// member without build permission lands in View.
					GameState.GameState gameState = GameState.GameState.View;
					if (AlliancePermission.IsAllowedToBuild(ownAllianceData.OwnAllianceMember))
					{
						gameState = GameState.GameState.Build;
					}

					GameStateManager.Instance.SwitchState(gameState, true);
					break;
				case ActionButtonType.Donate:
					ChatToggleButton.CurrentActiveChatToggleButton.ToggleChat();
					AllianceStationPushMessageAdapter donateMsg = (AllianceStationPushMessageAdapter)_data;
					// Finds the station by id in the own alliance's station list to fill level and
					// sub type for the donation view; the loop stops at the first match.
					AllianceDataCache allianceData = ClientCache.AllianceCache.GetAllianceData(ClientCache.AllianceCache.OwnAllianceData.AllianceId);
					AllianceStationCommon foundStation = null;
					foreach (AllianceStationCommon station in allianceData.Stations)
					{
						if (station.Id == donateMsg.StationId)
						{
							foundStation = station;
							break;
						}
					}
					ChatUiController.Instance.ShowDonationUI(new NewGalaxyObjectCommon
					{
						TargetId = donateMsg.StationId,
						Level = (byte)foundStation.Level,
						Type = (byte)GalaxyObjectType.AllianceStation,
						SubType = (byte)foundStation.SubType
					});
					break;
				case ActionButtonType.JoinEvent:
					// An invite whose event is no longer on disables the button instead of
					// joining, and the chat stays open.
					if (_data is AllianceEventInvitePushMessageAdapter)
					{
						AllianceEventInvitePushMessageAdapter msgAdapter2 = (AllianceEventInvitePushMessageAdapter)_data;
						if (msgAdapter2.IsEventOn)
						{
							LpClient.UIRevamped.ChatToggleButton.CurrentActiveChatToggleButton.ToggleChat();
							NewGalaxyObjectCommon galaxyObject = new NewGalaxyObjectCommon()
							{
								TargetId = msgAdapter2.EventId,
								Type = (byte)GalaxyObjectType.FfaEvent,
								SubType = (byte)msgAdapter2.EventInvite.EventSubType
							};
							// Alliance invites go through scouting the event as a galaxy object,
							// while friend invites below join directly by event, cluster and area.
							JoinEventLogic.ScoutThroughAllianceEventInvite(galaxyObject, msgAdapter2.EventId, msgAdapter2.ClusterId, msgAdapter2.AreaId);
						}
						else
						{
							ActionButton.SetIsEnabled(false);
						}
					}
					else if (_data is EventInvitePushMessageAdapter)
					{
						EventInvitePushMessageAdapter msgAdapter3 = (EventInvitePushMessageAdapter)_data;
						if (msgAdapter3.IsEventOn)
						{
							LpClient.UIRevamped.ChatToggleButton.CurrentActiveChatToggleButton.ToggleChat();
							JoinEventLogic.JoinEventThroughFriendInvitation(msgAdapter3.EventId, msgAdapter3.ClusterId, msgAdapter3.AreaId);
						}
						else
						{
							ActionButton.SetIsEnabled(false);
						}
					}
					break;

				case ActionButtonType.ClaimChestDonate:
					// Records the redemption in the cache, plays a gem collection effect from the
					// donation container, then disables the button so this entry cannot claim the
					// same donation again.
					AllianceGemDonationPushMessageAdapter donationData = (AllianceGemDonationPushMessageAdapter)_data;
					ClientCache.GemDonationCache.Redeem(donationData.DonationId, donationData.GemCount);
					ResourceCollectionEffectController effectController = new ResourceCollectionEffectController(SingletonMonoBehaviourSimple<UIRevamped.UiSpawner.UiSpawner>.Instance);
					effectController.StartEffect(
						GemDonationContainer,
						donationData.GemCount,
						CurrencyType.Gems,
						false,
						false
					);
					ActionButton.SetIsEnabled(false);
					break;

				case ActionButtonType.None:
					break;
			}
		}

		/// <summary>
		/// Shows a toast explaining the disabled button for JoinEvent and ClaimChestDonate; every
		/// other button type does nothing.
		/// </summary>
		public void ActionDisabledClick()
		{
			ChatMessageDisplayConfig displayConfig = _data.GetDisplayConfig();

			switch (displayConfig.ButtonType)
			{
				case ActionButtonType.JoinEvent:
					SingletonMonoBehaviourSimple<Toaster>.Instance.CreateNotificationToast(ToastType.CannotJoinEventOver);
					break;
				case ActionButtonType.ClaimChestDonate:
					SingletonMonoBehaviourSimple<Toaster>.Instance.CreateNotificationToast(ToastType.AlreadyClaimedDonationReward);
					break;
			}
		}

		private void OnEnable()
		{
			// Starts the repeating UpdateTimeAgo call by method name right away and then every
			// _updateInterval seconds; OnDisable and pausing cancel it, resuming restarts it.
			this.InvokeRepeating("UpdateTimeAgo", 0f, _updateInterval);
		}

		private void OnApplicationPause(bool isPaused)
		{
			// CancelInvoke without arguments stops every pending Invoke on this component, not
			// just the time refresh.
			if (isPaused)
				this.CancelInvoke();
			else
				this.InvokeRepeating("UpdateTimeAgo", 0f, _updateInterval);
		}

		private void OnDisable()
		{
			this.CancelInvoke();
		}

		private void UpdateTimeAgo()
		{
			if (_data != null)
			{
				// A default Timestamp means no time is known, so the label keeps its previous
				// text.
				if (_data.Timestamp != default(DateTime))
				{
					// The age is measured against server time, not the device clock.
					string time = TimeFormatter.ConvertTimeSpanWithoutSeconds(
						ServerTime.UtcNow - _data.Timestamp
					);

					if (!time.Equals(_lastString))
					{
						TimeAgoLabel.text = time;
						_lastString = time;
					}
				}
			}
		}

		/// <summary>
		/// Maps the config's color to the inspector colors; any other value falls back to
		/// Color.white rather than the White field.
		/// </summary>
		private Color GetTextColor(TextColor color)
		{
			switch (color)
			{
				case TextColor.Green:
					return Green;

				case TextColor.Red:
					return Red;

				case TextColor.Yellow:
					return Yellow;

				default:
					return Color.white;
			}
		}

		/// <summary>
		/// Both values are only as current as the last ReAlign, which runs at the end of each
		/// DisplayData.
		/// </summary>
		public Vector2 GetSize()
		{
			return _size;
		}

		public Bounds GetBounds()
		{
			return _bounds;
		}
	}
}
