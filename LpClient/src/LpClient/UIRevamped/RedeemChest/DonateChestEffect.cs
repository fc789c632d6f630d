/*
 * Animates donating a chest to the alliance. Non-donation rewards are added to a list and tweened,
 * staggered, toward the center glow. Timed Invoke calls then light the glow and fly an Eden gem
 * effect to the chat toggle button. When the gem effect ends, an AllianceDonationEffectEndEvent is
 * fired. The last reward tween to finish clears the list and the kept reward objects.
 */
using System;
using System.Collections.Generic;
using CommonData;
using CommonData.TypeEnums;
using LpClient.ChatSystem;
using LpClient.ChestReward;
using LpClient.Combat.UI;
using LpClient.Effects;
using LpClient.GameEvents;
using LpClient.GameEvents.InheritedGameEvents;
using LpClient.GUI.Generic.CollectionEntries;
using LpClient.NewInputSystem.InputProcessingWrapper.UI;
using LpClient.UIRevamped.UiSpawner;
using LpClient.Utility;
using LpClient.Utility.Generic;
using UnityEngine;

namespace LpClient.UIRevamped.RedeemChest
{
    public class DonateChestEffect : MonoBehaviour
    {

        /// <summary>
        /// Rewards shown here are collected in _rewards until the last tween clears both.
        /// </summary>
        public ListEntries RewardList;

        public UIWidget CenterGlow;
        public UIWidget ChatToggleButton;
        public TweenPosition PositionTweener;


        [Header("bezier effect")]
        public Transform Container;
        public CurrencyEffectConfig Config;
        private CurrencyEffectSpawner _currencyEffectSpawner;

        public float GlowStartTime = 0.5f;
        public float GemSpawnTime = 0.5f;

        [Header("resource effects")]
        public float Delay = 0.1f;
        /// <summary>
        /// Holds the game objects added by DisplayRewards, in order. Their index sets each tween's
        /// delay.
        /// </summary>
        private readonly List<GameObject> _rewards = new List<GameObject>();

        private void Awake()
        {
            
            _currencyEffectSpawner = new CurrencyEffectSpawner(this, Container, Config);
            // If no button was assigned in the scene, the chat toggler's widget is used when the
            // chat root exists.
            if(this.ChatToggleButton == null && ChatUiController.Instance.ChatRoot != null)
                this.ChatToggleButton = ChatUiController.Instance.ChatRoot.ChatToggler.GetComponent<UIWidget>();
        }

        public void DisplayDonateRewards(ChestRewardWrapper[] chestRewards)
        {
            // The chat toggle button is the gem's target, so without it the whole effect is
            // skipped.
            if (this.ChatToggleButton != null)
            {
                DisplayRewards(chestRewards);
                gameObject.SetState(true);
                DisplayDonate();
                
            }
        }

       
        private void DisplayRewards(ChestRewardWrapper[] chestRewards)
        {
            // Donation-type rewards are excluded, and only positive amounts are shown.
            var donateRewards = new List<RewardType>() {RewardType.AllianceDonationPoints, RewardType.AlliancePoint, RewardType.Ether};
            if (chestRewards != null)
            {
                foreach (ChestRewardWrapper chestReward in chestRewards)
                {
                    if (chestReward.Amount > 0 && !donateRewards.Contains(chestReward.RewardType))
                    {
                        RewardData reward = new RewardData(chestReward.RewardType, chestReward.Amount);
                        _rewards.Add(RewardList.DisplayAdditional(reward));
                    }
                }
            }
        }

        private void DisplayDonate()
        {
            UIRoot uiRoot = UIRoot.list[0];
            Vector3 sourcePos = NGUIWidgetFollowing.GetWidgetRelativePosToUiRoot(uiRoot, CenterGlow.transform);
            // Both positions are taken relative to the first UIRoot. Their difference becomes the
            // tween target.
            Vector3 targetPos = NGUIWidgetFollowing.GetWidgetRelativePosToUiRoot(uiRoot, RewardList.transform);

            TweenPosition tween = null;
            for (int i = 0; i < _rewards.Count; i++)
            {
                GameObject reward = _rewards[i];
                // Each later reward starts Delay seconds later and runs Delay seconds shorter, so
                // all finish together. With a duration of 1.0 and a Delay of 0.1, item 0 runs from
                // 0 to 1.0 and item 2 runs from 0.2 to 1.0.
                tween = TweenPosition.Begin(reward, PositionTweener.duration - i * Delay, sourcePos - targetPos);
                tween.delay = i * Delay;
                tween.animationCurve = PositionTweener.animationCurve;
            }

            // These Invoke calls find their targets by method name, so renaming TurnOnGlow or
            // SpawnGem stops them from running.
            Invoke("TurnOnGlow", GlowStartTime);
            Invoke("SpawnGem", GemSpawnTime);

            // Only the last tween gets the cleanup callback; it shares its end time with the
            // others. With no rewards, tween stays null and nothing is registered.
            if (tween != null) tween.AddOnFinished(() =>
                {
                    RewardList.ClearEntriesAndPool();
                    _rewards.Clear();
                }
                );
        }

        private void TurnOnGlow()
        {
            CenterGlow.SetState(true);

            // The scale tween is restarted from the beginning so repeated donations replay it. The
            // glow hides itself when the tween finishes.
            TweenScale scaleTween = CenterGlow.GetComponentInChildren<TweenScale>();
            if (scaleTween != null)
            {
                scaleTween.ResetToBeginning();
                scaleTween.PlayForward();
                scaleTween.SetOnFinished(() => CenterGlow.SetState(false));
            }
        }

        private void TurnOffGlow()
        {
            CenterGlow.SetState(false);
        }

        private void SpawnGem()
        {
            _currencyEffectSpawner.StartEffect(CenterGlow.transform, ChatToggleButton.transform.position, 100, CurrencyType.Eden, false, false);
            // The handler is added after StartEffect. It removes itself on completion, so each
            // spawn fires the end event at most once.
            _currencyEffectSpawner.OnDone += OnCurrencyEffectDone;
        }

        private void OnCurrencyEffectDone()
        {
            Events.Fire(new AllianceDonationEffectEndEvent());
            _currencyEffectSpawner.OnDone -= OnCurrencyEffectDone;
        }
    }
}
