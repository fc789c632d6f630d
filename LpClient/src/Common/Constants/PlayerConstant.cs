using System.Xml.Serialization;
using CommonData.TypeEnums;
using SubServerCommon.Utilities;

namespace Common.Constants
{
    /// <summary>
    /// Starting values for a new player, and values for level and score progression.
    /// </summary>
    public class PlayerConstant : ConfigBase
    {
        public PlayerConstant() { }

        public int AchievementPointsFromAttack { get; set; }

        public ChanceConstant AchievementPointsFromAttackChance { get; set; }

        public ResourceGroupConstant InitialResources { get; set; }

        public int InitialGems { get; set; }

        /// <summary>
        /// Experience needed per player level, listed in ascending level order.
        /// </summary>
        public int[] LevelThreshold { get; set; }

        /// <summary>
        /// Amount the player score is reduced daily if player doesn't complete daily tasks
        /// </summary>
        [XmlComment(Value = "Amount the player score is reduced daily if player doesn't complete daily tasks")]
        public int ScoreReducePercentage { get; set; }

        /// <summary>
        /// UI supports only Credits at the moment.
        /// </summary>
        [XmlComment(Value = "UI supports only Credits at the moment.")]
        public ResourceGroupConstant[] MoveToBotsPlanetCosts { get; set; }

        /// <summary>
        /// Amount of plastic looted from the first capture, which starts after
        /// CaptureTimeSecondsFromPlayerCreateTime.
        /// </summary>
        public int InitialPlasticCaptureLoot { get; set; }

        /// <summary>
        /// How much time to wait before starting to capture initial plastic.
        /// </summary>
        public int CaptureTimeSecondsFromPlayerCreateTime { get; set; }
    }
}
