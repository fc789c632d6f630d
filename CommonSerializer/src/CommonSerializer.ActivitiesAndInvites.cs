#pragma warning disable CS1591, CS0612, CS3021, IDE1006
public sealed partial class CommonSerializer : ProtoBuf.Meta.TypeModel
{
    /// <summary>
    /// Fills a UnitUpgradeCommon from the current message: field 1 goes to UnitType, 2 to Level, 3
    /// to StartTime and 4 to IsUpgrading, and any other number is skipped. When a non-null obj is
    /// passed in, properties whose fields do not appear keep their existing values, so the method
    /// merges into that object; when obj is null, a new instance is made as soon as the first field
    /// arrives.
    /// </summary>
    static CommonData.EntityCommons.UnitUpgradeCommon Read(CommonData.EntityCommons.UnitUpgradeCommon obj, ProtoBuf.ProtoReader reader)
    {
        int num;
        // ReadFieldHeader returns 0 at the end of the message or of the enclosing sub-item, which
        // ends the loop; a positive result is the field number that picks the case.
        while ((num = reader.ReadFieldHeader()) > 0)
        {
            switch (num)
            {
                case 1:
                    // The object is created only on first need, and NoteObject registers it with
                    // the reader before any value is assigned, so the reader's object tracking
                    // sees the instance while it is still being filled.
                    if (obj == null) ProtoBuf.ProtoReader.NoteObject(obj = new CommonData.EntityCommons.UnitUpgradeCommon(), reader);
                    int num2 = reader.ReadInt32();
                    obj.UnitType = num2;
                    break;
                case 2:
                    if (obj == null) ProtoBuf.ProtoReader.NoteObject(obj = new CommonData.EntityCommons.UnitUpgradeCommon(), reader);
                    int num3 = reader.ReadInt32();
                    obj.Level = num3;
                    break;
                case 3:
                    if (obj == null) ProtoBuf.ProtoReader.NoteObject(obj = new CommonData.EntityCommons.UnitUpgradeCommon(), reader);
                    // ReadDateTime decodes protobuf-net's BCL DateTime encoding, the counterpart
                    // of BclHelpers.WriteDateTime used by the writers in this file.
                    System.DateTime dateTime = ProtoBuf.BclHelpers.ReadDateTime(reader);
                    obj.StartTime = dateTime;
                    break;
                case 4:
                    if (obj == null) ProtoBuf.ProtoReader.NoteObject(obj = new CommonData.EntityCommons.UnitUpgradeCommon(), reader);
                    bool flag = reader.ReadBoolean();
                    obj.IsUpgrading = flag;
                    break;
                default:
                    // Unknown field numbers are skipped rather than rejected, so messages carrying
                    // extra fields still read. The object is still created here, so a message
                    // holding only unknown fields yields an instance.
                    if (obj == null) ProtoBuf.ProtoReader.NoteObject(obj = new CommonData.EntityCommons.UnitUpgradeCommon(), reader);
                    reader.SkipField();
                    break;
            }
        }
        // obj is still null here only when the message had no fields at all, such as an empty
        // sub-item. A new empty instance is returned in that case, so this method never returns
        // null.
        if (obj == null) ProtoBuf.ProtoReader.NoteObject(obj = new CommonData.EntityCommons.UnitUpgradeCommon(), reader);
        return obj;
    }
    /// <summary>
    /// Writes TaskTargetId as field 1 and TaskType as field 2, each only when it is not at its
    /// default. A null TaskTargetId or a TaskType of 0 leaves the field out entirely. The matching
    /// Read then does not touch that property, so it keeps whatever value a new instance starts
    /// with.
    /// </summary>
    static void Write(CommonData.EntityCommons.UniqueDailyTaskCommon obj, ProtoBuf.ProtoWriter writer)
    {
        // Only the exact type is accepted; an instance of a derived type raises through
        // ThrowUnexpectedSubtype, since this method writes only the two members listed below.
        if (obj.GetType() != typeof(CommonData.EntityCommons.UniqueDailyTaskCommon)) ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(CommonData.EntityCommons.UniqueDailyTaskCommon), obj.GetType());
        var val0 = obj.TaskTargetId;
        if (val0 != null)
        {
            // Strings use the length-delimited wire type: "abc" becomes the field header, a length
            // of 3 and its three UTF-8 bytes.
            ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, writer);
            ProtoBuf.ProtoWriter.WriteString(val0, writer);
        }
        var val1 = obj.TaskType;
        if (val1 != 0)
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.Variant, writer);
            ProtoBuf.ProtoWriter.WriteInt32(val1, writer);
        }
    }
    static CommonData.EntityCommons.UniqueDailyTaskCommon Read(CommonData.EntityCommons.UniqueDailyTaskCommon obj, ProtoBuf.ProtoReader reader)
    {
        int num;
        while ((num = reader.ReadFieldHeader()) > 0)
        {
            switch (num)
            {
                case 1:
                    if (obj == null) ProtoBuf.ProtoReader.NoteObject(obj = new CommonData.EntityCommons.UniqueDailyTaskCommon(), reader);
                    var val0 = reader.ReadString();
                    // The null check means a null read result never overwrites a value already
                    // present on a passed-in obj.
                    if (val0 != null) obj.TaskTargetId = val0;
                    break;
                case 2:
                    if (obj == null) ProtoBuf.ProtoReader.NoteObject(obj = new CommonData.EntityCommons.UniqueDailyTaskCommon(), reader);
                    var val1 = reader.ReadInt32();
                    obj.TaskType = val1;
                    break;
                default:
                    if (obj == null) ProtoBuf.ProtoReader.NoteObject(obj = new CommonData.EntityCommons.UniqueDailyTaskCommon(), reader);
                    reader.SkipField();
                    break;
            }
        }
        if (obj == null) ProtoBuf.ProtoReader.NoteObject(obj = new CommonData.EntityCommons.UniqueDailyTaskCommon(), reader);
        return obj;
    }
    /// <summary>
    /// Writes a WarpGateChargeCommon as five fields. AllianceId and StationId are omitted when
    /// Guid.Empty, SecondsCharged when 0, and IsCharging when false. ChargeStarted is written
    /// unconditionally, so every message from this method carries field 4.
    /// </summary>
    static void Write(CommonData.EntityCommons.WarpGateChargeCommon obj, ProtoBuf.ProtoWriter writer)
    {
        if (obj.GetType() != typeof(CommonData.EntityCommons.WarpGateChargeCommon)) ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(CommonData.EntityCommons.WarpGateChargeCommon), obj.GetType());
        var val0 = obj.AllianceId;
        if (val0 != System.Guid.Empty)
        {
            // WriteGuid emits the Guid as a nested value, which is why the header uses
            // WireType.String rather than a fixed-width wire type; ReadGuid in the matching Read
            // expects the same shape.
            ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, writer);
            ProtoBuf.BclHelpers.WriteGuid(val0, writer);
        }
        var val1 = obj.StationId;
        if (val1 != System.Guid.Empty)
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.String, writer);
            ProtoBuf.BclHelpers.WriteGuid(val1, writer);
        }
        var val2 = obj.SecondsCharged;
        if (val2 != 0)
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(3, ProtoBuf.WireType.Variant, writer);
            ProtoBuf.ProtoWriter.WriteInt32(val2, writer);
        }
        var val3 = obj.ChargeStarted;
        // ChargeStarted has no default check, unlike the other fields here, so even
        // DateTime.MinValue is sent.
        ProtoBuf.ProtoWriter.WriteFieldHeader(4, ProtoBuf.WireType.String, writer);
        ProtoBuf.BclHelpers.WriteDateTime(val3, writer);
        var val4 = obj.IsCharging;
        // A false flag is left out; a true one goes out as a varint of 1 under field 5.
        if (val4)
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(5, ProtoBuf.WireType.Variant, writer);
            ProtoBuf.ProtoWriter.WriteBoolean(val4, writer);
        }
    }
    /// <summary>
    /// Reads the five WarpGateChargeCommon fields under the same numbers Write uses. Because Write
    /// omits empty Guids, zero seconds and false, a field absent from the message leaves the
    /// property at the value the instance already has.
    /// </summary>
    static CommonData.EntityCommons.WarpGateChargeCommon Read(CommonData.EntityCommons.WarpGateChargeCommon obj, ProtoBuf.ProtoReader reader)
    {
        int num;
        while ((num = reader.ReadFieldHeader()) > 0)
        {
            switch (num)
            {
                case 1:
                    if (obj == null) ProtoBuf.ProtoReader.NoteObject(obj = new CommonData.EntityCommons.WarpGateChargeCommon(), reader);
                    var val0 = ProtoBuf.BclHelpers.ReadGuid(reader);
                    obj.AllianceId = val0;
                    break;
                case 2:
                    if (obj == null) ProtoBuf.ProtoReader.NoteObject(obj = new CommonData.EntityCommons.WarpGateChargeCommon(), reader);
                    var val1 = ProtoBuf.BclHelpers.ReadGuid(reader);
                    obj.StationId = val1;
                    break;
                case 3:
                    if (obj == null) ProtoBuf.ProtoReader.NoteObject(obj = new CommonData.EntityCommons.WarpGateChargeCommon(), reader);
                    var val2 = reader.ReadInt32();
                    obj.SecondsCharged = val2;
                    break;
                case 4:
                    if (obj == null) ProtoBuf.ProtoReader.NoteObject(obj = new CommonData.EntityCommons.WarpGateChargeCommon(), reader);
                    System.DateTime dateTime = ProtoBuf.BclHelpers.ReadDateTime(reader);
                    obj.ChargeStarted = dateTime;
                    break;
                case 5:
                    if (obj == null) ProtoBuf.ProtoReader.NoteObject(obj = new CommonData.EntityCommons.WarpGateChargeCommon(), reader);
                    bool flag = reader.ReadBoolean();
                    obj.IsCharging = flag;
                    break;
                default:
                    if (obj == null) ProtoBuf.ProtoReader.NoteObject(obj = new CommonData.EntityCommons.WarpGateChargeCommon(), reader);
                    reader.SkipField();
                    break;
            }
        }
        if (obj == null) ProtoBuf.ProtoReader.NoteObject(obj = new CommonData.EntityCommons.WarpGateChargeCommon(), reader);
        return obj;
    }
    /// <summary>
    /// Writes Type as a varint under field 1, unless it is 0, and Content as a length-delimited
    /// byte block under field 2, unless it is null. For example, Type 3 with four content bytes
    /// yields a header, the value 3, a second header, the length 4 and then the four bytes.
    /// </summary>
    static void Write(CommonData.EntityCommons.PlayerActivityEntry obj, ProtoBuf.ProtoWriter writer)
    {
        if (obj.GetType() != typeof(CommonData.EntityCommons.PlayerActivityEntry)) ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(CommonData.EntityCommons.PlayerActivityEntry), obj.GetType());
        var val0 = obj.Type;
        if (val0 != 0)
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, writer);
            // WriteByte still uses the varint wire type, so values up to 127 take one byte on the
            // wire and larger ones, such as 200, take two.
            ProtoBuf.ProtoWriter.WriteByte(val0, writer);
        }
        var val1 = obj.Content;
        if (val1 != null)
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.String, writer);
            ProtoBuf.ProtoWriter.WriteBytes(val1, writer);
        }
    }
    /// <summary>
    /// Reads a PlayerActivityEntry: field 1 becomes Type and field 2 becomes Content; other fields
    /// are skipped. The Content handling below appends rather than overwrites.
    /// </summary>
    static CommonData.EntityCommons.PlayerActivityEntry Read(CommonData.EntityCommons.PlayerActivityEntry obj, ProtoBuf.ProtoReader reader)
    {
        int num;
        while ((num = reader.ReadFieldHeader()) > 0)
        {
            switch (num)
            {
                case 1:
                    if (obj == null) ProtoBuf.ProtoReader.NoteObject(obj = new CommonData.EntityCommons.PlayerActivityEntry(), reader);
                    // ReadByte reads the varint written by WriteByte and narrows it to a byte.
                    var val0 = reader.ReadByte();
                    obj.Type = val0;
                    break;
                case 2:
                    if (obj == null) ProtoBuf.ProtoReader.NoteObject(obj = new CommonData.EntityCommons.PlayerActivityEntry(), reader);
                    // AppendBytes adds the incoming bytes to the end of the existing Content
                    // instead of replacing it. A passed-in obj holding 3 bytes that meets a field
                    // carrying 2 ends up with 5, and field 2 appearing twice in one message
                    // concatenates both payloads.
                    var val1 = ProtoBuf.ProtoReader.AppendBytes(obj.Content, reader);
                    if (val1 != null) obj.Content = val1;
                    break;
                default:
                    if (obj == null) ProtoBuf.ProtoReader.NoteObject(obj = new CommonData.EntityCommons.PlayerActivityEntry(), reader);
                    reader.SkipField();
                    break;
            }
        }
        if (obj == null) ProtoBuf.ProtoReader.NoteObject(obj = new CommonData.EntityCommons.PlayerActivityEntry(), reader);
        return obj;
    }
    /// <summary>
    /// Uses exactly the field numbers and wire types of the PlayerActivityEntry writer, so the
    /// bytes produced for an AllianceActivityEntry have the same layout. A Type of 0 and a null
    /// Content are both left out.
    /// </summary>
    static void Write(CommonData.AllianceActivityEntry obj, ProtoBuf.ProtoWriter writer)
    {
        if (obj.GetType() != typeof(CommonData.AllianceActivityEntry)) ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(CommonData.AllianceActivityEntry), obj.GetType());
        var val0 = obj.Type;
        if (val0 != 0)
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, writer);
            ProtoBuf.ProtoWriter.WriteByte(val0, writer);
        }
        var val1 = obj.Content;
        if (val1 != null)
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.String, writer);
            ProtoBuf.ProtoWriter.WriteBytes(val1, writer);
        }
    }
    /// <summary>
    /// Reads an AllianceActivityEntry with the same field handling as the PlayerActivityEntry
    /// reader: field 1 to Type, field 2 appended onto Content, everything else skipped.
    /// </summary>
    static CommonData.AllianceActivityEntry Read(CommonData.AllianceActivityEntry obj, ProtoBuf.ProtoReader reader)
    {
        int num;
        while ((num = reader.ReadFieldHeader()) > 0)
        {
            switch (num)
            {
                case 1:
                    if (obj == null) ProtoBuf.ProtoReader.NoteObject(obj = new CommonData.AllianceActivityEntry(), reader);
                    var val0 = reader.ReadByte();
                    obj.Type = val0;
                    break;
                case 2:
                    if (obj == null) ProtoBuf.ProtoReader.NoteObject(obj = new CommonData.AllianceActivityEntry(), reader);
                    // As with PlayerActivityEntry, new bytes are appended to any Content already
                    // on obj, so repeated field 2 occurrences concatenate.
                    var val1 = ProtoBuf.ProtoReader.AppendBytes(obj.Content, reader);
                    if (val1 != null) obj.Content = val1;
                    break;
                default:
                    if (obj == null) ProtoBuf.ProtoReader.NoteObject(obj = new CommonData.AllianceActivityEntry(), reader);
                    reader.SkipField();
                    break;
            }
        }
        if (obj == null) ProtoBuf.ProtoReader.NoteObject(obj = new CommonData.AllianceActivityEntry(), reader);
        return obj;
    }
    /// <summary>
    /// Writes the Attacks array as repeated field 1 and the Activities array as repeated field 2,
    /// one field occurrence per element. Each element is wrapped in its own sub-item and encoded by
    /// the overload for its type. Null arrays write nothing. Null elements are skipped, so an array
    /// of three with a null in the middle reads back as two elements.
    /// </summary>
    static void Write(CommonData.EntityCommons.PlayerActivityCommon obj, ProtoBuf.ProtoWriter writer)
    {
        if (obj.GetType() != typeof(CommonData.EntityCommons.PlayerActivityCommon)) ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(CommonData.EntityCommons.PlayerActivityCommon), obj.GetType());
        var val0 = obj.Attacks;
        if (val0 != null)
        {
            foreach (var val0Item in val0)
            {
                if (val0Item == null) continue;
                ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, writer);
                // StartSubItem returns a token that EndSubItem needs to close the nested block and
                // settle its length prefix. Exactly one nested Write must sit between the two
                // calls for the framing to match what the reader expects.
                var tmp1 = ProtoBuf.ProtoWriter.StartSubItem(val0Item, writer);
                // Overload resolution on the element type selects the AttackCommon writer here and
                // the PlayerActivityEntry writer in the second loop.
                Write(val0Item, writer);
                ProtoBuf.ProtoWriter.EndSubItem(tmp1, writer);
            }
        }
        var val1 = obj.Activities;
        if (val1 != null)
        {
            foreach (var val1Item in val1)
            {
                if (val1Item == null) continue;
                ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.String, writer);
                var tmp2 = ProtoBuf.ProtoWriter.StartSubItem(val1Item, writer);
                Write(val1Item, writer);
                ProtoBuf.ProtoWriter.EndSubItem(tmp2, writer);
            }
        }
    }
    /// <summary>
    /// Reads Attacks from repeated field 1 and Activities from repeated field 2. Each run of
    /// same-numbered fields is gathered into a list and then appended to the array already on obj,
    /// so elements already present are kept.
    /// </summary>
    static CommonData.EntityCommons.PlayerActivityCommon Read(CommonData.EntityCommons.PlayerActivityCommon obj, ProtoBuf.ProtoReader reader)
    {
        int num;
        while ((num = reader.ReadFieldHeader()) > 0)
        {
            switch (num)
            {
                case 1:
                    if (obj == null) ProtoBuf.ProtoReader.NoteObject(obj = new CommonData.EntityCommons.PlayerActivityCommon(), reader);
                    var arr0 = obj.Attacks;
                    // Elements are buffered in a list first, so the array is resized once per run
                    // rather than once per element.
                    var list0 = new System.Collections.Generic.List<CommonData.EntityCommons.AttackCommon>();
                    var num0 = reader.FieldNumber;
                    // A do-while is used because the outer loop has already consumed the header of
                    // the first element. TryReadFieldHeader consumes the next header only when it
                    // carries the same field number; otherwise it leaves that header for the outer
                    // loop.
                    do
                    {
                        var tmp0 = ProtoBuf.ProtoReader.StartSubItem(reader);
                        // Casting null selects the AttackCommon Read overload and asks it for a
                        // fresh element instead of merging into an existing one.
                        list0.Add(Read((CommonData.EntityCommons.AttackCommon)null, reader));
                        ProtoBuf.ProtoReader.EndSubItem(tmp0, reader);
                    } while (reader.TryReadFieldHeader(num0));
                    // With Attacks already holding 2 elements and a run of 3 read, Resize grows
                    // the array to 5 and CopyTo places the new ones at indexes 2 to 4. If field 1
                    // appears again after a field 2 run, that later run is appended to the end in
                    // the same way.
                    var oldLen0 = arr0 == null ? 0 : arr0.Length;
                    num0 = oldLen0;
                    CommonData.EntityCommons.AttackCommon[] newArr0;
                    // Array.Resize on a null reference allocates a new array of the requested
                    // length, so an object with no Attacks yet ends with exactly the elements
                    // read.
                    System.Array.Resize(ref arr0, oldLen0 + list0.Count);
                    list0.CopyTo(arr0, num0);
                    newArr0 = arr0;
                    if (newArr0 != null) obj.Attacks = newArr0;
                    break;
                case 2:
                    if (obj == null) ProtoBuf.ProtoReader.NoteObject(obj = new CommonData.EntityCommons.PlayerActivityCommon(), reader);
                    var arr1 = obj.Activities;
                    // Same run-then-append scheme as for Attacks, applied to PlayerActivityEntry
                    // elements under field 2; an existing Activities array of 1 plus a run of 2
                    // becomes length 3.
                    var list1 = new System.Collections.Generic.List<CommonData.EntityCommons.PlayerActivityEntry>();
                    var num1 = reader.FieldNumber;
                    do
                    {
                        var tmp1 = ProtoBuf.ProtoReader.StartSubItem(reader);
                        // Each entry comes from the PlayerActivityEntry reader, which returns an
                        // instance even for an empty sub-item, so the list gets one element per
                        // field occurrence.
                        list1.Add(Read((CommonData.EntityCommons.PlayerActivityEntry)null, reader));
                        ProtoBuf.ProtoReader.EndSubItem(tmp1, reader);
                    } while (reader.TryReadFieldHeader(num1));
                    var oldLen1 = arr1 == null ? 0 : arr1.Length;
                    num1 = oldLen1;
                    CommonData.EntityCommons.PlayerActivityEntry[] newArr1;
                    System.Array.Resize(ref arr1, oldLen1 + list1.Count);
                    list1.CopyTo(arr1, num1);
                    newArr1 = arr1;
                    if (newArr1 != null) obj.Activities = newArr1;
                    break;
                default:
                    if (obj == null) ProtoBuf.ProtoReader.NoteObject(obj = new CommonData.EntityCommons.PlayerActivityCommon(), reader);
                    reader.SkipField();
                    break;
            }
        }
        if (obj == null) ProtoBuf.ProtoReader.NoteObject(obj = new CommonData.EntityCommons.PlayerActivityCommon(), reader);
        return obj;
    }
    /// <summary>
    /// Writes a PlayerAllianceInvite as seven fields: names as strings under 1, 3 and 6, ids as
    /// Guids under 2, 4 and 7, and SentTime under 5. Names are omitted when null and ids when
    /// Guid.Empty, while SentTime is always written.
    /// </summary>
    static void Write(CommonData.PlayerAllianceInvite obj, ProtoBuf.ProtoWriter writer)
    {
        if (obj.GetType() != typeof(CommonData.PlayerAllianceInvite)) ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(CommonData.PlayerAllianceInvite), obj.GetType());
        var val0 = obj.InviterName;
        if (val0 != null)
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, writer);
            ProtoBuf.ProtoWriter.WriteString(val0, writer);
        }
        var val1 = obj.InviterId;
        if (val1 != System.Guid.Empty)
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.String, writer);
            ProtoBuf.BclHelpers.WriteGuid(val1, writer);
        }
        var val2 = obj.TargetName;
        if (val2 != null)
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(3, ProtoBuf.WireType.String, writer);
            ProtoBuf.ProtoWriter.WriteString(val2, writer);
        }
        var val3 = obj.TargetPlayerId;
        if (val3 != System.Guid.Empty)
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(4, ProtoBuf.WireType.String, writer);
            ProtoBuf.BclHelpers.WriteGuid(val3, writer);
        }
        var val4 = obj.SentTime;
        // SentTime has no default check, so field 5 is present in every invite this method writes.
        ProtoBuf.ProtoWriter.WriteFieldHeader(5, ProtoBuf.WireType.String, writer);
        ProtoBuf.BclHelpers.WriteDateTime(val4, writer);
        var val5 = obj.AllianceName;
        if (val5 != null)
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(6, ProtoBuf.WireType.String, writer);
            ProtoBuf.ProtoWriter.WriteString(val5, writer);
        }
        var val6 = obj.AllianceId;
        if (val6 != System.Guid.Empty)
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(7, ProtoBuf.WireType.String, writer);
            ProtoBuf.BclHelpers.WriteGuid(val6, writer);
        }
    }
    /// <summary>
    /// Reads the seven PlayerAllianceInvite fields under the numbers Write uses. String fields are
    /// assigned only when the read result is non-null, and Guid and DateTime fields are assigned as
    /// read. Fields absent from the message leave obj's properties as they were.
    /// </summary>
    static CommonData.PlayerAllianceInvite Read(CommonData.PlayerAllianceInvite obj, ProtoBuf.ProtoReader reader)
    {
        int num;
        while ((num = reader.ReadFieldHeader()) > 0)
        {
            switch (num)
            {
                case 1:
                    if (obj == null) ProtoBuf.ProtoReader.NoteObject(obj = new CommonData.PlayerAllianceInvite(), reader);
                    var val0 = reader.ReadString();
                    if (val0 != null) obj.InviterName = val0;
                    break;
                case 2:
                    if (obj == null) ProtoBuf.ProtoReader.NoteObject(obj = new CommonData.PlayerAllianceInvite(), reader);
                    var val1 = ProtoBuf.BclHelpers.ReadGuid(reader);
                    obj.InviterId = val1;
                    break;
                case 3:
                    if (obj == null) ProtoBuf.ProtoReader.NoteObject(obj = new CommonData.PlayerAllianceInvite(), reader);
                    var val2 = reader.ReadString();
                    if (val2 != null) obj.TargetName = val2;
                    break;
                case 4:
                    if (obj == null) ProtoBuf.ProtoReader.NoteObject(obj = new CommonData.PlayerAllianceInvite(), reader);
                    var val3 = ProtoBuf.BclHelpers.ReadGuid(reader);
                    obj.TargetPlayerId = val3;
                    break;
                case 5:
                    if (obj == null) ProtoBuf.ProtoReader.NoteObject(obj = new CommonData.PlayerAllianceInvite(), reader);
                    System.DateTime dateTime = ProtoBuf.BclHelpers.ReadDateTime(reader);
                    obj.SentTime = dateTime;
                    break;
                case 6:
                    if (obj == null) ProtoBuf.ProtoReader.NoteObject(obj = new CommonData.PlayerAllianceInvite(), reader);
                    var val5 = reader.ReadString();
                    if (val5 != null) obj.AllianceName = val5;
                    break;
                case 7:
                    if (obj == null) ProtoBuf.ProtoReader.NoteObject(obj = new CommonData.PlayerAllianceInvite(), reader);
                    var val6 = ProtoBuf.BclHelpers.ReadGuid(reader);
                    obj.AllianceId = val6;
                    break;
                default:
                    if (obj == null) ProtoBuf.ProtoReader.NoteObject(obj = new CommonData.PlayerAllianceInvite(), reader);
                    reader.SkipField();
                    break;
            }
        }
        if (obj == null) ProtoBuf.ProtoReader.NoteObject(obj = new CommonData.PlayerAllianceInvite(), reader);
        return obj;
    }
    /// <summary>
    /// Writes field header 1 and then a fixed integer for each listed member, chosen by a switch
    /// rather than by casting the enum value. The numbers run 0 to 12 and then 14 and 15, with no
    /// member written as 13. Any value outside the listed members, such as an integer cast to the
    /// enum, goes to ThrowEnumException, which raises an exception instead of writing.
    /// </summary>
    static void Write(CommonData.TypeEnums.AchievementType val, ProtoBuf.ProtoWriter writer)
    {
        ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, writer);
        switch (val)
        {
            case CommonData.TypeEnums.AchievementType.Dummy: ProtoBuf.ProtoWriter.WriteInt32(0, writer); break;
            case CommonData.TypeEnums.AchievementType.ResourceProduction: ProtoBuf.ProtoWriter.WriteInt32(1, writer); break;
            case CommonData.TypeEnums.AchievementType.ResourceTax: ProtoBuf.ProtoWriter.WriteInt32(2, writer); break;
            case CommonData.TypeEnums.AchievementType.Market: ProtoBuf.ProtoWriter.WriteInt32(3, writer); break;
            case CommonData.TypeEnums.AchievementType.Upgrade: ProtoBuf.ProtoWriter.WriteInt32(4, writer); break;
            case CommonData.TypeEnums.AchievementType.Lab: ProtoBuf.ProtoWriter.WriteInt32(5, writer); break;
            case CommonData.TypeEnums.AchievementType.Building: ProtoBuf.ProtoWriter.WriteInt32(6, writer); break;
            case CommonData.TypeEnums.AchievementType.Debris: ProtoBuf.ProtoWriter.WriteInt32(7, writer); break;
            case CommonData.TypeEnums.AchievementType.Attack: ProtoBuf.ProtoWriter.WriteInt32(8, writer); break;
            case CommonData.TypeEnums.AchievementType.Battle: ProtoBuf.ProtoWriter.WriteInt32(9, writer); break;
            case CommonData.TypeEnums.AchievementType.Level: ProtoBuf.ProtoWriter.WriteInt32(10, writer); break;
            case CommonData.TypeEnums.AchievementType.Invasion: ProtoBuf.ProtoWriter.WriteInt32(11, writer); break;
            case CommonData.TypeEnums.AchievementType.DeltaLevel: ProtoBuf.ProtoWriter.WriteInt32(12, writer); break;
            case CommonData.TypeEnums.AchievementType.WarpgateAssault: ProtoBuf.ProtoWriter.WriteInt32(14, writer); break;
            case CommonData.TypeEnums.AchievementType.CoreExtract: ProtoBuf.ProtoWriter.WriteInt32(15, writer); break;
            default: ProtoBuf.ProtoWriter.ThrowEnumException(writer, val); break;
        }
    }
    /// <summary>
    /// Reads one Int32 from the reader's current position, without reading a field header first,
    /// and maps it back through the same table Write uses. The initial default keeps result
    /// definitely assigned; for an unmapped number ThrowEnumException raises, so that default is
    /// not returned.
    /// </summary>
    static CommonData.TypeEnums.AchievementType Read(CommonData.TypeEnums.AchievementType val, ProtoBuf.ProtoReader reader)
    {
        CommonData.TypeEnums.AchievementType result = default(CommonData.TypeEnums.AchievementType);
        int value = reader.ReadInt32();
        switch (value)
        {
            case 0: result = CommonData.TypeEnums.AchievementType.Dummy; break;
            case 1: result = CommonData.TypeEnums.AchievementType.ResourceProduction; break;
            case 2: result = CommonData.TypeEnums.AchievementType.ResourceTax; break;
            case 3: result = CommonData.TypeEnums.AchievementType.Market; break;
            case 4: result = CommonData.TypeEnums.AchievementType.Upgrade; break;
            case 5: result = CommonData.TypeEnums.AchievementType.Lab; break;
            case 6: result = CommonData.TypeEnums.AchievementType.Building; break;
            case 7: result = CommonData.TypeEnums.AchievementType.Debris; break;
            case 8: result = CommonData.TypeEnums.AchievementType.Attack; break;
            case 9: result = CommonData.TypeEnums.AchievementType.Battle; break;
            case 10: result = CommonData.TypeEnums.AchievementType.Level; break;
            case 11: result = CommonData.TypeEnums.AchievementType.Invasion; break;
            case 12: result = CommonData.TypeEnums.AchievementType.DeltaLevel; break;
            case 14: result = CommonData.TypeEnums.AchievementType.WarpgateAssault; break;
            case 15: result = CommonData.TypeEnums.AchievementType.CoreExtract; break;
            // Catches 13, negative numbers and anything above 15, so unknown achievement numbers
            // fail here instead of turning into an arbitrary enum value.
            default: reader.ThrowEnumException(typeof(CommonData.TypeEnums.AchievementType), value); break;
        }
        return result;
    }
    /// <summary>
    /// Writes field header 1 and then 0 to 3 for Unspecified, Unclaimed, Claimed and
    /// ClaimFailed_NotEnoughStorage.
    /// </summary>
    static void Write(CommonData.TypeEnums.AchievementClaimStatus val, ProtoBuf.ProtoWriter writer)
    {
        ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, writer);
        switch (val)
        {
            case CommonData.TypeEnums.AchievementClaimStatus.Unspecified: ProtoBuf.ProtoWriter.WriteInt32(0, writer); break;
            case CommonData.TypeEnums.AchievementClaimStatus.Unclaimed: ProtoBuf.ProtoWriter.WriteInt32(1, writer); break;
            case CommonData.TypeEnums.AchievementClaimStatus.Claimed: ProtoBuf.ProtoWriter.WriteInt32(2, writer); break;
            case CommonData.TypeEnums.AchievementClaimStatus.ClaimFailed_NotEnoughStorage: ProtoBuf.ProtoWriter.WriteInt32(3, writer); break;
            // Any other AchievementClaimStatus value raises through ThrowEnumException, so nothing
            // is written for it after the header.
            default: ProtoBuf.ProtoWriter.ThrowEnumException(writer, val); break;
        }
    }
}
#pragma warning restore CS1591, CS0612, CS3021, IDE1006
