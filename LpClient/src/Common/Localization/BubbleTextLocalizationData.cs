/*
 * Holds tooltip-bubble texts for currencies, stats, drones, relics, alliance limits and station
 * boosts as settable string properties, and maps three enums onto some of them. Each GetBubble
 * overload is a plain switch that returns one property as it currently stands, so the properties
 * must be filled before a lookup gives text. Several resources share one property across
 * overloads, so RewardType.Gem and LineIconType.Gem give the same text. Enum values without a case
 * get string.Empty instead of an exception.
 */
using CommonData.TypeEnums;

namespace Common.Localization
{
    public class BubbleTextLocalizationData
    {
        /// <summary>
        /// Shared by the RewardType and LineIconType overloads, so one text serves both kinds of
        /// lookup.
        /// </summary>
        public string AllianceCredit { get; set; }
        public string AchievementPoint { get; set; }
        public string AlliancePoint { get; set; }

		public string GetMoreAllianceSlot { get; set; }
		public string GetRelic { get; set; }

        public string EventChestAmountNeededToUnlock { get; set; }
        public string EventChestCurrentReward { get; set; }
        public string EventChest { get; set; }
        /// <summary>
        /// An ordinary auto-property despite the multi-line layout; no GetBubble overload returns
        /// it.
        /// </summary>
        public string OverseerChest {
            get;
            set;
        }

        public string DonationCooldown { get; set; }
        public string DonationPlasticToAlloy { get; set; }
        public string DonationAlloyToExo { get; set; }

        public string ScoutDrone { get; set; }
        public string HealDrone { get; set; }
        public string Credit { get; set; }
        public string Plastic { get; set; }
        public string Alloy { get; set; }
        public string Exo { get; set; }

        public string DailyTaskLockedChest { get; set; }
        public string DailyTaskClaimedChest { get; set; }

        public string PlayerBadge { get; set; }
        public string PlayerBadgeMaxLevel { get; set; }

        public string Health { get; set; }
        public string XP { get; set; }
        public string Damage { get; set; }
        public string Gem { get; set; }
        public string Timer { get; set; }
        public string Range { get; set; }
        public string Shield { get; set; }
        public string UnitSize { get; set; }
        public string UnitCapacity { get; set; }
        public string VaultProtection { get; set; }
        public string Heal { get; set; }
        public string MoveSpeed { get; set; }
        public string HealDroneProduction { get; set; }
        public string HealDroneCapacity { get; set; }
        public string ScoutDroneProduction { get; set; }
        public string ScoutDroneCapacity { get; set; }
        public string AllianceMaxRing { get; set; }
        public string AllianceMaxMember { get; set; }
        public string AllianceMaxStation { get; set; }
        public string AllianceMaxRelic { get; set; }
        public string AllianceLevel { get; set; }


        public string RelicRarity { get; set; }
        public string RelicRaidNoticeDelay { get; set; }
        public string RelicDefenceBoost { get; set; }
        public string RelicBonusAttackReward { get; set; }

        public string StationVaultProtection { get; set; }
        public string StationBoostActivationTime { get; set; }
        public string StationBoostConstructionTime { get; set; }
        public string StationResourceBoostCredit { get; set; }
        public string StationResourceBoostPlastic { get; set; }
        public string StationResourceBoostAlloy { get; set; }
        public string StationResourceBoostExo { get; set; }
        public string StationDefenceBoostHealth { get; set; }
        public string StationDefenceBoostDamage { get; set; }
        public string StationTroopBoostHealth { get; set; }
        public string StationTroopBoostTrainTime { get; set; }

        public string PowerBar { get; set; }
        public string BoonBar { get; set; }

        /// <summary>
        /// Covers eight reward kinds; for example, RewardType.Exo returns Exo. If a matching
        /// property was never set, the result is null and not string.Empty, because the property is
        /// returned as is.
        /// </summary>
        public string GetBubble(RewardType type)
        {
            switch (type)
            {
                // The plural enum value maps to the singular AchievementPoint property; the
                // LineIconType overload has no case for it.
                case RewardType.AchievementPoints:
                    return AchievementPoint;
                case RewardType.AllianceCredits:
                    return AllianceCredit;
                case RewardType.AlliancePoints:
                    return AlliancePoint;
                case RewardType.Credits:
                    return Credit;
                case RewardType.Plastic:
                    return Plastic;
                case RewardType.Alloy:
                    return Alloy;
                case RewardType.Exo:
                    return Exo;
                case RewardType.Gem:
                    return Gem;
            }
            // Reached for any RewardType outside the eight cases above.
            return string.Empty;
        }

        /// <summary>
        /// Maps icon types to their texts. The resource cases reuse the properties of the
        /// RewardType overload, so LineIconType.Credit and RewardType.Credits both yield Credit.
        /// Station, relic-raid, donation and chest texts have no case here.
        /// </summary>
        public string GetBubble(LineIconType type)
        {
            switch (type)
            {
                case LineIconType.AllianceCredit:
                    return AllianceCredit;
                case LineIconType.AlliancePoint:
                    return AlliancePoint;
                case LineIconType.Credit:
                    return Credit;
                case LineIconType.Plastic:
                    return Plastic;
                case LineIconType.Alloy:
                    return Alloy;
                case LineIconType.Exo:
                    return Exo;
                // From here on the cases cover unit and building stats rather than currencies;
                // each returns the property of the same name.
                case LineIconType.Health:
                    return Health;
                case LineIconType.XP:
                    return XP;
                case LineIconType.Damage:
                    return Damage;
                case LineIconType.Gem:
                    return Gem;
                case LineIconType.Timer:
                    return Timer;
                case LineIconType.Range:
                    return Range;
                case LineIconType.Shield:
                    return Shield;
                case LineIconType.UnitSize:
                    return UnitSize;
                case LineIconType.UnitCapacity:
                    return UnitCapacity;
                case LineIconType.VaultProtection:
                    return VaultProtection;
                case LineIconType.Heal:
                    return Heal;
                case LineIconType.MoveSpeed:
                    return MoveSpeed;
                case LineIconType.HealDroneProduction:
                    return HealDroneProduction;
                case LineIconType.HealDroneCapacity:
                    return HealDroneCapacity;
                case LineIconType.ScoutDroneProduction:
                    return ScoutDroneProduction;
                case LineIconType.ScoutDroneCapacity:
                    return ScoutDroneCapacity;
                // The alliance limit texts; AllianceLevel and RelicRarity complete the mapped icon
                // types.
                case LineIconType.AllianceMaxRing:
                    return AllianceMaxRing;
                case LineIconType.AllianceMaxMember:
                    return AllianceMaxMember;
                case LineIconType.AllianceMaxStation:
                    return AllianceMaxStation;
                case LineIconType.AllianceMaxRelic:
                    return AllianceMaxRelic;
                case LineIconType.AllianceLevel:
                    return AllianceLevel;
                case LineIconType.RelicRarity:
                    return RelicRarity;
            }
            // Reached for any LineIconType that the switch does not list.
            return string.Empty;
        }

        /// <summary>
        /// Returns the drone name texts HealDrone and ScoutDrone, not the production or capacity
        /// texts that the LineIconType overload returns.
        /// </summary>
        public string GetBubble(DroneType type)
        {
            switch (type)
            {
                case DroneType.HealDrone:
                    return HealDrone;
                case DroneType.ScoutDrone:
                    return ScoutDrone;
            }
            // Any other DroneType value yields string.Empty.
            return string.Empty;
        }
    }
}
