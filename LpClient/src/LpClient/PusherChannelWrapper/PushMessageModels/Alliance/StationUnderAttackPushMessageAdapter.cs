/*
 * Builds the chat entry for an alliance station under attack: a red message with a defend button,
 * with the station looked up in the own-alliance cache by StationId. The button stays usable while
 * the station is under attack, and also for one raid length after the message's timestamp.
 */
using Assets.UnityPackages.Common.Logic;
using CommonData.EntityCommons;
using CommonData.TypeEnums;
using CommonData.TypeEnums.PushMessage;
using Common.Constants;
using Common.Enum;
using LpClient.Alliance;
using LpClient.ChatSystem;
using LpClient.GameEvents;
using LpClient.Network;
using LpClient.PusherChannelWrapper.PushMessageModels.Alliance.Base;

namespace LpClient.PusherChannelWrapper.PushMessageModels.Alliance
{
    public class StationUnderAttackPushMessageAdapter : AllianceStationPushMessageAdapter
    {
        public StationUnderAttackPushMessageAdapter(ChatMessageCommon chatMessageCommon)
            : base(chatMessageCommon)
        {
        }

        public StationUnderAttackPushMessageAdapter(string json)
            : base(json)
        {
            ChatMessageType = ChatMessageType.AllianceBaseUnderAttack;
        }

        protected override AlliancePushMessageType PushMessageType
        {
            get { return AlliancePushMessageType.StationUnderAttack; }
        }

        public override ChatMessageDisplayConfig GetDisplayConfig()
        {
            ChatMessageDisplayConfig config = base.GetDisplayConfig();

            config.Color = TextColor.Red;
            config.ButtonType = ActionButtonType.Defend;

            OwnAllianceDataCache currentAllianceDataCache = ClientCache.AllianceCache.OwnAllianceData;
            AllianceStationCommon station = currentAllianceDataCache.GetStationById(StationId);
            bool isUnderAttack = StationLogic.IsUnderAttack(station);
            // Compares the seconds since the push was stamped with the configured raid length; for
            // example, a message 600 seconds old with a raid length of 1800 still counts as
            // recent.
            bool isRecentlyAttacked = ((ServerTime.UtcNow - Timestamp).TotalSeconds <= Conf.Instance.AllianceRaidConstant.RaidLengthSeconds);
            // Either condition is enough; unlike the repair adapter, false is written back
            // explicitly when neither holds.
            config.ButtonActive = isUnderAttack || isRecentlyAttacked;
            return config;
        }
    }
}
