/*
 * Shows a chest that was opened, with its rewards split into two lists. Donation-type points go to
 * PointList and all other resources go to RewardList. Claim and donate buttons are chosen by
 * alliance membership. Display must run before Confirm or ConfirmDonation, because both read the
 * stored chest or rewards and call the stored callback. Confirm flies resource effects and passes
 * false; ConfirmDonation hands the rewards to DonateChestEffect and passes true.
 */
using System;
using System.Collections.Generic;
using CommonData;
using CommonData.EntityCommons;
using CommonData.TypeEnums;
using LpClient.Audio;
using LpClient.ChestReward;
using LpClient.Combat.UI;
using LpClient.Effects;
using LpClient.GUI.Generic.CollectionEntries;
using LpClient.Localization;
using LpClient.UIRevamped.UiSpawner;
using LpClient.Utility;
using LpClient.Utility.Generic;
using UnityEngine;

namespace LpClient.UIRevamped.RedeemChest
{
    public class RedeemChestDisplayer : MonoBehaviour
    {
        public ChestTypeIcons ChestTypeIcon;
        public UILabel MessageLabel;
        public Transform VictoryAnimation;

        [Header("Lists")]
        public ListEntries PointList;
        public ListEntries RewardList;

        [Header("Buttons")]
        public Transform HasAllianceContainer;
        public Transform NoAllianceContainer;

        [Header("Donate Effect")]
        public Transform ChestDisplayContainer;
        public DonateChestEffect DonateChestEffect;
        

        [Header("Labels")]
        public UILabel RewardLabel;
        
        public UILabel ClaimLabel;
        public UILabel ClaimLabelNoAlliance;
        public UILabel DonateLabel;


        
       
        /// <summary>
        /// Defaults to a no-op, but Display replaces it with the callback it is given, so a null
        /// callback there would throw in Confirm.
        /// </summary>
        protected Action<bool> _confirmCallBack = donate => { };
        private ChestRewardWrapper[] _chestRewards;
        private ChestCommon _chest;

        private void Awake()
        {
            RewardLabel.text = LocalizationManager.Instance.UITexts.OverseerReward;
            
            ClaimLabel.text = LocalizationManager.Instance.UITexts.Claim;
            ClaimLabelNoAlliance.text = LocalizationManager.Instance.UITexts.Claim;    
            DonateLabel.text = LocalizationManager.Instance.UITexts.Donate;
        }

        /// <summary>
        /// Plays the victory sound each time the popup is activated, including when Display turns
        /// it on.
        /// </summary>
        private void OnEnable()
        {
            AudioManager.Instance.PlaySound(SoundName.CombatVictory);
        }

        private void OnDisable()
        {
            // Only RewardList is cleared here; PointList is cleared at the next Display.
            RewardList.ClearEntries();
        }

        public void Display(string msg, ChestCommon chest, ChestRewardWrapper[] chestRewards, bool isInAlliance, Action<bool> callBack)
        {
            _chest = chest;
            _chestRewards = chestRewards;
            PointList.ClearEntries();
            RewardList.ClearEntries();
            // The chest view is restored and the donate effect hidden, since a previous
            // ConfirmDonation may have swapped them.
            ChestDisplayContainer.SetState(true);
            DonateChestEffect.SetState(false);
           

            MessageLabel.text = msg;
            ChestTypeIcon.SetChestType(chest.ChestType);
            DisplayChestContent(chestRewards);
            HasAllianceContainer.SetState(isInAlliance);
            NoAllianceContainer.SetState(!isInAlliance);
            // The victory animation shows only for RaidWinner chests.
            VictoryAnimation.SetState(chest.ChestType == ChestType.RaidWinner);
            
            _confirmCallBack = callBack;
            gameObject.SetState(true);
        }

        /// <summary>
        /// Reads _chest, so it throws if Display has not been called.
        /// </summary>
        public virtual void Confirm()
        {
            // For a won raid's chests, the fly-to-resource-bar effect is skipped on claim.
            if (_chest.ChestType != ChestType.RaidWinner)
            {
                foreach (ICollectionEntry rewardCollectionEntry in RewardList.GetAllEntries())
                {
                    if (rewardCollectionEntry is RewardEntry)
                    {
                        RewardEntry reward = rewardCollectionEntry as RewardEntry;
                        // A new controller is created for each reward entry, each drawing on the
                        // shared UiSpawner.
                        ResourceCollectionEffectController controller = new ResourceCollectionEffectController(SingletonMonoBehaviourSimple<UiSpawner.UiSpawner>.Instance);
                        controller.StartEffect(reward.transform, reward.Amount, EnumUtils.ToCurrencyType(reward.Type), false, false);
                    }
                }
            }
            gameObject.SetState(false);
            // false tells the caller the chest was claimed, not donated.
            _confirmCallBack(false); 
        }

        public virtual void ConfirmDonation()
        {
            // The callback runs before the donate effect starts. DonateChestEffect filters out the
            // same donation types, so it animates the items that RewardList showed.
            ChestDisplayContainer.SetState(false);
            _confirmCallBack(true);
            DonateChestEffect.DisplayDonateRewards(_chestRewards);
        }

        
        private void DisplayChestContent(ChestRewardWrapper[] chestRewards)
        {

            // These three reward types count as alliance points and are listed apart from
            // resources. Zero or negative amounts are not shown at all.
            var donateRewards = new List<RewardType>() { RewardType.AllianceDonationPoints, RewardType.AlliancePoint, RewardType.Ether };
            if (chestRewards != null)
            {
                foreach (ChestRewardWrapper chestReward in chestRewards)
                {
                    if (chestReward.Amount > 0)
                    {
                        var reward = new RewardData(chestReward.RewardType, chestReward.Amount);
                        if (donateRewards.Contains(chestReward.RewardType))
                        {
                            PointList.DisplayAdditional(reward);
                        }
                        else
                        {
                            RewardList.DisplayAdditional(reward);    
                        }
                    }
                }
            }
        }
    }
}
