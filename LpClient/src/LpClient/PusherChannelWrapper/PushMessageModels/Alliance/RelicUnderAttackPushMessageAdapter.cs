/*
 * Chat adapter warning that an alliance relic is under attack, shown in red with a Defend button.
 * Parsing and text come from the relic base class. GetDisplayConfig also looks the relic up in the
 * client's own alliance cache and enables the button while the attack is ongoing or the message is
 * still recent.
 */
using Common.Enum;
using Common.Logic;
using Common.Constants;
using CommonData.EntityCommons;
using CommonData.PushMessageModels;
using CommonData.TypeEnums;
using CommonData.TypeEnums.PushMessage;
using LpClient.Alliance;
using LpClient.ChatSystem;
using LpClient.GameEvents;
using LpClient.Network;
using LpClient.PusherChannelWrapper.PushMessageModels.Alliance.Base;

namespace LpClient.PusherChannelWrapper.PushMessageModels.Alliance
{
    public class RelicUnderAttackPushMessageAdapter : AllianceRelicPushMessageAdapter
    {
        public RelicUnderAttackPushMessageAdapter(ChatMessageCommon chatMessageCommon)
            : base(chatMessageCommon)
        {
        }

        public RelicUnderAttackPushMessageAdapter(string json) : base(json)
        {
            ChatMessageType = ChatMessageType.AllianceRelicUnderAttack;
        }

        protected override AlliancePushMessageType PushMessageType { get { return AlliancePushMessageType.RelicUnderAttack; } }

        public override ChatMessageDisplayConfig GetDisplayConfig()
        {
            ChatMessageDisplayConfig displayConfig = base.GetDisplayConfig();
            displayConfig.Color = TextColor.Red;
            displayConfig.ButtonType = ActionButtonType.Defend;

            OwnAllianceDataCache allianceDataCache = ClientCache.AllianceCache.OwnAllianceData;
            RelicCommon relic = allianceDataCache.GetRelicById(RelicId);
            // If the relic is not in the cache, ButtonActive keeps whatever value the base config
            // set.
            if (relic != null)
            {
                bool isUnderAttack = RelicLogic.IsUnderAttack(relic);
                // Age check: with a RaidLengthSeconds of 300, a message 120 s old gives 120 <=
                // 300, so the button stays on even if RelicLogic no longer reports an attack; at
                // 301 s the button needs an ongoing attack.
                bool isNoTOlderThanXSeconds = (ServerTime.UtcNow - Timestamp).TotalSeconds <= Conf.Instance.AllianceRaidConstant.RaidLengthSeconds;
                displayConfig.ButtonActive = isUnderAttack || isNoTOlderThanXSeconds;
            }

            return displayConfig;
        }
    }
}
