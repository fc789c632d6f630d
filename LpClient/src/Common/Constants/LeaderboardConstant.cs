/*
 * Holds three integer leaderboard counts read from XML: maximum players, top players amount, and
 * amount shown around the player.
 */
using SubServerCommon.Utilities;

using Common.Constants;
using System.Xml.Serialization;
using CommonData.TypeEnums;

namespace Common.Constants
{
    /// <summary>
    /// Constants
    /// </summary>
    public class LeaderboardConstant : ConfigBase
    {
        public LeaderboardConstant()
        {
        }

        public int MaxPlayersOnLeaderboard { get; set; }

        public int TopPlayersAmount { get; set; }

        public int ShowAroundPlayerAmount { get; set; }
    }
}
