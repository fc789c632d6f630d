/*
 * Converts several event-related entity types to and from the protocol buffers wire format using
 * protobuf-net's ProtoWriter and ProtoReader, through static Write and Read overloads on a
 * TypeModel subclass. Each Write rejects derived instances. It then emits fields in ascending
 * field-number order, mostly skipping default values, and wraps each nested object in StartSubItem
 * and EndSubItem before recursing into the matching overload. Each Read loops over field headers
 * and creates its target lazily, registering it with NoteObject. It maps enum wire numbers
 * explicitly where a field holds an enum, appends repeated fields to any existing array and skips
 * unknown fields. The Read and Write for one type must agree on field numbers, wire types and enum
 * numbers, or data written by one side is misread by the other.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;
using ProtoBuf.Meta;
using CommonData;
using CommonData.EntityCommons;
namespace CommonData {
    public sealed partial class CommonSerializer : global::ProtoBuf.Meta.TypeModel {
        
        /// <summary>
        /// Reads an EventCommon message field by field, either into the instance passed as obj or,
        /// when obj is null, into a new one. Fields present in the stream overwrite the matching
        /// properties, and fields that are absent leave them as they were, so passing an existing
        /// object merges into it. The result is never null: an empty message still yields a fresh
        /// instance.
        /// </summary>
        internal static global::CommonData.EntityCommons.EventCommon Read(global::CommonData.EntityCommons.EventCommon obj, global::ProtoBuf.ProtoReader reader) {
            int fieldNumber;
            // ReadFieldHeader returns zero or less once the current message or sub-item is
            // exhausted, which ends the loop. Any positive number is dispatched by the switch,
            // including numbers that this type does not know.
            while((fieldNumber = reader.ReadFieldHeader()) > 0) {
                switch(fieldNumber) {
                    case 1:
                        // The target is created on the first field rather than up front, so a
                        // non-null obj from the caller is reused untouched. NoteObject registers
                        // the new instance with the reader's object tracking before any of its
                        // fields are read.
                        if(obj == null) {
                            global::CommonData.EntityCommons.EventCommon newObj = new global::CommonData.EntityCommons.EventCommon();
                            global::ProtoBuf.ProtoReader.NoteObject(newObj, reader);
                            obj = newObj;
                        }
                        // BclHelpers.ReadGuid is the counterpart of BclHelpers.WriteGuid and
                        // expects the length-delimited layout that the Write methods emit for Guid
                        // fields.
                        obj.EventId = global::ProtoBuf.BclHelpers.ReadGuid(reader);
                        break;
                    
                    case 2:
                        if(obj == null) {
                            global::CommonData.EntityCommons.EventCommon newObj = new global::CommonData.EntityCommons.EventCommon();
                            global::ProtoBuf.ProtoReader.NoteObject(newObj, reader);
                            obj = newObj;
                        }
                        // ReadString replaces any previous ContentId. When field 2 appears twice,
                        // the later value wins.
                        obj.ContentId = reader.ReadString();
                        break;
                    
                    case 3:
                        if(obj == null) {
                            global::CommonData.EntityCommons.EventCommon newObj = new global::CommonData.EntityCommons.EventCommon();
                            global::ProtoBuf.ProtoReader.NoteObject(newObj, reader);
                            obj = newObj;
                        }
                        // DateTime values use the BclHelpers encoding, the same one that
                        // WriteDateTime produces in the Write methods. A plain varint is not read
                        // here.
                        obj.StartTime = global::ProtoBuf.BclHelpers.ReadDateTime(reader);
                        break;
                    
                    case 4:
                        if(obj == null) {
                            global::CommonData.EntityCommons.EventCommon newObj = new global::CommonData.EntityCommons.EventCommon();
                            global::ProtoBuf.ProtoReader.NoteObject(newObj, reader);
                            obj = newObj;
                        }
                        obj.EndTime = global::ProtoBuf.BclHelpers.ReadDateTime(reader);
                        break;
                    
                    case 5:
                        if(obj == null) {
                            global::CommonData.EntityCommons.EventCommon newObj = new global::CommonData.EntityCommons.EventCommon();
                            global::ProtoBuf.ProtoReader.NoteObject(newObj, reader);
                            obj = newObj;
                        }
                        // Field 5 is taken as a raw int32 with no enum mapping. A wire value such
                        // as 100 is therefore stored as 100, unlike in EventDataCommon, where the
                        // switch on field 4 turns 100 into NonEvent.
                        obj.EventType = reader.ReadInt32();
                        break;
                    
                    case 6:
                        if(obj == null) {
                            global::CommonData.EntityCommons.EventCommon newObj = new global::CommonData.EntityCommons.EventCommon();
                            global::ProtoBuf.ProtoReader.NoteObject(newObj, reader);
                            obj = newObj;
                        }
                        // ReadBoolean reads a varint. Fields 6 and 7 are set only when present, so
                        // an object merged from a stream that omits them keeps its earlier flags.
                        obj.IsDone = reader.ReadBoolean();
                        break;
                    
                    case 7:
                        if(obj == null) {
                            global::CommonData.EntityCommons.EventCommon newObj = new global::CommonData.EntityCommons.EventCommon();
                            global::ProtoBuf.ProtoReader.NoteObject(newObj, reader);
                            obj = newObj;
                        }
                        obj.IsWon = reader.ReadBoolean();
                        break;
                    
                    case 8:
                        if(obj == null) {
                            global::CommonData.EntityCommons.EventCommon newObj = new global::CommonData.EntityCommons.EventCommon();
                            global::ProtoBuf.ProtoReader.NoteObject(newObj, reader);
                            obj = newObj;
                        }
                        // Field 8 is also stored as a raw int32. Values outside 0 to 12 are
                        // accepted here, while the EventSubType switches elsewhere in this class
                        // reject them.
                        obj.EventSubType = reader.ReadInt32();
                        break;
                    
                    // Unknown field numbers are skipped with SkipField, which consumes the value
                    // according to its wire type. A stream that carries extra fields can still be
                    // read. The object is created first so that even a message holding only
                    // unknown fields returns an instance.
                    default:
                        if(obj == null) {
                            global::CommonData.EntityCommons.EventCommon newObj = new global::CommonData.EntityCommons.EventCommon();
                            global::ProtoBuf.ProtoReader.NoteObject(newObj, reader);
                            obj = newObj;
                        }
                        reader.SkipField();
                        break;
                }
            }
            // This is reached with obj still null only when the loop saw no field at all, for
            // example a zero-length sub-item. The caller then gets a fresh EventCommon with
            // constructor defaults instead of null.
            if(obj == null) {
                global::CommonData.EntityCommons.EventCommon newObj = new global::CommonData.EntityCommons.EventCommon();
                global::ProtoBuf.ProtoReader.NoteObject(newObj, reader);
                obj = newObj;
            }
            return obj;
        }
        
        /// <summary>
        /// Writes an EventAttackStartCommon as fields 1 to 6. The exact type check makes
        /// ThrowUnexpectedSubtype throw for any derived instance, so a subclass is never silently
        /// written as just its base fields. The method does not check obj for null: calling GetType
        /// on a null obj throws before anything is written.
        /// </summary>
        internal static void Write(global::CommonData.EntityCommons.EventAttackStartCommon obj, global::ProtoBuf.ProtoWriter writer) {
            if(((object)obj).GetType() != typeof(global::CommonData.EntityCommons.EventAttackStartCommon)) {
                global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::CommonData.EntityCommons.EventAttackStartCommon), ((object)obj).GetType());
            }
            global::System.Guid attackIdValue = obj.AttackId;
            // Guid.Empty is not written. A reader that starts from a new object ends up with
            // whatever AttackId the constructor leaves. A reader that merges into an existing
            // object keeps that object's old AttackId, because nothing on the wire resets it.
            if(attackIdValue != global::System.Guid.Empty) {
                global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, writer);
                global::ProtoBuf.BclHelpers.WriteGuid(attackIdValue, writer);
            }
            string contentIdValue = obj.ContentId;
            // A null ContentId produces no field 2 at all. On read, the property then keeps its
            // prior value rather than being set to null.
            if(contentIdValue != null) {
                global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.String, writer);
                global::ProtoBuf.ProtoWriter.WriteString(contentIdValue, writer);
            }
            global::CommonData.EntityCommons.EventBuildingDamageStateCommon[] damageStatesValue = obj.DamageStates;
            // Each non-null element becomes its own field-3 record, with a header and a
            // length-delimited body, and null elements are dropped. For example, [a, null, b] is
            // written as two field-3 records and read back as a two-element array, so positions
            // after a null shift down by one.
            if(damageStatesValue != null) {
                foreach (global::CommonData.EntityCommons.EventBuildingDamageStateCommon item in damageStatesValue) {
                    if(item != null) {
                        global::ProtoBuf.ProtoWriter.WriteFieldHeader(3, global::ProtoBuf.WireType.String, writer);
                        // StartSubItem and EndSubItem must stay paired around the nested Write.
                        // The token returned here is what lets EndSubItem close the
                        // length-delimited body that was opened for this element.
                        global::ProtoBuf.SubItemToken token = global::ProtoBuf.ProtoWriter.StartSubItem(item, writer);
                        // Overload resolution on the element type sends this call to
                        // Write(EventBuildingDamageStateCommon), which emits the element's own
                        // fields 1 and 2 inside the sub-item.
                        global::CommonData.CommonSerializer.Write(item, writer);
                        global::ProtoBuf.ProtoWriter.EndSubItem(token, writer);
                    }
                }
            }
            global::System.Guid instanceIdValue = obj.InstanceId;
            if(instanceIdValue != global::System.Guid.Empty) {
                global::ProtoBuf.ProtoWriter.WriteFieldHeader(4, global::ProtoBuf.WireType.String, writer);
                global::ProtoBuf.BclHelpers.WriteGuid(instanceIdValue, writer);
            }
            int planetLevelValue = obj.PlanetLevel;
            // PlanetLevel 0 is omitted. Any other value, including a negative one, is written as
            // an int32 varint, and a negative int32 takes ten bytes in that encoding.
            if(planetLevelValue != 0) {
                global::ProtoBuf.ProtoWriter.WriteFieldHeader(5, global::ProtoBuf.WireType.Variant, writer);
                global::ProtoBuf.ProtoWriter.WriteInt32(planetLevelValue, writer);
            }
            global::CommonData.TypeEnums.Events.EventSubType eventSubTypeValue = obj.EventSubType;
            // None is the value left out of the stream. The Read overload starts its local at
            // default(EventSubType), so a missing field 6 leaves EventSubType unassigned rather
            // than forcing it to any member.
            if(eventSubTypeValue != CommonData.TypeEnums.Events.EventSubType.None) {
                global::ProtoBuf.ProtoWriter.WriteFieldHeader(6, global::ProtoBuf.WireType.Variant, writer);
                // Each member is written as a fixed wire number from 0 to 12, not as its
                // underlying enum value. The Read switch must use the same numbers, so reordering
                // or renumbering enum members does not change what goes on the wire.
                switch(eventSubTypeValue) {
                    case CommonData.TypeEnums.Events.EventSubType.None:
                        global::ProtoBuf.ProtoWriter.WriteInt32(0, writer);
                        break;
                    
                    case CommonData.TypeEnums.Events.EventSubType.Normal:
                        global::ProtoBuf.ProtoWriter.WriteInt32(1, writer);
                        break;
                    
                    case CommonData.TypeEnums.Events.EventSubType.Strong:
                        global::ProtoBuf.ProtoWriter.WriteInt32(2, writer);
                        break;
                    
                    case CommonData.TypeEnums.Events.EventSubType.Advanced:
                        global::ProtoBuf.ProtoWriter.WriteInt32(3, writer);
                        break;
                    
                    case CommonData.TypeEnums.Events.EventSubType.Boss:
                        global::ProtoBuf.ProtoWriter.WriteInt32(4, writer);
                        break;

                    case CommonData.TypeEnums.Events.EventSubType.EventFast:
                        global::ProtoBuf.ProtoWriter.WriteInt32(5, writer);
                        break;

                    case CommonData.TypeEnums.Events.EventSubType.Cluster:
                        global::ProtoBuf.ProtoWriter.WriteInt32(6, writer);
                        break;

                    case CommonData.TypeEnums.Events.EventSubType.Invasion:
                        global::ProtoBuf.ProtoWriter.WriteInt32(7, writer);
                        break;

                    case CommonData.TypeEnums.Events.EventSubType.Warzone:
                        global::ProtoBuf.ProtoWriter.WriteInt32(8, writer);
                        break;

                    case CommonData.TypeEnums.Events.EventSubType.ExposedShipment:
                        global::ProtoBuf.ProtoWriter.WriteInt32(9, writer);
                        break;

                    case CommonData.TypeEnums.Events.EventSubType.DeepSpace:
                        global::ProtoBuf.ProtoWriter.WriteInt32(10, writer);
                        break;

                    case CommonData.TypeEnums.Events.EventSubType.LootGoblin:
                        global::ProtoBuf.ProtoWriter.WriteInt32(11, writer);
                        break;

                    case CommonData.TypeEnums.Events.EventSubType.Tutorial:
                        global::ProtoBuf.ProtoWriter.WriteInt32(12, writer);
                        break;
                    
                    // A value that matches no listed member, such as an integer cast to
                    // EventSubType, reaches ThrowEnumException. At that point the field-6 header
                    // has already been written, so the writer's output is incomplete if the
                    // exception is caught.
                    default:
                        global::ProtoBuf.ProtoWriter.ThrowEnumException(writer, eventSubTypeValue);
                        break;
                }
            
            }
        }
        
        /// <summary>
        /// Reads an EventAttackStartCommon, merging into obj when it is non-null. Repeated
        /// DamageStates records are appended to any array the object already holds, and an empty
        /// message still yields a fresh instance.
        /// </summary>
        internal static global::CommonData.EntityCommons.EventAttackStartCommon Read(global::CommonData.EntityCommons.EventAttackStartCommon obj, global::ProtoBuf.ProtoReader reader) {
            // The local is declared outside the loop and is written only in case 6, immediately
            // before it is copied to obj.EventSubType. Its default therefore never reaches the
            // object by itself.
            CommonData.TypeEnums.Events.EventSubType eventSubTypeValue = default(global::CommonData.TypeEnums.Events.EventSubType);
            int fieldNumber;
            while((fieldNumber = reader.ReadFieldHeader()) > 0) {
                global::CommonData.EntityCommons.EventBuildingDamageStateCommon[] array;
                switch(fieldNumber) {
                    case 1:
                        if(obj == null) {
                            global::CommonData.EntityCommons.EventAttackStartCommon newObj = new global::CommonData.EntityCommons.EventAttackStartCommon();
                            global::ProtoBuf.ProtoReader.NoteObject(newObj, reader);
                            obj = newObj;
                        }
                        obj.AttackId = global::ProtoBuf.BclHelpers.ReadGuid(reader);
                        break;
                    
                    case 2:
                        if(obj == null) {
                            global::CommonData.EntityCommons.EventAttackStartCommon newObj = new global::CommonData.EntityCommons.EventAttackStartCommon();
                            global::ProtoBuf.ProtoReader.NoteObject(newObj, reader);
                            obj = newObj;
                        }
                        obj.ContentId = reader.ReadString();
                        break;
                    
                    case 3:
                        if(obj == null) {
                            global::CommonData.EntityCommons.EventAttackStartCommon newObj = new global::CommonData.EntityCommons.EventAttackStartCommon();
                            global::ProtoBuf.ProtoReader.NoteObject(newObj, reader);
                            obj = newObj;
                        }
                        // The current DamageStates array is captured before reading so that new
                        // elements are appended after it instead of replacing it. This matches
                        // protobuf merge semantics for repeated fields.
                        array = obj.DamageStates;
                        List<global::CommonData.EntityCommons.EventBuildingDamageStateCommon> list2 = new List<global::CommonData.EntityCommons.EventBuildingDamageStateCommon>();
                        // The number of the field being read, here 3, is kept so that
                        // TryReadFieldHeader consumes the next header only when it is another
                        // field-3 record. A different header is left for the outer loop to
                        // dispatch.
                        int num2 = reader.FieldNumber;
                        // A do-while fits because the outer loop has already consumed the header
                        // of the first element, so at least one element is guaranteed to follow.
                        do {
                            var item = list2;
                            var subItemToken = global::ProtoBuf.ProtoReader.StartSubItem(reader);
                            // Each element is read into a new object by passing null. Existing
                            // elements of the array are never merged with incoming data; incoming
                            // records only add new entries.
                            var value = global::CommonData.CommonSerializer.Read((global::CommonData.EntityCommons.EventBuildingDamageStateCommon) null, reader);
                            global::ProtoBuf.ProtoReader.EndSubItem(subItemToken, reader);
                            item.Add(value);
                        }
                        while (reader.TryReadFieldHeader(num2));
                        var arrLeft = array;
                        // Worked example: an existing array of 2 elements followed by 3
                        // consecutive field-3 records gives num 2, list2.Count 3 and newSize 5.
                        // The old elements go to indexes 0 and 1, and the new ones to indexes 2 to
                        // 4.
                        int num = ((arrLeft == null) ? (0) : (arrLeft.Length));
                        var newSize = num + list2.Count;
                        // num2 is reused as the copy offset and now holds the old array length
                        // instead of the field number.
                        num2 = num;
                        var result = new global::CommonData.EntityCommons.EventBuildingDamageStateCommon[newSize];
                        // The copy of the old array runs only when it had elements, which also
                        // avoids dereferencing arrLeft when DamageStates was null.
                        if (num2 != 0)
                            arrLeft.CopyTo((global::System.Array)result, 0);
                        // The list copy always lands right after the old elements, at offset num2,
                        // which leaves no gap in the combined array.
                        list2.CopyTo(result, num2);
                        array = result;
                        if(array != null) {
                            obj.DamageStates = array;
                        }
                        break;
                    
                    case 4:
                        if(obj == null) {
                            global::CommonData.EntityCommons.EventAttackStartCommon newObj = new global::CommonData.EntityCommons.EventAttackStartCommon();
                            global::ProtoBuf.ProtoReader.NoteObject(newObj, reader);
                            obj = newObj;
                        }
                        obj.InstanceId = global::ProtoBuf.BclHelpers.ReadGuid(reader);
                        break;
                    
                    case 5:
                        if(obj == null) {
                            global::CommonData.EntityCommons.EventAttackStartCommon newObj = new global::CommonData.EntityCommons.EventAttackStartCommon();
                            global::ProtoBuf.ProtoReader.NoteObject(newObj, reader);
                            obj = newObj;
                        }
                        // PlanetLevel is read with ReadInt32, matching the WriteInt32 varint on
                        // the write side, so negative values round-trip.
                        obj.PlanetLevel = reader.ReadInt32();
                        break;
                    
                    case 6:
                        if(obj == null) {
                            global::CommonData.EntityCommons.EventAttackStartCommon newObj = new global::CommonData.EntityCommons.EventAttackStartCommon();
                            global::ProtoBuf.ProtoReader.NoteObject(newObj, reader);
                            obj = newObj;
                        }
                        // The raw number is read first and only then mapped. This keeps the wire
                        // values 0 to 12 independent of the enum's underlying values.
                        int eventSubTypeNumber = reader.ReadInt32();
                        switch(eventSubTypeNumber) {
                            case 0:
                                eventSubTypeValue = CommonData.TypeEnums.Events.EventSubType.None;
                                break;
                            
                            case 1:
                                eventSubTypeValue = CommonData.TypeEnums.Events.EventSubType.Normal;
                                break;
                            
                            case 2:
                                eventSubTypeValue = CommonData.TypeEnums.Events.EventSubType.Strong;
                                break;
                            
                            case 3:
                                eventSubTypeValue = CommonData.TypeEnums.Events.EventSubType.Advanced;
                                break;
                            
                            case 4:
                                eventSubTypeValue = CommonData.TypeEnums.Events.EventSubType.Boss;
                                break;

                            case 5:
                                eventSubTypeValue = CommonData.TypeEnums.Events.EventSubType.EventFast;
                                break;

                            case 6:
                                eventSubTypeValue = CommonData.TypeEnums.Events.EventSubType.Cluster;
                                break;

                            case 7:
                                eventSubTypeValue = CommonData.TypeEnums.Events.EventSubType.Invasion;
                                break;

                            case 8:
                                eventSubTypeValue = CommonData.TypeEnums.Events.EventSubType.Warzone;
                                break;

                            case 9:
                                eventSubTypeValue = CommonData.TypeEnums.Events.EventSubType.ExposedShipment;
                                break;

                            case 10:
                                eventSubTypeValue = CommonData.TypeEnums.Events.EventSubType.DeepSpace;
                                break;

                            case 11:
                                eventSubTypeValue = CommonData.TypeEnums.Events.EventSubType.LootGoblin;
                                break;

                            case 12:
                                eventSubTypeValue = CommonData.TypeEnums.Events.EventSubType.Tutorial;
                                break;
                            
                            default:
                                // A wire number outside 0 to 12, for example 13, makes
                                // ThrowEnumException abort the whole read. The assignment below is
                                // then never reached.
                                reader.ThrowEnumException(typeof(CommonData.TypeEnums.Events.EventSubType), eventSubTypeNumber);
                                break;
                        }
                        // The property is assigned only when field 6 appears in the stream.
                        // Without it, a merged object keeps its previous EventSubType.
                        obj.EventSubType = eventSubTypeValue;
                        break;
                    
                    default:
                        if(obj == null) {
                            global::CommonData.EntityCommons.EventAttackStartCommon newObj = new global::CommonData.EntityCommons.EventAttackStartCommon();
                            global::ProtoBuf.ProtoReader.NoteObject(newObj, reader);
                            obj = newObj;
                        }
                        // Skipping unknown fields lets streams carrying extra fields be read.
                        // Their data is discarded and is not kept on the object.
                        reader.SkipField();
                        break;
                }
            }
            // This covers a message with no fields, such as an empty sub-item, and guarantees that
            // a non-null object is returned.
            if(obj == null) {
                global::CommonData.EntityCommons.EventAttackStartCommon newObj = new global::CommonData.EntityCommons.EventAttackStartCommon();
                global::ProtoBuf.ProtoReader.NoteObject(newObj, reader);
                obj = newObj;
            }
            return obj;
        }
        
        /// <summary>
        /// Writes an EventDataCommon as fields 1 to 11. Like the other Write methods, it throws for
        /// derived types before writing anything.
        /// </summary>
        internal static void Write(global::CommonData.EntityCommons.EventDataCommon obj, global::ProtoBuf.ProtoWriter writer) {
            if(((object)obj).GetType() != typeof(global::CommonData.EntityCommons.EventDataCommon)) {
                global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::CommonData.EntityCommons.EventDataCommon), ((object)obj).GetType());
            }
            int damageValue = obj.Damage;
            // A Damage of 0 is omitted. On read, a new object keeps its constructor value, and a
            // merged object keeps its old Damage.
            if(damageValue != 0) {
                global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.Variant, writer);
                global::ProtoBuf.ProtoWriter.WriteInt32(damageValue, writer);
            }
            global::System.DateTime startTimeValue = obj.StartTime;
            // StartTime has no default check, so field 2 is emitted for every object, even
            // DateTime.MinValue. A reader therefore always receives a StartTime from this writer.
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.String, writer);
            global::ProtoBuf.BclHelpers.WriteDateTime(startTimeValue, writer);
            global::CommonData.GalaxyPositionData galaxyPositionDataValue = obj.GalaxyPositionData;
            if(galaxyPositionDataValue != null) {
                global::ProtoBuf.ProtoWriter.WriteFieldHeader(3, global::ProtoBuf.WireType.String, writer);
                // GalaxyPositionData goes through WriteNetObject with AsReference, so the same
                // instance appearing more than once in one serialization can be written once and
                // then referenced. UseConstructor is passed too, and the read side passes the same
                // 48 and the same options, which must stay in sync.
                global::ProtoBuf.BclHelpers.WriteNetObject(galaxyPositionDataValue, writer, 48, global::ProtoBuf.BclHelpers.NetObjectOptions.AsReference | global::ProtoBuf.BclHelpers.NetObjectOptions.UseConstructor);
            }
            global::CommonData.TypeEnums.Events.EventType eventTypeValue = obj.EventType;
            // BigEvent is the default and is never written. A reader that sees no field 4 keeps BigEvent,
            // because eventTypeValue starts at default. Because of this, the BigEvent branch inside
            // the switch is not reached from here.
            if(eventTypeValue != CommonData.TypeEnums.Events.EventType.BigEvent) {
                global::ProtoBuf.ProtoWriter.WriteFieldHeader(4, global::ProtoBuf.WireType.Variant, writer);
                switch(eventTypeValue) {
                    case CommonData.TypeEnums.Events.EventType.BigEvent:
                        global::ProtoBuf.ProtoWriter.WriteInt32(0, writer);
                        break;
                    
                    case CommonData.TypeEnums.Events.EventType.FreeForAll:
                        global::ProtoBuf.ProtoWriter.WriteInt32(1, writer);
                        break;
                    
                    case CommonData.TypeEnums.Events.EventType.Alliance:
                        global::ProtoBuf.ProtoWriter.WriteInt32(2, writer);
                        break;
                    
                    // NonEvent maps to wire value 100, not to the next number after Alliance.
                    // The reader must map 100 back to NonEvent. Changing either side alone
                    // breaks compatibility with data already written.
                    case CommonData.TypeEnums.Events.EventType.NonEvent:
                        global::ProtoBuf.ProtoWriter.WriteInt32(100, writer);
                        break;
                    
                    default:
                        // Members other than the four listed, such as a cast integer, throw
                        // through ThrowEnumException after the field-4 header has been written.
                        global::ProtoBuf.ProtoWriter.ThrowEnumException(writer, eventTypeValue);
                        break;
                }
            
            }
            global::System.Guid eventIdValue = obj.EventId;
            // Guid.Empty is skipped. The same rule applies to InstanceId below, so an empty id on
            // the sending side is not sent, and a merged reader keeps whatever id it already had.
            if(eventIdValue != global::System.Guid.Empty) {
                global::ProtoBuf.ProtoWriter.WriteFieldHeader(5, global::ProtoBuf.WireType.String, writer);
                global::ProtoBuf.BclHelpers.WriteGuid(eventIdValue, writer);
            }
            global::System.Guid instanceIdValue = obj.InstanceId;
            if(instanceIdValue != global::System.Guid.Empty) {
                global::ProtoBuf.ProtoWriter.WriteFieldHeader(6, global::ProtoBuf.WireType.String, writer);
                global::ProtoBuf.BclHelpers.WriteGuid(instanceIdValue, writer);
            }
            bool isInstanceWonValue = obj.IsInstanceWon;
            // false is not written. Reading a stream that omits field 7 cannot turn a true
            // IsInstanceWon back to false on an existing object.
            if(isInstanceWonValue) {
                global::ProtoBuf.ProtoWriter.WriteFieldHeader(7, global::ProtoBuf.WireType.Variant, writer);
                global::ProtoBuf.ProtoWriter.WriteBoolean(isInstanceWonValue, writer);
            }
            bool isDoneValue = obj.IsDone;
            // The same rule as field 7: only true is emitted for IsDone.
            if(isDoneValue) {
                global::ProtoBuf.ProtoWriter.WriteFieldHeader(8, global::ProtoBuf.WireType.Variant, writer);
                global::ProtoBuf.ProtoWriter.WriteBoolean(isDoneValue, writer);
            }
            string contentIdValue = obj.ContentId;
            // A null ContentId is left out. The reader sets ContentId only when field 9 is
            // present.
            if(contentIdValue != null) {
                global::ProtoBuf.ProtoWriter.WriteFieldHeader(9, global::ProtoBuf.WireType.String, writer);
                global::ProtoBuf.ProtoWriter.WriteString(contentIdValue, writer);
            }
            global::System.DateTime endTimeValue = obj.EndTime;
            // EndTime, like StartTime, is written unconditionally, so fields 2 and 10 appear in
            // every EventDataCommon message from this writer.
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(10, global::ProtoBuf.WireType.String, writer);
            global::ProtoBuf.BclHelpers.WriteDateTime(endTimeValue, writer);
            global::CommonData.TypeEnums.Events.EventSubType eventSubTypeValue = obj.EventSubType;
            // EventSubType uses field 11 here, whereas EventAttackStartCommon uses field 6. The 0
            // to 12 wire numbering is the same in both, and None is omitted in both.
            if(eventSubTypeValue != CommonData.TypeEnums.Events.EventSubType.None) {
                global::ProtoBuf.ProtoWriter.WriteFieldHeader(11, global::ProtoBuf.WireType.Variant, writer);
                switch(eventSubTypeValue) {
                    case CommonData.TypeEnums.Events.EventSubType.None:
                        global::ProtoBuf.ProtoWriter.WriteInt32(0, writer);
                        break;
                    
                    case CommonData.TypeEnums.Events.EventSubType.Normal:
                        global::ProtoBuf.ProtoWriter.WriteInt32(1, writer);
                        break;
                    
                    case CommonData.TypeEnums.Events.EventSubType.Strong:
                        global::ProtoBuf.ProtoWriter.WriteInt32(2, writer);
                        break;
                    
                    case CommonData.TypeEnums.Events.EventSubType.Advanced:
                        global::ProtoBuf.ProtoWriter.WriteInt32(3, writer);
                        break;
                    
                    case CommonData.TypeEnums.Events.EventSubType.Boss:
                        global::ProtoBuf.ProtoWriter.WriteInt32(4, writer);
                        break;

                    case CommonData.TypeEnums.Events.EventSubType.EventFast:
                        global::ProtoBuf.ProtoWriter.WriteInt32(5, writer);
                        break;

                    case CommonData.TypeEnums.Events.EventSubType.Cluster:
                        global::ProtoBuf.ProtoWriter.WriteInt32(6, writer);
                        break;

                    case CommonData.TypeEnums.Events.EventSubType.Invasion:
                        global::ProtoBuf.ProtoWriter.WriteInt32(7, writer);
                        break;

                    case CommonData.TypeEnums.Events.EventSubType.Warzone:
                        global::ProtoBuf.ProtoWriter.WriteInt32(8, writer);
                        break;

                    case CommonData.TypeEnums.Events.EventSubType.ExposedShipment:
                        global::ProtoBuf.ProtoWriter.WriteInt32(9, writer);
                        break;

                    case CommonData.TypeEnums.Events.EventSubType.DeepSpace:
                        global::ProtoBuf.ProtoWriter.WriteInt32(10, writer);
                        break;

                    case CommonData.TypeEnums.Events.EventSubType.LootGoblin:
                        global::ProtoBuf.ProtoWriter.WriteInt32(11, writer);
                        break;

                    case CommonData.TypeEnums.Events.EventSubType.Tutorial:
                        global::ProtoBuf.ProtoWriter.WriteInt32(12, writer);
                        break;
                    
                    default:
                        // An unmapped EventSubType value aborts the write after the field-11
                        // header. The enum map has to be extended on both the write and read sides
                        // before a new member can be sent.
                        global::ProtoBuf.ProtoWriter.ThrowEnumException(writer, eventSubTypeValue);
                        break;
                }
            
            }
        }
        
        /// <summary>
        /// Reads an EventDataCommon, merging into obj when it is non-null. Enum fields 4 and 11 are
        /// mapped from fixed wire numbers, and GalaxyPositionData is resolved through the reader's
        /// net-object handling.
        /// </summary>
        internal static global::CommonData.EntityCommons.EventDataCommon Read(global::CommonData.EntityCommons.EventDataCommon obj, global::ProtoBuf.ProtoReader reader) {
            // Both enum locals live outside the loop and start at their defaults. Each is set only
            // by its own switch, just before being stored on the object.
            CommonData.TypeEnums.Events.EventType eventTypeValue = default(global::CommonData.TypeEnums.Events.EventType);
            CommonData.TypeEnums.Events.EventSubType eventSubTypeValue = default(global::CommonData.TypeEnums.Events.EventSubType);
            int fieldNumber;
            while((fieldNumber = reader.ReadFieldHeader()) > 0) {
                global::CommonData.GalaxyPositionData tmp;
                switch(fieldNumber) {
                    case 1:
                        if(obj == null) {
                            global::CommonData.EntityCommons.EventDataCommon newObj = new global::CommonData.EntityCommons.EventDataCommon();
                            global::ProtoBuf.ProtoReader.NoteObject(newObj, reader);
                            obj = newObj;
                        }
                        // Damage is read as a varint int32, the counterpart of WriteInt32 in the
                        // Write method.
                        obj.Damage = reader.ReadInt32();
                        break;
                    
                    case 2:
                        if(obj == null) {
                            global::CommonData.EntityCommons.EventDataCommon newObj = new global::CommonData.EntityCommons.EventDataCommon();
                            global::ProtoBuf.ProtoReader.NoteObject(newObj, reader);
                            obj = newObj;
                        }
                        obj.StartTime = global::ProtoBuf.BclHelpers.ReadDateTime(reader);
                        break;
                    
                    case 3:
                        if(obj == null) {
                            global::CommonData.EntityCommons.EventDataCommon newObj = new global::CommonData.EntityCommons.EventDataCommon();
                            global::ProtoBuf.ProtoReader.NoteObject(newObj, reader);
                            obj = newObj;
                        }
                        // The current GalaxyPositionData is passed in so that ReadNetObject can
                        // use it as the target. The 48 and the options must match the values given
                        // to WriteNetObject, or the stored reference data will not line up.
                        tmp = (global::CommonData.GalaxyPositionData) global::ProtoBuf.BclHelpers.ReadNetObject(obj.GalaxyPositionData, reader, 48, typeof(global::CommonData.GalaxyPositionData), global::ProtoBuf.BclHelpers.NetObjectOptions.AsReference | global::ProtoBuf.BclHelpers.NetObjectOptions.UseConstructor);
                        // Only a non-null result replaces the property, so a read that yields null
                        // leaves the existing GalaxyPositionData in place.
                        if(tmp != null) {
                            obj.GalaxyPositionData = tmp;
                        }
                        break;
                    
                    case 4:
                        if(obj == null) {
                            global::CommonData.EntityCommons.EventDataCommon newObj = new global::CommonData.EntityCommons.EventDataCommon();
                            global::ProtoBuf.ProtoReader.NoteObject(newObj, reader);
                            obj = newObj;
                        }
                        // The raw number is read first and then mapped: 0, 1 and 2 map to the
                        // first three members, and 100 maps to NonEvent. Any other number, for
                        // example 3 or 99, is rejected by ThrowEnumException in the default
                        // branch.
                        int eventTypeNumber = reader.ReadInt32();
                        switch(eventTypeNumber) {
                            case 0:
                                eventTypeValue = CommonData.TypeEnums.Events.EventType.BigEvent;
                                break;
                            
                            case 1:
                                eventTypeValue = CommonData.TypeEnums.Events.EventType.FreeForAll;
                                break;
                            
                            case 2:
                                eventTypeValue = CommonData.TypeEnums.Events.EventType.Alliance;
                                break;
                            
                            case 100:
                                eventTypeValue = CommonData.TypeEnums.Events.EventType.NonEvent;
                                break;
                            
                            default:
                                reader.ThrowEnumException(typeof(CommonData.TypeEnums.Events.EventType), eventTypeNumber);
                                break;
                        }
                        // EventType is assigned only when field 4 is present. An omitted field
                        // therefore leaves the object's current EventType unchanged.
                        obj.EventType = eventTypeValue;
                        break;
                    
                    case 5:
                        if(obj == null) {
                            global::CommonData.EntityCommons.EventDataCommon newObj = new global::CommonData.EntityCommons.EventDataCommon();
                            global::ProtoBuf.ProtoReader.NoteObject(newObj, reader);
                            obj = newObj;
                        }
                        obj.EventId = global::ProtoBuf.BclHelpers.ReadGuid(reader);
                        break;
                    
                    case 6:
                        if(obj == null) {
                            global::CommonData.EntityCommons.EventDataCommon newObj = new global::CommonData.EntityCommons.EventDataCommon();
                            global::ProtoBuf.ProtoReader.NoteObject(newObj, reader);
                            obj = newObj;
                        }
                        // InstanceId is field 6 here, while EventAttackStartCommon carries it in
                        // field 4. Field numbers are defined per message type.
                        obj.InstanceId = global::ProtoBuf.BclHelpers.ReadGuid(reader);
                        break;
                    
                    case 7:
                        if(obj == null) {
                            global::CommonData.EntityCommons.EventDataCommon newObj = new global::CommonData.EntityCommons.EventDataCommon();
                            global::ProtoBuf.ProtoReader.NoteObject(newObj, reader);
                            obj = newObj;
                        }
                        // ReadBoolean is the counterpart of WriteBoolean. Because the writer sends
                        // only true, this normally sets IsInstanceWon to true.
                        obj.IsInstanceWon = reader.ReadBoolean();
                        break;
                    
                    case 8:
                        if(obj == null) {
                            global::CommonData.EntityCommons.EventDataCommon newObj = new global::CommonData.EntityCommons.EventDataCommon();
                            global::ProtoBuf.ProtoReader.NoteObject(newObj, reader);
                            obj = newObj;
                        }
                        obj.IsDone = reader.ReadBoolean();
                        break;
                    
                    case 9:
                        if(obj == null) {
                            global::CommonData.EntityCommons.EventDataCommon newObj = new global::CommonData.EntityCommons.EventDataCommon();
                            global::ProtoBuf.ProtoReader.NoteObject(newObj, reader);
                            obj = newObj;
                        }
                        obj.ContentId = reader.ReadString();
                        break;
                    
                    case 10:
                        if(obj == null) {
                            global::CommonData.EntityCommons.EventDataCommon newObj = new global::CommonData.EntityCommons.EventDataCommon();
                            global::ProtoBuf.ProtoReader.NoteObject(newObj, reader);
                            obj = newObj;
                        }
                        // EndTime arrives in field 10 from this class's writer whenever the object
                        // was written by it.
                        obj.EndTime = global::ProtoBuf.BclHelpers.ReadDateTime(reader);
                        break;
                    
                    case 11:
                        if(obj == null) {
                            global::CommonData.EntityCommons.EventDataCommon newObj = new global::CommonData.EntityCommons.EventDataCommon();
                            global::ProtoBuf.ProtoReader.NoteObject(newObj, reader);
                            obj = newObj;
                        }
                        // This uses the same 0 to 12 mapping as field 6 of EventAttackStartCommon.
                        // The two switches must be kept identical to the Write side.
                        int eventSubTypeNumber = reader.ReadInt32();
                        switch(eventSubTypeNumber) {
                            case 0:
                                eventSubTypeValue = CommonData.TypeEnums.Events.EventSubType.None;
                                break;
                            
                            case 1:
                                eventSubTypeValue = CommonData.TypeEnums.Events.EventSubType.Normal;
                                break;
                            
                            case 2:
                                eventSubTypeValue = CommonData.TypeEnums.Events.EventSubType.Strong;
                                break;
                            
                            case 3:
                                eventSubTypeValue = CommonData.TypeEnums.Events.EventSubType.Advanced;
                                break;
                            
                            case 4:
                                eventSubTypeValue = CommonData.TypeEnums.Events.EventSubType.Boss;
                                break;

                            case 5:
                                eventSubTypeValue = CommonData.TypeEnums.Events.EventSubType.EventFast;
                                break;

                            case 6:
                                eventSubTypeValue = CommonData.TypeEnums.Events.EventSubType.Cluster;
                                break;

                            case 7:
                                eventSubTypeValue = CommonData.TypeEnums.Events.EventSubType.Invasion;
                                break;

                            case 8:
                                eventSubTypeValue = CommonData.TypeEnums.Events.EventSubType.Warzone;
                                break;

                            case 9:
                                eventSubTypeValue = CommonData.TypeEnums.Events.EventSubType.ExposedShipment;
                                break;

                            case 10:
                                eventSubTypeValue = CommonData.TypeEnums.Events.EventSubType.DeepSpace;
                                break;

                            case 11:
                                eventSubTypeValue = CommonData.TypeEnums.Events.EventSubType.LootGoblin;
                                break;

                            case 12:
                                eventSubTypeValue = CommonData.TypeEnums.Events.EventSubType.Tutorial;
                                break;
                            
                            // Only 0 to 12 are accepted. Anything else aborts the read through
                            // ThrowEnumException.
                            default:
                                reader.ThrowEnumException(typeof(CommonData.TypeEnums.Events.EventSubType), eventSubTypeNumber);
                                break;
                        }
                        // The mapped value is stored only after the switch succeeds. An invalid
                        // number throws before this assignment.
                        obj.EventSubType = eventSubTypeValue;
                        break;
                    
                    default:
                        if(obj == null) {
                            global::CommonData.EntityCommons.EventDataCommon newObj = new global::CommonData.EntityCommons.EventDataCommon();
                            global::ProtoBuf.ProtoReader.NoteObject(newObj, reader);
                            obj = newObj;
                        }
                        // Unknown fields are consumed and discarded, so an otherwise valid message
                        // with extra fields still reads.
                        reader.SkipField();
                        break;
                }
            }
            // An empty message yields a fresh EventDataCommon rather than null, which callers
            // reading sub-items rely on.
            if(obj == null) {
                global::CommonData.EntityCommons.EventDataCommon newObj = new global::CommonData.EntityCommons.EventDataCommon();
                global::ProtoBuf.ProtoReader.NoteObject(newObj, reader);
                obj = newObj;
            }
            return obj;
        }
        
        /// <summary>
        /// Writes one damage-state element as Guid field 1 and int field 2, both omitted at their
        /// defaults. An element with an empty Id and zero Damage produces an empty sub-item. The
        /// Read below still turns that into an object, so the element survives the round trip and
        /// keeps its position among non-null elements.
        /// </summary>
        internal static void Write(global::CommonData.EntityCommons.EventBuildingDamageStateCommon obj, global::ProtoBuf.ProtoWriter writer) {
            if(((object)obj).GetType() != typeof(global::CommonData.EntityCommons.EventBuildingDamageStateCommon)) {
                global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::CommonData.EntityCommons.EventBuildingDamageStateCommon), ((object)obj).GetType());
            }
            global::System.Guid idValue = obj.Id;
            // Guid.Empty is left out, matching the rule used for every other Guid field in this
            // class.
            if(idValue != global::System.Guid.Empty) {
                global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, writer);
                global::ProtoBuf.BclHelpers.WriteGuid(idValue, writer);
            }
            int damageValue = obj.Damage;
            // A Damage of 0 is omitted. Negative damage is written as a ten-byte varint.
            if(damageValue != 0) {
                global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.Variant, writer);
                global::ProtoBuf.ProtoWriter.WriteInt32(damageValue, writer);
            }
        }
        
        /// <summary>
        /// Reads one damage-state element. The array reader always calls it with obj null, so each
        /// element starts as a new instance.
        /// </summary>
        internal static global::CommonData.EntityCommons.EventBuildingDamageStateCommon Read(global::CommonData.EntityCommons.EventBuildingDamageStateCommon obj, global::ProtoBuf.ProtoReader reader) {
            int fieldNumber;
            while((fieldNumber = reader.ReadFieldHeader()) > 0) {
                switch(fieldNumber) {
                    case 1:
                        if(obj == null) {
                            global::CommonData.EntityCommons.EventBuildingDamageStateCommon newObj = new global::CommonData.EntityCommons.EventBuildingDamageStateCommon();
                            global::ProtoBuf.ProtoReader.NoteObject(newObj, reader);
                            obj = newObj;
                        }
                        obj.Id = global::ProtoBuf.BclHelpers.ReadGuid(reader);
                        break;
                    
                    case 2:
                        if(obj == null) {
                            global::CommonData.EntityCommons.EventBuildingDamageStateCommon newObj = new global::CommonData.EntityCommons.EventBuildingDamageStateCommon();
                            global::ProtoBuf.ProtoReader.NoteObject(newObj, reader);
                            obj = newObj;
                        }
                        // Damage is stored as read. No range check is applied, so any int32,
                        // including negative numbers, is accepted.
                        obj.Damage = reader.ReadInt32();
                        break;
                    
                    default:
                        if(obj == null) {
                            global::CommonData.EntityCommons.EventBuildingDamageStateCommon newObj = new global::CommonData.EntityCommons.EventBuildingDamageStateCommon();
                            global::ProtoBuf.ProtoReader.NoteObject(newObj, reader);
                            obj = newObj;
                        }
                        // Unknown fields inside an element are skipped without ending the element,
                        // because the loop continues until the sub-item is exhausted.
                        reader.SkipField();
                        break;
                }
            }
            // An empty element sub-item still yields an instance here, so the array built by the
            // caller contains no null entries.
            if(obj == null) {
                global::CommonData.EntityCommons.EventBuildingDamageStateCommon newObj = new global::CommonData.EntityCommons.EventBuildingDamageStateCommon();
                global::ProtoBuf.ProtoReader.NoteObject(newObj, reader);
                obj = newObj;
            }
            return obj;
        }
        
        /// <summary>
        /// Writes an EventLootShipRewardsCommon as one optional nested LootShip in field 1 and a
        /// repeated EventRewards list in field 2. Both use length-delimited sub-items.
        /// </summary>
        internal static void Write(global::CommonData.EntityCommons.EventLootShipRewardsCommon obj, global::ProtoBuf.ProtoWriter writer) {
            if(((object)obj).GetType() != typeof(global::CommonData.EntityCommons.EventLootShipRewardsCommon)) {
                global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::CommonData.EntityCommons.EventLootShipRewardsCommon), ((object)obj).GetType());
            }
            global::CommonData.EntityCommons.SocialAttackLootShipCommon lootShipValue = obj.LootShip;
            // A null LootShip writes nothing. The reader then leaves the object's LootShip
            // unchanged.
            if(lootShipValue != null) {
                global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, writer);
                global::ProtoBuf.SubItemToken token = global::ProtoBuf.ProtoWriter.StartSubItem(lootShipValue, writer);
                // This dispatches to the Write overload for SocialAttackLootShipCommon, bracketed
                // by the same StartSubItem/EndSubItem pairing used for repeated elements.
                global::CommonData.CommonSerializer.Write(lootShipValue, writer);
                global::ProtoBuf.ProtoWriter.EndSubItem(token, writer);
            }
            global::CommonData.EntityCommons.EventRewardCommon[] eventRewardsValue = obj.EventRewards;
            if(eventRewardsValue != null) {
                // Null entries in EventRewards are skipped, so a reader rebuilds the array without
                // them, and later elements shift down.
                foreach (global::CommonData.EntityCommons.EventRewardCommon item in eventRewardsValue) {
                    if(item != null) {
                        global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.String, writer);
                        global::ProtoBuf.SubItemToken token = global::ProtoBuf.ProtoWriter.StartSubItem(item, writer);
                        // Each reward is written by the Write overload for EventRewardCommon,
                        // inside its own field-2 record.
                        global::CommonData.CommonSerializer.Write(item, writer);
                        global::ProtoBuf.ProtoWriter.EndSubItem(token, writer);
                    }
                }
            }
        }
        
        /// <summary>
        /// Reads an EventLootShipRewardsCommon, merging into obj when it is non-null. LootShip is
        /// read into the existing instance, and EventRewards records are appended to any existing
        /// array.
        /// </summary>
        internal static global::CommonData.EntityCommons.EventLootShipRewardsCommon Read(global::CommonData.EntityCommons.EventLootShipRewardsCommon obj, global::ProtoBuf.ProtoReader reader) {
            int fieldNumber;
            while((fieldNumber = reader.ReadFieldHeader()) > 0) {
                global::CommonData.EntityCommons.EventRewardCommon[] array;
                switch(fieldNumber) {
                    case 1:
                        if(obj == null) {
                            global::CommonData.EntityCommons.EventLootShipRewardsCommon newObj = new global::CommonData.EntityCommons.EventLootShipRewardsCommon();
                            global::ProtoBuf.ProtoReader.NoteObject(newObj, reader);
                            obj = newObj;
                        }
                        {
                            // The sub-item token must be passed to EndSubItem after the nested
                            // Read, so that the reader resumes exactly at the end of the LootShip
                            // body.
                            global::ProtoBuf.SubItemToken subItemToken = global::ProtoBuf.ProtoReader.StartSubItem(reader);
                            // The current LootShip is passed as the target, so the nested Read
                            // receives it instead of null. Array elements below, in contrast, are
                            // always given null and start fresh.
                            global::CommonData.EntityCommons.SocialAttackLootShipCommon tmp = CommonData.CommonSerializer.Read(obj.LootShip, reader);
                            global::ProtoBuf.ProtoReader.EndSubItem(subItemToken, reader);
                            // The property is replaced only by a non-null result, which keeps the
                            // existing reference when nothing new comes back.
                            if(tmp != null) {
                                obj.LootShip = tmp;
                            }
                        }
                        break;
                    
                    case 2:
                        if(obj == null) {
                            global::CommonData.EntityCommons.EventLootShipRewardsCommon newObj = new global::CommonData.EntityCommons.EventLootShipRewardsCommon();
                            global::ProtoBuf.ProtoReader.NoteObject(newObj, reader);
                            obj = newObj;
                        }
                        // As with DamageStates, the existing EventRewards array is captured so
                        // that incoming field-2 records are appended after it.
                        array = obj.EventRewards;
                        List<global::CommonData.EntityCommons.EventRewardCommon> list2 = new List<global::CommonData.EntityCommons.EventRewardCommon>();
                        // Saving the field number, here 2, keeps TryReadFieldHeader from consuming
                        // any header that belongs to a different field.
                        int num2 = reader.FieldNumber;
                        do {
                            var item = list2;
                            var subItemToken = global::ProtoBuf.ProtoReader.StartSubItem(reader);
                            // Passing null means each reward is read into a new EventRewardCommon,
                            // never merged with an existing one.
                            var value = global::CommonData.CommonSerializer.Read((global::CommonData.EntityCommons.EventRewardCommon) null, reader);
                            global::ProtoBuf.ProtoReader.EndSubItem(subItemToken, reader);
                            item.Add(value);
                        }
                        while (reader.TryReadFieldHeader(num2));
                        var arrLeft = array;
                        int num = ((arrLeft == null) ? (0) : (arrLeft.Length));
                        // For example, 1 existing reward and 4 incoming records give newSize 5.
                        // The existing reward stays at index 0, and the new rewards fill indexes 1
                        // to 4.
                        var newSize = num + list2.Count;
                        num2 = num;
                        var result = new global::CommonData.EntityCommons.EventRewardCommon[newSize];
                        // The copy is skipped when there was no previous array, so a null
                        // EventRewards simply becomes the list contents.
                        if (num2 != 0)
                            arrLeft.CopyTo((global::System.Array)result, 0);
                        list2.CopyTo(result, num2);
                        array = result;
                        if(array != null) {
                            obj.EventRewards = array;
                        }
                        break;
                    
                    default:
                        if(obj == null) {
                            global::CommonData.EntityCommons.EventLootShipRewardsCommon newObj = new global::CommonData.EntityCommons.EventLootShipRewardsCommon();
                            global::ProtoBuf.ProtoReader.NoteObject(newObj, reader);
                            obj = newObj;
                        }
                        // Unknown fields are skipped, so only fields 1 and 2 affect the object.
                        reader.SkipField();
                        break;
                }
            }
            // A message with no fields at all still returns a new EventLootShipRewardsCommon
            // rather than null.
            if(obj == null) {
                global::CommonData.EntityCommons.EventLootShipRewardsCommon newObj = new global::CommonData.EntityCommons.EventLootShipRewardsCommon();
                global::ProtoBuf.ProtoReader.NoteObject(newObj, reader);
                obj = newObj;
            }
            return obj;
        }
    }
}
