/*
 * Runs the client side of redeeming a chest in two steps. A StartRedeemingChestEvent builds the
 * chest's reward list (adding loot-ship alliance bonuses), shows it in a RedeemChestDisplayer, and
 * turns the player's donate choice into a RedeemChestEvent whose result callback applies the
 * rewards to the local caches. The same component listens for RedeemChestEvent, logs donation
 * metrics and sends a RedeemChestRequest shaped by the chest's source, reporting success when the
 * returned status is zero. Both listeners are registered only while the component is enabled.
 * StartRedeemingChestEvent carries the chest, loot-ship id, alliance bonuses and the caller's
 * completion callback.
 */
using CommonData.EntityCommons;
using CommonData.TypeEnums;
using Combat.Network.Requests.DailyTasks;
using Common.Logic;
using LpClient.Alliance;
using LpClient.GameEvents;
using LpClient.GameEvents.InheritedGameEvents;
using LpClient.GameState;
using LpClient.Metrics;
using LpClient.Network.PhotonEngine;
using LpClient.UIRevamped.RedeemChest;
using LpClient.UIRevamped.UiSpawner;
using LpClient.Utility.Generic;
using UnityEngine;

namespace LpClient.ChestReward
{
    public class RewardChestSubscriber : MonoBehaviour
    {
        /// <summary>
        /// Displayer used in every game state other than Attack, created lazily by
        /// _redeemDisplayer.
        /// </summary>
        protected RedeemChestDisplayer __redeemChestDisplayer;
        /// <summary>
        /// Keeps one displayer for the Attack state and another for all other states, each spawned
        /// from ChestRedeemDisplayerPrefab on first use and reused afterwards. If the prefab is not
        /// assigned and nothing was spawned yet, the result is null, and HandleEvent calls Display
        /// on it without a check, so the prefab must be set before a chest is redeemed.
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
        /// <summary>
        /// Separate displayer for the Attack state, so the instance spawned outside combat is not
        /// reused there.
        /// </summary>
        protected RedeemChestDisplayer __redeemChestDisplayerAttack;
        public GameObject ChestRedeemDisplayerPrefab;

        /// <summary>
        /// Alliance data captured when the displayer opens; the reward callback reads this field
        /// rather than the cache. Because it is one shared field, a later StartRedeemingChestEvent
        /// replaces it before an earlier callback runs.
        /// </summary>
        private OwnAllianceDataCache _ownAllianceData;

        /// <summary>
        /// OnDisable removes the same two handlers, so a disabled subscriber ignores chest events.
        /// </summary>
        private void OnEnable()
        {
            Events.AddListener<StartRedeemingChestEvent>(HandleEvent);
            Events.AddListener<RedeemChestEvent>(HandleEvent);
        }

        private void OnDisable()
        {
            Events.RemoveListener<StartRedeemingChestEvent>(HandleEvent);
            Events.RemoveListener<RedeemChestEvent>(HandleEvent);
        }

