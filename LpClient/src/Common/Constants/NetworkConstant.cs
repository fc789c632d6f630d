using System.Xml.Serialization;
using SubServerCommon.Utilities;

namespace Common.Constants
{
    /// <summary>
    /// Request timeout, retry and cache lifetime settings shared by client and server.
    /// </summary>
    public class NetworkConstant : ConfigBase
    {
        public NetworkConstant() { }

        /// <summary>
        /// When false, RequestTimeOut has no effect.
        /// </summary>
        public bool RequestTimeOutEnabled { get; set; }

        /// <summary>
        /// In seconds
        /// </summary>
        public float RequestTimeOut { get; set; }

        /// <summary>
        /// How many times player creation is retried before it is treated as failed.
        /// </summary>
        public int CreatePlayerRetries { get; set; }

        public float SocialAttackDamageUpdateRate { get; set; }

        /// <summary>
        /// Rate defines the time in seconds the client will receive updates
        /// for heals for allies when attacking or opening improve screen
        /// </summary>
        public float AllianceAttackGetHealsRate { get; set; }

        /// <summary>
        /// How often status is fetched from hive for stations being raided
        /// </summary>
        public float RefreshStationRaidIntervalSeconds { get; set; }

        /// <summary>
        /// Defines how the cache for those areas will live (in seconds)
        /// </summary>
        [XmlComment(Value="Defines how the cache for those areas will live (in seconds)")]
        public int HomeAllianceAreaCacheExpiration { get; set; }
        /// <summary>
        /// The expiration values below share HomeAllianceAreaCacheExpiration's unit, one value per
        /// area type.
        /// </summary>
        public int AllianceAreaCacheExpiration { get; set; }
        public int EmptyAreaCacheExpiration { get; set; }
        public int EventAreaCacheExpiration { get; set; }
        public int NormalAreaCacheExpiration { get; set; }
        public int RelayAreaCacheExpiration { get; set; }
        /// <summary>
        /// Lifetimes of cached alliance, relic, station and event data, one value per cached type.
        /// </summary>
        public int CachedAllianceMembersTtl { get; set; }
        public int CachedAllianceTtl { get; set; }
        public int CachedMemberBoardTtl { get; set; }
        public int CachedRelicsTtl { get; set; }
        public int CachedStationsTtl { get; set; }
        public int CachedSharedEventParticipantsTtl { get; set; }
        public int CachedEventStatusTtl { get; set; }
        public int CachedEventCommonTtl { get; set; }
    }
}
