/*
 * Turns a numeric type key back into a decoded object. The switch maps each key to one type, casts
 * the incoming value to it, and C# overload resolution then picks the static Read written for that
 * type. Message classes are cast directly, while keys 92 to 99 go through the Read* wrappers,
 * which can swap a null value for the type's default. Keys 33 to 37 resolve to the forwarding
 * overloads for the event records, which hand the work to CommonData.CommonSerializer. The value
 * argument is the instance the read starts from, or null.
 */
using ProtoBuf;
using ProtoBuf.Meta;
using System;
using System.Collections.Generic;

public sealed partial class CommonSerializer : TypeModel
{
    /// <summary>
    /// Dispatches on the numeric key to the typed reader for that message type. The key-to-type
    /// mapping is the contract for the wire format: renumbering or reordering cases breaks decoding
    /// of data written with the old numbers, so new types should get new keys.
    /// </summary>
    protected override object Deserialize(int key, object value, global::ProtoBuf.ProtoReader source)
    {
        // Keys 0 to 91 and 100 cast value to a reference type. A null value passes through the cast
        // unchanged, and a value of the wrong type throws InvalidCastException.
        switch (key)
        {
            // The cast fixes at compile time which Read overload runs. A value whose runtime type
            // derives from the cast type passes the cast, so it is read by the base type's reader
            // and not by its own.
            case 0:
                return Read((CommonData.EntityCommons.AiAttackStartCommon) value, source);
            case 1:
                return Read((CommonData.EntityCommons.PlayerAttackStartCommon) value, source);
            case 2:
                return Read((CommonData.EntityCommons.AllianceAttackStartCommon) value, source);
            case 3:
                return Read((CommonData.EntityCommons.AchievementCommon) value, source);
            // The plain AttackStartCommon is at 4, beside the AI, player and alliance start types
            // at 0 to 2, while EventAttackStartCommon is at 34. Each start type has its own key,
            // so a message must be read under the key it was written with.
            case 4:
                return Read((CommonData.EntityCommons.AttackStartCommon) value, source);
            case 5:
                return Read((CommonData.EntityCommons.AllianceGemDonationRedeemCommon) value, source);
            case 6:
                return Read((CommonData.EntityCommons.AllianceRaidCommon) value, source);
            case 7:
                return Read((CommonData.EntityCommons.AllianceMemberCommon) value, source);
            case 8:
                return Read((CommonData.EntityCommons.AllianceCommon) value, source);
            case 9:
                return Read((CommonData.EntityCommons.AllianceStationCommon) value, source);
            case 10:
                return Read((CommonData.EntityCommons.AreaContainerCommon) value, source);
            case 11:
                return Read((CommonData.EntityCommons.AreaCommon) value, source);
            case 12:
                return Read((CommonData.EntityCommons.AttackDailyTasksCommon) value, source);
            case 13:
                return Read((CommonData.EntityCommons.AttackCommon) value, source);
            case 14:
                return Read((CommonData.EntityCommons.BotsCapturedCommon) value, source);
            case 15:
                return Read((CommonData.EntityCommons.BotsScoutCommon) value, source);
            // BuildingDamageStateCommon (16), BuildingHealthStateCommon (17) and
            // EventBuildingDamageStateCommon (36) are three separate types with their own keys and
            // casts, despite their similar names.
            case 16:
                return Read((CommonData.EntityCommons.BuildingDamageStateCommon) value, source);
            case 17:
                return Read((CommonData.EntityCommons.BuildingHealthStateCommon) value, source);
            case 18:
                return Read((CommonData.EntityCommons.BuildingCommon) value, source);
            case 19:
                return Read((CommonData.EntityCommons.BuildingMovementCommon) value, source);
            case 20:
                return Read((CommonData.EntityCommons.CapturedDataCommon) value, source);
            // Chat uses keys 21 to 23, plus the separate GlobalChatChannelDataCommon at 46. Check
            // the full type name before assigning a key to a new chat type so that it does not
            // collide with these.
            case 21:
                return Read((CommonData.EntityCommons.ChatMessageCommon) value, source);
            case 22:
                return Read((CommonData.EntityCommons.ChatDataCommon) value, source);
            case 23:
                return Read((CommonData.EntityCommons.ChatChannelDataCommon) value, source);
            case 24:
                return Read((CommonData.EntityCommons.ClusterCommon) value, source);
            case 25:
                return Read((CommonData.EntityCommons.ConnectGameCenterResultCommon) value, source);
            case 26:
                return Read((CommonData.EntityCommons.ContributionCommon) value, source);
            case 27:
                return Read((CommonData.EntityCommons.DailyRewardCommon) value, source);
            case 28:
                return Read((CommonData.EntityCommons.ChestCommon) value, source);
            case 29:
                return Read((CommonData.EntityCommons.DroneBuildProcessCommon) value, source);
            // Keys 30 to 32 hold the end results of attacks. They are numbered far from the start
            // types at 0, 1 and 34, so related types do not sit next to each other in the key
            // range.
            case 30:
                return Read((CommonData.EntityCommons.EndAttackResponseCommon) value, source);
            case 31:
                return Read((CommonData.EntityCommons.EndAiAttackResultCommon) value, source);
            case 32:
                return Read((CommonData.EntityCommons.EndEventAttackResultCommon) value, source);
            // Keys 33 to 37 call the forwarding Read overloads for the event records, which pass
            // the work to CommonData.CommonSerializer. That nested model numbers the same five
            // types 0 to 4 in its own knownTypes, so a key means a different type in each model
            // and must never be passed across.
            case 33:
                return Read((CommonData.EntityCommons.EventCommon) value, source);
            case 34:
                return Read((CommonData.EntityCommons.EventAttackStartCommon) value, source);
            case 35:
                return Read((CommonData.EntityCommons.EventDataCommon) value, source);
            case 36:
                return Read((CommonData.EntityCommons.EventBuildingDamageStateCommon) value, source);
            case 37:
                return Read((CommonData.EntityCommons.EventLootShipRewardsCommon) value, source);
            // EventRewardCommon here and SocialAttackLootShipCommon at 78 go the other way: the
            // nested CommonData model forwards its own reads of these two types back to this
            // model's Read, so the decoding here serves both models.
            case 38:
                return Read((CommonData.EntityCommons.EventRewardCommon) value, source);
            case 39:
                return Read((CommonData.EntityCommons.EventParticipantCommon) value, source);
            case 40:
                return Read((CommonData.EntityCommons.EventStatusCommon) value, source);
            case 41:
                return Read((CommonData.EntityCommons.FeedCommentCommon) value, source);
            case 42:
                return Read((CommonData.EntityCommons.FeedPostCommon) value, source);
            case 43:
                return Read((CommonData.EntityCommons.FriendCommon) value, source);
            case 44:
                return Read((CommonData.EntityCommons.GemGiftCommon) value, source);
            case 45:
                return Read((CommonData.EntityCommons.GetConfigResponseCommon) value, source);
            case 46:
                return Read((CommonData.EntityCommons.GlobalChatChannelDataCommon) value, source);
            case 47:
                return Read((CommonData.EntityCommons.GlobalNewsItemCommon) value, source);
            case 48:
                // Not every type comes from CommonData.EntityCommons. Keys 48, 50, 61, 89 and 91
                // use types directly under CommonData, so check the namespace as well as the name
                // when matching a key.
                return Read((CommonData.GalaxyPositionData) value, source);
            case 49:
                return Read((CommonData.EntityCommons.GatherResourcesResultCommon) value, source);
            case 50:
                return Read((CommonData.GameCenterVerificationCommon) value, source);
            // The key order only loosely follows the type names. NewGalaxyObjectCommon sits at 51
            // among the G names, and IdTargetScoutCommon sits at 67 among the P and R names. Find
            // a key by its case label, not by alphabetical position, and never renumber to restore
            // order.
            case 51:
                return Read((CommonData.EntityCommons.NewGalaxyObjectCommon) value, source);
            case 52:
                return Read((CommonData.EntityCommons.NewGalaxyObjectContainerCommon) value, source);
            case 53:
                return Read((CommonData.EntityCommons.HealDroneCommon) value, source);
            case 54:
                return Read((CommonData.EntityCommons.HealTimeLineCommon) value, source);
            case 55:
                return Read((CommonData.EntityCommons.InitialDataCommon) value, source);
            case 56:
                return Read((CommonData.EntityCommons.LeaderboardDataCommon) value, source);
            case 57:
                return Read((CommonData.EntityCommons.LeaderboardEntryCommon) value, source);
            case 58:
                return Read((CommonData.EntityCommons.LoadExistingAccountGameCenterResultCommon) value, source);
            // LootShipCommon (59), SocialAttackLootShipCommon (78) and EventLootShipRewardsCommon
            // (37) are distinct types. Only 37 is handed to the CommonData model, and 78 is one of
            // the types that model hands back here.
            case 59:
                return Read((CommonData.EntityCommons.LootShipCommon) value, source);
            case 60:
                return Read((CommonData.EntityCommons.LoginCommon) value, source);
            case 61:
                return Read((CommonData.PeerConnectionData) value, source);
            case 62:
                return Read((CommonData.EntityCommons.PersonalAllianceBoostCommon) value, source);
            case 63:
                return Read((CommonData.EntityCommons.PlayerCapturedCommon) value, source);
            case 64:
                return Read((CommonData.EntityCommons.PlayerCommon) value, source);
            case 65:
                return Read((CommonData.EntityCommons.PlayerNameCommon) value, source);
            case 66:
                return Read((CommonData.EntityCommons.PlayerDailyTaskCommon) value, source);
            case 67:
                return Read((CommonData.EntityCommons.IdTargetScoutCommon) value, source);
            // Raid types fill keys 68 to 71, but AllianceRaidCommon is at 6, so a search for raid
            // keys must cover both places.
            case 68:
                return Read((CommonData.EntityCommons.RaidAttackCommon) value, source);
            case 69:
                return Read((CommonData.EntityCommons.RaidLootCommon) value, source);
            case 70:
                return Read((CommonData.EntityCommons.RaidParticipantCommon) value, source);
            case 71:
                return Read((CommonData.EntityCommons.RaidRewardCommon) value, source);
            case 72:
                return Read((CommonData.EntityCommons.RelicCommon) value, source);
            case 73:
                return Read((CommonData.EntityCommons.ResourceGroupCommon) value, source);
            case 74:
                return Read((CommonData.EntityCommons.ReplayCommon) value, source);
            case 75:
                return Read((CommonData.EntityCommons.ScoutPlayerResultCommon) value, source);
            case 76:
                return Read((CommonData.EntityCommons.ServerTimeCommon) value, source);
            case 77:
                return Read((CommonData.EntityCommons.SharedEventParticipantCommon) value, source);
            case 78:
                return Read((CommonData.EntityCommons.SocialAttackLootShipCommon) value, source);
            case 79:
                return Read((CommonData.EntityCommons.ScoutDataCommon) value, source);
            case 80:
                return Read((CommonData.EntityCommons.StationBuildingEditorCommon) value, source);
            case 81:
                return Read((CommonData.EntityCommons.StationBuildingHealCommon) value, source);
            case 82:
                return Read((CommonData.EntityCommons.StationBuildingHealDataCommon) value, source);
            case 83:
                return Read((CommonData.EntityCommons.UnitCreationCommon) value, source);
            case 84:
                return Read((CommonData.EntityCommons.UnitCommon) value, source);
            case 85:
                return Read((CommonData.EntityCommons.UnitUpgradeCommon) value, source);
            case 86:
                return Read((CommonData.EntityCommons.UniqueDailyTaskCommon) value, source);
            case 87:
                return Read((CommonData.EntityCommons.WarpGateChargeCommon) value, source);
            case 88:
                // Key 88 is PlayerActivityEntry from EntityCommons, while key 89 is
                // AllianceActivityEntry directly under CommonData. Their namespaces differ even
                // though the names are parallel.
                return Read((CommonData.EntityCommons.PlayerActivityEntry) value, source);
            case 89:
                return Read((CommonData.AllianceActivityEntry) value, source);
            case 90:
                return Read((CommonData.EntityCommons.PlayerActivityCommon) value, source);
            case 91:
                return Read((CommonData.PlayerAllianceInvite) value, source);
            case 92:
                // From key 92 on, reading goes through the wrappers below, which handle a null
                // value because these types cannot be null.
                return ReadAchievementType(value, source);
            case 93:
                return ReadAchievementClaimStatus(value, source);
            // Key 94 is the GameCenterResult enum. The message types ConnectGameCenterResultCommon
            // (25), GameCenterVerificationCommon (50) and
            // LoadExistingAccountGameCenterResultCommon (58) are separate reference types, read by
            // direct cast.
            case 94:
                return ReadGameCenterResult(value, source);
            case 95:
                return ReadChestType(value, source);
            case 96:
                return ReadEventSubType(value, source);
            case 97:
                return ReadEventType(value, source);
            case 98:
                return ReadTransmissionElementType(value, source);
            // Key 99 is the only value type among 92 to 99 that is not an enum, and its wrapper
            // unboxes a KeyValuePair of DateTime and int.
            case 99:
                return ReadDateTimeIntPair(value, source);
            // Key 100 comes after the value-type block but names a reference type again, so it
            // takes a direct cast and not a wrapper. Any key above 100 falls through to the final
            // return.
            case 100:
                return Read((CommonData.EntityCommons.PersonalNewsItemCommon) value, source);
        }
        // An unknown key, including a negative one, gives back null instead of throwing. Callers
        // must treat null as "type not handled" and not as an empty message.
        return null;
    }

