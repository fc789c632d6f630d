/*
 * Singleton that switches the combat scene's UI panels and routes the end of an attack to the
 * right result flow. ShowEndUi stores the result, hides the combat UI, and either shows the result
 * screen at once or waits for CampaignDialogueEndedEvent. A won campaign fight against bots starts
 * a chest redeem and exits after RedeemChestEvent; other campaign fights show the result screen
 * from the stored values. Each event handler removes itself before acting, so it runs once per
 * registration. OnMoveToBuild and OnMoveToView carry the player's exit choice to subscribers.
 */
using System;
using LpClient.Audio;
using LpClient.Combat;
using LpClient.Combat.DebugAndTest;
using LpClient.BuildingSystem.Building;
using LpClient.ChestReward;
using LpClient.GameEvents;
using LpClient.NewInputSystem.InputProcessingWrapper.UI;
using LpClient.Network;
using LpClient.Tutorial;
using LpClient.UIRevamped.UiSpawner;
using LpClient.Utility;
using LpClient.Utility.Generic;
using Combat;
using Common;
using Common.MathUtils.FixedPointMath;
using CommonData;
using CommonData.EntityCommons;
using CommonData.TypeEnums;
using LpClient.GameEvents.InheritedGameEvents;
using LpClient.GameSystems.Campaign;
using UnityEngine;
using Object = UnityEngine.Object;

namespace LpClient.Combat.UI
{
	public class CombatUiManager : SingletonMonoBehaviourSimple<CombatUiManager>
	{
		public EndUi EndResultUi;
		public GameObject RetreatButton;
		public GameObject FastForwardButton;
		public GameObject NormalUi;
		public GameObject CombatUi;
		public GameObject ChatButtonDummy;
		public ReplayUiManager ReplayUiManager;
		public GameObject RestartUi;
		public GameObject DebugRestartUi;
		public SquadButtonManager SquadButtonManager;
		public CombatDebugUi CombatDebugUi;
		public GameObject PlayerResources;
		public GameObject LootInfo;
		public GameObject MoveHereButton;
		/// <summary>
		/// Initialized with empty delegates so they can be raised without a null check.
		/// </summary>
		public event Action OnMoveToBuild = delegate { };
		public event Action OnMoveToView = delegate { };
		/// <summary>
		/// These three fields hold the values from ShowEndUi for
		/// HandleCampaignLostDialogueEndedEvent, which receives only the event.
		/// </summary>
		private bool _attackerWon;
		private UnitCommon[] _casualties;
		private ResourceGroupCommon _rewards;

		public void Initialize()
		{
			// Stays hidden until a chest is donated to the alliance in HandleRedeemChestEvent.
			ChatButtonDummy.SetState(false);
		}

		public void ShowCombatUi()
		{
			if (RetreatButton != null)
				RetreatButton.SetState(true);
			if (FastForwardButton != null)
				FastForwardButton.SetState(false);
			NormalUi.SetActive(true);
		}

		public void HideRetreatButton()
		{
			if (RetreatButton != null)
				RetreatButton.SetState(false);
			if (FastForwardButton != null)
				FastForwardButton.SetState(false);
		}

		public void ShowTutorialUi()
		{
			NormalUi.SetActive(false);
		}

		public void ShowCombatDebugUi(Action<PlayerAttackStartCommon> action)
		{
			NormalUi.SetActive(false);
			CombatDebugUi.ShowUi();

			// action runs each time CombatDebugUi raises OnBattleStartLoaded after this call.
			CombatDebugUi.OnBattleStartLoaded += (playerAttackStartCommon) =>
			{
				action.Invoke(playerAttackStartCommon);
			};
		}

		public void OnUpdate(float deltaTime)
		{
			ReplayUiManager.OnUpdate(deltaTime);
		}

		public void ShowEventEndUi(bool attackerWon, UnitCommon[] casualties, EventMedaltRewardData eventMedalRewardData)
		{
			NormalUi.SetActive(false);
			CombatUi.SetActive(false);
			AudioManager.Instance.StopMusic();
			if (attackerWon)
			{
				AudioManager.Instance.PlaySound(SoundName.CombatVictory);
			}

			// The popup's completion callback raises OnMoveToView.
			IEventAttackProgressUi progressPopup = UiSpawner.Instance.Spawn<IEventAttackProgressUi>(true);
			progressPopup.SetInfo(attackerWon, casualties, eventMedalRewardData, () =>
			{
				OnMoveToView();
			});
		}

