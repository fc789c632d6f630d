using CommonData.TypeEnums;

namespace Common.Localization
{
    /// <summary>
    /// Names of the station and relic properties listed in their info and upgrade windows.
    /// </summary>
    public class GenericStationLocalization
    {
        public string Alloy { get; set; }
        public string BonusAttackReward { get; set; }
        public string BoostActivationTime { get; set; }
        public string ConstructionTime { get; set; }
        public string Credit { get; set; }
        public string DefenceDamage { get; set; }
        public string DefenceHealth { get; set; }
        public string EnemyRaidNoticeDelay { get; set; }
        public string Exo { get; set; }
        public string Health { get; set; }
        public string Plastic { get; set; }
        public string Players { get; set; }
        public string Protection { get; set; }
        public string Rarity { get; set; }
        public string Relics { get; set; }
        public string Rings { get; set; }
        public string StationDefenceBoost { get; set; }
        public string Stations { get; set; }
        public string TrainingTime { get; set; }
        public string TroopHealth { get; set; }
        public RelicRarityLocalizationData[] Rarities { get; set; }

        /// <summary>
        /// Returns an empty entry rather than null when the rarity has none.
        /// </summary>
        public RelicRarityLocalizationData GetRarity(RelicRarityType type)
        {
            return LocalizationPackage.GetLocalizationOfType(type, Rarities, t => t.Type == type);
        }
    }
}