    /// <summary>
    /// Keys 92 to 99 name value types (enums and a KeyValuePair), so a boxed null cannot be
    /// unboxed. When value is null the read starts from the type's default instead, and the result
    /// comes back boxed again.
    /// </summary>
    internal static object ReadAchievementType(object value, global::ProtoBuf.ProtoReader source)
    {
        // The null test must come before the cast, because unboxing a null reference into an enum
        // throws NullReferenceException instead of reaching the default branch.
        if (value != null)
        {
            // The cast must match the boxed enum type exactly. A boxed int or a different enum
            // throws InvalidCastException.
            return Read((CommonData.TypeEnums.AchievementType) value, source);
        }
        // default(AchievementType) is the enum's zero value, whether or not a named member has
        // that value.
        return Read(default(CommonData.TypeEnums.AchievementType), source);
    }

    /// <summary>
    /// Key 93 follows ReadAchievementType step for step. A boxed AchievementClaimStatus is passed
    /// on unchanged, and null starts from the zero value.
    /// </summary>
    internal static object ReadAchievementClaimStatus(object value, global::ProtoBuf.ProtoReader source)
    {
        if (value != null)
        {
            return Read((CommonData.TypeEnums.AchievementClaimStatus) value, source);
        }
        return Read(default(CommonData.TypeEnums.AchievementClaimStatus), source);
    }

