/*
 * Converts several game entity types to and from the protobuf wire format through static Write and
 * Read overloads on the CommonSerializer type model, chosen by the static type of the object
 * argument. Each Write emits numbered fields in ascending order and leaves out default values
 * (Guid.Empty, 0, false, null), except timestamps, which it always writes. Child objects and
 * arrays are nested as length-delimited sub-items, either through ProtoWriter.StartSubItem and
 * EndSubItem or through BclHelpers net-object calls. Each Read loops over field headers until the
 * reader reports none left, creating its target lazily and registering it with
 * ProtoReader.NoteObject, so an empty message still yields an instance. For any type, the field
 * numbers, wire types and net-object arguments in its Write and its Read must stay in step.
 */
using System;
using System.Collections.Generic;
using System.Reflection.Emit;
using ProtoBuf;
using ProtoBuf.Meta;
using CommonData.SharedDataInterfaces;
using CommonData.EntityCommons;
public sealed partial class CommonSerializer : TypeModel {

    /// <summary>
    /// Fills value, or a new instance when value is null, from the current message: field 1 is
    /// PlayerId, 2 is PlayerName, 3 is Level and 4 is AchievementPoints. Any other field number is
    /// skipped. Fields absent from the stream leave the instance's existing values untouched, so
    /// passing a non-null value merges the stream into it.
    /// </summary>
    private static CommonData.EntityCommons.SharedEventParticipantCommon Read(CommonData.EntityCommons.SharedEventParticipantCommon value, ProtoReader source) {
        int fieldNumber;
        // ReadFieldHeader returns 0 once the current message or sub-item has no more fields, which
        // ends the loop. A positive number selects one of the cases below.
        while ((fieldNumber = source.ReadFieldHeader()) > 0) {
            switch (fieldNumber) {
                case 1: {
                    // The instance is built only when the first field arrives, and NoteObject
                    // registers it with the reader right after construction, before any of its
                    // fields are read.
                    if (value == null) {
                        CommonData.EntityCommons.SharedEventParticipantCommon newObj = new CommonData.EntityCommons.SharedEventParticipantCommon();
                        ProtoReader.NoteObject(newObj, source);
                        value = newObj;
                    }
                    // The Guid is read with BclHelpers, which expects the length-delimited form
                    // that BclHelpers.WriteGuid produces.
                    System.Guid newVal = BclHelpers.ReadGuid(source);
                    value.PlayerId = newVal;
                    break;
                }
                case 2: {
                    if (value == null) {
                        CommonData.EntityCommons.SharedEventParticipantCommon newObj = new CommonData.EntityCommons.SharedEventParticipantCommon();
                        ProtoReader.NoteObject(newObj, source);
                        value = newObj;
                    }
                    string newVal = source.ReadString();
                    // The null check keeps an existing PlayerName whenever the reader yields null
                    // for this field.
                    if (newVal != null) value.PlayerName = newVal;
                    break;
                }
                case 3: {
                    if (value == null) {
                        CommonData.EntityCommons.SharedEventParticipantCommon newObj = new CommonData.EntityCommons.SharedEventParticipantCommon();
                        ProtoReader.NoteObject(newObj, source);
                        value = newObj;
                    }
                    // Level and AchievementPoints use ReadInt32, so the writing side must encode
                    // them as varint Int32 values.
                    int newVal = source.ReadInt32();
                    value.Level = newVal;
                    break;
                }
                case 4: {
                    if (value == null) {
                        CommonData.EntityCommons.SharedEventParticipantCommon newObj = new CommonData.EntityCommons.SharedEventParticipantCommon();
                        ProtoReader.NoteObject(newObj, source);
                        value = newObj;
                    }
                    int newVal = source.ReadInt32();
                    value.AchievementPoints = newVal;
                    break;
                }
                default: {
                    if (value == null) {
                        CommonData.EntityCommons.SharedEventParticipantCommon newObj = new CommonData.EntityCommons.SharedEventParticipantCommon();
                        ProtoReader.NoteObject(newObj, source);
                        value = newObj;
                    }
                    // Unknown field numbers are skipped rather than rejected, so messages carrying
                    // extra fields still load. The instance is created first here too, so even a
                    // message holding only unknown fields returns an object.
                    source.SkipField();
                    break;
                }
            }
        }
        // Reached when the message had no fields at all, for example an empty sub-item. The caller
        // then still receives a registered instance, so this method never returns null.
        if (value == null) {
            CommonData.EntityCommons.SharedEventParticipantCommon newObj = new CommonData.EntityCommons.SharedEventParticipantCommon();
            ProtoReader.NoteObject(newObj, source);
            value = newObj;
        }
        return value;
    }

