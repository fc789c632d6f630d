/*
 * Turns a stored or received chat record into the message subclass that matches its numeric type.
 * This is the only place where ChatMessageType values are mapped to adapter classes, and the
 * initialization step in ChatChannel builds every history message through it. Each adapter gets
 * the whole record and parses the Message JSON through ChatMessageBase, so a type whose payload
 * does not fit its adapter fails inside that constructor, not here. When a new ChatMessageType
 * value is added, it needs a case here, or loading any history that contains it fails.
 */
using System;
using LpClient.PusherChannelWrapper.PushMessageModels;
using LpClient.PusherChannelWrapper.PushMessageModels.Alliance;
using LpClient.PusherChannelWrapper.PushMessageModels.Alliance.Raid;
using CommonData.EntityCommons;
using CommonData.TypeEnums;

namespace LpClient.ChatSystem
{
    public class ChatMessageFactory
    {
        public static ChatMessageBase Create(ChatMessageCommon chatMessageCommon)
        {
            // The int is cast to the enum without a range check. A value that matches no case,
            // known to the enum or not, reaches the default branch.
            switch ((ChatMessageType)chatMessageCommon.MessageType)
            {
                // Player-written text and player-to-player event invites. The alliance-wide invite
                // to an event instance is a separate type with its own adapter further down.
                case ChatMessageType.Chat:
                    return new ChatPushMessageAdapter(chatMessageCommon);
                case ChatMessageType.EventInvite:
                    return new PlayerEventInvitePushMessageAdapter(chatMessageCommon);
                // Station lifecycle notices: activation, deactivation, attack, and the start and
                // end of building, upgrading and repair.
                case ChatMessageType.ActivateStation:
                    return new ActivateStationPushMessageAdapter(chatMessageCommon);
                case ChatMessageType.DeactivateStation:
                    return new DeactivateStationPushMessageAdapter(chatMessageCommon);
                case ChatMessageType.StationUnderAttack:
                    return new StationUnderAttackPushMessageAdapter(chatMessageCommon);
                case ChatMessageType.StationBuildStarted:
                    return new StationBuildStartedPushMessageAdapter(chatMessageCommon);
                case ChatMessageType.StationBuildFinished:
                    return new StationBuildFinishedPushMessageAdapter(chatMessageCommon);
                case ChatMessageType.StationUpgradeStarted:
                    return new StationUpgradeStartedPushMessageAdapter(chatMessageCommon);
                case ChatMessageType.StationUpgradeFinished:
                    return new StationUpgradeFinishedPushMessageAdapter(chatMessageCommon);
                case ChatMessageType.StationRepairStarted:
                    return new StationRepairStartedPushMessageAdapter(chatMessageCommon);
                // Station raid start and the four station raid outcomes, one for each side and
                // result.
                case ChatMessageType.RaidStarted:
                    return new RaidStartedPushMessageAdapter(chatMessageCommon);
                case ChatMessageType.AttackerStationRaidWon:
                    return new AttackerStationRaidWonPushMessageAdapter(chatMessageCommon);
                case ChatMessageType.AttackerStationRaidLost:
                    return new AttackerStationRaidLostPushMessageAdapter(chatMessageCommon);
                case ChatMessageType.DefenderStationRaidWon:
                    return new DefenderStationRaidWonPushMessageAdapter(chatMessageCommon);
                case ChatMessageType.DefenderStationRaidLost:
                    return new DefenderStationRaidLostPushMessageAdapter(chatMessageCommon);
                // Relic raid outcomes. Two of these four cases are still built here, but
                // ChatChannel filters those two types out before calling Create during
                // initialization, and again in AddMessage.
                case ChatMessageType.AttackerRelicRaidWon:
                    return new AttackerRelicRaidWonPushMessageAdapter(chatMessageCommon);
                case ChatMessageType.AttackerRelicRaidLost:
                    return new AttackerRelicRaidLostPushMessageAdapter(chatMessageCommon);
                case ChatMessageType.DefenderRelicRaidWon:
                    return new DefenderRelicRaidWonPushMessageAdapter(chatMessageCommon);
                case ChatMessageType.DefenderRelicRaidLost:
                    return new DefenderRelicRaidLostPushMessageAdapter(chatMessageCommon);
                // Alliance membership changes, donations, relic ownership changes and rank
                // changes.
                case ChatMessageType.PlayerJoinedAlliance:
                    return new PlayerJoinedPushMessageAdapter(chatMessageCommon);
                case ChatMessageType.PlayerLeftAlliance:
                    return new PlayerLeftPushMessageAdapter(chatMessageCommon);
                case ChatMessageType.PlayerKicked:
                    return new PlayerKickedPushMessageAdapter(chatMessageCommon);
                case ChatMessageType.InviteToEventInstance:
                    return new AllianceEventInvitePushMessageAdapter(chatMessageCommon);
                case ChatMessageType.AllianceGemDonation:
                    return new AllianceGemDonationPushMessageAdapter(chatMessageCommon);
                case ChatMessageType.ActivateRelic:
                    return new ActivateRelicPushMessageAdapter(chatMessageCommon);
                case ChatMessageType.DeactivateRelic:
                    return new DeactivateRelicPushMessageAdapter(chatMessageCommon);
                case ChatMessageType.RelicUnderAttack:
                    return new RelicUnderAttackPushMessageAdapter(chatMessageCommon);
                case ChatMessageType.RelicAcquired:
                    return new RelicAcquiredPushMessageAdapter(chatMessageCommon);
                case ChatMessageType.RelicStolen:
                    return new RelicStolenPushMessageAdapter(chatMessageCommon);
                case ChatMessageType.RelicSold:
                    return new RelicSoldPushMessageAdapter(chatMessageCommon);
                case ChatMessageType.PlayerPromoted:
                    return new PlayerPromotedPushMessageAdapter(chatMessageCommon);
                case ChatMessageType.PlayerDemoted:
                    return new PlayerDemotedPushMessageAdapter(chatMessageCommon);
                default:
                    // Thrown with no message or parameter name. During history initialization it
                    // leaves the foreach loop in ChatChannel, so none of that batch's messages are
                    // added and OnChannelInitialized is not raised.
                    throw new ArgumentOutOfRangeException();
            }
        }
    }
}