        /// <summary>
        /// Builds rewards from ChestLogic using the chest id, planet level and type, then opens the
        /// displayer. The donate choice goes into a RedeemChestEvent, and rewards are applied only
        /// when that event's callback reports success.
        /// </summary>
        private void HandleEvent(StartRedeemingChestEvent e)
        {
            var chestLogic = new ChestLogic(e.Chest.ChestId, e.Chest.PlanetLevel, e.Chest.ChestType);

            var rewards = new System.Collections.Generic.List<ChestRewardWrapper>();
            foreach (var rewardData in chestLogic.RewardsData)
            {
                var chestRward = new ChestRewardWrapper(rewardData);
                // Only loot-ship chests add the event's alliance bonuses to the base amounts, e.g.
                // a base AllianceCredit reward of 50 with AllianceCredit 20 on the event shows and
                // grants 70.
                if (e.ChestSourceType == ChestSourceType.LootShip)
                {
                    if (chestRward.RewardType == RewardType.AllianceCredit)
                    {
                        chestRward.Amount += e.AllianceCredit;
                    }
                    if (chestRward.RewardType == RewardType.AlliancePoint)
                    {
                        chestRward.Amount += e.AlliancePoint;
                    }
                }
                rewards.Add(chestRward);
            }
            _ownAllianceData = ClientCache.AllianceCache.OwnAllianceData;

            _redeemDisplayer.Display(string.Empty, e.Chest, rewards.ToArray(), ClientCache.AllianceCache.OwnAllianceData.IsInAlliance,
                (donateToAlliance) =>
                {
                    // The callback captures e and rewards, so the amounts applied later are
                    // exactly those displayed, loot-ship bonuses included.
                    var redeemChestEvent = new RedeemChestEvent(e.LootShipId, e.Chest, e.ChestDate, e.ChestSourceType, donateToAlliance, (result) =>
                    {
                        if (result)
                        {
                            //reward player
                            if (!donateToAlliance)
                            {
                                // Credit, Plastic, Alloy and Exotics are summed into one
                                // ResourceGroupCommon and granted in a single GainResource call,
                                // while gems go straight onto the player. When the player donates,
                                // this whole block is skipped and none of these personal rewards
                                // are granted.
                                var totalPlayerResources = new ResourceGroupCommon();
                                foreach (var chestReward in rewards)
                                {
                                    switch (chestReward.RewardType)
                                    {
                                        case RewardType.Credit:
                                            totalPlayerResources.Credit += chestReward.Amount;
                                            break;

                                        case RewardType.Plastic:
                                            totalPlayerResources.Plastic += chestReward.Amount;
                                            break;

                                        case RewardType.Alloy:
                                            totalPlayerResources.Alloy += chestReward.Amount;
                                            break;

                                        case RewardType.Exotics:
                                            totalPlayerResources.Exo += chestReward.Amount;
                                            break;

                                        case RewardType.Gems:
                                            ClientCache.OwnPlayer.Gems += chestReward.Amount;
                                            break;
                                    }
                                }
                                ClientCache.OwnPlayer.GainResource(totalPlayerResources);
                            }

                            // This loop runs whether or not the player donated. Alliance credit
                            // and points are added only while the captured alliance data says the
                            // player is in an alliance; achievement points are added in every
                            // case.
                            foreach (var chestReward in rewards)
                            {
                                switch (chestReward.RewardType)
                                {
                                    case RewardType.AllianceCredit:
                                        if (_ownAllianceData.IsInAlliance)
                                        {
                                            _ownAllianceData.AddAllianceCredit(chestReward.Amount);
                                        }
                                        break;

                                    case RewardType.AlliancePoint:
                                        if (_ownAllianceData.IsInAlliance)
                                        {
                                            _ownAllianceData.AddAlliancePoints(chestReward.Amount);
                                        }
                                        break;

                                    case RewardType.AchievementPoint:
                                        ClientCache.OwnPlayer.AddAchievementPoints(chestReward.Amount);
                                        break;
                                }
                            }

                            // The chest is marked redeemed and the caller's callback runs only
                            // after a successful result; on failure neither happens.
                            e.Chest.IsRedeemed = true;
                            e.CallBack();
                        }
                    });
                    // Fired through the event system, so HandleEvent(RedeemChestEvent) on an
                    // enabled subscriber sends the actual request.
                    Events.Fire(redeemChestEvent);
                }
            );
        }