    /// <summary>
    /// Key 94 passes Read either the unboxed GameCenterResult or, for null, the zero value. The
    /// object returned is the boxed result of that Read.
    /// </summary>
    internal static object ReadGameCenterResult(object value, global::ProtoBuf.ProtoReader source)
    {
        if (value != null)
        {
            return Read((CommonData.TypeEnums.GameCenterResult) value, source);
        }
        return Read(default(CommonData.TypeEnums.GameCenterResult), source);
    }

    /// <summary>
    /// Key 95 applies the same null handling to ChestType. A boxed value of any other enum type
    /// throws at the cast.
    /// </summary>
    internal static object ReadChestType(object value, global::ProtoBuf.ProtoReader source)
    {
        if (value != null)
        {
            return Read((CommonData.TypeEnums.ChestType) value, source);
        }
        return Read(default(CommonData.TypeEnums.ChestType), source);
    }

    /// <summary>
    /// Keys 96 and 97 use enums from CommonData.TypeEnums.Events, a namespace one level deeper than
    /// that of the other enum keys.
    /// </summary>
    internal static object ReadEventSubType(object value, global::ProtoBuf.ProtoReader source)
    {
        if (value != null)
        {
            return Read((CommonData.TypeEnums.Events.EventSubType) value, source);
        }
        return Read(default(CommonData.TypeEnums.Events.EventSubType), source);
    }

