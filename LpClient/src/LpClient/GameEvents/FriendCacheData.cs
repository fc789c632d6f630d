/*
 * Pairs a fetched player record with the time it was fetched; both are set once in the
 * constructor. ClientCache.CachedFriends holds these values keyed by Guid.
 */
using System;
using CommonData.EntityCommons;

namespace LpClient.GameEvents
{
    public class FriendCacheData
    {
        public FriendCacheData(PlayerCommon playerCommon, DateTime fetchTime)
        {
            PlayerCommon = playerCommon;
            FetchTime = fetchTime;
        }

        public PlayerCommon PlayerCommon { get; private set; }
        public DateTime FetchTime { get; private set; }
    }
}