        /// <summary>
        /// Logs donation metrics, then sends one RedeemChestRequest whose arguments depend on the
        /// source; every branch maps status 0 to success and anything else to failure. A source not
        /// listed below sends nothing, and the callback never runs.
        /// </summary>
        private void HandleEvent(RedeemChestEvent e)
        {
            if (e.DonateToAlliance)
            {
                MetricsWrapper.LogMetrics("chest:donation:donated");
                MetricsWrapper.LogMetricsWithPlanetLevel("alliance:action:chestDonation");
                MetricsWrapper.LogMetricsWithAllianceRole("alliance:action:chestDonation");
            }
            else
            {
                MetricsWrapper.LogMetrics("chest:donation:notDonated");
            }
            // Daily and campaign sources send only the chest id and source.
            if (e.Source == ChestSourceType.DailyTask || e.Source == ChestSourceType.DailyChest || e.Source == ChestSourceType.Campaign)
            {
                MessageHandler.Instance.SendOperation(new RedeemChestRequest(e.Chest.ChestId, e.Source,
                e.DonateToAlliance, (s) =>
                {
                    e.CallBack(s == 0);
                }));
            }
            else if (e.Source == ChestSourceType.AchievementTask)
            {
                // Achievement-task chests also send the game day that DailiesLogic derives from
                // the chest date.
                var gameDay = DailiesLogic.GetGameDay(e.ChestDate);

                MessageHandler.Instance.SendOperation(new RedeemChestRequest(e.Chest.ChestId, e.Source, gameDay,
                    e.DonateToAlliance, (s) =>
                    {
                        e.CallBack(s == 0);
                    }));
            }
            else if (e.Source == ChestSourceType.LootShip || e.Source == ChestSourceType.Event || e.Source == ChestSourceType.Raid)
            {
                // Loot-ship, event and raid chests identify their source with LootShipId, which is
                // the default Guid when the event was built with the constructor that takes no id.
                MessageHandler.Instance.SendOperation(new RedeemChestRequest(e.LootShipId, e.Chest.ChestId, e.Source,
                e.DonateToAlliance, (s) =>
                {
                    e.CallBack(s == 0);
                }));
            }
            else if (e.Source == ChestSourceType.PurchasedChest)
            {
                // Purchased chests use the same argument shape as loot-ship chests.
                MessageHandler.Instance.SendOperation(new RedeemChestRequest(e.LootShipId, e.Chest.ChestId, e.Source,
                    e.DonateToAlliance, (s) =>
                    {
                        e.CallBack(s == 0);
                    }));
            }
        }
    }

    /// <summary>
    /// Request to open the redeem UI for a chest; subscribers fill in the rewards and invoke
    /// CallBack only after a successful redemption.
    /// </summary>
    public class StartRedeemingChestEvent : GameEvent
    {
        public ChestCommon Chest;
        public ChestSourceType ChestSourceType;
        public System.DateTime ChestDate;
        public System.Guid LootShipId;
        /// <summary>
        /// Bonus amounts added to the alliance rewards only for LootShip sources; both are zero
        /// unless the seven-argument constructor is used.
        /// </summary>
        public int AlliancePoint;
        public int AllianceCredit;
        /// <summary>
        /// Invoked with no arguments once the chest is redeemed; it is not called on failure.
        /// </summary>
        public System.Action CallBack;

        /// <summary>
        /// Leaves LootShipId, AlliancePoint and AllianceCredit at their default values.
        /// </summary>
        public StartRedeemingChestEvent(ChestCommon chest, ChestSourceType chestSourceType, System.DateTime chestDate, System.Action callBack)
        {
            Chest = chest;
            ChestDate = chestDate;
            ChestSourceType = chestSourceType;
            CallBack = callBack;
        }

        /// <summary>
        /// Sets the loot-ship id but no alliance bonuses.
        /// </summary>
        public StartRedeemingChestEvent(System.Guid lootShipId, ChestCommon chest, ChestSourceType chestSourceType, System.DateTime chestDate, System.Action callBack)
        {
            LootShipId = lootShipId;
            Chest = chest;
            ChestDate = chestDate;
            ChestSourceType = chestSourceType;
            CallBack = callBack;
        }

        /// <summary>
        /// This should only be used for "Looted Ship" chest reward. 
        /// It is the only case we have an Alliance Divider chest. 
        /// (Both player and alliance pool should be displayed together on RedeemChestDisplayer
        /// </summary>
        /// <param name="lootShipId"></param>
        /// <param name="alliancePoint"></param>
        /// <param name="allianceCredit"></param>
        /// <param name="chest"></param>
        /// <param name="chestSourceType"></param>
        /// <param name="chestDate"></param>
        /// <param name="callBack"></param>
        public StartRedeemingChestEvent(System.Guid lootShipId, System.Int32 alliancePoint, System.Int32 allianceCredit, ChestCommon chest, ChestSourceType chestSourceType, System.DateTime chestDate, System.Action callBack)
        {
            LootShipId = lootShipId;
            AlliancePoint = alliancePoint;
            AllianceCredit = allianceCredit;
            Chest = chest;
            ChestDate = chestDate;
            ChestSourceType = chestSourceType;
            CallBack = callBack;
        }
    }
}
