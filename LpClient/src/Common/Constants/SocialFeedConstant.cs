using System.Xml.Serialization;
using SubServerCommon.Utilities;

namespace Common.Constants
{
    /// <summary>
    /// Settings for how trending likes are scored.
    /// </summary>
    public class SocialFeedConstant : ConfigBase
    {
        public SocialFeedConstant() { }

        [XmlComment(Value = "Defines how many processing rounds for trending likes.")]
        public int ProcessingRoundsForTrending { get; set; }

        /// <summary>
        /// Trending likes are processed in sets. Older sets should get smaller score.
        /// Indices go from newest to oldest.
        /// </summary>
        [XmlComment(Value = "Trending likes are processed in sets. Older sets should get smaller score. Indices go from newest to oldest.")]
        public float[] TrendingScoreMultiplierForRounds { get; set; }
    }
}