    /// <summary>
    /// Writes LootShipId as field 1 and StartTime as field 2, the same numbers the matching Read
    /// below expects.
    /// </summary>
    internal static void Write(CommonData.EntityCommons.SocialAttackLootShipCommon obj, ProtoWriter dest) {
        // Only the exact type is accepted; a subclass makes ThrowUnexpectedSubtype throw instead
        // of silently writing just the base fields. obj must be non-null, because GetType is
        // called on it before anything is written.
        if(obj.GetType() != typeof(CommonData.EntityCommons.SocialAttackLootShipCommon)) TypeModel.ThrowUnexpectedSubtype(typeof(CommonData.EntityCommons.SocialAttackLootShipCommon), obj.GetType());
        {
            System.Guid val = obj.LootShipId;
            // Guid.Empty counts as the default and is omitted. On read, LootShipId then keeps
            // whatever the target object already holds.
            if(val != global::System.Guid.Empty) {
                ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
                BclHelpers.WriteGuid(val, dest);
            }
        }
        {
            // StartTime has no default check, so it is written on every call, even when it is
            // DateTime.MinValue.
            System.DateTime val = obj.StartTime;
            // The wire type is String because BclHelpers.WriteDateTime emits the timestamp as a
            // length-delimited nested value rather than a plain varint.
            ProtoWriter.WriteFieldHeader(2, WireType.String, dest);
            BclHelpers.WriteDateTime(val, dest);
        }
    }

    /// <summary>
    /// Restores LootShipId from field 1 and StartTime from field 2 into value or a lazily created
    /// instance. Other fields are skipped.
    /// </summary>
    internal static CommonData.EntityCommons.SocialAttackLootShipCommon Read(CommonData.EntityCommons.SocialAttackLootShipCommon value, ProtoReader source) {
        int fieldNumber;
        while ((fieldNumber = source.ReadFieldHeader()) > 0) {
            switch (fieldNumber) {
                case 1: {
                    if(value == null) {
                        CommonData.EntityCommons.SocialAttackLootShipCommon newObj = new CommonData.EntityCommons.SocialAttackLootShipCommon();
                        ProtoReader.NoteObject(newObj, source);
                        value = newObj;
                    }
                    System.Guid newVal = BclHelpers.ReadGuid(source);
                    value.LootShipId = newVal;
                    break;
                }
                case 2: {
                    if(value == null) {
                        CommonData.EntityCommons.SocialAttackLootShipCommon newObj = new CommonData.EntityCommons.SocialAttackLootShipCommon();
                        ProtoReader.NoteObject(newObj, source);
                        value = newObj;
                    }
                    // ReadDateTime parses the nested form written by WriteDateTime, so field 2
                    // must keep that encoding on both sides.
                    System.DateTime newVal = BclHelpers.ReadDateTime(source);
                    value.StartTime = newVal;
                    break;
                }
                default: {
                    if(value == null) {
                        CommonData.EntityCommons.SocialAttackLootShipCommon newObj = new CommonData.EntityCommons.SocialAttackLootShipCommon();
                        ProtoReader.NoteObject(newObj, source);
                        value = newObj;
                    }
                    source.SkipField();
                    break;
                }
            }
        }
        if (value == null) {
            CommonData.EntityCommons.SocialAttackLootShipCommon newObj = new CommonData.EntityCommons.SocialAttackLootShipCommon();
            ProtoReader.NoteObject(newObj, source);
            value = newObj;
        }
        return value;
    }

