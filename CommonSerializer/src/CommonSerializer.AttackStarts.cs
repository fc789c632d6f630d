/*
 * Serializes attack-start messages and the alliance records nested in them to and from the
 * protobuf wire format, as members of a partial TypeModel. The base AttackStartCommon reader fills
 * the shared fields 1 to 5 and, on fields 50 to 52, hands off to the reader for the AI, player or
 * alliance variant. If an instance of the wrong type already exists, it first moves the fields
 * read so far onto an instance of the right subtype. Each Write method accepts only its exact
 * declared runtime type and skips default-valued fields, except the two raid timestamps, which are
 * always written. Nested items go inside StartSubItem/EndSubItem pairs. Repeated fields are
 * collected in a temporary list and appended after any array the instance already holds.
 */
using CommonData.EntityCommons;
using ProtoBuf;
using ProtoBuf.Meta;
using System;
using System.Collections.Generic;

public sealed partial class CommonSerializer : TypeModel {
    #region Nested serializers
    /// <summary>
    /// Reads fields into value until the current message or sub-item ends, and returns the instance
    /// it ended up using, which may differ from the one passed in. This reader never creates a base
    /// instance. With a null value, the stream must present a subtype field (50, 51 or 52) before
    /// any base field or any unknown field, or ThrowCannotCreateInstance is hit. Even an empty
    /// message with a null value throws rather than returning null.
    /// </summary>
    private static AttackStartCommon Read(AttackStartCommon value, ProtoReader __reader) {
        int num;
        // ReadFieldHeader yields zero or less at the end of the enclosing message or sub-item,
        // which ends the loop. Fields may arrive in any order, so each case re-checks value.
        while ((num=__reader.ReadFieldHeader()) > 0) {
            switch (num) {
                case 1:
                    if(value == null) ThrowCannotCreateInstance(typeof(global::CommonData.EntityCommons.AttackStartCommon)); value.AttackId = BclHelpers.ReadGuid(__reader);
                    break;
                    case 2:
                    // Repeated units are merged rather than replaced: the existing array is kept
                    // and the newly read units are appended after it.
                    if(value == null) ThrowCannotCreateInstance(typeof(global::CommonData.EntityCommons.AttackStartCommon)); global::CommonData.EntityCommons.UnitCommon[] __old_Units = value.Units;
                    int __count_Units = __old_Units == null ? 0 : __old_Units.Length;
                    List<global::CommonData.EntityCommons.UnitCommon> __tmp_list_Units = new List<global::CommonData.EntityCommons.UnitCommon>();
                    // Resets num to the current field number so that TryReadFieldHeader only
                    // consumes further headers for this same field. The first header with a
                    // different number stays unread for the outer loop.
                    num = __reader.FieldNumber;
                    do {
                        SubItemToken __token_Units = ProtoReader.StartSubItem(__reader);
                        // Each unit is read into a fresh instance by passing null, inside its own
                        // sub-item so the nested reader stops at that unit's length boundary.
                        global::CommonData.EntityCommons.UnitCommon __item_Units = Read((global::CommonData.EntityCommons.UnitCommon)null, __reader);
                        ProtoReader.EndSubItem(__token_Units, __reader);
                        __tmp_list_Units.Add(__item_Units);
                    }
                    while (__reader.TryReadFieldHeader(num));
                    // Example: an instance already holding 2 units, followed by 3 consecutive
                    // field-2 entries in the stream, produces a new 5-element array with the old
                    // units at indexes 0 and 1 and the new ones at 2 to 4.
                    global::CommonData.EntityCommons.UnitCommon[] __new_Units = new global::CommonData.EntityCommons.UnitCommon[__count_Units + __tmp_list_Units.Count];
                    if (__count_Units != 0) { __old_Units.CopyTo(__new_Units, 0); }
                    __tmp_list_Units.CopyTo(__new_Units, __count_Units);
                    if (__new_Units != null) { value.Units = __new_Units; }
                    break;
                    case 3:
                    // Same append behaviour as the units, but for plain int values.
                    if(value == null) ThrowCannotCreateInstance(typeof(global::CommonData.EntityCommons.AttackStartCommon)); int[] __old_TroopHealthBoostLevels = value.TroopHealthBoostLevels;
                    int __count_TroopHealthBoostLevels = __old_TroopHealthBoostLevels == null ? 0 : __old_TroopHealthBoostLevels.Length;
                    List<int> __tmp_list_TroopHealthBoostLevels = new List<int>();
                    // A WireType.String header here means a packed block, one length-delimited
                    // field holding many varints. The loop reads until HasSubValue reports the
                    // block is exhausted. Otherwise each value has its own header and the
                    // same-field do/while applies, so both encodings are accepted.
                    if (__reader.WireType == WireType.String) {
                        SubItemToken __pack_TroopHealthBoostLevels = ProtoReader.StartSubItem(__reader);
                        while (ProtoReader.HasSubValue(WireType.Variant, __reader)) { __tmp_list_TroopHealthBoostLevels.Add(__reader.ReadInt32()); }
                        ProtoReader.EndSubItem(__pack_TroopHealthBoostLevels, __reader);
                    } else { num = __reader.FieldNumber; do { __tmp_list_TroopHealthBoostLevels.Add(__reader.ReadInt32()); } while (__reader.TryReadFieldHeader(num)); }
                    // Example: an old array [1, 2] and a packed block holding 3 and 4 give [1, 2,
                    // 3, 4]. With no old array the count is 0 and only the new values are copied.
                    int[] __new_TroopHealthBoostLevels = new int[__count_TroopHealthBoostLevels + __tmp_list_TroopHealthBoostLevels.Count];
                    if (__count_TroopHealthBoostLevels != 0) { __old_TroopHealthBoostLevels.CopyTo(__new_TroopHealthBoostLevels, 0); }
                    __tmp_list_TroopHealthBoostLevels.CopyTo(__new_TroopHealthBoostLevels, __count_TroopHealthBoostLevels);
                    if (__new_TroopHealthBoostLevels != null) { value.TroopHealthBoostLevels = __new_TroopHealthBoostLevels; }
                    break;
                    case 4:
                    // Same packed-or-unpacked handling and append semantics as the health boost
                    // levels, applied to the defence boost levels.
                    if(value == null) ThrowCannotCreateInstance(typeof(global::CommonData.EntityCommons.AttackStartCommon)); int[] __old_DefenceBoostLevels = value.DefenceBoostLevels;
                    int __count_DefenceBoostLevels = __old_DefenceBoostLevels == null ? 0 : __old_DefenceBoostLevels.Length;
                    List<int> __tmp_list_DefenceBoostLevels = new List<int>();
                    if (__reader.WireType == WireType.String) {
                        SubItemToken __pack_DefenceBoostLevels = ProtoReader.StartSubItem(__reader);
                        while (ProtoReader.HasSubValue(WireType.Variant, __reader)) { __tmp_list_DefenceBoostLevels.Add(__reader.ReadInt32()); }
                        ProtoReader.EndSubItem(__pack_DefenceBoostLevels, __reader);
                    } else { num = __reader.FieldNumber; do { __tmp_list_DefenceBoostLevels.Add(__reader.ReadInt32()); } while (__reader.TryReadFieldHeader(num)); }
                    int[] __new_DefenceBoostLevels = new int[__count_DefenceBoostLevels + __tmp_list_DefenceBoostLevels.Count];
                    if (__count_DefenceBoostLevels != 0) { __old_DefenceBoostLevels.CopyTo(__new_DefenceBoostLevels, 0); }
                    __tmp_list_DefenceBoostLevels.CopyTo(__new_DefenceBoostLevels, __count_DefenceBoostLevels);
                    if (__new_DefenceBoostLevels != null) { value.DefenceBoostLevels = __new_DefenceBoostLevels; }
                    break;
                    case 5:
                    // Scalar field: if it appears more than once, the last value read wins.
                    if(value == null) ThrowCannotCreateInstance(typeof(global::CommonData.EntityCommons.AttackStartCommon)); value.PlanetLevel = __reader.ReadInt32();
                    break;
                    case 50:
                    // When an instance already exists but is not an AiAttackStartCommon (a base
                    // object or another variant), the reader creates an AI instance and registers
                    // it with NoteObject for reference tracking. ProtoReader.Merge then carries
                    // the fields read so far onto the new instance, which replaces value.
                    if(value != null && !(value is AiAttackStartCommon)) {
                        global::CommonData.EntityCommons.AiAttackStartCommon __sub_AiAttackStartCommon = new global::CommonData.EntityCommons.AiAttackStartCommon();
                        ProtoReader.NoteObject(__sub_AiAttackStartCommon, __reader);
                        value = (global::CommonData.EntityCommons.AttackStartCommon) ProtoReader.Merge(__reader, value, __sub_AiAttackStartCommon);
                    }
                    // After the check above, value is either null or an AiAttackStartCommon, so
                    // this cast cannot fail. A null is passed on so the AI reader can create the
                    // instance itself.
                    global::CommonData.EntityCommons.AiAttackStartCommon __cur_AiAttackStartCommon = (global::CommonData.EntityCommons.AiAttackStartCommon) value;
                    SubItemToken __token_AiAttackStartCommon = ProtoReader.StartSubItem(__reader);
                    // Reassigning value means that base fields appearing later in the stream are
                    // written onto the subtype instance returned here.
                    value = Read(__cur_AiAttackStartCommon, __reader);
                    ProtoReader.EndSubItem(__token_AiAttackStartCommon, __reader);
                    break;
                    case 51:
                    // Same replace-and-merge step as field 50, targeting the player variant.
                    if(value != null && !(value is PlayerAttackStartCommon)) {
                        global::CommonData.EntityCommons.PlayerAttackStartCommon __sub_PlayerAttackStartCommon = new global::CommonData.EntityCommons.PlayerAttackStartCommon();
                        ProtoReader.NoteObject(__sub_PlayerAttackStartCommon, __reader);
                        value = (global::CommonData.EntityCommons.AttackStartCommon) ProtoReader.Merge(__reader, value, __sub_PlayerAttackStartCommon);
                    }
                    global::CommonData.EntityCommons.PlayerAttackStartCommon __cur_PlayerAttackStartCommon = (global::CommonData.EntityCommons.PlayerAttackStartCommon) value;
                    SubItemToken __token_PlayerAttackStartCommon = ProtoReader.StartSubItem(__reader);
                    // The player reader creates the instance when given null, so after this call
                    // value is non-null for any later base fields.
                    value = Read(__cur_PlayerAttackStartCommon, __reader);
                    ProtoReader.EndSubItem(__token_PlayerAttackStartCommon, __reader);
                    break;
                    case 52:
                    // Same replace-and-merge step as field 50, targeting the alliance variant.
                    if(value != null && !(value is AllianceAttackStartCommon)) {
                        global::CommonData.EntityCommons.AllianceAttackStartCommon __sub_AllianceAttackStartCommon = new global::CommonData.EntityCommons.AllianceAttackStartCommon();
                        ProtoReader.NoteObject(__sub_AllianceAttackStartCommon, __reader);
                        value = (global::CommonData.EntityCommons.AttackStartCommon) ProtoReader.Merge(__reader, value, __sub_AllianceAttackStartCommon);
                    }
                    global::CommonData.EntityCommons.AllianceAttackStartCommon __cur_AllianceAttackStartCommon = (global::CommonData.EntityCommons.AllianceAttackStartCommon) value;
                    SubItemToken __token_AllianceAttackStartCommon = ProtoReader.StartSubItem(__reader);
                    // The alliance reader also creates its instance on null. Its result becomes
                    // the object that later base fields are written onto.
                    value = Read(__cur_AllianceAttackStartCommon, __reader);
                    ProtoReader.EndSubItem(__token_AllianceAttackStartCommon, __reader);
                    break;
                default:
                    // Unknown fields are skipped, but they still need an instance, so a null value
                    // still throws here.
                    if(value == null) ThrowCannotCreateInstance(typeof(global::CommonData.EntityCommons.AttackStartCommon)); __reader.SkipField();
                    break;
            }
        }
        // Reached when the stream held no fields, or only subtype fields whose reader returned
        // null. A base instance is never made up here.
        if(value == null) ThrowCannotCreateInstance(typeof(global::CommonData.EntityCommons.AttackStartCommon));
        return value;
    }
    /// <summary>
    /// Throws for any runtime type other than exactly PlayerAttackStartCommon, so a further
    /// subclass cannot be written through this method. Only non-default fields are emitted.
    /// </summary>
    private static void Write(PlayerAttackStartCommon value, ProtoWriter __writer) {
        if((value.GetType()) != typeof(PlayerAttackStartCommon))
            ThrowUnexpectedSubtype(typeof(global::CommonData.EntityCommons.PlayerAttackStartCommon), (value.GetType()));
        // A null array writes nothing. Each non-null building becomes its own length-delimited
        // field-1 entry.
        if (value.BuildingCommons != null) {
            foreach (var item in value.BuildingCommons)
            {
                // Null entries are dropped, so on reading back the array is shorter by the number
                // of nulls.
                if(item == null) continue;
                ProtoWriter.WriteFieldHeader(1, WireType.String, __writer);
                // StartSubItem and EndSubItem must stay paired around the nested Write; the token
                // returned by StartSubItem is what EndSubItem uses to close the entry.
                SubItemToken __subItemToken = ProtoWriter.StartSubItem(item, __writer);
                Write(item, __writer);
                ProtoWriter.EndSubItem(__subItemToken, __writer);
            }
        }
        // A BoonLevel of 0 is not written. On reading it back, the field stays at whatever value
        // the instance already holds.
        if ((value.BoonLevel) != (byte)0) {
            ProtoWriter.WriteFieldHeader(2, WireType.Variant, __writer);
            ProtoWriter.WriteByte(value.BoonLevel, __writer);
        }
    }
    /// <summary>
    /// Unlike the base reader, this one creates its own instance whenever value is null. NoteObject
    /// registers the instance before its contents are read.
    /// </summary>
    private static PlayerAttackStartCommon Read(PlayerAttackStartCommon value, ProtoReader __reader) {
        int num;
        while ((num=__reader.ReadFieldHeader()) > 0) {
            switch (num) {
                case 1:
                    // Buildings use the same append-to-existing-array merge as the base units.
                    if(value == null) { value = new global::CommonData.EntityCommons.PlayerAttackStartCommon(); ProtoReader.NoteObject(value, __reader); } global::CommonData.EntityCommons.BuildingCommon[] __old_BuildingCommons = value.BuildingCommons;
                    int __count_BuildingCommons = __old_BuildingCommons == null ? 0 : __old_BuildingCommons.Length;
                    List<global::CommonData.EntityCommons.BuildingCommon> __tmp_list_BuildingCommons = new List<global::CommonData.EntityCommons.BuildingCommon>();
                    num = __reader.FieldNumber;
                    do {
                        SubItemToken __token_BuildingCommons = ProtoReader.StartSubItem(__reader);
                        // Passing null makes each building a fresh instance read within its own
                        // sub-item.
                        global::CommonData.EntityCommons.BuildingCommon __item_BuildingCommons = Read((global::CommonData.EntityCommons.BuildingCommon)null, __reader);
                        ProtoReader.EndSubItem(__token_BuildingCommons, __reader);
                        __tmp_list_BuildingCommons.Add(__item_BuildingCommons);
                    }
                    while (__reader.TryReadFieldHeader(num));
                    global::CommonData.EntityCommons.BuildingCommon[] __new_BuildingCommons = new global::CommonData.EntityCommons.BuildingCommon[__count_BuildingCommons + __tmp_list_BuildingCommons.Count];
                    if (__count_BuildingCommons != 0) { __old_BuildingCommons.CopyTo(__new_BuildingCommons, 0); }
                    __tmp_list_BuildingCommons.CopyTo(__new_BuildingCommons, __count_BuildingCommons);
                    if (__new_BuildingCommons != null) { value.BuildingCommons = __new_BuildingCommons; }
                    break;
                    case 2:
                    // Read with ReadByte, matching the WriteByte used for field 2 in the player
                    // Write method.
                    if(value == null) { value = new global::CommonData.EntityCommons.PlayerAttackStartCommon(); ProtoReader.NoteObject(value, __reader); } value.BoonLevel = __reader.ReadByte();
                    break;
                default:
                    if(value == null) { value = new global::CommonData.EntityCommons.PlayerAttackStartCommon(); ProtoReader.NoteObject(value, __reader); } __reader.SkipField();
                    break;
            }
        }
        // An empty message still yields a new default instance rather than null.
        if(value == null) { value = new global::CommonData.EntityCommons.PlayerAttackStartCommon(); ProtoReader.NoteObject(value, __reader); }
        return value;
    }
    /// <summary>
    /// Writes the alliance variant's seven fields. Zero, false and null values are skipped, and
    /// null entries in the two arrays are dropped.
    /// </summary>
    private static void Write(AllianceAttackStartCommon value, ProtoWriter __writer) {
        if((value.GetType()) != typeof(AllianceAttackStartCommon))
            ThrowUnexpectedSubtype(typeof(global::CommonData.EntityCommons.AllianceAttackStartCommon), (value.GetType()));
        if (value.StationBuildings != null) {
            foreach (var item in value.StationBuildings)
            {
                if(item == null) continue;
                // Each station building is written as its own field-1 sub-message.
                ProtoWriter.WriteFieldHeader(1, WireType.String, __writer);
                SubItemToken __subItemToken = ProtoWriter.StartSubItem(item, __writer);
                Write(item, __writer);
                ProtoWriter.EndSubItem(__subItemToken, __writer);
            }
        }
        // IsRelic is only written when true, so false and absent read back the same.
        if ((value.IsRelic) != (Boolean)false) {
            ProtoWriter.WriteFieldHeader(2, WireType.Variant, __writer);
            ProtoWriter.WriteBoolean(value.IsRelic, __writer);
        }
        // Health states follow the same per-item sub-message layout under field 3.
        if (value.HealthStates != null) {
            foreach (var item in value.HealthStates)
            {
                if(item == null) continue;
                ProtoWriter.WriteFieldHeader(3, WireType.String, __writer);
                SubItemToken __subItemToken = ProtoWriter.StartSubItem(item, __writer);
                Write(item, __writer);
                ProtoWriter.EndSubItem(__subItemToken, __writer);
            }
        }
        // The raid is written through WriteNetObject with AsReference, so repeated references to
        // one raid object within the same stream can be linked on read. The key argument and
        // options must match the ReadNetObject call in the reader.
        if (value.Raid != null) {
            ProtoWriter.WriteFieldHeader(4, WireType.String, __writer);
            BclHelpers.WriteNetObject(value.Raid, __writer, 6, BclHelpers.NetObjectOptions.AsReference | BclHelpers.NetObjectOptions.UseConstructor);
        }
        // AlienRelicBoost, TargetSubType and TargetLevel are each omitted when zero.
        if ((value.AlienRelicBoost) != (Int32)0) {
            ProtoWriter.WriteFieldHeader(5, WireType.Variant, __writer);
            ProtoWriter.WriteInt32(value.AlienRelicBoost, __writer);
        }
        if ((value.TargetSubType) != (Int32)0) {
            ProtoWriter.WriteFieldHeader(6, WireType.Variant, __writer);
            ProtoWriter.WriteInt32(value.TargetSubType, __writer);
        }
        if ((value.TargetLevel) != (Int32)0) {
            ProtoWriter.WriteFieldHeader(7, WireType.Variant, __writer);
            ProtoWriter.WriteInt32(value.TargetLevel, __writer);
        }
    }
    /// <summary>
    /// Creates and registers a new instance on the first field when value is null. Both array
    /// fields append to any existing arrays.
    /// </summary>
    private static AllianceAttackStartCommon Read(AllianceAttackStartCommon value, ProtoReader __reader) {
        int num;
        while ((num=__reader.ReadFieldHeader()) > 0) {
            switch (num) {
                case 1:
                    // Station buildings are merged by appending, as in the player reader.
                    if(value == null) { value = new global::CommonData.EntityCommons.AllianceAttackStartCommon(); ProtoReader.NoteObject(value, __reader); } global::CommonData.EntityCommons.BuildingCommon[] __old_StationBuildings = value.StationBuildings;
                    int __count_StationBuildings = __old_StationBuildings == null ? 0 : __old_StationBuildings.Length;
                    List<global::CommonData.EntityCommons.BuildingCommon> __tmp_list_StationBuildings = new List<global::CommonData.EntityCommons.BuildingCommon>();
                    num = __reader.FieldNumber;
                    do {
                        SubItemToken __token_StationBuildings = ProtoReader.StartSubItem(__reader);
                        global::CommonData.EntityCommons.BuildingCommon __item_StationBuildings = Read((global::CommonData.EntityCommons.BuildingCommon)null, __reader);
                        ProtoReader.EndSubItem(__token_StationBuildings, __reader);
                        __tmp_list_StationBuildings.Add(__item_StationBuildings);
                    }
                    while (__reader.TryReadFieldHeader(num));
                    global::CommonData.EntityCommons.BuildingCommon[] __new_StationBuildings = new global::CommonData.EntityCommons.BuildingCommon[__count_StationBuildings + __tmp_list_StationBuildings.Count];
                    if (__count_StationBuildings != 0) { __old_StationBuildings.CopyTo(__new_StationBuildings, 0); }
                    __tmp_list_StationBuildings.CopyTo(__new_StationBuildings, __count_StationBuildings);
                    if (__new_StationBuildings != null) { value.StationBuildings = __new_StationBuildings; }
                    break;
                    case 2:
                    // Read back from field 2; a false value may simply be absent from the stream.
                    if(value == null) { value = new global::CommonData.EntityCommons.AllianceAttackStartCommon(); ProtoReader.NoteObject(value, __reader); } value.IsRelic = __reader.ReadBoolean();
                    break;
                    case 3:
                    // Health states are read one sub-message at a time and appended after any
                    // existing entries.
                    if(value == null) { value = new global::CommonData.EntityCommons.AllianceAttackStartCommon(); ProtoReader.NoteObject(value, __reader); } global::CommonData.EntityCommons.BuildingHealthStateCommon[] __old_HealthStates = value.HealthStates;
                    int __count_HealthStates = __old_HealthStates == null ? 0 : __old_HealthStates.Length;
                    List<global::CommonData.EntityCommons.BuildingHealthStateCommon> __tmp_list_HealthStates = new List<global::CommonData.EntityCommons.BuildingHealthStateCommon>();
                    num = __reader.FieldNumber;
                    do {
                        SubItemToken __token_HealthStates = ProtoReader.StartSubItem(__reader);
                        global::CommonData.EntityCommons.BuildingHealthStateCommon __item_HealthStates = Read((global::CommonData.EntityCommons.BuildingHealthStateCommon)null, __reader);
                        ProtoReader.EndSubItem(__token_HealthStates, __reader);
                        __tmp_list_HealthStates.Add(__item_HealthStates);
                    }
                    while (__reader.TryReadFieldHeader(num));
                    global::CommonData.EntityCommons.BuildingHealthStateCommon[] __new_HealthStates = new global::CommonData.EntityCommons.BuildingHealthStateCommon[__count_HealthStates + __tmp_list_HealthStates.Count];
                    if (__count_HealthStates != 0) { __old_HealthStates.CopyTo(__new_HealthStates, 0); }
                    __tmp_list_HealthStates.CopyTo(__new_HealthStates, __count_HealthStates);
                    if (__new_HealthStates != null) { value.HealthStates = __new_HealthStates; }
                    break;
                    case 4:
                    // ReadNetObject is given the current Raid and the same key and options as the
                    // writer. It returns the object read for this field, or the instance already
                    // seen earlier when the stream refers back to it.
                    if(value == null) { value = new global::CommonData.EntityCommons.AllianceAttackStartCommon(); ProtoReader.NoteObject(value, __reader); } global::CommonData.EntityCommons.AllianceRaidCommon __new_Raid = (global::CommonData.EntityCommons.AllianceRaidCommon) BclHelpers.ReadNetObject(value.Raid, __reader, 6, typeof(global::CommonData.EntityCommons.AllianceRaidCommon), BclHelpers.NetObjectOptions.AsReference | BclHelpers.NetObjectOptions.UseConstructor);
                    // A null result leaves the existing Raid in place.
                    if (__new_Raid != null) { value.Raid = __new_Raid; }
                    break;
                    case 5:
                    // Scalar ints 5 to 7 each take the last value seen.
                    if(value == null) { value = new global::CommonData.EntityCommons.AllianceAttackStartCommon(); ProtoReader.NoteObject(value, __reader); } value.AlienRelicBoost = __reader.ReadInt32();
                    break;
                    case 6:
                    if(value == null) { value = new global::CommonData.EntityCommons.AllianceAttackStartCommon(); ProtoReader.NoteObject(value, __reader); } value.TargetSubType = __reader.ReadInt32();
                    break;
                    case 7:
                    if(value == null) { value = new global::CommonData.EntityCommons.AllianceAttackStartCommon(); ProtoReader.NoteObject(value, __reader); } value.TargetLevel = __reader.ReadInt32();
                    break;
                default:
                    // Unknown fields are skipped after making sure an instance exists.
                    if(value == null) { value = new global::CommonData.EntityCommons.AllianceAttackStartCommon(); ProtoReader.NoteObject(value, __reader); } __reader.SkipField();
                    break;
            }
        }
        // With no fields at all, a default instance is still returned.
        if(value == null) { value = new global::CommonData.EntityCommons.AllianceAttackStartCommon(); ProtoReader.NoteObject(value, __reader); }
        return value;
    }
    /// <summary>
    /// Only DonationId is written, and only when it is not Guid.Empty. WriteGuid emits it as a
    /// length-delimited item, hence WireType.String.
    /// </summary>
    private static void Write(AllianceGemDonationRedeemCommon value, ProtoWriter __writer) {
        if((value.GetType()) != typeof(AllianceGemDonationRedeemCommon))
            ThrowUnexpectedSubtype(typeof(global::CommonData.EntityCommons.AllianceGemDonationRedeemCommon), (value.GetType()));
        if ((value.DonationId) != (System.Guid)(System.Guid.Empty)) {
            ProtoWriter.WriteFieldHeader(1, WireType.String, __writer);
            BclHelpers.WriteGuid(value.DonationId, __writer);
        }
    }
    /// <summary>
    /// Creates the instance on demand, so even an empty message returns a donation-redeem object
    /// with DonationId at its default.
    /// </summary>
    private static AllianceGemDonationRedeemCommon Read(AllianceGemDonationRedeemCommon value, ProtoReader __reader) {
        int num;
        while ((num=__reader.ReadFieldHeader()) > 0) {
            switch (num) {
                case 1:
                    // ReadGuid reads back the length-delimited item that WriteGuid produced for
                    // field 1.
                    if(value == null) { value = new global::CommonData.EntityCommons.AllianceGemDonationRedeemCommon(); ProtoReader.NoteObject(value, __reader); } value.DonationId = BclHelpers.ReadGuid(__reader);
                    break;
                default:
                    if(value == null) { value = new global::CommonData.EntityCommons.AllianceGemDonationRedeemCommon(); ProtoReader.NoteObject(value, __reader); } __reader.SkipField();
                    break;
            }
        }
        if(value == null) { value = new global::CommonData.EntityCommons.AllianceGemDonationRedeemCommon(); ProtoReader.NoteObject(value, __reader); }
        return value;
    }
    /// <summary>
    /// Writes a raid record. Guid fields are skipped when Empty and the name when null, while an
    /// empty name is still written.
    /// </summary>
    private static void Write(AllianceRaidCommon value, ProtoWriter __writer) {
        if((value.GetType()) != typeof(AllianceRaidCommon))
            ThrowUnexpectedSubtype(typeof(global::CommonData.EntityCommons.AllianceRaidCommon), (value.GetType()));
        if ((value.AttackerAllianceId) != (System.Guid)(System.Guid.Empty)) {
            ProtoWriter.WriteFieldHeader(1, WireType.String, __writer);
            BclHelpers.WriteGuid(value.AttackerAllianceId, __writer);
        }
        if (value.AttackerAllianceName != null) {
            ProtoWriter.WriteFieldHeader(2, WireType.String, __writer);
            // The name is written as a protobuf string field.
            ProtoWriter.WriteString(value.AttackerAllianceName, __writer);
        }
        if ((value.AllianceRaidId) != (System.Guid)(System.Guid.Empty)) {
            ProtoWriter.WriteFieldHeader(3, WireType.String, __writer);
            BclHelpers.WriteGuid(value.AllianceRaidId, __writer);
        }
        if ((value.TargetAllianceId) != (System.Guid)(System.Guid.Empty)) {
            ProtoWriter.WriteFieldHeader(4, WireType.String, __writer);
            BclHelpers.WriteGuid(value.TargetAllianceId, __writer);
        }
        if ((value.TargetId) != (System.Guid)(System.Guid.Empty)) {
            ProtoWriter.WriteFieldHeader(5, WireType.String, __writer);
            BclHelpers.WriteGuid(value.TargetId, __writer);
        }
            // StartTime and EndTime have no default check, so fields 6 and 7 are always present,
            // even when they hold the default DateTime.
            ProtoWriter.WriteFieldHeader(6, WireType.String, __writer);
            BclHelpers.WriteDateTime(value.StartTime, __writer);
            ProtoWriter.WriteFieldHeader(7, WireType.String, __writer);
            BclHelpers.WriteDateTime(value.EndTime, __writer);
        // IsCompleted is only written when true.
        if ((value.IsCompleted) != (Boolean)false) {
            ProtoWriter.WriteFieldHeader(8, WireType.Variant, __writer);
            ProtoWriter.WriteBoolean(value.IsCompleted, __writer);
        }
        // Progress is stored as a byte, giving a range of 0 to 255, and is skipped when 0.
        if ((value.Progress) != (byte)0) {
            ProtoWriter.WriteFieldHeader(9, WireType.Variant, __writer);
            ProtoWriter.WriteByte(value.Progress, __writer);
        }
        if ((value.ClusterId) != (System.Guid)(System.Guid.Empty)) {
            ProtoWriter.WriteFieldHeader(10, WireType.String, __writer);
            BclHelpers.WriteGuid(value.ClusterId, __writer);
        }
        // AreaId is written as a varint and skipped when 0.
        if ((value.AreaId) != (Int32)0) {
            ProtoWriter.WriteFieldHeader(11, WireType.Variant, __writer);
            ProtoWriter.WriteInt32(value.AreaId, __writer);
        }
    }
    #endregion

}
