/*
 * Base for alliance chat messages that need the local player's alliance cache. Both constructors
 * store the cache after running the matching ChatMessageBase constructor.
 */
using CommonData.EntityCommons;
using LpClient.Alliance;
using LpClient.ChatSystem;

namespace LpClient.PusherChannelWrapper.PushMessageModels.Alliance.Base
{
    public abstract class AlliancePushMessageAdapterBase : ChatMessageBase
    {
        protected AlliancePushMessageAdapterBase(ChatMessageCommon chatMessageCommon, OwnAllianceDataCache ownAllianceData)
            : base(chatMessageCommon)
        {
            OwnAllianceData = ownAllianceData;
        }

        protected AlliancePushMessageAdapterBase(string json, OwnAllianceDataCache ownAllianceData) : base(json)
        {
            OwnAllianceData = ownAllianceData;
        }

        /// <summary>
        /// Stored as given, without a null check.
        /// </summary>
        protected OwnAllianceDataCache OwnAllianceData;
    }
}