    /// <summary>
    /// Writes each non-null element of IdTargetScouts as a repeated field 1 and each non-null
    /// element of BotsScouts as a repeated field 2. Every element becomes its own length-delimited
    /// sub-item, encoded by the Write overload for its element type.
    /// </summary>
    private static void Write(CommonData.EntityCommons.ScoutDataCommon obj, ProtoWriter dest) {
        if(obj.GetType() != typeof(CommonData.EntityCommons.ScoutDataCommon)) TypeModel.ThrowUnexpectedSubtype(typeof(CommonData.EntityCommons.ScoutDataCommon), obj.GetType());
        {
            CommonData.EntityCommons.IdTargetScoutCommon[] vals = obj.IdTargetScouts;
            // A null array writes nothing, so on the wire it looks the same as an empty array.
            if(vals != null) {
                foreach(CommonData.EntityCommons.IdTargetScoutCommon val in vals) {
                    // Null elements are dropped, so an array { a, null, b } comes back as { a, b }
                    // and the later elements move down one index.
                    if(val == null) continue;
                    ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
                    {
                        // StartSubItem opens a length-prefixed region and EndSubItem closes it
                        // with the same token. The nested Write must run between the two calls so
                        // the element's bytes land inside that region.
                        SubItemToken token = ProtoWriter.StartSubItem(val, dest);
                        Write(val, dest);
                        ProtoWriter.EndSubItem(token, dest);
                    }
                }
            }
        }
        {
            CommonData.EntityCommons.BotsScoutCommon[] vals = obj.BotsScouts;
            if(vals != null) {
                foreach(CommonData.EntityCommons.BotsScoutCommon val in vals) {
                    if(val == null) continue;
                    // Field 2 repeats once per BotsScouts element, so one element becomes one
                    // header plus one sub-item.
                    ProtoWriter.WriteFieldHeader(2, WireType.String, dest);
                    {
                        SubItemToken token = ProtoWriter.StartSubItem(val, dest);
                        Write(val, dest);
                        ProtoWriter.EndSubItem(token, dest);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Rebuilds IdTargetScouts from repeated field 1 and BotsScouts from repeated field 2. What it
    /// reads is appended to any array already on value rather than replacing it.
    /// </summary>
    private static CommonData.EntityCommons.ScoutDataCommon Read(CommonData.EntityCommons.ScoutDataCommon value, ProtoReader source) {
        int fieldNumber;
        while ((fieldNumber = source.ReadFieldHeader()) > 0) {
            switch (fieldNumber) {
                case 1: {
                    if(value == null) {
                        CommonData.EntityCommons.ScoutDataCommon newObj = new CommonData.EntityCommons.ScoutDataCommon();
                        ProtoReader.NoteObject(newObj, source);
                        value = newObj;
                    }
                    // The current array is captured so newly read elements can be placed after it.
                    CommonData.EntityCommons.IdTargetScoutCommon[] oldVals = value.IdTargetScouts;
                    CommonData.EntityCommons.IdTargetScoutCommon[] newVals;
                    List<CommonData.EntityCommons.IdTargetScoutCommon> list = new List<CommonData.EntityCommons.IdTargetScoutCommon>();
                    // oldLen first holds the current field number (1 here), which lets the loop
                    // below keep matching consecutive headers of that field. It is reused for the
                    // old array length afterwards.
                    int oldLen = source.FieldNumber;
                    do {
                        // Each element is its own sub-item: StartSubItem limits the nested Read to
                        // the element's length prefix, and EndSubItem returns the reader to the
                        // outer message before the next header.
                        SubItemToken token = ProtoReader.StartSubItem(source);
                        CommonData.EntityCommons.IdTargetScoutCommon item = Read((CommonData.EntityCommons.IdTargetScoutCommon)null, source);
                        ProtoReader.EndSubItem(token, source);
                        list.Add(item);
                    } while(source.TryReadFieldHeader(oldLen));
                    // Worked example: with 2 existing elements and 3 read in this pass, the new
                    // array has length 5, with the old elements at indexes 0 and 1 and the new
                    // ones at 2 to 4.
                    int oldLen2 = oldVals == null ? 0 : oldVals.Length;
                    oldLen = oldLen2;
                    newVals = new CommonData.EntityCommons.IdTargetScoutCommon[oldLen2 + list.Count];
                    // The copy is skipped when there were no old elements, which also avoids
                    // touching oldVals when it is null.
                    if(oldLen != 0) oldVals.CopyTo(newVals, 0);
                    list.CopyTo(newVals, oldLen);
                    newVals = newVals;
                    // If field 1 appears again later, after other fields, this case runs again and
                    // appends a further batch to the array assigned here.
                    if (newVals != null) value.IdTargetScouts = newVals;
                    break;
                }
                case 2: {
                    if(value == null) {
                        CommonData.EntityCommons.ScoutDataCommon newObj = new CommonData.EntityCommons.ScoutDataCommon();
                        ProtoReader.NoteObject(newObj, source);
                        value = newObj;
                    }
                    // BotsScouts uses the same append scheme as field 1: the existing array is
                    // kept at the front and the elements read in this run follow it.
                    CommonData.EntityCommons.BotsScoutCommon[] oldVals = value.BotsScouts;
                    CommonData.EntityCommons.BotsScoutCommon[] newVals;
                    List<CommonData.EntityCommons.BotsScoutCommon> list = new List<CommonData.EntityCommons.BotsScoutCommon>();
                    // As in case 1, this holds the field number (2 here) for TryReadFieldHeader
                    // before it is reused for the old length.
                    int oldLen = source.FieldNumber;
                    do {
                        SubItemToken token = ProtoReader.StartSubItem(source);
                        CommonData.EntityCommons.BotsScoutCommon item = Read((CommonData.EntityCommons.BotsScoutCommon)null, source);
                        ProtoReader.EndSubItem(token, source);
                        list.Add(item);
                    } while(source.TryReadFieldHeader(oldLen));
                    int oldLen2 = oldVals == null ? 0 : oldVals.Length;
                    oldLen = oldLen2;
                    newVals = new CommonData.EntityCommons.BotsScoutCommon[oldLen2 + list.Count];
                    if(oldLen != 0) oldVals.CopyTo(newVals, 0);
                    list.CopyTo(newVals, oldLen);
                    newVals = newVals;
                    if (newVals != null) value.BotsScouts = newVals;
                    break;
                }
                default: {
                    if(value == null) {
                        CommonData.EntityCommons.ScoutDataCommon newObj = new CommonData.EntityCommons.ScoutDataCommon();
                        ProtoReader.NoteObject(newObj, source);
                        value = newObj;
                    }
                    // Skipping unknown fields keeps ScoutDataCommon readable when the stream holds
                    // field numbers this method does not handle.
                    source.SkipField();
                    break;
                }
            }
        }
        // A message with neither field yields a new instance whose arrays are left exactly as the
        // new object holds them.
        if (value == null) {
            CommonData.EntityCommons.ScoutDataCommon newObj = new CommonData.EntityCommons.ScoutDataCommon();
            ProtoReader.NoteObject(newObj, source);
            value = newObj;
        }
        return value;
    }

    /// <summary>
    /// Writes PlayerId as field 1, omitted when it is Guid.Empty, and Seconds as varint field 2,
    /// omitted when it is 0.
    /// </summary>
    private static void Write(CommonData.EntityCommons.StationBuildingEditorCommon obj, ProtoWriter dest) {
        if(obj.GetType() != typeof(CommonData.EntityCommons.StationBuildingEditorCommon)) TypeModel.ThrowUnexpectedSubtype(typeof(CommonData.EntityCommons.StationBuildingEditorCommon), obj.GetType());
        {
            System.Guid val = obj.PlayerId;
            if(val != global::System.Guid.Empty) {
                ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
                BclHelpers.WriteGuid(val, dest);
            }
        }
        {
            int val = obj.Seconds;
            // A Seconds of 0 is not written, so on read the target keeps its previous value. For
            // example, merging into an object that holds 30 leaves 30, not 0.
            if(val != 0) {
                ProtoWriter.WriteFieldHeader(2, WireType.Variant, dest);
                ProtoWriter.WriteInt32(val, dest);
            }
        }
    }

    /// <summary>
    /// Reads field 1 into PlayerId and field 2 into Seconds, skipping any other field, on value or
    /// a lazily created instance.
    /// </summary>
    private static CommonData.EntityCommons.StationBuildingEditorCommon Read(CommonData.EntityCommons.StationBuildingEditorCommon value, ProtoReader source) {
        int fieldNumber;
        while ((fieldNumber = source.ReadFieldHeader()) > 0) {
            switch (fieldNumber) {
                case 1: {
                    if(value == null) {
                        CommonData.EntityCommons.StationBuildingEditorCommon newObj = new CommonData.EntityCommons.StationBuildingEditorCommon();
                        ProtoReader.NoteObject(newObj, source);
                        value = newObj;
                    }
                    System.Guid newVal = BclHelpers.ReadGuid(source);
                    value.PlayerId = newVal;
                    break;
                }
                case 2: {
                    if(value == null) {
                        CommonData.EntityCommons.StationBuildingEditorCommon newObj = new CommonData.EntityCommons.StationBuildingEditorCommon();
                        ProtoReader.NoteObject(newObj, source);
                        value = newObj;
                    }
                    // Seconds is read as a varint Int32, matching WriteInt32 with WireType.Variant
                    // on the writing side, so negative values round-trip as written.
                    int newVal = source.ReadInt32();
                    value.Seconds = newVal;
                    break;
                }
                default: {
                    if(value == null) {
                        CommonData.EntityCommons.StationBuildingEditorCommon newObj = new CommonData.EntityCommons.StationBuildingEditorCommon();
                        ProtoReader.NoteObject(newObj, source);
                        value = newObj;
                    }
                    source.SkipField();
                    break;
                }
            }
        }
        if (value == null) {
            CommonData.EntityCommons.StationBuildingEditorCommon newObj = new CommonData.EntityCommons.StationBuildingEditorCommon();
            ProtoReader.NoteObject(newObj, source);
            value = newObj;
        }
        return value;
    }

    /// <summary>
    /// Writes BuildingId as field 1, omitted when it is Guid.Empty, and TimeStarted as field 2 on
    /// every call.
    /// </summary>
    private static void Write(CommonData.EntityCommons.StationBuildingHealCommon obj, ProtoWriter dest) {
        if(obj.GetType() != typeof(CommonData.EntityCommons.StationBuildingHealCommon)) TypeModel.ThrowUnexpectedSubtype(typeof(CommonData.EntityCommons.StationBuildingHealCommon), obj.GetType());
        {
            System.Guid val = obj.BuildingId;
            if(val != global::System.Guid.Empty) {
                ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
                BclHelpers.WriteGuid(val, dest);
            }
        }
        {
            // TimeStarted has no default check, so even an unset timestamp is written.
            System.DateTime val = obj.TimeStarted;
            ProtoWriter.WriteFieldHeader(2, WireType.String, dest);
            BclHelpers.WriteDateTime(val, dest);
        }
    }

    /// <summary>
    /// Restores BuildingId from field 1 and TimeStarted from field 2. This method is also what the
    /// StationBuildingHealDataCommon path must agree with when it reads the same type through the
    /// net-object helper.
    /// </summary>
    private static CommonData.EntityCommons.StationBuildingHealCommon Read(CommonData.EntityCommons.StationBuildingHealCommon value, ProtoReader source) {
        int fieldNumber;
        while ((fieldNumber = source.ReadFieldHeader()) > 0) {
            switch (fieldNumber) {
                case 1: {
                    if(value == null) {
                        CommonData.EntityCommons.StationBuildingHealCommon newObj = new CommonData.EntityCommons.StationBuildingHealCommon();
                        ProtoReader.NoteObject(newObj, source);
                        value = newObj;
                    }
                    System.Guid newVal = BclHelpers.ReadGuid(source);
                    value.BuildingId = newVal;
                    break;
                }
                case 2: {
                    if(value == null) {
                        CommonData.EntityCommons.StationBuildingHealCommon newObj = new CommonData.EntityCommons.StationBuildingHealCommon();
                        ProtoReader.NoteObject(newObj, source);
                        value = newObj;
                    }
                    System.DateTime newVal = BclHelpers.ReadDateTime(source);
                    value.TimeStarted = newVal;
                    break;
                }
                default: {
                    if(value == null) {
                        CommonData.EntityCommons.StationBuildingHealCommon newObj = new CommonData.EntityCommons.StationBuildingHealCommon();
                        ProtoReader.NoteObject(newObj, source);
                        value = newObj;
                    }
                    source.SkipField();
                    break;
                }
            }
        }
        if (value == null) {
            CommonData.EntityCommons.StationBuildingHealCommon newObj = new CommonData.EntityCommons.StationBuildingHealCommon();
            ProtoReader.NoteObject(newObj, source);
            value = newObj;
        }
        return value;
    }

    /// <summary>
    /// Writes StationBuildingHeal as field 1 through BclHelpers.WriteNetObject, and each non-null
    /// HealDrones element as a repeated field 2 sub-item.
    /// </summary>
    private static void Write(CommonData.EntityCommons.StationBuildingHealDataCommon obj, ProtoWriter dest) {
        if(obj.GetType() != typeof(CommonData.EntityCommons.StationBuildingHealDataCommon)) TypeModel.ThrowUnexpectedSubtype(typeof(CommonData.EntityCommons.StationBuildingHealDataCommon), obj.GetType());
        {
            CommonData.EntityCommons.StationBuildingHealCommon val = obj.StationBuildingHeal;
            if(val != null) {
                ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
                // AsReference sends the object through the writer's reference tracking, so the
                // same instance reached twice in one write can be stored once and referenced
                // afterwards. UseConstructor lets the reader build new instances with the
                // constructor. The 81 and these flags must equal those in the matching Read.
                BclHelpers.WriteNetObject(val, dest, 81, BclHelpers.NetObjectOptions.UseConstructor | BclHelpers.NetObjectOptions.AsReference);
            }
        }
        {
            CommonData.EntityCommons.HealDroneCommon[] vals = obj.HealDrones;
            if(vals != null) {
                foreach(CommonData.EntityCommons.HealDroneCommon val in vals) {
                    // A null drone is skipped, so the count read back can be smaller than the
                    // array written.
                    if(val == null) continue;
                    ProtoWriter.WriteFieldHeader(2, WireType.String, dest);
                    {
                        SubItemToken token = ProtoWriter.StartSubItem(val, dest);
                        Write(val, dest);
                        ProtoWriter.EndSubItem(token, dest);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Reads StationBuildingHeal from field 1 through the net-object helper and appends HealDrones
    /// from repeated field 2, skipping other fields.
    /// </summary>
    private static CommonData.EntityCommons.StationBuildingHealDataCommon Read(CommonData.EntityCommons.StationBuildingHealDataCommon value, ProtoReader source) {
        int fieldNumber;
        while ((fieldNumber = source.ReadFieldHeader()) > 0) {
            switch (fieldNumber) {
                case 1: {
                    if(value == null) {
                        CommonData.EntityCommons.StationBuildingHealDataCommon newObj = new CommonData.EntityCommons.StationBuildingHealDataCommon();
                        ProtoReader.NoteObject(newObj, source);
                        value = newObj;
                    }
                    // ReadNetObject receives the current StationBuildingHeal, the same 81 and the
                    // same option flags as the writer, and returns the instance it resolved for
                    // this field.
                    CommonData.EntityCommons.StationBuildingHealCommon newVal = (CommonData.EntityCommons.StationBuildingHealCommon)BclHelpers.ReadNetObject(value.StationBuildingHeal, source, 81, typeof(CommonData.EntityCommons.StationBuildingHealCommon), BclHelpers.NetObjectOptions.UseConstructor | BclHelpers.NetObjectOptions.AsReference);
                    // A null result leaves the existing StationBuildingHeal reference in place.
                    if (newVal != null) value.StationBuildingHeal = newVal;
                    break;
                }
                case 2: {
                    if(value == null) {
                        CommonData.EntityCommons.StationBuildingHealDataCommon newObj = new CommonData.EntityCommons.StationBuildingHealDataCommon();
                        ProtoReader.NoteObject(newObj, source);
                        value = newObj;
                    }
                    // Same append scheme as in ScoutDataCommon: drones already on value stay at
                    // the front and the batch read here follows. For example, 1 existing drone
                    // plus 2 read gives a length-3 array.
                    CommonData.EntityCommons.HealDroneCommon[] oldVals = value.HealDrones;
                    CommonData.EntityCommons.HealDroneCommon[] newVals;
                    List<CommonData.EntityCommons.HealDroneCommon> list = new List<CommonData.EntityCommons.HealDroneCommon>();
                    int oldLen = source.FieldNumber;
                    do {
                        SubItemToken token = ProtoReader.StartSubItem(source);
                        CommonData.EntityCommons.HealDroneCommon item = Read((CommonData.EntityCommons.HealDroneCommon)null, source);
                        ProtoReader.EndSubItem(token, source);
                        list.Add(item);
                    } while(source.TryReadFieldHeader(oldLen));
                    int oldLen2 = oldVals == null ? 0 : oldVals.Length;
                    oldLen = oldLen2;
                    newVals = new CommonData.EntityCommons.HealDroneCommon[oldLen2 + list.Count];
                    if(oldLen != 0) oldVals.CopyTo(newVals, 0);
                    list.CopyTo(newVals, oldLen);
                    newVals = newVals;
                    if (newVals != null) value.HealDrones = newVals;
                    break;
                }
                default: {
                    if(value == null) {
                        CommonData.EntityCommons.StationBuildingHealDataCommon newObj = new CommonData.EntityCommons.StationBuildingHealDataCommon();
                        ProtoReader.NoteObject(newObj, source);
                        value = newObj;
                    }
                    source.SkipField();
                    break;
                }
            }
        }
        if (value == null) {
            CommonData.EntityCommons.StationBuildingHealDataCommon newObj = new CommonData.EntityCommons.StationBuildingHealDataCommon();
            ProtoReader.NoteObject(newObj, source);
            value = newObj;
        }
        return value;
    }

    /// <summary>
    /// Writes UnitCommon as field 1 through the net-object helper, and Gems as varint field 2,
    /// omitted when it is 0.
    /// </summary>
    private static void Write(CommonData.EntityCommons.UnitCreationCommon obj, ProtoWriter dest) {
        if(obj.GetType() != typeof(CommonData.EntityCommons.UnitCreationCommon)) TypeModel.ThrowUnexpectedSubtype(typeof(CommonData.EntityCommons.UnitCreationCommon), obj.GetType());
        {
            CommonData.EntityCommons.UnitCommon val = obj.UnitCommon;
            if(val != null) {
                ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
                // The 84 and option flags must match the ReadNetObject call in the Read below.
                // With AsReference, a unit reached more than once in one write can be stored once
                // and referenced afterwards.
                BclHelpers.WriteNetObject(val, dest, 84, BclHelpers.NetObjectOptions.UseConstructor | BclHelpers.NetObjectOptions.AsReference);
            }
        }
        {
            int val = obj.Gems;
            if(val != 0) {
                ProtoWriter.WriteFieldHeader(2, WireType.Variant, dest);
                ProtoWriter.WriteInt32(val, dest);
            }
        }
    }

    /// <summary>
    /// Reads UnitCommon from field 1 through the net-object helper and Gems from field 2 into value
    /// or a lazily created instance.
    /// </summary>
    private static CommonData.EntityCommons.UnitCreationCommon Read(CommonData.EntityCommons.UnitCreationCommon value, ProtoReader source) {
        int fieldNumber;
        while ((fieldNumber = source.ReadFieldHeader()) > 0) {
            switch (fieldNumber) {
                case 1: {
                    if(value == null) {
                        CommonData.EntityCommons.UnitCreationCommon newObj = new CommonData.EntityCommons.UnitCreationCommon();
                        ProtoReader.NoteObject(newObj, source);
                        value = newObj;
                    }
                    // The existing UnitCommon is handed to ReadNetObject, together with the same
                    // 84 and flags used by the writer.
                    CommonData.EntityCommons.UnitCommon newVal = (CommonData.EntityCommons.UnitCommon)BclHelpers.ReadNetObject(value.UnitCommon, source, 84, typeof(CommonData.EntityCommons.UnitCommon), BclHelpers.NetObjectOptions.UseConstructor | BclHelpers.NetObjectOptions.AsReference);
                    // Only a non-null result replaces UnitCommon, so a failed resolve keeps the
                    // previous unit.
                    if (newVal != null) value.UnitCommon = newVal;
                    break;
                }
                case 2: {
                    if(value == null) {
                        CommonData.EntityCommons.UnitCreationCommon newObj = new CommonData.EntityCommons.UnitCreationCommon();
                        ProtoReader.NoteObject(newObj, source);
                        value = newObj;
                    }
                    int newVal = source.ReadInt32();
                    // When Gems is absent from the stream, as happens when it was 0 on write, the
                    // current value is kept.
                    value.Gems = newVal;
                    break;
                }
                default: {
                    if(value == null) {
                        CommonData.EntityCommons.UnitCreationCommon newObj = new CommonData.EntityCommons.UnitCreationCommon();
                        ProtoReader.NoteObject(newObj, source);
                        value = newObj;
                    }
                    source.SkipField();
                    break;
                }
            }
        }
        if (value == null) {
            CommonData.EntityCommons.UnitCreationCommon newObj = new CommonData.EntityCommons.UnitCreationCommon();
            ProtoReader.NoteObject(newObj, source);
            value = newObj;
        }
        return value;
    }

    /// <summary>
    /// Writes up to eight fields, numbered 1 to 8: three Guids, Type and Level as bytes,
    /// BuildTimeLevel, BuildTimeStamp and IsBuilding. Every field except BuildTimeStamp is omitted
    /// when it holds its default.
    /// </summary>
    private static void Write(CommonData.EntityCommons.UnitCommon obj, ProtoWriter dest) {
        if(obj.GetType() != typeof(CommonData.EntityCommons.UnitCommon)) TypeModel.ThrowUnexpectedSubtype(typeof(CommonData.EntityCommons.UnitCommon), obj.GetType());
        {
            System.Guid val = obj.Id;
            if(val != global::System.Guid.Empty) {
                ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
                BclHelpers.WriteGuid(val, dest);
            }
        }
        {
            System.Guid val = obj.PlayerId;
            if(val != global::System.Guid.Empty) {
                ProtoWriter.WriteFieldHeader(2, WireType.String, dest);
                BclHelpers.WriteGuid(val, dest);
            }
        }
        {
            // DropshipId is field 3, and like the other Guids it is left out when it is
            // Guid.Empty.
            System.Guid val = obj.DropshipId;
            if(val != global::System.Guid.Empty) {
                ProtoWriter.WriteFieldHeader(3, WireType.String, dest);
                BclHelpers.WriteGuid(val, dest);
            }
        }
        {
            // Type and Level are bytes written with WriteByte as varints, covering 0 to 255. Only
            // 0 is treated as the default and left out.
            byte val = obj.Type;
            if(val != (byte)0) {
                ProtoWriter.WriteFieldHeader(4, WireType.Variant, dest);
                ProtoWriter.WriteByte(val, dest);
            }
        }
        {
            byte val = obj.Level;
            if(val != (byte)0) {
                ProtoWriter.WriteFieldHeader(5, WireType.Variant, dest);
                ProtoWriter.WriteByte(val, dest);
            }
        }
        {
            // BuildTimeLevel is a full Int32 varint, unlike the byte-sized Type and Level.
            int val = obj.BuildTimeLevel;
            if(val != 0) {
                ProtoWriter.WriteFieldHeader(6, WireType.Variant, dest);
                ProtoWriter.WriteInt32(val, dest);
            }
        }
        {
            // BuildTimeStamp is the only field written unconditionally, so even a unit holding all
            // defaults produces at least field 7.
            System.DateTime val = obj.BuildTimeStamp;
            ProtoWriter.WriteFieldHeader(7, WireType.String, dest);
            BclHelpers.WriteDateTime(val, dest);
        }
        {
            bool val = obj.IsBuilding;
            // Only true is written. false is absent on the wire and leaves the target's IsBuilding
            // as it was.
            if(val) {
                ProtoWriter.WriteFieldHeader(8, WireType.Variant, dest);
                ProtoWriter.WriteBoolean(val, dest);
            }
        }
    }

    /// <summary>
    /// Maps fields 1 to 8 back onto Id, PlayerId, DropshipId, Type, Level, BuildTimeLevel,
    /// BuildTimeStamp and IsBuilding. Each field is handled independently, so any subset may appear
    /// and the missing ones keep the target's values.
    /// </summary>
    private static CommonData.EntityCommons.UnitCommon Read(CommonData.EntityCommons.UnitCommon value, ProtoReader source) {
        int fieldNumber;
        while ((fieldNumber = source.ReadFieldHeader()) > 0) {
            switch (fieldNumber) {
                case 1: {
                    if(value == null) {
                        CommonData.EntityCommons.UnitCommon newObj = new CommonData.EntityCommons.UnitCommon();
                        ProtoReader.NoteObject(newObj, source);
                        value = newObj;
                    }
                    System.Guid newVal = BclHelpers.ReadGuid(source);
                    value.Id = newVal;
                    break;
                }
                case 2: {
                    if(value == null) {
                        CommonData.EntityCommons.UnitCommon newObj = new CommonData.EntityCommons.UnitCommon();
                        ProtoReader.NoteObject(newObj, source);
                        value = newObj;
                    }
                    System.Guid newVal = BclHelpers.ReadGuid(source);
                    value.PlayerId = newVal;
                    break;
                }
                case 3: {
                    if(value == null) {
                        CommonData.EntityCommons.UnitCommon newObj = new CommonData.EntityCommons.UnitCommon();
                        ProtoReader.NoteObject(newObj, source);
                        value = newObj;
                    }
                    System.Guid newVal = BclHelpers.ReadGuid(source);
                    value.DropshipId = newVal;
                    break;
                }
                case 4: {
                    if(value == null) {
                        CommonData.EntityCommons.UnitCommon newObj = new CommonData.EntityCommons.UnitCommon();
                        ProtoReader.NoteObject(newObj, source);
                        value = newObj;
                    }
                    // ReadByte here must pair with the WriteByte used for field 4 on the writing
                    // side.
                    byte newVal = source.ReadByte();
                    value.Type = newVal;
                    break;
                }
                case 5: {
                    if(value == null) {
                        CommonData.EntityCommons.UnitCommon newObj = new CommonData.EntityCommons.UnitCommon();
                        ProtoReader.NoteObject(newObj, source);
                        value = newObj;
                    }
                    byte newVal = source.ReadByte();
                    value.Level = newVal;
                    break;
                }
                case 6: {
                    if(value == null) {
                        CommonData.EntityCommons.UnitCommon newObj = new CommonData.EntityCommons.UnitCommon();
                        ProtoReader.NoteObject(newObj, source);
                        value = newObj;
                    }
                    int newVal = source.ReadInt32();
                    value.BuildTimeLevel = newVal;
                    break;
                }
                case 7: {
                    if(value == null) {
                        CommonData.EntityCommons.UnitCommon newObj = new CommonData.EntityCommons.UnitCommon();
                        ProtoReader.NoteObject(newObj, source);
                        value = newObj;
                    }
                    // Field 7 uses the nested DateTime form, which is why the writer declares
                    // WireType.String for it.
                    System.DateTime newVal = BclHelpers.ReadDateTime(source);
                    value.BuildTimeStamp = newVal;
                    break;
                }
                case 8: {
                    if(value == null) {
                        CommonData.EntityCommons.UnitCommon newObj = new CommonData.EntityCommons.UnitCommon();
                        ProtoReader.NoteObject(newObj, source);
                        value = newObj;
                    }
                    // A field 8 that is present always came from a true value on the writing side,
                    // since false is never written.
                    bool newVal = source.ReadBoolean();
                    value.IsBuilding = newVal;
                    break;
                }
                default: {
                    if(value == null) {
                        CommonData.EntityCommons.UnitCommon newObj = new CommonData.EntityCommons.UnitCommon();
                        ProtoReader.NoteObject(newObj, source);
                        value = newObj;
                    }
                    source.SkipField();
                    break;
                }
            }
        }
        if (value == null) {
            CommonData.EntityCommons.UnitCommon newObj = new CommonData.EntityCommons.UnitCommon();
            ProtoReader.NoteObject(newObj, source);
            value = newObj;
        }
        return value;
    }

    /// <summary>
    /// Writes UnitType as field 1 and Level as field 2, both varints omitted when they are 0, then
    /// StartTime as field 3 on every call, and IsUpgrading as field 4 only when it is true.
    /// </summary>
    private static void Write(CommonData.EntityCommons.UnitUpgradeCommon obj, ProtoWriter dest) {
        // An exact type match is required; a subclass instance makes ThrowUnexpectedSubtype throw.
        if(obj.GetType() != typeof(CommonData.EntityCommons.UnitUpgradeCommon)) TypeModel.ThrowUnexpectedSubtype(typeof(CommonData.EntityCommons.UnitUpgradeCommon), obj.GetType());
        {
            int val = obj.UnitType;
            if(val != 0) {
                ProtoWriter.WriteFieldHeader(1, WireType.Variant, dest);
                ProtoWriter.WriteInt32(val, dest);
            }
        }
        {
            int val = obj.Level;
            if(val != 0) {
                ProtoWriter.WriteFieldHeader(2, WireType.Variant, dest);
                ProtoWriter.WriteInt32(val, dest);
            }
        }
        {
            // StartTime is written even when it is unset, so every UnitUpgradeCommon message
            // carries field 3.
            System.DateTime val = obj.StartTime;
            ProtoWriter.WriteFieldHeader(3, WireType.String, dest);
            BclHelpers.WriteDateTime(val, dest);
        }
        {
            bool val = obj.IsUpgrading;
            // Leaving false out keeps the message shorter; a reader merging into an existing
            // object therefore keeps that object's IsUpgrading.
            if(val) {
                ProtoWriter.WriteFieldHeader(4, WireType.Variant, dest);
                ProtoWriter.WriteBoolean(val, dest);
            }
        }
    }
}