    internal static object ReadEventType(object value, global::ProtoBuf.ProtoReader source)
    {
        if (value != null)
        {
            return Read((CommonData.TypeEnums.Events.EventType) value, source);
        }
        return Read(default(CommonData.TypeEnums.Events.EventType), source);
    }

    /// <summary>
    /// Key 98 is the last enum key, and TransmissionElementType follows the same unbox-or-default
    /// rule.
    /// </summary>
    internal static object ReadTransmissionElementType(object value, global::ProtoBuf.ProtoReader source)
    {
        if (value != null)
        {
            return Read((CommonData.TypeEnums.TransmissionElementType) value, source);
        }
        return Read(default(CommonData.TypeEnums.TransmissionElementType), source);
    }

    /// <summary>
    /// Same null rule as the enum readers: a null value becomes a default KeyValuePair&lt;DateTime,
    /// int&gt;, which is DateTime.MinValue paired with 0, before reading.
    /// </summary>
    internal static object ReadDateTimeIntPair(object value, global::ProtoBuf.ProtoReader source)
    {
        if (value != null)
        {
            // Unboxing needs the exact type. A boxed pair with a different key or value type
            // throws InvalidCastException here rather than converting.
            return Read((global::System.Collections.Generic.KeyValuePair<System.DateTime, int>) value, source);
        }
        return Read(default(global::System.Collections.Generic.KeyValuePair<System.DateTime, int>), source);
    }
}
