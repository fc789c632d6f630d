/*
 * Converts the game's data classes to and from the protobuf wire format with protobuf-net's
 * ProtoWriter and ProtoReader, using one Write and one Read overload per type, picked by C#
 * overload resolution on the static type. A static table gives each handled type an integer key,
 * and the attack-start subclasses share their base type's key. Write methods emit a numbered field
 * header before each value and leave out fields that hold their default. Read methods therefore
 * create the instance lazily and assign only the fields found on the wire. Nested objects sit
 * between StartSubItem and EndSubItem so that the reader can find where they end.
 */
using System;
using System.Collections.Generic;
using ProtoBuf.Meta;
using ProtoBuf;

public sealed partial class CommonSerializer : TypeModel
{
    /// <summary>
    /// The instance has no state of its own; the type table below is static and is shared by every
    /// instance.
    /// </summary>
    public CommonSerializer()
    {
    }

    /// <summary>
    /// Maps each supported runtime type to an integer key and is filled once by the static
    /// constructor. Keys are not unique per type, because the attack-start family shares one key.
    /// The constructor argument 100 is only an initial capacity, and the dictionary grows if more
    /// entries are added.
    /// </summary>
    static readonly Dictionary<Type, int> knownTypes = new Dictionary<Type, int>(100);

    /// <summary>
    /// Runs once, before the class is first used. Dictionary.Add throws when a type is added twice,
    /// so a duplicate type here would make the type initializer fail, and every later use of
    /// CommonSerializer would then throw TypeInitializationException. Repeated key values are
    /// allowed.
    /// </summary>
    static CommonSerializer()
    {
        // The AI, player and alliance attack-start variants all share key 4 with their base
        // AttackStartCommon, which is added a few lines below. The base type's Write handles all
        // three by embedding them as sub-messages in fields 50 to 52.
        knownTypes.Add(typeof(CommonData.EntityCommons.AiAttackStartCommon), (int)(4)); // AiAttackStartCommon
        knownTypes.Add(typeof(CommonData.EntityCommons.PlayerAttackStartCommon), (int)(4));
        knownTypes.Add(typeof(CommonData.EntityCommons.AllianceAttackStartCommon), (int)(4));
        knownTypes.Add(typeof(CommonData.EntityCommons.AchievementCommon), (int)(3)); // AchievementCommon
        knownTypes.Add(typeof(CommonData.EntityCommons.AttackStartCommon), (int)(4));
        knownTypes.Add(typeof(CommonData.EntityCommons.AllianceGemDonationRedeemCommon), (int)(5)); // AllianceGemDonationRedeemCommon
        knownTypes.Add(typeof(CommonData.EntityCommons.AllianceRaidCommon), (int)(6)); // AllianceRaidCommon
        knownTypes.Add(typeof(CommonData.EntityCommons.AllianceMemberCommon), (int)(7)); // AllianceMemberCommon
        knownTypes.Add(typeof(CommonData.EntityCommons.AllianceCommon), (int)(8)); // AllianceCommon
        knownTypes.Add(typeof(CommonData.EntityCommons.AllianceStationCommon), (int)(9)); // AllianceStationCommon
        knownTypes.Add(typeof(CommonData.EntityCommons.AreaContainerCommon), (int)(10)); // AreaContainerCommon
        knownTypes.Add(typeof(CommonData.EntityCommons.AreaCommon), (int)(11)); // AreaCommon
        knownTypes.Add(typeof(CommonData.EntityCommons.AttackDailyTasksCommon), (int)(12)); // AttackDailyTasksCommon
        knownTypes.Add(typeof(CommonData.EntityCommons.AttackCommon), (int)(13)); // AttackCommon
        knownTypes.Add(typeof(CommonData.EntityCommons.BotsCapturedCommon), (int)(14)); // BotsCapturedCommon
        knownTypes.Add(typeof(CommonData.EntityCommons.BotsScoutCommon), (int)(15)); // BotsScoutCommon
        knownTypes.Add(typeof(CommonData.EntityCommons.BuildingDamageStateCommon), (int)(16)); // BuildingDamageStateCommon
        knownTypes.Add(typeof(CommonData.EntityCommons.BuildingHealthStateCommon), (int)(17)); // BuildingHealthStateCommon
        knownTypes.Add(typeof(CommonData.EntityCommons.BuildingCommon), (int)(18)); // BuildingCommon
        knownTypes.Add(typeof(CommonData.EntityCommons.BuildingMovementCommon), (int)(19)); // BuildingMovementCommon
        knownTypes.Add(typeof(CommonData.EntityCommons.CapturedDataCommon), (int)(20)); // CapturedDataCommon
        knownTypes.Add(typeof(CommonData.EntityCommons.ChatMessageCommon), (int)(21)); // ChatMessageCommon
        knownTypes.Add(typeof(CommonData.EntityCommons.ChatDataCommon), (int)(22)); // ChatDataCommon
        knownTypes.Add(typeof(CommonData.EntityCommons.ChatChannelDataCommon), (int)(23)); // ChatChannelDataCommon
        knownTypes.Add(typeof(CommonData.EntityCommons.ClusterCommon), (int)(24)); // ClusterCommon
        knownTypes.Add(typeof(CommonData.EntityCommons.ConnectGameCenterResultCommon), (int)(25)); // ConnectGameCenterResultCommon
        knownTypes.Add(typeof(CommonData.EntityCommons.ContributionCommon), (int)(26)); // ContributionCommon
        knownTypes.Add(typeof(CommonData.EntityCommons.DailyRewardCommon), (int)(27)); // DailyRewardCommon
        knownTypes.Add(typeof(CommonData.EntityCommons.ChestCommon), (int)(28)); // ChestCommon
        knownTypes.Add(typeof(CommonData.EntityCommons.DroneBuildProcessCommon), (int)(29)); // DroneBuildProcessCommon
        knownTypes.Add(typeof(CommonData.EntityCommons.EndAttackResponseCommon), (int)(30)); // EndAttackResponseCommon
        knownTypes.Add(typeof(CommonData.EntityCommons.EndAiAttackResultCommon), (int)(31)); // EndAiAttackResultCommon
        knownTypes.Add(typeof(CommonData.EntityCommons.EndEventAttackResultCommon), (int)(32)); // EndEventAttackResultCommon
        knownTypes.Add(typeof(CommonData.EntityCommons.EventCommon), (int)(33)); // EventCommon
        knownTypes.Add(typeof(CommonData.EntityCommons.EventAttackStartCommon), (int)(34)); // EventAttackStartCommon
        knownTypes.Add(typeof(CommonData.EntityCommons.EventDataCommon), (int)(35)); // EventDataCommon
        knownTypes.Add(typeof(CommonData.EntityCommons.EventBuildingDamageStateCommon), (int)(36)); // EventBuildingDamageStateCommon
        knownTypes.Add(typeof(CommonData.EntityCommons.EventLootShipRewardsCommon), (int)(37)); // EventLootShipRewardsCommon
        knownTypes.Add(typeof(CommonData.EntityCommons.EventRewardCommon), (int)(38)); // EventRewardCommon
        knownTypes.Add(typeof(CommonData.EntityCommons.EventParticipantCommon), (int)(39)); // EventParticipantCommon
        knownTypes.Add(typeof(CommonData.EntityCommons.EventStatusCommon), (int)(40)); // EventStatusCommon
        knownTypes.Add(typeof(CommonData.EntityCommons.FeedCommentCommon), (int)(41)); // FeedCommentCommon
        knownTypes.Add(typeof(CommonData.EntityCommons.FeedPostCommon), (int)(42)); // FeedPostCommon
        knownTypes.Add(typeof(CommonData.EntityCommons.FriendCommon), (int)(43)); // FriendCommon
        knownTypes.Add(typeof(CommonData.EntityCommons.GemGiftCommon), (int)(44)); // GemGiftCommon
        knownTypes.Add(typeof(CommonData.EntityCommons.GetConfigResponseCommon), (int)(45)); // GetConfigResponseCommon
        knownTypes.Add(typeof(CommonData.EntityCommons.GlobalChatChannelDataCommon), (int)(46)); // GlobalChatChannelDataCommon
        knownTypes.Add(typeof(CommonData.EntityCommons.GlobalNewsItemCommon), (int)(47)); // GlobalNewsItemCommon
        // Entries come from more than one namespace, and the table matches the full type, so a
        // class with the same name in another namespace is a different key.
        knownTypes.Add(typeof(CommonData.GalaxyPositionData), (int)(48)); // GalaxyPositionData
        knownTypes.Add(typeof(CommonData.EntityCommons.GatherResourcesResultCommon), (int)(49)); // GatherResourcesResultCommon
        knownTypes.Add(typeof(CommonData.GameCenterVerificationCommon), (int)(50)); // GameCenterVerificationCommon
        knownTypes.Add(typeof(CommonData.EntityCommons.NewGalaxyObjectCommon), (int)(51)); // NewGalaxyObjectCommon
        knownTypes.Add(typeof(CommonData.EntityCommons.NewGalaxyObjectContainerCommon), (int)(52)); // NewGalaxyObjectContainerCommon
        knownTypes.Add(typeof(CommonData.EntityCommons.HealDroneCommon), (int)(53)); // HealDroneCommon
        knownTypes.Add(typeof(CommonData.EntityCommons.HealTimeLineCommon), (int)(54)); // HealTimeLineCommon
        knownTypes.Add(typeof(CommonData.EntityCommons.InitialDataCommon), (int)(55)); // InitialDataCommon
        knownTypes.Add(typeof(CommonData.EntityCommons.LeaderboardDataCommon), (int)(56)); // LeaderboardDataCommon
        knownTypes.Add(typeof(CommonData.EntityCommons.LeaderboardEntryCommon), (int)(57)); // LeaderboardEntryCommon
        knownTypes.Add(typeof(CommonData.EntityCommons.LoadExistingAccountGameCenterResultCommon), (int)(58)); // LoadExistingAccountGameCenterResultCommon
        knownTypes.Add(typeof(CommonData.EntityCommons.LootShipCommon), (int)(59)); // LootShipCommon
        knownTypes.Add(typeof(CommonData.EntityCommons.LoginCommon), (int)(60)); // LoginCommon
        knownTypes.Add(typeof(CommonData.PeerConnectionData), (int)(61)); // PeerConnectionData
        knownTypes.Add(typeof(CommonData.EntityCommons.PersonalAllianceBoostCommon), (int)(62)); // PersonalAllianceBoostCommon
        knownTypes.Add(typeof(CommonData.EntityCommons.PlayerCapturedCommon), (int)(63)); // PlayerCapturedCommon
        knownTypes.Add(typeof(CommonData.EntityCommons.PlayerCommon), (int)(64)); // PlayerCommon
        knownTypes.Add(typeof(CommonData.EntityCommons.PlayerNameCommon), (int)(65)); // PlayerNameCommon
        knownTypes.Add(typeof(CommonData.EntityCommons.PlayerDailyTaskCommon), (int)(66)); // PlayerDailyTaskCommon
        knownTypes.Add(typeof(CommonData.EntityCommons.IdTargetScoutCommon), (int)(67)); // IdTargetScoutCommon
        knownTypes.Add(typeof(CommonData.EntityCommons.RaidAttackCommon), (int)(68)); // RaidAttackCommon
        knownTypes.Add(typeof(CommonData.EntityCommons.RaidLootCommon), (int)(69)); // RaidLootCommon
        knownTypes.Add(typeof(CommonData.EntityCommons.RaidParticipantCommon), (int)(70)); // RaidParticipantCommon
        knownTypes.Add(typeof(CommonData.EntityCommons.RaidRewardCommon), (int)(71)); // RaidRewardCommon
        knownTypes.Add(typeof(CommonData.EntityCommons.RelicCommon), (int)(72)); // RelicCommon
        knownTypes.Add(typeof(CommonData.EntityCommons.ResourceGroupCommon), (int)(73)); // ResourceGroupCommon
        knownTypes.Add(typeof(CommonData.EntityCommons.ReplayCommon), (int)(74)); // ReplayCommon
        knownTypes.Add(typeof(CommonData.EntityCommons.ScoutPlayerResultCommon), (int)(75)); // ScoutPlayerResultCommon
        knownTypes.Add(typeof(CommonData.EntityCommons.ServerTimeCommon), (int)(76)); // ServerTimeCommon
        knownTypes.Add(typeof(CommonData.EntityCommons.SharedEventParticipantCommon), (int)(77)); // SharedEventParticipantCommon
        knownTypes.Add(typeof(CommonData.EntityCommons.SocialAttackLootShipCommon), (int)(78)); // SocialAttackLootShipCommon
        knownTypes.Add(typeof(CommonData.EntityCommons.ScoutDataCommon), (int)(79)); // ScoutDataCommon
        knownTypes.Add(typeof(CommonData.EntityCommons.StationBuildingEditorCommon), (int)(80)); // StationBuildingEditorCommon
        knownTypes.Add(typeof(CommonData.EntityCommons.StationBuildingHealCommon), (int)(81)); // StationBuildingHealCommon
        knownTypes.Add(typeof(CommonData.EntityCommons.StationBuildingHealDataCommon), (int)(82)); // StationBuildingHealDataCommon
        knownTypes.Add(typeof(CommonData.EntityCommons.UnitCreationCommon), (int)(83)); // UnitCreationCommon
        knownTypes.Add(typeof(CommonData.EntityCommons.UnitCommon), (int)(84)); // UnitCommon
        knownTypes.Add(typeof(CommonData.EntityCommons.UnitUpgradeCommon), (int)(85)); // UnitUpgradeCommon
        knownTypes.Add(typeof(CommonData.EntityCommons.UniqueDailyTaskCommon), (int)(86)); // UniqueDailyTaskCommon
        knownTypes.Add(typeof(CommonData.EntityCommons.WarpGateChargeCommon), (int)(87)); // WarpGateChargeCommon
        knownTypes.Add(typeof(CommonData.EntityCommons.PlayerActivityEntry), (int)(88)); // PlayerActivityEntry
        knownTypes.Add(typeof(CommonData.AllianceActivityEntry), (int)(89)); // AllianceActivityEntry
        knownTypes.Add(typeof(CommonData.EntityCommons.PlayerActivityCommon), (int)(90)); // PlayerActivityCommon
        knownTypes.Add(typeof(CommonData.PlayerAllianceInvite), (int)(91)); // PlayerAllianceInvite
        // Enum types get keys as well. Their values go on the wire as plain varints, mapped
        // through the explicit switch statements in the Write and Read methods.
        knownTypes.Add(typeof(CommonData.TypeEnums.AchievementType), (int)(92)); // AchievementType
        knownTypes.Add(typeof(CommonData.TypeEnums.AchievementClaimStatus), (int)(93)); // AchievementClaimStatus
        knownTypes.Add(typeof(CommonData.TypeEnums.GameCenterResult), (int)(94)); // GameCenterResult
        knownTypes.Add(typeof(CommonData.TypeEnums.ChestType), (int)(95)); // ChestType
        knownTypes.Add(typeof(CommonData.TypeEnums.Events.EventSubType), (int)(96)); // EventSubType
        knownTypes.Add(typeof(CommonData.TypeEnums.Events.EventType), (int)(97)); // EventType
        knownTypes.Add(typeof(CommonData.TypeEnums.TransmissionElementType), (int)(98)); // TransmissionElementType
        // Only this exact closed generic matches. KeyValuePair with any other type arguments, such
        // as DateTime and long, is not in the table.
        knownTypes.Add(typeof(System.Collections.Generic.KeyValuePair<System.DateTime, int>), (int)(99)); // KeyValuePair`2
        knownTypes.Add(typeof(CommonData.EntityCommons.PersonalNewsItemCommon), (int)(100)); // PersonalNewsItemCommon
    }

