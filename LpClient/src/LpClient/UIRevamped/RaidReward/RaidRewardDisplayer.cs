/*
 * Shows the player's unclaimed alliance raid rewards and keeps that list current. Every frame,
 * Update reads the loot map from LootDeliveryController and keeps only ships still inside the
 * configured expiration window. It gathers their unredeemed rewards and hands them to the entry
 * list. Each RaidRewardEntry reaches back through the static Instance to claim a reward.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CommonData.EntityCommons;
using CommonData.TypeEnums;
using Common.Constants;
using LpClient.GUI.Generic.CollectionEntries;
using LpClient.Localization;
using LpClient.LootDelivery;
using LpClient.Network;
using LpClient.Utility;
using LpClient.Utility.Generic;
using UnityEngine;

namespace LpClient.UIRevamped.RaidReward
{
    public class RaidRewardDisplayer : MonoBehaviour
    {
        /// <summary>
        /// Set in Awake. RaidRewardEntry.ClaimReward depends on it, so a displayer must be awake
        /// before any entry is claimed.
        /// </summary>
        public static RaidRewardDisplayer Instance;

        public UILabel HeaderLabel;
        public ListEntries RaidRewardEntries;


        /// <summary>
        /// Starts at 0, so an empty reward set on the first frames never triggers a redraw.
        /// </summary>
        private int _lastCount;

        void Awake()
        {
            Instance = this;
            HeaderLabel.text = LocalizationManager.Instance.UITexts.RaidRewardDeliveryHeader;
        }        

        void Update()
        {
            DisplayRaidLoots(LootDeliveryController.Instance.RaidLootData);
        }

        /// <summary>
        /// A ship counts only while StartTime plus the expiration minutes is still ahead of server
        /// time. With a 60-minute setting, a ship that started 59 minutes ago contributes; one that
        /// started 61 minutes ago drops out.
        /// </summary>
        private void DisplayRaidLoots(Dictionary<SocialAttackLootShipCommon, RaidLootCommon> raidLootData)
        {
            List<RaidRewardCommon> rewards = new List<RaidRewardCommon>();
            if(raidLootData != null)
            {
                foreach (var raidLootDatum in raidLootData)
                {
                    var shipCommon = raidLootDatum.Key;
                    var raidReward = Conf.Instance.AllianceRaidRewardConstant;
                    TimeSpan validTime = TimeSpan.FromMinutes(raidReward.RaidLootShipExpirationTimeMinutes);
                    if(shipCommon.StartTime + validTime > ServerTime.UtcNow)
                    {
                        rewards.AddRange(raidLootDatum.Value.RaidRewards.Where(r=>!r.IsRedeemed));
                    }

                }
            }

            // The list is redrawn only when the count changes, so a change that keeps the same
            // count is not redrawn.
            if(_lastCount != rewards.Count)
            {
                RaidRewardEntries.DisplayCollection(rewards.ToArray());
                _lastCount = rewards.Count;
            }
        }

        public void ProcessRaidLootShip(IEnumerable<SocialAttackLootShipCommon> raidLootShips)
        {
        }

        /// <summary>
        /// The whole displayer is hidden before the claim request is sent.
        /// </summary>
        public void ClaimRaidReward(RaidRewardCommon raidReward)
        {
            transform.SetState(false);
            LootDeliveryManager.Instance.ClaimReward(raidReward);
        }
    }
}
