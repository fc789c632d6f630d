/*
 * Serializes and deserializes a set of chat, capture, cluster, reward and result entity types in
 * the protocol buffer wire format, as hand-written overloads on a TypeModel subclass. Each Write
 * overload checks the exact runtime type and then emits only the set, non-default properties under
 * fixed field numbers. Each Read overload loops over field headers, creates its target lazily,
 * routes each field number to a case and skips unknown numbers. Nested types call the matching
 * overload recursively inside StartSubItem/EndSubItem pairs on the shared ProtoReader or
 * ProtoWriter. Repeated fields are appended to any array already on the target rather than
 * replacing it.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;
using CommonData.EntityCommons;

public sealed partial class CommonSerializer : global::ProtoBuf.Meta.TypeModel {
    /// <summary>
    /// Builds a CapturedDataCommon, or merges into the one passed in, from the current message.
    /// Fields 1, 2 and 3 are repeated nested messages, and each is decoded by the Read overload for
    /// its element type.
    /// </summary>
    private static global::CommonData.EntityCommons.CapturedDataCommon Read(global::CommonData.EntityCommons.CapturedDataCommon value, global::ProtoBuf.ProtoReader source) {
        int num;
        // ReadFieldHeader returns 0 at the end of the current message or sub-item, which ends the
        // loop. Any positive field number selects a case below.
        while ((num = source.ReadFieldHeader()) > 0) {
            switch (num) {
                case 1: {
                    // The instance is only created when the first field arrives. NoteObject
                    // registers it with the reader before its contents are read, so
                    // reference-tracked data later in the stream can point back to it.
                    if ((object)value == null) { global::ProtoBuf.ProtoReader.NoteObject(value = new global::CommonData.EntityCommons.CapturedDataCommon(), source); }
                    // Reads a run of consecutive field-1 entries. Each entry is a length-framed
                    // sub-message, read with a null target so every element is a new object, and
                    // TryReadFieldHeader moves on only while the next header is still field 1. The
                    // items are then appended after the existing array. For example, 2 existing
                    // entries plus 3 read gives a new array of 5, with the old entries at indexes
                    // 0–1 and the new ones at 2–4. If field 1 appears again after another field,
                    // this case runs again and appends again.
                    global::CommonData.EntityCommons.PlayerCapturedCommon[] oldArray = value.PlayerCaptureds; global::System.Collections.Generic.List<global::CommonData.EntityCommons.PlayerCapturedCommon> newList = new global::System.Collections.Generic.List<global::CommonData.EntityCommons.PlayerCapturedCommon>(); int fieldNumber = source.FieldNumber; do { global::ProtoBuf.SubItemToken token = global::ProtoBuf.ProtoReader.StartSubItem(source); global::CommonData.EntityCommons.PlayerCapturedCommon item = Read((global::CommonData.EntityCommons.PlayerCapturedCommon)null, source); global::ProtoBuf.ProtoReader.EndSubItem(token, source); newList.Add(item); } while (source.TryReadFieldHeader(fieldNumber)); fieldNumber = oldArray == null ? 0 : oldArray.Length; global::CommonData.EntityCommons.PlayerCapturedCommon[] newArray = new global::CommonData.EntityCommons.PlayerCapturedCommon[fieldNumber + newList.Count]; if (fieldNumber != 0) { oldArray.CopyTo(newArray, 0); } newList.CopyTo(newArray, fieldNumber); if ((oldArray = newArray) != null) { value.PlayerCaptureds = oldArray; }
                    } break;
                case 2: {
                    if ((object)value == null) { global::ProtoBuf.ProtoReader.NoteObject(value = new global::CommonData.EntityCommons.CapturedDataCommon(), source); }
                    // Uses the same run-and-append pattern as field 1, for BotsCaptureds entries
                    // under field 2.
                    global::CommonData.EntityCommons.BotsCapturedCommon[] oldArray = value.BotsCaptureds; global::System.Collections.Generic.List<global::CommonData.EntityCommons.BotsCapturedCommon> newList = new global::System.Collections.Generic.List<global::CommonData.EntityCommons.BotsCapturedCommon>(); int fieldNumber = source.FieldNumber; do { global::ProtoBuf.SubItemToken token = global::ProtoBuf.ProtoReader.StartSubItem(source); global::CommonData.EntityCommons.BotsCapturedCommon item = Read((global::CommonData.EntityCommons.BotsCapturedCommon)null, source); global::ProtoBuf.ProtoReader.EndSubItem(token, source); newList.Add(item); } while (source.TryReadFieldHeader(fieldNumber)); fieldNumber = oldArray == null ? 0 : oldArray.Length; global::CommonData.EntityCommons.BotsCapturedCommon[] newArray = new global::CommonData.EntityCommons.BotsCapturedCommon[fieldNumber + newList.Count]; if (fieldNumber != 0) { oldArray.CopyTo(newArray, 0); } newList.CopyTo(newArray, fieldNumber); if ((oldArray = newArray) != null) { value.BotsCaptureds = oldArray; }
                    } break;
                case 3: {
                    if ((object)value == null) { global::ProtoBuf.ProtoReader.NoteObject(value = new global::CommonData.EntityCommons.CapturedDataCommon(), source); }
                    // Uses the same run-and-append pattern for LootShips entries under field 3.
                    global::CommonData.EntityCommons.LootShipCommon[] oldArray = value.LootShips; global::System.Collections.Generic.List<global::CommonData.EntityCommons.LootShipCommon> newList = new global::System.Collections.Generic.List<global::CommonData.EntityCommons.LootShipCommon>(); int fieldNumber = source.FieldNumber; do { global::ProtoBuf.SubItemToken token = global::ProtoBuf.ProtoReader.StartSubItem(source); global::CommonData.EntityCommons.LootShipCommon item = Read((global::CommonData.EntityCommons.LootShipCommon)null, source); global::ProtoBuf.ProtoReader.EndSubItem(token, source); newList.Add(item); } while (source.TryReadFieldHeader(fieldNumber)); fieldNumber = oldArray == null ? 0 : oldArray.Length; global::CommonData.EntityCommons.LootShipCommon[] newArray = new global::CommonData.EntityCommons.LootShipCommon[fieldNumber + newList.Count]; if (fieldNumber != 0) { oldArray.CopyTo(newArray, 0); } newList.CopyTo(newArray, fieldNumber); if ((oldArray = newArray) != null) { value.LootShips = oldArray; }
                    } break;
                // Unknown field numbers are skipped rather than rejected, so data carrying extra
                // fields still loads.
                default: {
                    if ((object)value == null) { global::ProtoBuf.ProtoReader.NoteObject(value = new global::CommonData.EntityCommons.CapturedDataCommon(), source); }
                    source.SkipField();
                    break;
                }
            } }
        // An empty message yields no fields and never enters the loop, so the object is created
        // here and the method never returns null.
        if ((object)value == null) { global::ProtoBuf.ProtoReader.NoteObject(value = new global::CommonData.EntityCommons.CapturedDataCommon(), source); }
        return value;
    }
    /// <summary>
    /// Writes Message as field 1, Ticks as 2, MessageType as 3 and PlayerId as 4, which is the
    /// numbering the Read overload below expects.
    /// </summary>
    private static void Write(global::CommonData.EntityCommons.ChatMessageCommon value, global::ProtoBuf.ProtoWriter dest) {
        // Only the exact type is accepted. A subclass instance throws here, because writing it as
        // the base type would drop whatever it adds.
        if ((object)value.GetType() != (object)typeof(global::CommonData.EntityCommons.ChatMessageCommon)) { global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::CommonData.EntityCommons.ChatMessageCommon), value.GetType()); }
        // A null Message is omitted, so the reader leaves the property as the new object holds it.
        // An empty string is not null, so it is still written.
        string messageValue = value.Message; if (messageValue != null) { global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, dest); global::ProtoBuf.ProtoWriter.WriteString(messageValue, dest); }
        // Ticks is a string property, so it travels as length-delimited text, not as a number.
        string ticksValue = value.Ticks; if (ticksValue != null) { global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.String, dest); global::ProtoBuf.ProtoWriter.WriteString(ticksValue, dest); }
        // A zero MessageType is not written. On reading, the property then keeps whatever the
        // freshly created object holds.
        global::System.Int32 messageTypeValue = value.MessageType; if (messageTypeValue != default(global::System.Int32)) { global::ProtoBuf.ProtoWriter.WriteFieldHeader(3, global::ProtoBuf.WireType.Variant, dest); global::ProtoBuf.ProtoWriter.WriteInt32(messageTypeValue, dest); }
        // Guid.Empty is omitted. Any other id is written by BclHelpers as a length-delimited
        // field, and BclHelpers.ReadGuid decodes it in case 4 of the Read overload.
        global::System.Guid playerIdValue = value.PlayerId; if (playerIdValue != global::System.Guid.Empty) { global::ProtoBuf.ProtoWriter.WriteFieldHeader(4, global::ProtoBuf.WireType.String, dest); global::ProtoBuf.BclHelpers.WriteGuid(playerIdValue, dest); }
    }
    /// <summary>
    /// Mirrors the Write overload above. For a scalar field that appears more than once, the last
    /// occurrence wins, because each case just overwrites the property.
    /// </summary>
    private static ChatMessageCommon Read(ChatMessageCommon value, ProtoReader source) {
        int num;
        while ((num = source.ReadFieldHeader()) > 0) {
            switch (num) {
                case 1: {
                    if ((object)value == null) { ProtoReader.NoteObject(value = new ChatMessageCommon(), source); }
                    // A null result from ReadString leaves any existing Message in place instead
                    // of clearing it.
                    String scratch = source.ReadString(); if (scratch != null) { value.Message = scratch; }
                    } break;
                case 2: {
                    if ((object)value == null) { ProtoReader.NoteObject(value = new ChatMessageCommon(), source); }
                    String scratch = source.ReadString(); if (scratch != null) { value.Ticks = scratch; }
                    } break;
                case 3: {
                    if ((object)value == null) { ProtoReader.NoteObject(value = new ChatMessageCommon(), source); }
                    // Negative values arrive as the ten-byte varint that WriteInt32 produces for
                    // negative int32 values, and they decode back to the same number.
                    Int32 scratch = source.ReadInt32(); value.MessageType = scratch;
                    } break;
                case 4: {
                    if ((object)value == null) { ProtoReader.NoteObject(value = new ChatMessageCommon(), source); }
                    Guid scratch = BclHelpers.ReadGuid(source); value.PlayerId = scratch;
                    } break;
                default: {
                    if ((object)value == null) { ProtoReader.NoteObject(value = new ChatMessageCommon(), source); }
                    source.SkipField();
                    break;
                }
            } }
        if ((object)value == null) { ProtoReader.NoteObject(value = new ChatMessageCommon(), source); }
        return value;
    }
    /// <summary>
    /// Writes the channel array as repeated field 1 and the single global channel as field 2. Each
    /// nested value is written through its own Write overload.
    /// </summary>
    private static void Write(global::CommonData.EntityCommons.ChatDataCommon value, global::ProtoBuf.ProtoWriter dest) {
        if ((object)value.GetType() != (object)typeof(global::CommonData.EntityCommons.ChatDataCommon)) { global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::CommonData.EntityCommons.ChatDataCommon), value.GetType()); }
        // Each non-null element becomes its own field-1 entry, framed by the
        // StartSubItem/EndSubItem pair, which must close in the order it opened. Null elements are
        // dropped, so an array {a, null, b} reads back as {a, b}.
        global::CommonData.EntityCommons.ChatChannelDataCommon[] chatChannelDatasValue = value.ChatChannelDatas; if (chatChannelDatasValue != null) { foreach (global::CommonData.EntityCommons.ChatChannelDataCommon propertyVal in chatChannelDatasValue) { if ((object)propertyVal != null) { global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, dest); global::ProtoBuf.SubItemToken token = global::ProtoBuf.ProtoWriter.StartSubItem(propertyVal, dest); Write(propertyVal, dest); global::ProtoBuf.ProtoWriter.EndSubItem(token, dest); } } }
        // A null GlobalChatChannelData is omitted entirely. Otherwise it is one nested message
        // under field 2.
        global::CommonData.EntityCommons.GlobalChatChannelDataCommon globalChatChannelDataValue = value.GlobalChatChannelData; if ((object)globalChatChannelDataValue != null) { global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.String, dest); global::ProtoBuf.SubItemToken token = global::ProtoBuf.ProtoWriter.StartSubItem(globalChatChannelDataValue, dest); Write(globalChatChannelDataValue, dest); global::ProtoBuf.ProtoWriter.EndSubItem(token, dest); }
    }
    /// <summary>
    /// Reads ChatChannelDatas as repeated field 1 and GlobalChatChannelData as field 2, merging
    /// into the given value when one is passed.
    /// </summary>
    private static global::CommonData.EntityCommons.ChatDataCommon Read(global::CommonData.EntityCommons.ChatDataCommon value, global::ProtoBuf.ProtoReader source) {
        int num;
        while ((num = source.ReadFieldHeader()) > 0) {
            switch (num) {
                case 1: {
                    if ((object)value == null) { global::ProtoBuf.ProtoReader.NoteObject(value = new global::CommonData.EntityCommons.ChatDataCommon(), source); }
                    // Reads a run of field-1 entries, decodes each channel with the
                    // ChatChannelDataCommon Read overload and appends them after the existing
                    // ChatChannelDatas array, as in the capture reader.
                    global::CommonData.EntityCommons.ChatChannelDataCommon[] oldArray = value.ChatChannelDatas; global::System.Collections.Generic.List<global::CommonData.EntityCommons.ChatChannelDataCommon> newList = new global::System.Collections.Generic.List<global::CommonData.EntityCommons.ChatChannelDataCommon>(); int fieldNumber = source.FieldNumber; do { global::ProtoBuf.SubItemToken token = global::ProtoBuf.ProtoReader.StartSubItem(source); global::CommonData.EntityCommons.ChatChannelDataCommon item = Read((global::CommonData.EntityCommons.ChatChannelDataCommon)null, source); global::ProtoBuf.ProtoReader.EndSubItem(token, source); newList.Add(item); } while (source.TryReadFieldHeader(fieldNumber)); fieldNumber = oldArray == null ? 0 : oldArray.Length; global::CommonData.EntityCommons.ChatChannelDataCommon[] newArray = new global::CommonData.EntityCommons.ChatChannelDataCommon[fieldNumber + newList.Count]; if (fieldNumber != 0) { oldArray.CopyTo(newArray, 0); } newList.CopyTo(newArray, fieldNumber); if ((oldArray = newArray) != null) { value.ChatChannelDatas = oldArray; }
                    } break;
                case 2: {
                    if ((object)value == null) { global::ProtoBuf.ProtoReader.NoteObject(value = new global::CommonData.EntityCommons.ChatDataCommon(), source); }
                    // Unlike the repeated fields, the current GlobalChatChannelData is passed in
                    // as the target. A second field-2 entry therefore merges into the same object
                    // instead of replacing it.
                    global::CommonData.EntityCommons.GlobalChatChannelDataCommon globalChatChannelDataValue = value.GlobalChatChannelData; global::ProtoBuf.SubItemToken token = global::ProtoBuf.ProtoReader.StartSubItem(source); global::CommonData.EntityCommons.GlobalChatChannelDataCommon newObjType = Read(globalChatChannelDataValue, source); global::ProtoBuf.ProtoReader.EndSubItem(token, source); if ((object)newObjType != null) { value.GlobalChatChannelData = newObjType; }
                    } break;
                default: {
                    if ((object)value == null) { global::ProtoBuf.ProtoReader.NoteObject(value = new global::CommonData.EntityCommons.ChatDataCommon(), source); }
                    source.SkipField();
                    break;
                }
            } }
        // Covers an empty message, so callers always get an object back.
        if ((object)value == null) { global::ProtoBuf.ProtoReader.NoteObject(value = new global::CommonData.EntityCommons.ChatDataCommon(), source); }
        return value;
    }
    /// <summary>
    /// Writes Auth as field 1, each message as a repeated field 2 and TargetId as field 3.
    /// </summary>
    private static void Write(global::CommonData.EntityCommons.ChatChannelDataCommon value, global::ProtoBuf.ProtoWriter dest) {
        if ((object)value.GetType() != (object)typeof(global::CommonData.EntityCommons.ChatChannelDataCommon)) { global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::CommonData.EntityCommons.ChatChannelDataCommon), value.GetType()); }
        string authValue = value.Auth; if (authValue != null) { global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, dest); global::ProtoBuf.ProtoWriter.WriteString(authValue, dest); }
        // Each non-null message is framed as a sub-item and written by the ChatMessageCommon
        // overload above. Null entries are skipped, so they are missing from the array on reading.
        global::CommonData.EntityCommons.ChatMessageCommon[] messagesValue = value.Messages; if (messagesValue != null) { foreach (global::CommonData.EntityCommons.ChatMessageCommon propertyVal in messagesValue) { if ((object)propertyVal != null) { global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.String, dest); global::ProtoBuf.SubItemToken token = global::ProtoBuf.ProtoWriter.StartSubItem(propertyVal, dest); Write(propertyVal, dest); global::ProtoBuf.ProtoWriter.EndSubItem(token, dest); } } }
        // A TargetId of Guid.Empty is left out of the output.
        global::System.Guid targetIdValue = value.TargetId; if (targetIdValue != global::System.Guid.Empty) { global::ProtoBuf.ProtoWriter.WriteFieldHeader(3, global::ProtoBuf.WireType.String, dest); global::ProtoBuf.BclHelpers.WriteGuid(targetIdValue, dest); }
    }
    /// <summary>
    /// Reads a channel. Auth, Messages and TargetId follow the same field numbers that the Write
    /// overload uses.
    /// </summary>
    private static global::CommonData.EntityCommons.ChatChannelDataCommon Read(global::CommonData.EntityCommons.ChatChannelDataCommon value, global::ProtoBuf.ProtoReader source) {
        int num;
        while ((num = source.ReadFieldHeader()) > 0) {
            switch (num) {
                case 1: {
                    if ((object)value == null) { global::ProtoBuf.ProtoReader.NoteObject(value = new global::CommonData.EntityCommons.ChatChannelDataCommon(), source); }
                    // Auth keeps its previous value when ReadString returns null.
                    string scratch = source.ReadString(); if (scratch != null) { value.Auth = scratch; }
                    } break;
                case 2: {
                    if ((object)value == null) { global::ProtoBuf.ProtoReader.NoteObject(value = new global::CommonData.EntityCommons.ChatChannelDataCommon(), source); }
                    // Messages are appended, not replaced. A channel already holding 4 messages
                    // that reads a run of 2 ends with 6, and the new ones sit at indexes 4–5.
                    global::CommonData.EntityCommons.ChatMessageCommon[] oldArray = value.Messages; global::System.Collections.Generic.List<global::CommonData.EntityCommons.ChatMessageCommon> newList = new global::System.Collections.Generic.List<global::CommonData.EntityCommons.ChatMessageCommon>(); int fieldNumber = source.FieldNumber; do { global::ProtoBuf.SubItemToken token = global::ProtoBuf.ProtoReader.StartSubItem(source); global::CommonData.EntityCommons.ChatMessageCommon item = Read((global::CommonData.EntityCommons.ChatMessageCommon)null, source); global::ProtoBuf.ProtoReader.EndSubItem(token, source); newList.Add(item); } while (source.TryReadFieldHeader(fieldNumber)); fieldNumber = oldArray == null ? 0 : oldArray.Length; global::CommonData.EntityCommons.ChatMessageCommon[] newArray = new global::CommonData.EntityCommons.ChatMessageCommon[fieldNumber + newList.Count]; if (fieldNumber != 0) { oldArray.CopyTo(newArray, 0); } newList.CopyTo(newArray, fieldNumber); if ((oldArray = newArray) != null) { value.Messages = oldArray; }
                    } break;
                case 3: {
                    if ((object)value == null) { global::ProtoBuf.ProtoReader.NoteObject(value = new global::CommonData.EntityCommons.ChatChannelDataCommon(), source); }
                    // The Guid is decoded from the nested form that WriteGuid produces.
                    global::System.Guid scratch = global::ProtoBuf.BclHelpers.ReadGuid(source); value.TargetId = scratch;
                    } break;
                default: {
                    if ((object)value == null) { global::ProtoBuf.ProtoReader.NoteObject(value = new global::CommonData.EntityCommons.ChatChannelDataCommon(), source); }
                    source.SkipField();
                    break;
                }
            } }
        if ((object)value == null) { global::ProtoBuf.ProtoReader.NoteObject(value = new global::CommonData.EntityCommons.ChatChannelDataCommon(), source); }
        return value;
    }
    /// <summary>
    /// Writes ClusterId as field 1, PositionX as 2 and PositionY as 3, skipping empty and zero
    /// values.
    /// </summary>
    private static void Write(global::CommonData.EntityCommons.ClusterCommon value, global::ProtoBuf.ProtoWriter dest) {
        if ((object)value.GetType() != (object)typeof(global::CommonData.EntityCommons.ClusterCommon)) { global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::CommonData.EntityCommons.ClusterCommon), value.GetType()); }
        global::System.Guid clusterIdValue = value.ClusterId; if (clusterIdValue != global::System.Guid.Empty) { global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, dest); global::ProtoBuf.BclHelpers.WriteGuid(clusterIdValue, dest); }
        // Zero coordinates are skipped. A cluster at (0, 5) writes only its id and field 3, and
        // reading it back leaves PositionX as the new object holds it.
        global::System.Int32 positionXValue = value.PositionX; if (positionXValue != default(global::System.Int32)) { global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.Variant, dest); global::ProtoBuf.ProtoWriter.WriteInt32(positionXValue, dest); }
        global::System.Int32 positionYValue = value.PositionY; if (positionYValue != default(global::System.Int32)) { global::ProtoBuf.ProtoWriter.WriteFieldHeader(3, global::ProtoBuf.WireType.Variant, dest); global::ProtoBuf.ProtoWriter.WriteInt32(positionYValue, dest); }
    }
    /// <summary>
    /// Fills ClusterId, PositionX and PositionY from fields 1–3. Unknown fields are skipped.
    /// </summary>
    private static ClusterCommon Read(ClusterCommon value, ProtoReader source) {
        int num;
        while ((num = source.ReadFieldHeader()) > 0) {
            switch (num) {
                case 1: {
                    if ((object)value == null) { ProtoReader.NoteObject(value = new ClusterCommon(), source); }
                    Guid scratch = BclHelpers.ReadGuid(source); value.ClusterId = scratch;
                    } break;
                case 2: {
                    if ((object)value == null) { ProtoReader.NoteObject(value = new ClusterCommon(), source); }
                    Int32 scratch = source.ReadInt32(); value.PositionX = scratch;
                    } break;
                case 3: {
                    if ((object)value == null) { ProtoReader.NoteObject(value = new ClusterCommon(), source); }
                    Int32 scratch = source.ReadInt32(); value.PositionY = scratch;
                    } break;
                default: {
                    if ((object)value == null) { ProtoReader.NoteObject(value = new ClusterCommon(), source); }
                    source.SkipField();
                    break;
                }
            } }
        if ((object)value == null) { ProtoReader.NoteObject(value = new ClusterCommon(), source); }
        return value;
    }
    /// <summary>
    /// Writes the single GameCenterResult field, translating the enum through an explicit table
    /// rather than its numeric value.
    /// </summary>
    private static void Write(global::CommonData.EntityCommons.ConnectGameCenterResultCommon value, global::ProtoBuf.ProtoWriter dest) {
        if ((object)value.GetType() != (object)typeof(global::CommonData.EntityCommons.ConnectGameCenterResultCommon)) { global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::CommonData.EntityCommons.ConnectGameCenterResultCommon), value.GetType()); }
        // The default enum value is not written. Other members map to fixed wire numbers: Success
        // to 0, Failed to 1, InvalidTicket to 2 and ProfileInconsistent to 3. Any other value
        // throws through ThrowEnumException instead of writing an undefined number.
        global::CommonData.TypeEnums.GameCenterResult gameCenterResultValue = value.GameCenterResult; if (gameCenterResultValue != default(global::CommonData.TypeEnums.GameCenterResult)) { global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.Variant, dest); switch (gameCenterResultValue) { case global::CommonData.TypeEnums.GameCenterResult.Success: global::ProtoBuf.ProtoWriter.WriteInt32(0, dest); break; case global::CommonData.TypeEnums.GameCenterResult.Failed: global::ProtoBuf.ProtoWriter.WriteInt32(1, dest); break; case global::CommonData.TypeEnums.GameCenterResult.InvalidTicket: global::ProtoBuf.ProtoWriter.WriteInt32(2, dest); break; case global::CommonData.TypeEnums.GameCenterResult.ProfileInconsistent: global::ProtoBuf.ProtoWriter.WriteInt32(3, dest); break; default: global::ProtoBuf.ProtoWriter.ThrowEnumException(dest, gameCenterResultValue); break; } }
    }
    /// <summary>
    /// Reads the result enum from field 1 through the reverse of the write table.
    /// </summary>
    private static global::CommonData.EntityCommons.ConnectGameCenterResultCommon Read(global::CommonData.EntityCommons.ConnectGameCenterResultCommon value, global::ProtoBuf.ProtoReader source) {
        // Holds the decoded member. It is declared outside the loop so each field-1 occurrence
        // overwrites it before it is assigned to the property.
        global::CommonData.TypeEnums.GameCenterResult GameCenterResult_value = default(global::CommonData.TypeEnums.GameCenterResult);
        int num;
        while ((num = source.ReadFieldHeader()) > 0) {
            switch (num) {
                case 1: {
                    if ((object)value == null) { global::ProtoBuf.ProtoReader.NoteObject(value = new global::CommonData.EntityCommons.ConnectGameCenterResultCommon(), source); }
                    // Reverses the write table, so for example a wire value of 2 becomes
                    // InvalidTicket. An unlisted integer such as 7 throws rather than storing a
                    // value outside the enum.
                    int enumVal = source.ReadInt32(); switch (enumVal) { case 0: GameCenterResult_value = global::CommonData.TypeEnums.GameCenterResult.Success; break; case 1: GameCenterResult_value = global::CommonData.TypeEnums.GameCenterResult.Failed; break; case 2: GameCenterResult_value = global::CommonData.TypeEnums.GameCenterResult.InvalidTicket; break; case 3: GameCenterResult_value = global::CommonData.TypeEnums.GameCenterResult.ProfileInconsistent; break; default: source.ThrowEnumException(typeof(global::CommonData.TypeEnums.GameCenterResult), enumVal); break; } value.GameCenterResult = GameCenterResult_value;
                    } break;
                default: {
                    if ((object)value == null) { global::ProtoBuf.ProtoReader.NoteObject(value = new global::CommonData.EntityCommons.ConnectGameCenterResultCommon(), source); }
                    source.SkipField();
                    break;
                }
            } }
        if ((object)value == null) { global::ProtoBuf.ProtoReader.NoteObject(value = new global::CommonData.EntityCommons.ConnectGameCenterResultCommon(), source); }
        return value;
    }
    /// <summary>
    /// Writes LastContributed as field 1.
    /// </summary>
    private static void Write(global::CommonData.EntityCommons.ContributionCommon value, global::ProtoBuf.ProtoWriter dest) {
        if ((object)value.GetType() != (object)typeof(global::CommonData.EntityCommons.ContributionCommon)) { global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::CommonData.EntityCommons.ContributionCommon), value.GetType()); }
        // There is no default check here, so LastContributed is always written, even when it holds
        // DateTime's default value.
        global::System.DateTime lastContributedValue = value.LastContributed; { global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, dest); global::ProtoBuf.BclHelpers.WriteDateTime(lastContributedValue, dest); }
    }
    /// <summary>
    /// Reads LastContributed from field 1 with BclHelpers.ReadDateTime, the counterpart of the
    /// WriteDateTime call above.
    /// </summary>
    private static ContributionCommon Read(ContributionCommon value, ProtoReader source) {
        int num;
        while ((num = source.ReadFieldHeader()) > 0) {
            switch (num) {
                case 1: {
                    if ((object)value == null) { ProtoReader.NoteObject(value = new ContributionCommon(), source); }
                    DateTime scratch = BclHelpers.ReadDateTime(source); value.LastContributed = scratch;
                    } break;
                default: {
                    if ((object)value == null) { ProtoReader.NoteObject(value = new ContributionCommon(), source); }
                    source.SkipField();
                    break;
                }
            } }
        if ((object)value == null) { ProtoReader.NoteObject(value = new ContributionCommon(), source); }
        return value;
    }
    /// <summary>
    /// Writes the daily reward state: the last received time, the current day, the planet level,
    /// two flag arrays and an optional chest.
    /// </summary>
    private static void Write(DailyRewardCommon value, ProtoBuf.ProtoWriter dest) {
        if ((object)value.GetType() != (object)typeof(DailyRewardCommon)) { ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(DailyRewardCommon), value.GetType()); }
        // Like LastContributed, LastReceivedTime is written unconditionally as field 1.
        DateTime lastReceivedTimeValue = value.LastReceivedTime; { ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, dest); ProtoBuf.BclHelpers.WriteDateTime(lastReceivedTimeValue, dest); }
        // CurrentDay and CurrentBatchPlanetLevel are each omitted when zero.
        Int32 currentDayValue = value.CurrentDay; if (currentDayValue != default(Int32)) { ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.Variant, dest); ProtoBuf.ProtoWriter.WriteInt32(currentDayValue, dest); }
        Int32 currentBatchPlanetLevelValue = value.CurrentBatchPlanetLevel; if (currentBatchPlanetLevelValue != default(Int32)) { ProtoBuf.ProtoWriter.WriteFieldHeader(3, ProtoBuf.WireType.Variant, dest); ProtoBuf.ProtoWriter.WriteInt32(currentBatchPlanetLevelValue, dest); }
        // Each flag is its own field-4 entry with its own header, not a packed block. An array of
        // 3 flags gives three field-4 headers, and false flags are still written, so every
        // position is kept.
        Boolean[] rewardsClaimedValue = value.RewardsClaimed; if (rewardsClaimedValue != null) { foreach (Boolean propertyVal in rewardsClaimedValue) { ProtoBuf.ProtoWriter.WriteFieldHeader(4, ProtoBuf.WireType.Variant, dest); ProtoBuf.ProtoWriter.WriteBoolean(propertyVal, dest); } }
        // Uses the same unpacked layout for ChestsClaimed under field 5.
        Boolean[] chestsClaimedValue = value.ChestsClaimed; if (chestsClaimedValue != null) { foreach (Boolean propertyVal in chestsClaimedValue) { ProtoBuf.ProtoWriter.WriteFieldHeader(5, ProtoBuf.WireType.Variant, dest); ProtoBuf.ProtoWriter.WriteBoolean(propertyVal, dest); } }
        // A null RewardChest is omitted. Otherwise it is written as a net object with AsReference,
        // so an instance already written in this stream is emitted as a reference to the earlier
        // copy instead of again. UseConstructor asks the reading side to build the object with its
        // constructor.
        CommonData.EntityCommons.ChestCommon objValue = value.RewardChest; if ((object)objValue != null) { ProtoBuf.ProtoWriter.WriteFieldHeader(6, ProtoBuf.WireType.String, dest); ProtoBuf.BclHelpers.WriteNetObject(objValue, dest, 28, ProtoBuf.BclHelpers.NetObjectOptions.AsReference | ProtoBuf.BclHelpers.NetObjectOptions.UseConstructor); }
    }
}