		public void ShowEndUi(bool attackerWon, UnitCommon[] casualties, ResourceGroupCommon rewards)
		{
			CombatLog.Debug("Showing attack end UI");
			_attackerWon = attackerWon;
			_casualties = casualties;
			_rewards = rewards;

			NormalUi.SetActive(false);
			CombatUi.SetActive(false);
			AudioManager.Instance.StopMusic();

			// Both checks read ClientCache.AttackCache, so it must describe the current attack
			// when this runs.
			bool isBotsTarget = ClientCache.AttackCache.CurrentGalaxyObjectType == GalaxyObjectType.Bots;
			bool isCampaign = CampaignCache.IsCampaignTarget(ClientCache.AttackCache.GalaxyObject);

			// A campaign win over an overseer (a bots target) waits for the dialog to end, then
			// redeems the overseer chest instead of showing the result screen.
			if (isBotsTarget && isCampaign && attackerWon)
			{
				Events.AddListener<CampaignDialogueEndedEvent>(HandleCampaignWonDialogueEndedEvent);
			}
			else if (isCampaign)
			{
				Events.AddListener<CampaignDialogueEndedEvent>(HandleCampaignLostDialogueEndedEvent);
			}
			else
			{
				ShowNormalEndUi(attackerWon, casualties, rewards);
			}
		}

		private void HandleCampaignWonDialogueEndedEvent(CampaignDialogueEndedEvent e)
		{
			Events.RemoveListener<CampaignDialogueEndedEvent>(HandleCampaignWonDialogueEndedEvent);
			// The chest is read from ClientCache.EndAiAttackResult, which must be filled by the
			// time the dialog ends. The completion callback passed here does nothing.
			Events.Fire(new StartRedeemingChestEvent(ClientCache.EndAiAttackResult.OverseerChest, ChestSourceType.Campaign, ServerTime.UtcNow, () =>
			{
			}));
			Events.AddListener<RedeemChestEvent>(HandleRedeemChestEvent);
		}

		private void ShowNormalEndUi(bool attackerWon, UnitCommon[] casualties, ResourceGroupCommon rewards)
		{
			if (attackerWon)
			{
				AudioManager.Instance.PlaySound(SoundName.CombatVictory);
			}

			// Each button handler clears its own onClick list on the first press. A second press
			// then does nothing, and a later ShowNormalEndUi adds to an empty list.
			EndResultUi.HomeButton.onClick.Add(new EventDelegate(() =>
			{
				EndResultUi.HomeButton.onClick.Clear();
				OnMoveToBuild();
			}));
			EndResultUi.AttackAgainButton.onClick.Add(new EventDelegate(() =>
			{
				EndResultUi.AttackAgainButton.onClick.Clear();
				OnMoveToView();
			}));

			EndResultUi.SetInfo(this, attackerWon, casualties, rewards);
			EndResultUi.gameObject.SetState(true);
		}

		private void HandleRedeemChestEvent(RedeemChestEvent e)
		{
			Events.RemoveListener<RedeemChestEvent>(HandleRedeemChestEvent);
			// A donation waits for AllianceDonationEffectEndEvent before moving to build.
			// Otherwise the move is immediate, but only when ClientCache.IsPlayerCreated is true.
			// If neither applies, no exit event is raised here.
			if (e.DonateToAlliance)
			{
				ChatButtonDummy.SetState(true);
				Events.AddListener<AllianceDonationEffectEndEvent>(Handle);
			}
			else if (ClientCache.IsPlayerCreated)
			{
				OnMoveToBuild();
			}
		}

		private void HandleCampaignLostDialogueEndedEvent(CampaignDialogueEndedEvent e)
		{
			Events.RemoveListener<CampaignDialogueEndedEvent>(HandleCampaignLostDialogueEndedEvent);
			ShowNormalEndUi(_attackerWon, _casualties, _rewards);
		}

		private void Handle(AllianceDonationEffectEndEvent e)
		{
			Events.RemoveListener<AllianceDonationEffectEndEvent>(Handle);
			OnMoveToBuild();
		}

		public void ShowMoveHereButton()
		{
			MoveHereButton.SetActive(true);
		}

		public void ShowReplayUi()
		{
			// Hides the combat panel and shows the replay panel; NormalUi is left as it is.
			CombatUi.SetActive(false);
			ReplayUiManager.gameObject.SetActive(true);
		}


		public void SetReplayTimeRemaining(float time)
		{
			ReplayUiManager.SetTimeRemaining(time);
		}

		public void ShowRestartUi()
		{
			RestartUi.SetActive(true);
		}

		public void ShowDebugRestartUi()
		{
			DebugRestartUi.SetActive(true);
		}

		public void ShowPlayerResources()
		{
			PlayerResources.SetActive(true);
		}

		public void HidePlayerResources()
		{
			PlayerResources.SetActive(false);
		}

		public void ShowLootInfo()
		{
			LootInfo.SetActive(true);
		}

		public void HideLootInfo()
		{
			LootInfo.SetActive(false);
		}
	}
}
