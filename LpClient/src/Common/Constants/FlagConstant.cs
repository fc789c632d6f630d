/*
 * Holds three integer limits read from XML: a maximum player level difference, a too-quick win
 * time in seconds, and a ceiling on damage sent at once.
 */
using SubServerCommon.Utilities;

using Common.Constants;
using System.Xml.Serialization;
using CommonData.TypeEnums;

namespace Common.Constants
{
    /// <summary>
    /// FlagConstant constants
    /// </summary>
    public class FlagConstant : ConfigBase
    {
        public FlagConstant()
        {
        }

        public int MaxPlayerLevelDifference { get; set; }

        public int TooQuickWinTimeSeconds { get; set; }

        [XmlComment(Value = "This value depends on how often damages are updated on server. Needs more solid implementation later.")]
        public int TooMuchDamageSentAtOnce { get; set; }
    }
}
