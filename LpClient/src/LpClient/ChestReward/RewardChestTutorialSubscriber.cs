/*
 * Tutorial variant of the chest subscriber. On a StartRedeemingChestEvent it shows the fixed
 * Overseer reward list from the tutorial configuration instead of the chest's computed rewards,
 * then fires a RedeemChestEvent carrying the donate choice. It grants nothing locally: on success
 * it only marks the chest redeemed and calls back. It does not listen for RedeemChestEvent itself,
 * so the request goes out only if another listener such as RewardChestSubscriber is enabled, and
 * if both subscribers are enabled, each reacts to the same StartRedeemingChestEvent.
 */
using CommonData.EntityCommons;
using LpClient.GameEvents;
using LpClient.GameEvents.InheritedGameEvents;
using LpClient.GameState;
using LpClient.UIRevamped.RedeemChest;
using LpClient.UIRevamped.UiSpawner;
using LpClient.Utility.Generic;
using System.Collections.Generic;
using UnityEngine;

namespace LpClient.ChestReward
{
    public class RewardChestTutorialSubscriber : MonoBehaviour
    {
        protected RedeemChestDisplayer __redeemChestDisplayer;
        /// <summary>
        /// Same lazy creation as in RewardChestSubscriber: one displayer for the Attack state and
        /// one shared by all other states.
        /// </summary>
        protected RedeemChestDisplayer _redeemDisplayer
        {
            get
            {
                if (GameStateManager.Instance.CurrentState() == GameState.GameState.Attack)
                {
                    if (ChestRedeemDisplayerPrefab != null && __redeemChestDisplayerAttack == null)
                    {
                        var dis = UiSpawner.Instance.SpawnUiPrefab(ChestRedeemDisplayerPrefab);
                        __redeemChestDisplayerAttack = dis.GetComponent<RedeemChestDisplayer>();
                    }
                    return __redeemChestDisplayerAttack;
                }
                else
                {
                    if (ChestRedeemDisplayerPrefab != null && __redeemChestDisplayer == null)
                    {
                        var dis = UiSpawner.Instance.SpawnUiPrefab(ChestRedeemDisplayerPrefab);
                        __redeemChestDisplayer = dis.GetComponent<RedeemChestDisplayer>();
                    }
                    return __redeemChestDisplayer;
                }
            }
        }
        protected RedeemChestDisplayer __redeemChestDisplayerAttack;
        public GameObject ChestRedeemDisplayerPrefab;


        private void OnEnable()
        {
            Events.AddListener<StartRedeemingChestEvent>(HandleEvent);
        }

        private void OnDisable()
        {
            Events.RemoveListener<StartRedeemingChestEvent>(HandleEvent);
        }

        private void HandleEvent(StartRedeemingChestEvent e)
        {
            var rewards = new System.Collections.Generic.List<ChestRewardWrapper>();
            // Reward types and amounts come from TutorialConstant, so the event's chest data and
            // loot-ship alliance bonuses do not affect what is shown.
            var overseerChestReward = Common.Constants.Conf.Instance.TutorialConstant.OverseerChestReward;
            foreach (var reward in overseerChestReward)
            {
                var chestRward = new ChestRewardWrapper(reward.RewardType, reward.Amount);
                rewards.Add(chestRward);
            }

            _redeemDisplayer.Display(string.Empty, e.Chest, rewards.ToArray(), ClientCache.AllianceCache.OwnAllianceData.IsInAlliance,
                (donateToAlliance) =>
                {
                    // Rewards are not applied here; a successful result only marks the chest
                    // redeemed and runs the caller's callback.
                    var redeemChestEvent = new RedeemChestEvent(e.LootShipId, e.Chest, e.ChestDate, e.ChestSourceType, donateToAlliance, (result) =>
                    {
                        if (result)
                        {
                            e.Chest.IsRedeemed = true;
                            e.CallBack();
                        }
                    });
                    Events.Fire(redeemChestEvent);
                }
            );
        }
    }
}
