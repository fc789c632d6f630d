using SubServerCommon.Utilities;
using CommonData.TypeEnums;

namespace Common.Constants
{
    /// <summary>
    /// AchievementConstant constants
    /// </summary>
    public class AchievementConstant : ConfigBase
    {
        /// <summary>
        /// Tiers of one achievement and the platform achievements they unlock.
        /// </summary>
        public AchievementConstant()
        {
        }

        public AchievementType Type { get; set; }

        /// <summary>
        /// Progress needed for each tier. Starts at 0, so mark i + 1 is the goal of tier i.
        /// </summary>
        public int[] TierMarks { get; set; }

        /// <summary>
        /// Reward of each tier, by the same index as TierMarks.
        /// </summary>
        public int[] TierRewards { get; set; }

        /// <summary>
        /// Google Play achievement id of each tier, for the live and the test builds.
        /// </summary>
        public string[] GooglePlayAchievementIds { get; set; }
        public string[] TestGooglePlayAchievementIds { get; set; }

        /// <summary>
        /// Game Center achievement id of each tier, for the live and the test builds.
        /// </summary>
        public string[] GameCenterAchievementIds { get; set; }
        public string[] TestGameCenterAchievementIds { get; set; }
    }
}
