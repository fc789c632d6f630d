/*
 * Fills one row of the raid reward list from a RaidRewardCommon and runs its expiry countdown. The
 * row shows target type, alliance name and level, and whether the raid was won. It also picks the
 * chest icon and counts down the time left. When the timer runs out, the row hides itself and asks
 * LootDeliveryManager to fetch raid loot again. The claim button routes back through
 * RaidRewardDisplayer.Instance.
 */
using CommonData.EntityCommons;
using CommonData.TypeEnums;
using Common.Constants;
using LpClient.GUI.Generic.CollectionEntries;
using LpClient.Localization;
using LpClient.LootDelivery;
using LpClient.Network;
using LpClient.NewInputSystem.InputProcessingWrapper.UI;
using LpClient.UIRevamped.Currency;
using LpClient.Utility;
using LpClient.Utility.Generic;
using SubServerCommon.Types;
using UnityEngine;

namespace LpClient.UIRevamped.RaidReward
{
    public class RaidRewardEntry : MonoBehaviour,ICollectionEntry
    {
        public Transform SuccessContainer;
        public Transform FailureContainer;

        public UILabel LevelLabel;
        public UILabel TargetAllianceNameLabel;
        public TimerDisplay TimeLeft;
        public CurrencyGroupDisplayer RewardDisplayer;
        public ChestTypeIcons ChestTypeIcon;

        [Header("Subtype config")]
        public UILabel TypeLabel;
        public StationBuildingIcon StationIcon;
        public RelicBuildingIcon RelicIcon;


        [Header("labels")]
        public UILabel ExpiringLabel;
        public UILabel ClaimLabel;
        public UILabel SucceededLabel;
        public UILabel FailedLabel;

        /// <summary>
        /// Stays null until DisplayData receives a RaidRewardCommon, and ClaimReward passes it on
        /// as is.
        /// </summary>
        private RaidRewardCommon _data;

        void Awake()
        {
            ExpiringLabel.text = LocalizationManager.Instance.UITexts.RewardExpiring;
            ClaimLabel.text = LocalizationManager.Instance.UITexts.Claim;
            SucceededLabel.text = LocalizationManager.Instance.UITexts.RewardRaidSuccess;
            FailedLabel.text = LocalizationManager.Instance.UITexts.RewardRaidFail;
        }

        public void DisplayData(object o)
        {
            // This is an exact type match, so a subclass of RaidRewardCommon, or any other object,
            // leaves the row unchanged.
            if (o.GetType() == typeof(RaidRewardCommon))
            {
                RaidRewardCommon reward = (RaidRewardCommon) o;
                _data = reward;
                
                // Both icons are hidden first so that a reused row shows at most one. If the
                // target type is neither AllianceBuilding nor Relic, both stay hidden and
                // TypeLabel keeps its previous text.
                StationIcon.SetState(false);
                RelicIcon.SetState(false);

                RaidTargetType targetType = (RaidTargetType)reward.TargetType;
                if (targetType == RaidTargetType.AllianceBuilding)
                {
                    var stationType = (AllianceStationType)reward.TargetSubType;
                    Common.Localization.AllianceStationLocalizationData stationData = LocalizationManager.Instance.GetAllianceStationLocalizationData(stationType);
                    TypeLabel.text = stationData.StationName;
                     
                    StationIcon.SetIcon(stationType);
                    StationIcon.SetState(true);
                    
                }else if (targetType == RaidTargetType.Relic)
                {
                    var relicType = (RelicType)reward.TargetSubType;
                    Common.Localization.RelicLocalizationData relicData =
                        LocalizationManager.Instance.GetRelicLocalizationData(relicType);
                    TypeLabel.text = relicData.RelicName;
                    
                    RelicIcon.SetIcon(relicType);
                    RelicIcon.SetState(true);
                    
                }

                LevelLabel.text = reward.TargetAllianceLevel.ToString("0");
                TargetAllianceNameLabel.text = reward.TargetAllianceName;

                FailureContainer.SetState(!reward.Won);
                SuccessContainer.SetState(reward.Won);

                AllianceRaidRewardConstant raidReward = Conf.Instance.AllianceRaidRewardConstant;
                // Seconds left are the expiration window minus the seconds elapsed since the raid
                // ended. For example, with a 60-minute setting and a raid that ended 15 minutes
                // ago, 3600 minus 900 gives 2700.
                double time = raidReward.RaidLootShipExpirationTimeMinutes*60-(ServerTime.UtcNow - reward.RaidEndTime).TotalSeconds;
                
                // The callback runs when the countdown ends. It hides this row and asks for fresh
                // raid loot.
                TimeLeft.SetTimeLeft(time,() =>
                {
                    transform.SetState(false);
                    LootDeliveryManager.Instance.FetchRaidLoot();
                } );

                // Won raids get the AllianceBuildingWin chest icon; every other result gets
                // AllianceBuildingLose.
                ChestTypeIcon.SetChestType(reward.Won ? ChestType.AllianceBuildingWin : ChestType.AllianceBuildingLose);
            }
        }

        public void ClaimReward()
        {
            
            // Delegates to the static displayer, which hides itself and sends the claim.
            RaidRewardDisplayer.Instance.ClaimRaidReward(_data);
        }
    }
}