    /// <summary>
    /// Writes an achievement's three fields in field-number order: Type as 1, Progress as 2 and
    /// ClaimedTiers as 3. The exact-type check rejects subclasses, because this overload writes
    /// only AchievementCommon's own fields, and a subclass instance would otherwise lose its extra
    /// data without any error.
    /// </summary>
    private static void Write(CommonData.EntityCommons.AchievementCommon obj, ProtoWriter writer)
    {
        // Type objects are compared by reference, which works here because the runtime keeps a
        // single Type instance for each loaded type.
        if ((object)obj.GetType() != (object)typeof(CommonData.EntityCommons.AchievementCommon)) ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(CommonData.EntityCommons.AchievementCommon), obj.GetType());
        CommonData.TypeEnums.AchievementType value_Type = obj.Type;
        // A Type of 0 is left out entirely. A reader that sees no field 1 leaves Type at its
        // default, which is also 0, so the value survives the round trip.
        if (value_Type != (CommonData.TypeEnums.AchievementType)(0))
        {
            ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
            // Each accepted enum value is written as the same integer. Value 13 has no case, so an
            // AchievementType of 13, a negative value or anything above 15 falls to the default
            // branch, and ThrowEnumException aborts the write. Read rejects the same values.
            switch (value_Type)
            {
                case (CommonData.TypeEnums.AchievementType)0:
                    ProtoWriter.WriteInt32((int)0, writer);
                    break;
                case (CommonData.TypeEnums.AchievementType)1:
                    ProtoWriter.WriteInt32((int)1, writer);
                    break;
                case (CommonData.TypeEnums.AchievementType)2:
                    ProtoWriter.WriteInt32((int)2, writer);
                    break;
                case (CommonData.TypeEnums.AchievementType)3:
                    ProtoWriter.WriteInt32((int)3, writer);
                    break;
                case (CommonData.TypeEnums.AchievementType)4:
                    ProtoWriter.WriteInt32((int)4, writer);
                    break;
                case (CommonData.TypeEnums.AchievementType)5:
                    ProtoWriter.WriteInt32((int)5, writer);
                    break;
                case (CommonData.TypeEnums.AchievementType)6:
                    ProtoWriter.WriteInt32((int)6, writer);
                    break;
                case (CommonData.TypeEnums.AchievementType)7:
                    ProtoWriter.WriteInt32((int)7, writer);
                    break;
                case (CommonData.TypeEnums.AchievementType)8:
                    ProtoWriter.WriteInt32((int)8, writer);
                    break;
                case (CommonData.TypeEnums.AchievementType)9:
                    ProtoWriter.WriteInt32((int)9, writer);
                    break;
                case (CommonData.TypeEnums.AchievementType)10:
                    ProtoWriter.WriteInt32((int)10, writer);
                    break;
                case (CommonData.TypeEnums.AchievementType)11:
                    ProtoWriter.WriteInt32((int)11, writer);
                    break;
                case (CommonData.TypeEnums.AchievementType)12:
                    ProtoWriter.WriteInt32((int)12, writer);
                    break;
                case (CommonData.TypeEnums.AchievementType)14:
                    ProtoWriter.WriteInt32((int)14, writer);
                    break;
                case (CommonData.TypeEnums.AchievementType)15:
                    ProtoWriter.WriteInt32((int)15, writer);
                    break;
                default:
                    ProtoWriter.ThrowEnumException(writer, value_Type);
                    break;
            }
        }
        int value_Progress = obj.Progress;
        // Progress is written as a signed 32-bit varint. A negative value such as -1 is
        // sign-extended and takes ten bytes on the wire, while 0 is skipped.
        if (value_Progress != 0)
        {
            ProtoWriter.WriteFieldHeader(2, WireType.Variant, writer);
            ProtoWriter.WriteInt32((int)value_Progress, writer);
        }
        CommonData.TypeEnums.AchievementClaimStatus value_ClaimedTiers = obj.ClaimedTiers;
        // Only 1, 2 and 3 ever reach the wire, since 0 is left out. A ClaimedTiers of 4 throws in
        // the switch below.
        if (value_ClaimedTiers != (CommonData.TypeEnums.AchievementClaimStatus)(0))
        {
            ProtoWriter.WriteFieldHeader(3, WireType.Variant, writer);
            switch (value_ClaimedTiers)
            {
                case (CommonData.TypeEnums.AchievementClaimStatus)0:
                    ProtoWriter.WriteInt32((int)0, writer);
                    break;
                case (CommonData.TypeEnums.AchievementClaimStatus)1:
                    ProtoWriter.WriteInt32((int)1, writer);
                    break;
                case (CommonData.TypeEnums.AchievementClaimStatus)2:
                    ProtoWriter.WriteInt32((int)2, writer);
                    break;
                case (CommonData.TypeEnums.AchievementClaimStatus)3:
                    ProtoWriter.WriteInt32((int)3, writer);
                    break;
                default:
                    ProtoWriter.ThrowEnumException(writer, value_ClaimedTiers);
                    break;
            }
        }
    }

    /// <summary>
    /// Reads fields until ReadFieldHeader returns 0, which marks the end of the message or
    /// sub-message. The obj argument may be null. In that case the instance is created on the first
    /// field of any kind, or after the loop if no field arrived, so the result is never null.
    /// NoteObject registers each new instance with the reader before its fields are filled in.
    /// </summary>
    private static CommonData.EntityCommons.AchievementCommon Read(CommonData.EntityCommons.AchievementCommon obj, ProtoReader reader)
    {
        // These locals hold the decoded enum values. They are copied into obj only when their
        // field appears, so a field missing from the wire keeps whatever value the instance
        // already held.
        CommonData.TypeEnums.AchievementType acAchievementType = default(CommonData.TypeEnums.AchievementType);
        CommonData.TypeEnums.AchievementClaimStatus acAchievementClaimStatus = default(CommonData.TypeEnums.AchievementClaimStatus);
        int fieldNumber;
        while ((fieldNumber = reader.ReadFieldHeader()) > 0)
            switch (fieldNumber)
            {
                // If field 1 occurs more than once, each occurrence overwrites Type, so the last
                // one on the wire wins.
                case 1:
                    if (object.ReferenceEquals(obj, null))
                    {
                        CommonData.EntityCommons.AchievementCommon newObj = new CommonData.EntityCommons.AchievementCommon();
                        ProtoReader.NoteObject(newObj, reader);
                        obj = newObj;
                    }
                    // Example: the bytes 08 03 are field 1 with varint 3, so Type becomes 3. A
                    // value of 13 or 16 falls through to ThrowEnumException and ends the read.
                    int bc_Item = reader.ReadInt32();
                    switch (bc_Item)
                    {
                        case 0:
                            acAchievementType = (CommonData.TypeEnums.AchievementType)0;
                            break;
                        case 1:
                            acAchievementType = (CommonData.TypeEnums.AchievementType)1;
                            break;
                        case 2:
                            acAchievementType = (CommonData.TypeEnums.AchievementType)2;
                            break;
                        case 3:
                            acAchievementType = (CommonData.TypeEnums.AchievementType)3;
                            break;
                        case 4:
                            acAchievementType = (CommonData.TypeEnums.AchievementType)4;
                            break;
                        case 5:
                            acAchievementType = (CommonData.TypeEnums.AchievementType)5;
                            break;
                        case 6:
                            acAchievementType = (CommonData.TypeEnums.AchievementType)6;
                            break;
                        case 7:
                            acAchievementType = (CommonData.TypeEnums.AchievementType)7;
                            break;
                        case 8:
                            acAchievementType = (CommonData.TypeEnums.AchievementType)8;
                            break;
                        case 9:
                            acAchievementType = (CommonData.TypeEnums.AchievementType)9;
                            break;
                        case 10:
                            acAchievementType = (CommonData.TypeEnums.AchievementType)10;
                            break;
                        case 11:
                            acAchievementType = (CommonData.TypeEnums.AchievementType)11;
                            break;
                        case 12:
                            acAchievementType = (CommonData.TypeEnums.AchievementType)12;
                            break;
                        case 14:
                            acAchievementType = (CommonData.TypeEnums.AchievementType)14;
                            break;
                        case 15:
                            acAchievementType = (CommonData.TypeEnums.AchievementType)15;
                            break;
                        default:
                            reader.ThrowEnumException(typeof(CommonData.TypeEnums.AchievementType), bc_Item);
                            break;
                    }
                    obj.Type = acAchievementType;
                    break;
                case 2:
                    if (object.ReferenceEquals(obj, null))
                    {
                        CommonData.EntityCommons.AchievementCommon newObj = new CommonData.EntityCommons.AchievementCommon();
                        ProtoReader.NoteObject(newObj, reader);
                        obj = newObj;
                    }
                    // The value is read as a signed int32 to match WriteInt32, so the ten-byte
                    // encoding of -1 comes back as -1.
                    int newobj_Progress = reader.ReadInt32();
                    obj.Progress = newobj_Progress;
                    break;
                case 3:
                    if (object.ReferenceEquals(obj, null))
                    {
                        CommonData.EntityCommons.AchievementCommon newObj = new CommonData.EntityCommons.AchievementCommon();
                        ProtoReader.NoteObject(newObj, reader);
                        obj = newObj;
                    }
                    int bc_Item2 = reader.ReadInt32();
                    // The mapping mirrors the one in Write. Any value outside 0 to 3 throws with
                    // the enum type named in the exception.
                    switch (bc_Item2)
                    {
                        case 0:
                            acAchievementClaimStatus = (CommonData.TypeEnums.AchievementClaimStatus)0;
                            break;
                        case 1:
                            acAchievementClaimStatus = (CommonData.TypeEnums.AchievementClaimStatus)1;
                            break;
                        case 2:
                            acAchievementClaimStatus = (CommonData.TypeEnums.AchievementClaimStatus)2;
                            break;
                        case 3:
                            acAchievementClaimStatus = (CommonData.TypeEnums.AchievementClaimStatus)3;
                            break;
                        default:
                            reader.ThrowEnumException(typeof(CommonData.TypeEnums.AchievementClaimStatus), bc_Item2);
                            break;
                    }
                    obj.ClaimedTiers = acAchievementClaimStatus;
                    break;
                // Unknown field numbers are skipped according to their wire type, so data that
                // carries extra fields still reads. The object is created first, so a message
                // containing only unknown fields still yields an instance.
                default:
                    if (object.ReferenceEquals(obj, null))
                    {
                        CommonData.EntityCommons.AchievementCommon newObj = new CommonData.EntityCommons.AchievementCommon();
                        ProtoReader.NoteObject(newObj, reader);
                        obj = newObj;
                    }
                    reader.SkipField();
                    break;
            }
        // Reached for an empty message, such as a zero-length sub-item. It returns a new default
        // instance rather than null.
        if (object.ReferenceEquals(obj, null))
        {
            CommonData.EntityCommons.AchievementCommon newObj = new CommonData.EntityCommons.AchievementCommon();
            ProtoReader.NoteObject(newObj, reader);
            obj = newObj;
        }
        return obj;
    }

    /// <summary>
    /// Writes only the LayoutId field that belongs to AiAttackStartCommon. The fields inherited
    /// from AttackStartCommon are written by the base overload after the field-50 sub-message
    /// closes, so calling this overload on its own leaves them out.
    /// </summary>
    private static void Write(CommonData.EntityCommons.AiAttackStartCommon obj, ProtoWriter writer)
    {
        if ((object)obj.GetType() != (object)typeof(CommonData.EntityCommons.AiAttackStartCommon)) ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(CommonData.EntityCommons.AiAttackStartCommon), obj.GetType());
        string value_LayoutId = obj.LayoutId;
        // A null LayoutId is left out, but an empty string is still written as a zero-length field
        // 1.
        if (value_LayoutId != null)
        {
            ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
            ProtoWriter.WriteString((string)value_LayoutId, writer);
        }
    }

    /// <summary>
    /// Uses the same lazy-creation pattern as the achievement reader, here for the single LayoutId
    /// field. Unknown fields are skipped, and an empty message yields a default instance.
    /// </summary>
    private static CommonData.EntityCommons.AiAttackStartCommon Read(CommonData.EntityCommons.AiAttackStartCommon obj, ProtoReader reader)
    {
        int fieldNumber;
        while ((fieldNumber = reader.ReadFieldHeader()) > 0)
            switch (fieldNumber)
            {
                case 1:
                    if (object.ReferenceEquals(obj, null))
                    {
                        CommonData.EntityCommons.AiAttackStartCommon newObj = new CommonData.EntityCommons.AiAttackStartCommon();
                        ProtoReader.NoteObject(newObj, reader);
                        obj = newObj;
                    }
                    string newobj_LayoutId = reader.ReadString();
                    if (newobj_LayoutId != null)
                    {
                        obj.LayoutId = newobj_LayoutId;
                    }
                    break;
                default:
                    if (object.ReferenceEquals(obj, null))
                    {
                        CommonData.EntityCommons.AiAttackStartCommon newObj = new CommonData.EntityCommons.AiAttackStartCommon();
                        ProtoReader.NoteObject(newObj, reader);
                        obj = newObj;
                    }
                    reader.SkipField();
                    break;
            }
        if (object.ReferenceEquals(obj, null))
        {
            CommonData.EntityCommons.AiAttackStartCommon newObj = new CommonData.EntityCommons.AiAttackStartCommon();
            ProtoReader.NoteObject(newObj, reader);
            obj = newObj;
        }
        return obj;
    }

    /// <summary>
    /// Writes any attack-start object, whether the base type or one of its subclasses. The subclass
    /// part goes first, as a length-delimited sub-message in field 50 for AI, 51 for player or 52
    /// for alliance. The shared base fields 1 to 5 then follow in the outer message. Example: an
    /// AiAttackStartCommon with a LayoutId and a PlanetLevel of 7 produces field 50 wrapping field
    /// 1, then field 5 with value 7.
    /// </summary>
    private static void Write(CommonData.EntityCommons.AttackStartCommon obj, ProtoWriter writer)
    {
        // The casts are tried in a fixed order. A class derived further from AiAttackStartCommon
        // passes this cast, but the exact-type check inside the AI overload then rejects it.
        CommonData.EntityCommons.AiAttackStartCommon aiAttackStart = obj as CommonData.EntityCommons.AiAttackStartCommon;
        if (aiAttackStart != null)
        {
            ProtoWriter.WriteFieldHeader(50, WireType.String, writer);
            // Passing null opens a length-prefixed block without handing an object to the writer,
            // unlike the Units loop below, which passes each element. The token must be returned
            // to EndSubItem, which completes the block's length, so every StartSubItem needs a
            // matching EndSubItem.
            SubItemToken subItemToken = ProtoWriter.StartSubItem(null, writer);
            Write(aiAttackStart, writer);
            ProtoWriter.EndSubItem(subItemToken, writer);
        }
        else
        {
            CommonData.EntityCommons.PlayerAttackStartCommon playerAttackStart = obj as CommonData.EntityCommons.PlayerAttackStartCommon;
            if (playerAttackStart != null)
            {
                ProtoWriter.WriteFieldHeader(51, WireType.String, writer);
                SubItemToken subItemToken = ProtoWriter.StartSubItem(null, writer);
                Write(playerAttackStart, writer);
                ProtoWriter.EndSubItem(subItemToken, writer);
            }
            else
            {
                CommonData.EntityCommons.AllianceAttackStartCommon allianceAttackStart = obj as CommonData.EntityCommons.AllianceAttackStartCommon;
                if (allianceAttackStart != null)
                {
                    ProtoWriter.WriteFieldHeader(52, WireType.String, writer);
                    SubItemToken subItemToken = ProtoWriter.StartSubItem(null, writer);
                    Write(allianceAttackStart, writer);
                    ProtoWriter.EndSubItem(subItemToken, writer);
                }
                else
                {
                    // Reached only when none of the three subclasses matched. A plain
                    // AttackStartCommon passes and gets no sub-message, while any other subclass
                    // throws here.
                    if ((object)obj.GetType() != (object)typeof(CommonData.EntityCommons.AttackStartCommon)) ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(CommonData.EntityCommons.AttackStartCommon), obj.GetType());
                }
            }
        }
        System.Guid value_AttackId = obj.AttackId;
        // An empty Guid is left out. BclHelpers.WriteGuid stores a Guid as a small nested
        // length-delimited value, which is why the header uses WireType.String.
        if (value_AttackId != System.Guid.Empty)
        {
            ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
            ProtoBuf.BclHelpers.WriteGuid(value_AttackId, writer);
        }
        CommonData.EntityCommons.UnitCommon[] value_Units = obj.Units;
        // A null array writes nothing. Null elements are skipped, so the array [a, null, b] is
        // written as two field-2 entries and reads back as two units, which loses the original
        // positions.
        if (value_Units != null)
            for (int i = 0; i < value_Units.Length; i++)
            {
                CommonData.EntityCommons.UnitCommon elem = value_Units[i];
                if (elem == null) continue;
                ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
                // Each unit becomes its own length-delimited sub-message, written by the
                // UnitCommon overload that overload resolution selects.
                SubItemToken token_Units = ProtoWriter.StartSubItem(elem, writer);
                Write(elem, writer);
                ProtoWriter.EndSubItem(token_Units, writer);
            }
        int[] value_TroopHealthBoostLevels = obj.TroopHealthBoostLevels;
        // Integer arrays are written unpacked: every element, including 0, gets its own field-3
        // header. For example, [0, 2] becomes two entries. A null or empty array writes nothing,
        // so both read back the same way.
        if (value_TroopHealthBoostLevels != null)
            for (int i = 0; i < value_TroopHealthBoostLevels.Length; i++)
            {
                int elem = value_TroopHealthBoostLevels[i];
                ProtoWriter.WriteFieldHeader(3, WireType.Variant, writer);
                ProtoWriter.WriteInt32((int)elem, writer);
            }
        int[] value_DefenceBoostLevels = obj.DefenceBoostLevels;
        // Uses the same unpacked layout as the boost levels above, under field 4. Element order is
        // kept because the entries are written in index order.
        if (value_DefenceBoostLevels != null)
            for (int i = 0; i < value_DefenceBoostLevels.Length; i++)
            {
                int elem = value_DefenceBoostLevels[i];
                ProtoWriter.WriteFieldHeader(4, WireType.Variant, writer);
                ProtoWriter.WriteInt32((int)elem, writer);
            }
        int value_PlanetLevel = obj.PlanetLevel;
        // A PlanetLevel of 0 is left out like the other scalars, and the reader's default supplies
        // it again.
        if (value_PlanetLevel != 0)
        {
            ProtoWriter.WriteFieldHeader(5, WireType.Variant, writer);
            ProtoWriter.WriteInt32((int)value_PlanetLevel, writer);
        }
    }
}
