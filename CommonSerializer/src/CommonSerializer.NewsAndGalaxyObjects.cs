/*
 * Serializes and deserializes a set of config, chat, news, galaxy-position and galaxy-object types
 * in protobuf format, as one part of the CommonSerializer type model. Each type has a Write that
 * first checks the exact runtime type, then emits its members under fixed field numbers, leaving
 * out most null, zero, false or empty values. Each type's Read loops over field headers until the
 * message ends. It merges fields into a caller-supplied instance or into one it creates and
 * registers with the reader on the first field, or at the end if none came, so Read never returns
 * null. Unknown field numbers are skipped, and the container type hands its nested galaxy object
 * to protobuf-net's reference-tracking net-object helpers.
 */
using CommonData;
using CommonData.EntityCommons;
using ProtoBuf;
using ProtoBuf.Meta;
using System;
using System.Collections.Generic;
public sealed partial class CommonSerializer : TypeModel
{
    /// <summary>
    /// Writes ConfigUrl as field 1, LocalizationUrl as field 2 and Language as field 3, in that
    /// order, so a reader sees ascending field numbers.
    /// </summary>
    private static void Write(CommonData.EntityCommons.GetConfigResponseCommon value, ProtoBuf.ProtoWriter writer)
    {
        // Compares exact Type objects, so an instance of a subclass fails the check even though it
        // is assignable; it goes to ThrowUnexpectedSubtype with the expected and actual types
        // instead of being written with this layout. value must not be null, because GetType on
        // null throws NullReferenceException before anything is written.
        if ((object)value.GetType() != (object)typeof(CommonData.EntityCommons.GetConfigResponseCommon))
        {
            ThrowUnexpectedSubtype(typeof(CommonData.EntityCommons.GetConfigResponseCommon), value.GetType());
        }
        string configUrl = value.ConfigUrl;
        // A null ConfigUrl writes nothing at all, not even a header; on read the member then keeps
        // whatever the new or caller-supplied instance already holds.
        if (configUrl == null)
        {
        }
        else
        {
            // Field 1 with wire type String encodes as the single tag byte (1 << 3) | 2 = 0x0A,
            // followed by the length prefix and UTF-8 bytes that WriteString emits.
            ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, writer);
            ProtoBuf.ProtoWriter.WriteString(configUrl, writer);
        }
        string localizationUrl = value.LocalizationUrl;
        if (localizationUrl == null)
        {
        }
        else
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.String, writer);
            ProtoBuf.ProtoWriter.WriteString(localizationUrl, writer);
        }
        byte language = value.Language;
        // Language 0 is left out, so a reader cannot tell 0 from a missing field. Both leave
        // Language at the instance's own value: merging a message written with 0 into an instance
        // holding 7 keeps 7. A nonzero byte goes out as a varint: 5 takes one byte, 200 takes two
        // (0xC8 0x01).
        if (language != (byte)0)
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(3, ProtoBuf.WireType.Variant, writer);
            ProtoBuf.ProtoWriter.WriteByte(language, writer);
        }
        else
        {
        }
    }
    /// <summary>
    /// value may be null or an existing instance to merge into; fields present in the stream
    /// overwrite its members, and absent ones keep their current values.
    /// </summary>
    private static CommonData.EntityCommons.GetConfigResponseCommon Read(CommonData.EntityCommons.GetConfigResponseCommon value, ProtoBuf.ProtoReader reader)
    {
        int field;
        // ReadFieldHeader yields the field number of the next header, and 0 once the current
        // message is exhausted, which ends the loop.
        while ((field = reader.ReadFieldHeader()) > 0)
        {
            string text;
            switch (field)
            {
                case 1:
                    // The instance is made lazily on the first field, so a caller-supplied value
                    // is filled in rather than replaced; NoteObject registers the new object with
                    // the reader before any member is read into it.
                    if ((object)value == null)
                    {
                        CommonData.EntityCommons.GetConfigResponseCommon created = new CommonData.EntityCommons.GetConfigResponseCommon();
                        ProtoBuf.ProtoReader.NoteObject(created, reader);
                        value = created;
                    }
                    text = reader.ReadString();
                    {
                        // A null result leaves ConfigUrl as it was; otherwise the read string
                        // replaces the old one, and a repeated field 1 leaves the last value.
                        if (text != null)
                        {
                            value.ConfigUrl = text;
                        }
                        // continue jumps straight to the next header and bypasses the SkipField
                        // below, which is meant only for unrecognised field numbers.
                        continue;
                    }
                case 2:
                    if ((object)value == null)
                    {
                        CommonData.EntityCommons.GetConfigResponseCommon created = new CommonData.EntityCommons.GetConfigResponseCommon();
                        ProtoBuf.ProtoReader.NoteObject(created, reader);
                        value = created;
                    }
                    // Same pattern as field 1: it shares the local text declared at the top of the
                    // loop, and a null read leaves LocalizationUrl unchanged.
                    text = reader.ReadString();
                    {
                        if (text != null)
                        {
                            value.LocalizationUrl = text;
                        }
                        continue;
                    }
                case 3:
                    {
                        if ((object)value == null)
                        {
                            CommonData.EntityCommons.GetConfigResponseCommon created = new CommonData.EntityCommons.GetConfigResponseCommon();
                            ProtoBuf.ProtoReader.NoteObject(created, reader);
                            value = created;
                        }
                        // Field 3 arrives as a varint and is stored as a byte; Language is
                        // assigned without a guard because a byte cannot be null.
                        byte language = reader.ReadByte();
                        value.Language = language;
                        continue;
                    }
            }
            // Reached only for field numbers outside the cases above. The instance is still
            // created here, so a message holding only unknown fields yields an object, and
            // SkipField then consumes that field's payload according to its wire type.
            if ((object)value == null)
            {
                CommonData.EntityCommons.GetConfigResponseCommon created = new CommonData.EntityCommons.GetConfigResponseCommon();
                ProtoBuf.ProtoReader.NoteObject(created, reader);
                value = created;
            }
            reader.SkipField();
        }
        // An empty message still returns a new, registered instance instead of null.
        if ((object)value == null)
        {
            CommonData.EntityCommons.GetConfigResponseCommon created = new CommonData.EntityCommons.GetConfigResponseCommon();
            ProtoBuf.ProtoReader.NoteObject(created, reader);
            value = created;
        }
        return value;
    }
    /// <summary>
    /// Writes ChannelName as field 1, then every non-null entry of SerializedMessages as its own
    /// field-2 record.
    /// </summary>
    private static void Write(CommonData.EntityCommons.GlobalChatChannelDataCommon value, ProtoBuf.ProtoWriter writer)
    {
        if ((object)value.GetType() != (object)typeof(CommonData.EntityCommons.GlobalChatChannelDataCommon))
        {
            ThrowUnexpectedSubtype(typeof(CommonData.EntityCommons.GlobalChatChannelDataCommon), value.GetType());
        }
        string channelName = value.ChannelName;
        if (channelName == null)
        {
        }
        else
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, writer);
            ProtoBuf.ProtoWriter.WriteString(channelName, writer);
        }
        byte[][] serializedMessages = value.SerializedMessages;
        // A null array writes nothing, and an empty array writes no records either, so both read
        // back as no field 2.
        if (serializedMessages == null)
        {
        }
        else
        {
            // Each element gets its own header rather than one packed block. Null elements are
            // dropped, so [a, null, b] writes two records and reads back as a two-element array,
            // moving b from index 2 to 1.
            foreach (byte[] serializedMessage in serializedMessages)
            {
                if (serializedMessage == null)
                {
                }
                else
                {
                    // Wire type String here carries raw length-prefixed bytes: a 3-byte element
                    // goes out as tag 0x12 ((2 << 3) | 2), length 0x03, then the 3 bytes.
                    ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.String, writer);
                    ProtoBuf.ProtoWriter.WriteBytes(serializedMessage, writer);
                }
            }
        }
    }
    /// <summary>
    /// ChannelName is overwritten when present, while repeated field 2 is appended to any array the
    /// instance already has rather than replacing it.
    /// </summary>
    private static CommonData.EntityCommons.GlobalChatChannelDataCommon Read(CommonData.EntityCommons.GlobalChatChannelDataCommon value, ProtoBuf.ProtoReader reader)
    {
        int field;
        while ((field = reader.ReadFieldHeader()) > 0)
        {
            switch (field)
            {
                case 1:
                    if ((object)value == null)
                    {
                        CommonData.EntityCommons.GlobalChatChannelDataCommon created = new CommonData.EntityCommons.GlobalChatChannelDataCommon();
                        ProtoBuf.ProtoReader.NoteObject(created, reader);
                        value = created;
                    }
                    {
                        // A null string leaves ChannelName as it was; a repeated field 1 leaves
                        // the last value read.
                        string text = reader.ReadString();
                        if (text != null)
                        {
                            value.ChannelName = text;
                        }
                        continue;
                    }
                case 2:
                    {
                        if ((object)value == null)
                        {
                            CommonData.EntityCommons.GlobalChatChannelDataCommon created = new CommonData.EntityCommons.GlobalChatChannelDataCommon();
                            ProtoBuf.ProtoReader.NoteObject(created, reader);
                            value = created;
                        }
                        // The current array is captured first because the incoming entries are
                        // placed after it, not over it.
                        byte[][] serializedMessages = value.SerializedMessages;
                        List<byte[]> list = new List<byte[]>();
                        // reader.FieldNumber is the number of the header just consumed (2 here),
                        // and it is used to keep reading consecutive entries with that same
                        // number.
                        int fieldNumber = reader.FieldNumber;
                        // The first entry's header was already consumed by the outer
                        // ReadFieldHeader, so one payload is read before TryReadFieldHeader looks
                        // at the next header. TryReadFieldHeader only advances past a header with
                        // the same number and otherwise leaves it for the outer loop.
                        do
                        {
                            // AppendBytes is given null, so each entry is read into a newly
                            // allocated array of its own length.
                            list.Add(ProtoBuf.ProtoReader.AppendBytes(null, reader));
                        }
                        while (reader.TryReadFieldHeader(fieldNumber));
                        int existingCount;
                        if (serializedMessages != null)
                        {
                            existingCount = serializedMessages.Length;
                        }
                        else
                        {
                            existingCount = 0;
                        }
                        // For example, an existing array of 2 and 3 new entries gives a 5-slot
                        // array, with the old items at 0–1 and the new ones at 2–4. If field-2
                        // runs are split by another field, this block runs once per run and each
                        // run is appended after the last.
                        byte[][] combined = new byte[existingCount + list.Count][];
                        // With no existing array the count is 0 and the copy is skipped, which
                        // also keeps CopyTo from being called on a null array.
                        if (existingCount > 0)
                        {
                            serializedMessages.CopyTo(combined, 0);
                        }
                        list.CopyTo(combined, existingCount);
                        if (combined != null)
                        {
                            value.SerializedMessages = combined;
                        }
                        continue;
                    }
            }
            if ((object)value == null)
            {
                CommonData.EntityCommons.GlobalChatChannelDataCommon created = new CommonData.EntityCommons.GlobalChatChannelDataCommon();
                ProtoBuf.ProtoReader.NoteObject(created, reader);
                value = created;
            }
            reader.SkipField();
        }
        if ((object)value == null)
        {
            CommonData.EntityCommons.GlobalChatChannelDataCommon created = new CommonData.EntityCommons.GlobalChatChannelDataCommon();
            ProtoBuf.ProtoReader.NoteObject(created, reader);
            value = created;
        }
        return value;
    }
    /// <summary>
    /// Writes the eight news members as fields 1 to 8, skipping each string that is null, the
    /// element type when it is NONE, and the flag when it is false.
    /// </summary>
    private static void Write(CommonData.EntityCommons.GlobalNewsItemCommon value, ProtoBuf.ProtoWriter writer)
    {
        if ((object)value.GetType() != (object)typeof(CommonData.EntityCommons.GlobalNewsItemCommon))
        {
            ThrowUnexpectedSubtype(typeof(CommonData.EntityCommons.GlobalNewsItemCommon), value.GetType());
        }
        // PostTime is written unconditionally, even when it holds default(DateTime), unlike every
        // other member here. WriteDateTime emits it as a nested length-prefixed value, which is
        // why the header uses wire type String.
        DateTime postTime = value.PostTime;
        ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, writer);
        ProtoBuf.BclHelpers.WriteDateTime(postTime, writer);
        string title = value.Title;
        if (title == null)
        {
        }
        else
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.String, writer);
            ProtoBuf.ProtoWriter.WriteString(title, writer);
        }
        string message = value.Message;
        if (message == null)
        {
        }
        else
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(3, ProtoBuf.WireType.String, writer);
            ProtoBuf.ProtoWriter.WriteString(message, writer);
        }
        string imgUrl = value.ImgUrl;
        if (imgUrl == null)
        {
        }
        else
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(4, ProtoBuf.WireType.String, writer);
            ProtoBuf.ProtoWriter.WriteString(imgUrl, writer);
        }
        CommonData.TypeEnums.TransmissionElementType elementOneType = value.ElementOneType;
        // NONE is never emitted, so a reader treats NONE and a missing field 5 the same way. The
        // header is written before the switch, so each branch only has to supply the number:
        // RESOURCE goes out as 1 and TRANSMISSION as 2.
        if (elementOneType != CommonData.TypeEnums.TransmissionElementType.NONE)
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(5, ProtoBuf.WireType.Variant, writer);
            switch (elementOneType)
            {
                case CommonData.TypeEnums.TransmissionElementType.NONE:
                    ProtoBuf.ProtoWriter.WriteInt32(0, writer);
                    break;
                case CommonData.TypeEnums.TransmissionElementType.RESOURCE:
                    ProtoBuf.ProtoWriter.WriteInt32(1, writer);
                    break;
                case CommonData.TypeEnums.TransmissionElementType.TRANSMISSION:
                    ProtoBuf.ProtoWriter.WriteInt32(2, writer);
                    break;
                // An enum value outside the three named members, such as one cast from the integer
                // 7, goes to ThrowEnumException instead of being written as a number.
                default:
                    ProtoBuf.ProtoWriter.ThrowEnumException(writer, elementOneType);
                    break;
            }
        }
        else
        {
        }
        string elementOneContent = value.ElementOneContent;
        if (elementOneContent == null)
        {
        }
        else
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(6, ProtoBuf.WireType.String, writer);
            ProtoBuf.ProtoWriter.WriteString(elementOneContent, writer);
        }
        bool postTimeEnabled = value.PostTimeEnabled;
        // Only true is written, as varint 1. False is left out and reads back as whatever the
        // instance already holds.
        if (postTimeEnabled)
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(7, ProtoBuf.WireType.Variant, writer);
            ProtoBuf.ProtoWriter.WriteBoolean(postTimeEnabled, writer);
        }
        else
        {
        }
        string buttonText = value.ButtonText;
        if (buttonText == null)
        {
        }
        else
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(8, ProtoBuf.WireType.String, writer);
            ProtoBuf.ProtoWriter.WriteString(buttonText, writer);
        }
    }
    /// <summary>
    /// Reads up to eight news fields into value or a new instance. Field 5 goes through an explicit
    /// number-to-enum mapping, and every other known field is stored directly.
    /// </summary>
    private static CommonData.EntityCommons.GlobalNewsItemCommon Read(CommonData.EntityCommons.GlobalNewsItemCommon value, ProtoBuf.ProtoReader reader)
    {
        // Holds the decoded element type for field 5; it is declared once before the loop and
        // reassigned each time field 5 appears.
        CommonData.TypeEnums.TransmissionElementType elementOneType = default(CommonData.TypeEnums.TransmissionElementType);
        int field;
        while ((field = reader.ReadFieldHeader()) > 0)
        {
            switch (field)
            {
                case 1:
                    {
                        if ((object)value == null)
                        {
                            CommonData.EntityCommons.GlobalNewsItemCommon created = new CommonData.EntityCommons.GlobalNewsItemCommon();
                            ProtoBuf.ProtoReader.NoteObject(created, reader);
                            value = created;
                        }
                        // ReadDateTime consumes the nested value that WriteDateTime produced;
                        // PostTime is assigned without a guard because DateTime is a value type.
                        DateTime dateTime = ProtoBuf.BclHelpers.ReadDateTime(reader);
                        value.PostTime = dateTime;
                        continue;
                    }
                case 2:
                    if ((object)value == null)
                    {
                        CommonData.EntityCommons.GlobalNewsItemCommon created = new CommonData.EntityCommons.GlobalNewsItemCommon();
                        ProtoBuf.ProtoReader.NoteObject(created, reader);
                        value = created;
                    }
                    {
                        string title = reader.ReadString();
                        if (title != null)
                        {
                            value.Title = title;
                        }
                        continue;
                    }
                case 3:
                    if ((object)value == null)
                    {
                        CommonData.EntityCommons.GlobalNewsItemCommon created = new CommonData.EntityCommons.GlobalNewsItemCommon();
                        ProtoBuf.ProtoReader.NoteObject(created, reader);
                        value = created;
                    }
                    {
                        string message = reader.ReadString();
                        if (message != null)
                        {
                            value.Message = message;
                        }
                        continue;
                    }
                case 4:
                    if ((object)value == null)
                    {
                        CommonData.EntityCommons.GlobalNewsItemCommon created = new CommonData.EntityCommons.GlobalNewsItemCommon();
                        ProtoBuf.ProtoReader.NoteObject(created, reader);
                        value = created;
                    }
                    {
                        string imgUrl = reader.ReadString();
                        if (imgUrl != null)
                        {
                            value.ImgUrl = imgUrl;
                        }
                        continue;
                    }
                case 5:
                    {
                        if ((object)value == null)
                        {
                            CommonData.EntityCommons.GlobalNewsItemCommon created = new CommonData.EntityCommons.GlobalNewsItemCommon();
                            ProtoBuf.ProtoReader.NoteObject(created, reader);
                            value = created;
                        }
                        // Raw wire numbers are mapped case by case rather than cast, so this code
                        // alone fixes that 0, 1 and 2 mean NONE, RESOURCE and TRANSMISSION; for
                        // example, raw 2 becomes TRANSMISSION.
                        int rawType = reader.ReadInt32();
                        switch (rawType)
                        {
                            case 0:
                                elementOneType = CommonData.TypeEnums.TransmissionElementType.NONE;
                                break;
                            case 1:
                                elementOneType = CommonData.TypeEnums.TransmissionElementType.RESOURCE;
                                break;
                            case 2:
                                elementOneType = CommonData.TypeEnums.TransmissionElementType.TRANSMISSION;
                                break;
                            // Any raw value outside 0–2, such as 3, goes to
                            // reader.ThrowEnumException together with the enum type and the number
                            // that was read.
                            default:
                                reader.ThrowEnumException(typeof(CommonData.TypeEnums.TransmissionElementType), rawType);
                                break;
                        }
                        CommonData.TypeEnums.TransmissionElementType type = elementOneType;
                        value.ElementOneType = type;
                        continue;
                    }
                case 6:
                    if ((object)value == null)
                    {
                        CommonData.EntityCommons.GlobalNewsItemCommon created = new CommonData.EntityCommons.GlobalNewsItemCommon();
                        ProtoBuf.ProtoReader.NoteObject(created, reader);
                        value = created;
                    }
                    {
                        string elementOneContent = reader.ReadString();
                        if (elementOneContent != null)
                        {
                            value.ElementOneContent = elementOneContent;
                        }
                        continue;
                    }
                case 7:
                    if ((object)value == null)
                    {
                        CommonData.EntityCommons.GlobalNewsItemCommon created = new CommonData.EntityCommons.GlobalNewsItemCommon();
                        ProtoBuf.ProtoReader.NoteObject(created, reader);
                        value = created;
                    }
                    {
                        // ReadBoolean turns the varint into a bool, and a repeated field 7 leaves
                        // the last value.
                        bool postTimeEnabled = reader.ReadBoolean();
                        value.PostTimeEnabled = postTimeEnabled;
                        continue;
                    }
                case 8:
                    if ((object)value == null)
                    {
                        CommonData.EntityCommons.GlobalNewsItemCommon created = new CommonData.EntityCommons.GlobalNewsItemCommon();
                        ProtoBuf.ProtoReader.NoteObject(created, reader);
                        value = created;
                    }
                    {
                        string buttonText = reader.ReadString();
                        if (buttonText != null)
                        {
                            value.ButtonText = buttonText;
                        }
                        continue;
                    }
            }
            if ((object)value == null)
            {
                CommonData.EntityCommons.GlobalNewsItemCommon created = new CommonData.EntityCommons.GlobalNewsItemCommon();
                ProtoBuf.ProtoReader.NoteObject(created, reader);
                value = created;
            }
            reader.SkipField();
        }
        if ((object)value == null)
        {
            CommonData.EntityCommons.GlobalNewsItemCommon created = new CommonData.EntityCommons.GlobalNewsItemCommon();
            ProtoBuf.ProtoReader.NoteObject(created, reader);
            value = created;
        }
        return value;
    }
    /// <summary>
    /// Writes a personal news item. The contract maps no field, so the item is an empty message.
    /// </summary>
    private static void Write(CommonData.EntityCommons.PersonalNewsItemCommon value, ProtoBuf.ProtoWriter writer)
    {
        if ((object)value.GetType() != (object)typeof(CommonData.EntityCommons.PersonalNewsItemCommon))
        {
            ThrowUnexpectedSubtype(typeof(CommonData.EntityCommons.PersonalNewsItemCommon), value.GetType());
        }
    }
    /// <summary>
    /// Reads a personal news item: every field is skipped, and even a zero-length message comes
    /// back as a fresh instance, never as null.
    /// </summary>
    private static CommonData.EntityCommons.PersonalNewsItemCommon Read(CommonData.EntityCommons.PersonalNewsItemCommon value, ProtoBuf.ProtoReader reader)
    {
        // Creation happens before SkipField, so the instance is registered with the reader when
        // its first field is met, in the same order the other Read methods use.
        while (reader.ReadFieldHeader() > 0)
        {
            if ((object)value == null)
            {
                CommonData.EntityCommons.PersonalNewsItemCommon created = new CommonData.EntityCommons.PersonalNewsItemCommon();
                ProtoBuf.ProtoReader.NoteObject(created, reader);
                value = created;
            }
            reader.SkipField();
        }
        if ((object)value == null)
        {
            CommonData.EntityCommons.PersonalNewsItemCommon created = new CommonData.EntityCommons.PersonalNewsItemCommon();
            ProtoBuf.ProtoReader.NoteObject(created, reader);
            value = created;
        }
        return value;
    }
    /// <summary>
    /// Writes ClusterId as field 1, AreaId as field 2 and Slot as field 3, omitting each one that
    /// holds its default.
    /// </summary>
    private static void Write(CommonData.GalaxyPositionData value, ProtoBuf.ProtoWriter writer)
    {
        if ((object)value.GetType() != (object)typeof(CommonData.GalaxyPositionData))
        {
            ThrowUnexpectedSubtype(typeof(CommonData.GalaxyPositionData), value.GetType());
        }
        Guid clusterId = value.ClusterId;
        // Guid.Empty is left out; any other Guid goes through BclHelpers.WriteGuid as a nested
        // value, hence the String wire type.
        if (!(clusterId == Guid.Empty))
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, writer);
            ProtoBuf.BclHelpers.WriteGuid(clusterId, writer);
        }
        else
        {
        }
        int areaId = value.AreaId;
        // AreaId 0 is left out. A nonzero int is written as a plain varint, not zigzag, so a
        // negative number such as -1 is sign-extended and takes ten bytes.
        if (areaId != 0)
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.Variant, writer);
            ProtoBuf.ProtoWriter.WriteInt32(areaId, writer);
        }
        else
        {
        }
        int slot = value.Slot;
        if (slot != 0)
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(3, ProtoBuf.WireType.Variant, writer);
            ProtoBuf.ProtoWriter.WriteInt32(slot, writer);
        }
        else
        {
        }
    }
    /// <summary>
    /// Reads up to three position fields into value or a new instance, assigning each directly
    /// because all three are value types.
    /// </summary>
    private static CommonData.GalaxyPositionData Read(CommonData.GalaxyPositionData value, ProtoBuf.ProtoReader reader)
    {
        int field;
        while ((field = reader.ReadFieldHeader()) > 0)
        {
            switch (field)
            {
                case 1:
                    if ((object)value == null)
                    {
                        CommonData.GalaxyPositionData created = new CommonData.GalaxyPositionData();
                        ProtoBuf.ProtoReader.NoteObject(created, reader);
                        value = created;
                    }
                    {
                        // ReadGuid restores the Guid from the nested value; a message that omitted
                        // field 1 leaves ClusterId as the instance holds it.
                        Guid guid = ProtoBuf.BclHelpers.ReadGuid(reader);
                        value.ClusterId = guid;
                        continue;
                    }
                case 2:
                    {
                        if ((object)value == null)
                        {
                            CommonData.GalaxyPositionData created = new CommonData.GalaxyPositionData();
                            ProtoBuf.ProtoReader.NoteObject(created, reader);
                            value = created;
                        }
                        int areaId = reader.ReadInt32();
                        value.AreaId = areaId;
                        continue;
                    }
                case 3:
                    {
                        if ((object)value == null)
                        {
                            CommonData.GalaxyPositionData created = new CommonData.GalaxyPositionData();
                            ProtoBuf.ProtoReader.NoteObject(created, reader);
                            value = created;
                        }
                        // Slot is read back with the same varint rule used for AreaId, and the
                        // last occurrence wins if field 3 repeats.
                        int slot = reader.ReadInt32();
                        value.Slot = slot;
                        continue;
                    }
            }
            if ((object)value == null)
            {
                CommonData.GalaxyPositionData created = new CommonData.GalaxyPositionData();
                ProtoBuf.ProtoReader.NoteObject(created, reader);
                value = created;
            }
            reader.SkipField();
        }
        if ((object)value == null)
        {
            CommonData.GalaxyPositionData created = new CommonData.GalaxyPositionData();
            ProtoBuf.ProtoReader.NoteObject(created, reader);
            value = created;
        }
        return value;
    }
    /// <summary>
    /// BonusAmount is the only member, written as field 1. A zero bonus makes the whole message
    /// empty, and Read still turns it into an instance.
    /// </summary>
    private static void Write(CommonData.EntityCommons.GatherResourcesResultCommon value, ProtoBuf.ProtoWriter writer)
    {
        if ((object)value.GetType() != (object)typeof(CommonData.EntityCommons.GatherResourcesResultCommon))
        {
            ThrowUnexpectedSubtype(typeof(CommonData.EntityCommons.GatherResourcesResultCommon), value.GetType());
        }
        int bonusAmount = value.BonusAmount;
        if (bonusAmount != 0)
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, writer);
            ProtoBuf.ProtoWriter.WriteInt32(bonusAmount, writer);
        }
        else
        {
        }
    }
    /// <summary>
    /// Only field 1 is recognised; every other field number falls through to SkipField.
    /// </summary>
    private static CommonData.EntityCommons.GatherResourcesResultCommon Read(CommonData.EntityCommons.GatherResourcesResultCommon value, ProtoBuf.ProtoReader reader)
    {
        int field;
        while ((field = reader.ReadFieldHeader()) > 0)
        {
            switch (field)
            {
                case 1:
                    {
                        if ((object)value == null)
                        {
                            CommonData.EntityCommons.GatherResourcesResultCommon created = new CommonData.EntityCommons.GatherResourcesResultCommon();
                            ProtoBuf.ProtoReader.NoteObject(created, reader);
                            value = created;
                        }
                        int bonusAmount = reader.ReadInt32();
                        value.BonusAmount = bonusAmount;
                        continue;
                    }
            }
            if ((object)value == null)
            {
                CommonData.EntityCommons.GatherResourcesResultCommon created = new CommonData.EntityCommons.GatherResourcesResultCommon();
                ProtoBuf.ProtoReader.NoteObject(created, reader);
                value = created;
            }
            reader.SkipField();
        }
        if ((object)value == null)
        {
            CommonData.EntityCommons.GatherResourcesResultCommon created = new CommonData.EntityCommons.GatherResourcesResultCommon();
            ProtoBuf.ProtoReader.NoteObject(created, reader);
            value = created;
        }
        return value;
    }
    /// <summary>
    /// Writes GameCenterId, PublicKeyUrl, Timestamp, Salt and Signature as fields 1 to 5; each null
    /// string is left out, as is a zero Timestamp.
    /// </summary>
    private static void Write(CommonData.GameCenterVerificationCommon value, ProtoBuf.ProtoWriter writer)
    {
        if ((object)value.GetType() != (object)typeof(CommonData.GameCenterVerificationCommon))
        {
            ThrowUnexpectedSubtype(typeof(CommonData.GameCenterVerificationCommon), value.GetType());
        }
        string gameCenterId = value.GameCenterId;
        if (gameCenterId == null)
        {
        }
        else
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, writer);
            ProtoBuf.ProtoWriter.WriteString(gameCenterId, writer);
        }
        string publicKeyUrl = value.PublicKeyUrl;
        if (publicKeyUrl == null)
        {
        }
        else
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.String, writer);
            ProtoBuf.ProtoWriter.WriteString(publicKeyUrl, writer);
        }
        long timestamp = value.Timestamp;
        // A nonzero long is written as a plain varint, not zigzag, so a negative Timestamp takes
        // ten bytes while 1000 takes two.
        if (timestamp != 0L)
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(3, ProtoBuf.WireType.Variant, writer);
            ProtoBuf.ProtoWriter.WriteInt64(timestamp, writer);
        }
        else
        {
        }
        string salt = value.Salt;
        if (salt == null)
        {
        }
        else
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(4, ProtoBuf.WireType.String, writer);
            ProtoBuf.ProtoWriter.WriteString(salt, writer);
        }
        string signature = value.Signature;
        if (signature == null)
        {
        }
        else
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(5, ProtoBuf.WireType.String, writer);
            ProtoBuf.ProtoWriter.WriteString(signature, writer);
        }
    }
    /// <summary>
    /// The four string fields share the local text declared at the top of each pass; each member is
    /// assigned only when its read is non-null.
    /// </summary>
    private static CommonData.GameCenterVerificationCommon Read(CommonData.GameCenterVerificationCommon value, ProtoBuf.ProtoReader reader)
    {
        int field;
        while ((field = reader.ReadFieldHeader()) > 0)
        {
            string text;
            switch (field)
            {
                case 1:
                    if ((object)value == null)
                    {
                        CommonData.GameCenterVerificationCommon created = new CommonData.GameCenterVerificationCommon();
                        ProtoBuf.ProtoReader.NoteObject(created, reader);
                        value = created;
                    }
                    text = reader.ReadString();
                    {
                        if (text != null)
                        {
                            value.GameCenterId = text;
                        }
                        continue;
                    }
                case 2:
                    if ((object)value == null)
                    {
                        CommonData.GameCenterVerificationCommon created = new CommonData.GameCenterVerificationCommon();
                        ProtoBuf.ProtoReader.NoteObject(created, reader);
                        value = created;
                    }
                    text = reader.ReadString();
                    {
                        if (text != null)
                        {
                            value.PublicKeyUrl = text;
                        }
                        continue;
                    }
                case 3:
                    {
                        if ((object)value == null)
                        {
                            CommonData.GameCenterVerificationCommon created = new CommonData.GameCenterVerificationCommon();
                            ProtoBuf.ProtoReader.NoteObject(created, reader);
                            value = created;
                        }
                        // ReadInt64 decodes the varint back into a long, matching WriteInt64 on
                        // the write side.
                        long ts = reader.ReadInt64();
                        value.Timestamp = ts;
                        continue;
                    }
                case 4:
                    if ((object)value == null)
                    {
                        CommonData.GameCenterVerificationCommon created = new CommonData.GameCenterVerificationCommon();
                        ProtoBuf.ProtoReader.NoteObject(created, reader);
                        value = created;
                    }
                    text = reader.ReadString();
                    {
                        if (text != null)
                        {
                            value.Salt = text;
                        }
                        continue;
                    }
                case 5:
                    if ((object)value == null)
                    {
                        CommonData.GameCenterVerificationCommon created = new CommonData.GameCenterVerificationCommon();
                        ProtoBuf.ProtoReader.NoteObject(created, reader);
                        value = created;
                    }
                    text = reader.ReadString();
                    {
                        if (text != null)
                        {
                            value.Signature = text;
                        }
                        continue;
                    }
            }
            if ((object)value == null)
            {
                CommonData.GameCenterVerificationCommon created = new CommonData.GameCenterVerificationCommon();
                ProtoBuf.ProtoReader.NoteObject(created, reader);
                value = created;
            }
            reader.SkipField();
        }
        if ((object)value == null)
        {
            CommonData.GameCenterVerificationCommon created = new CommonData.GameCenterVerificationCommon();
            ProtoBuf.ProtoReader.NoteObject(created, reader);
            value = created;
        }
        return value;
    }
    /// <summary>
    /// Writes TargetId as field 1, Name as field 2, then the four byte members Type, SubType, Level
    /// and Custom as fields 3 to 6.
    /// </summary>
    private static void Write(CommonData.EntityCommons.NewGalaxyObjectCommon value, ProtoBuf.ProtoWriter writer)
    {
        if ((object)value.GetType() != (object)typeof(CommonData.EntityCommons.NewGalaxyObjectCommon))
        {
            ThrowUnexpectedSubtype(typeof(CommonData.EntityCommons.NewGalaxyObjectCommon), value.GetType());
        }
        Guid targetId = value.TargetId;
        // As with the position type, Guid.Empty is left out, and any other value is written as a
        // nested Guid under wire type String.
        if (!(targetId == Guid.Empty))
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, writer);
            ProtoBuf.BclHelpers.WriteGuid(targetId, writer);
        }
        else
        {
        }
        string name = value.Name;
        if (name == null)
        {
        }
        else
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.String, writer);
            ProtoBuf.ProtoWriter.WriteString(name, writer);
        }
        // Each of the four byte members follows the same rule: 0 is not written, so on read the
        // member keeps the value the instance already had.
        byte type = value.Type;
        if (type != 0)
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(3, ProtoBuf.WireType.Variant, writer);
            ProtoBuf.ProtoWriter.WriteByte(type, writer);
        }
        else
        {
        }
        byte subType = value.SubType;
        if (subType != 0)
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(4, ProtoBuf.WireType.Variant, writer);
            ProtoBuf.ProtoWriter.WriteByte(subType, writer);
        }
        else
        {
        }
        byte level = value.Level;
        if (level != 0)
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(5, ProtoBuf.WireType.Variant, writer);
            ProtoBuf.ProtoWriter.WriteByte(level, writer);
        }
        else
        {
        }
        byte custom = value.Custom;
        if (custom != 0)
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(6, ProtoBuf.WireType.Variant, writer);
            ProtoBuf.ProtoWriter.WriteByte(custom, writer);
        }
        else
        {
        }
    }
    /// <summary>
    /// Reads up to six fields into value or a new instance; Name keeps its old value when the
    /// string read is null.
    /// </summary>
    private static CommonData.EntityCommons.NewGalaxyObjectCommon Read(CommonData.EntityCommons.NewGalaxyObjectCommon value, ProtoBuf.ProtoReader reader)
    {
        int field;
        while ((field = reader.ReadFieldHeader()) > 0)
        {
            switch (field)
            {
                case 1:
                    if ((object)value == null)
                    {
                        CommonData.EntityCommons.NewGalaxyObjectCommon created = new CommonData.EntityCommons.NewGalaxyObjectCommon();
                        ProtoBuf.ProtoReader.NoteObject(created, reader);
                        value = created;
                    }
                    {
                        Guid guid = ProtoBuf.BclHelpers.ReadGuid(reader);
                        value.TargetId = guid;
                        continue;
                    }
                case 2:
                    if ((object)value == null)
                    {
                        CommonData.EntityCommons.NewGalaxyObjectCommon created = new CommonData.EntityCommons.NewGalaxyObjectCommon();
                        ProtoBuf.ProtoReader.NoteObject(created, reader);
                        value = created;
                    }
                    {
                        string text = reader.ReadString();
                        if (text != null)
                        {
                            value.Name = text;
                        }
                        continue;
                    }
                case 3:
                    {
                        if ((object)value == null)
                        {
                            CommonData.EntityCommons.NewGalaxyObjectCommon created = new CommonData.EntityCommons.NewGalaxyObjectCommon();
                            ProtoBuf.ProtoReader.NoteObject(created, reader);
                            value = created;
                        }
                        // Each byte field is stored directly, and a repeated field number leaves
                        // the last value read.
                        byte type = reader.ReadByte();
                        value.Type = type;
                        continue;
                    }
                case 4:
                    {
                        if ((object)value == null)
                        {
                            CommonData.EntityCommons.NewGalaxyObjectCommon created = new CommonData.EntityCommons.NewGalaxyObjectCommon();
                            ProtoBuf.ProtoReader.NoteObject(created, reader);
                            value = created;
                        }
                        byte subType = reader.ReadByte();
                        value.SubType = subType;
                        continue;
                    }
                case 5:
                    {
                        if ((object)value == null)
                        {
                            CommonData.EntityCommons.NewGalaxyObjectCommon created = new CommonData.EntityCommons.NewGalaxyObjectCommon();
                            ProtoBuf.ProtoReader.NoteObject(created, reader);
                            value = created;
                        }
                        byte level = reader.ReadByte();
                        value.Level = level;
                        continue;
                    }
                case 6:
                    {
                        if ((object)value == null)
                        {
                            CommonData.EntityCommons.NewGalaxyObjectCommon created = new CommonData.EntityCommons.NewGalaxyObjectCommon();
                            ProtoBuf.ProtoReader.NoteObject(created, reader);
                            value = created;
                        }
                        byte custom = reader.ReadByte();
                        value.Custom = custom;
                        continue;
                    }
            }
            if ((object)value == null)
            {
                CommonData.EntityCommons.NewGalaxyObjectCommon created = new CommonData.EntityCommons.NewGalaxyObjectCommon();
                ProtoBuf.ProtoReader.NoteObject(created, reader);
                value = created;
            }
            reader.SkipField();
        }
        if ((object)value == null)
        {
            CommonData.EntityCommons.NewGalaxyObjectCommon created = new CommonData.EntityCommons.NewGalaxyObjectCommon();
            ProtoBuf.ProtoReader.NoteObject(created, reader);
            value = created;
        }
        return value;
    }
    /// <summary>
    /// Writes Slot as field 1 and the nested GalaxyObjectCommon as field 2.
    /// </summary>
    private static void Write(CommonData.EntityCommons.NewGalaxyObjectContainerCommon value, ProtoBuf.ProtoWriter writer)
    {
        if ((object)value.GetType() != (object)typeof(CommonData.EntityCommons.NewGalaxyObjectContainerCommon))
        {
            ThrowUnexpectedSubtype(typeof(CommonData.EntityCommons.NewGalaxyObjectContainerCommon), value.GetType());
        }
        byte slot = value.Slot;
        if (slot != 0)
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, writer);
            ProtoBuf.ProtoWriter.WriteByte(slot, writer);
        }
        else
        {
        }
        CommonData.EntityCommons.NewGalaxyObjectCommon galaxyObjectCommon = value.GalaxyObjectCommon;
        // A null GalaxyObjectCommon writes nothing, so reading the message leaves the member as
        // the instance holds it.
        if ((object)galaxyObjectCommon == null)
        {
        }
        else
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.String, writer);
            // With AsReference, WriteNetObject tracks object identity: the first appearance of an
            // instance in one serialization carries its content, and later appearances of the same
            // instance refer back to it. UseConstructor asks the reading side to create the object
            // through its constructor. The same 51 is passed to ReadNetObject below.
            ProtoBuf.BclHelpers.WriteNetObject(galaxyObjectCommon, writer, 51, BclHelpers.NetObjectOptions.UseConstructor | BclHelpers.NetObjectOptions.AsReference);
        }
    }
    /// <summary>
    /// Reads Slot and the nested GalaxyObjectCommon into value or a new instance; the nested object
    /// goes through the net-object helper, matching how Write emitted it.
    /// </summary>
    private static CommonData.EntityCommons.NewGalaxyObjectContainerCommon Read(CommonData.EntityCommons.NewGalaxyObjectContainerCommon value, ProtoBuf.ProtoReader reader)
    {
        int field;
        while ((field = reader.ReadFieldHeader()) > 0)
        {
            switch (field)
            {
                case 1:
                    if ((object)value == null)
                    {
                        CommonData.EntityCommons.NewGalaxyObjectContainerCommon created = new CommonData.EntityCommons.NewGalaxyObjectContainerCommon();
                        ProtoBuf.ProtoReader.NoteObject(created, reader);
                        value = created;
                    }
                    {
                        byte slot = reader.ReadByte();
                        value.Slot = slot;
                        continue;
                    }
                case 2:
                    {
                        if ((object)value == null)
                        {
                            CommonData.EntityCommons.NewGalaxyObjectContainerCommon created = new CommonData.EntityCommons.NewGalaxyObjectContainerCommon();
                            ProtoBuf.ProtoReader.NoteObject(created, reader);
                            value = created;
                        }
                        // ReadNetObject receives the current GalaxyObjectCommon as its starting
                        // value, together with the same 51 and options used when writing. Its
                        // result is cast back to NewGalaxyObjectCommon and assigned only when
                        // non-null, so a null result keeps the member unchanged.
                        CommonData.EntityCommons.NewGalaxyObjectCommon galaxyObjectCommon = (CommonData.EntityCommons.NewGalaxyObjectCommon)ProtoBuf.BclHelpers.ReadNetObject(value.GalaxyObjectCommon, reader, 51, typeof(CommonData.EntityCommons.NewGalaxyObjectCommon), BclHelpers.NetObjectOptions.UseConstructor | BclHelpers.NetObjectOptions.AsReference);
                        if ((object)galaxyObjectCommon != null)
                        {
                            value.GalaxyObjectCommon = galaxyObjectCommon;
                        }
                        continue;
                    }
            }
            if ((object)value == null)
            {
                CommonData.EntityCommons.NewGalaxyObjectContainerCommon created = new CommonData.EntityCommons.NewGalaxyObjectContainerCommon();
                ProtoBuf.ProtoReader.NoteObject(created, reader);
                value = created;
            }
            reader.SkipField();
        }
        if ((object)value == null)
        {
            CommonData.EntityCommons.NewGalaxyObjectContainerCommon created = new CommonData.EntityCommons.NewGalaxyObjectContainerCommon();
            ProtoBuf.ProtoReader.NoteObject(created, reader);
            value = created;
        }
        return value;
    }
}
