using SubServerCommon.Utilities;

using Common.Constants;
using System.Xml.Serialization;
using CommonData.TypeEnums;

namespace Common.Constants
{
    /// <summary>
    /// FriendConstant constants
    /// </summary>
    public class FriendConstant : ConfigBase
    {

        /// <summary>
        /// Limits on friend lists and invite cards.
        /// </summary>
        public FriendConstant()
        {
        }

        /// <summary>
        /// Maximum number of friends allowed for any friend status.
        /// </summary>
        public int MaxFriendCount { get; set; }

        /// <summary>
        /// Maximum number of invite cards for the same status.
        /// </summary>
        public int MaxForAnyFriendStatus { get; set; }
    }
}
