public sealed partial class CommonSerializer : ProtoBuf.Meta.TypeModel {
    /// <summary>
    /// Builds a RaidParticipantCommon without taking any data from the stream. Each field that
    /// arrives is skipped, whatever its number. The result is the caller's instance, or a new
    /// default instance when the caller passed null.
    /// </summary>
    private static CommonData.EntityCommons.RaidParticipantCommon Read(CommonData.EntityCommons.RaidParticipantCommon item, ProtoBuf.ProtoReader reader)
    {
        // ReadFieldHeader returns 0 at the end of the current message or sub-item, so the loop
        // consumes exactly this object's fields and stops at its boundary.
        while (reader.ReadFieldHeader() > 0)
        {
            // The instance is created only when the first field arrives, so a non-null item from
            // the caller is kept and merged into rather than replaced.
            if ((object)item == null)
            {
                item = new CommonData.EntityCommons.RaidParticipantCommon();
                // NoteObject registers the new instance with the reader for reference tracking
                // before any field is applied, so later references in the stream can resolve to
                // it.
                ProtoBuf.ProtoReader.NoteObject(item, reader);
            }
            // SkipField consumes the whole payload of the field, including a length-delimited
            // body, so the next header read starts at the right byte.
            reader.SkipField();
        }
        // On an empty message the loop body never runs, so the instance is created here. This
        // guarantees that a non-null object is returned even when no fields were present.
        if ((object)item == null)
        {
            item = new CommonData.EntityCommons.RaidParticipantCommon();
            ProtoBuf.ProtoReader.NoteObject(item, reader);
        }
        return item;
    }
    /// <summary>
    /// Writes a RaidRewardCommon as protobuf fields 1 to 6 and 10 to 15, and the Read overload
    /// below maps the same numbers back. Fields holding their default (Guid.Empty, null, 0, false)
    /// are omitted, except RaidEndTime, which is always written.
    /// </summary>
    private static void Write(CommonData.EntityCommons.RaidRewardCommon item, ProtoBuf.ProtoWriter writer)
    {
        // The type must match exactly. A subclass instance makes ThrowUnexpectedSubtype throw
        // rather than being written as the base type, which would drop its extra members. A null
        // item fails already at the GetType call.
        if (((object)item).GetType() != typeof(CommonData.EntityCommons.RaidRewardCommon))
        {
            ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(CommonData.EntityCommons.RaidRewardCommon), ((object)item).GetType());
        }
        System.Guid raidId = item.RaidId;
        // A Guid.Empty RaidId produces no bytes at all. On reading, the property then keeps
        // whatever value the new instance was constructed with.
        if (raidId != System.Guid.Empty)
        {
            // The Guid goes out as a length-delimited (WireType.String) sub-message, which is why
            // that wire type is paired with BclHelpers.WriteGuid.
            ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, writer);
            ProtoBuf.BclHelpers.WriteGuid(raidId, writer);
        }
        string targetAllianceName = item.TargetAllianceName;
        // Only null is omitted. An empty string is non-null, so it is still written as field 2
        // with length 0 and reads back as an empty string.
        if (targetAllianceName != null)
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.String, writer);
            ProtoBuf.ProtoWriter.WriteString(targetAllianceName, writer);
        }
        int targetAllianceLevel = item.TargetAllianceLevel;
        // For int fields only zero is skipped. A negative level is written, and as a protobuf
        // int32 varint it takes ten bytes on the wire.
        if (targetAllianceLevel != 0)
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(3, ProtoBuf.WireType.Variant, writer);
            ProtoBuf.ProtoWriter.WriteInt32(targetAllianceLevel, writer);
        }
        int targetSubType = item.TargetSubType;
        if (targetSubType != 0)
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(4, ProtoBuf.WireType.Variant, writer);
            ProtoBuf.ProtoWriter.WriteInt32(targetSubType, writer);
        }
        bool won = item.Won;
        // Won is written only when true. For example, false produces no field 5, and the reader
        // leaves Won at its constructed value.
        if (won)
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(5, ProtoBuf.WireType.Variant, writer);
            ProtoBuf.ProtoWriter.WriteBoolean(won, writer);
        }
        // Unlike the other members, RaidEndTime has no default check, so field 6 is present even
        // for default(DateTime).
        System.DateTime raidEndTime = item.RaidEndTime;
        ProtoBuf.ProtoWriter.WriteFieldHeader(6, ProtoBuf.WireType.String, writer);
        ProtoBuf.BclHelpers.WriteDateTime(raidEndTime, writer);
        bool isRedeemed = item.IsRedeemed;
        if (isRedeemed)
        {
            // The field numbers jump from 6 to 10, and the Read switch uses the same numbers.
            // Incoming fields 7 to 9 therefore fall to its default branch and are skipped.
            ProtoBuf.ProtoWriter.WriteFieldHeader(10, ProtoBuf.WireType.Variant, writer);
            ProtoBuf.ProtoWriter.WriteBoolean(isRedeemed, writer);
        }
        System.Guid chestId = item.ChestId;
        if (chestId != System.Guid.Empty)
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(11, ProtoBuf.WireType.String, writer);
            ProtoBuf.BclHelpers.WriteGuid(chestId, writer);
        }
        int alliancePoints = item.AlliancePoints;
        if (alliancePoints != 0)
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(12, ProtoBuf.WireType.Variant, writer);
            ProtoBuf.ProtoWriter.WriteInt32(alliancePoints, writer);
        }
        int allianceCredit = item.AllianceCredit;
        if (allianceCredit != 0)
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(13, ProtoBuf.WireType.Variant, writer);
            ProtoBuf.ProtoWriter.WriteInt32(allianceCredit, writer);
        }
        int planetLevel = item.PlanetLevel;
        if (planetLevel != 0)
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(14, ProtoBuf.WireType.Variant, writer);
            ProtoBuf.ProtoWriter.WriteInt32(planetLevel, writer);
        }
        int targetType = item.TargetType;
        if (targetType != 0)
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(15, ProtoBuf.WireType.Variant, writer);
            ProtoBuf.ProtoWriter.WriteInt32(targetType, writer);
        }
    }
    /// <summary>
    /// Fills a RaidRewardCommon field by field. It creates the instance lazily, dispatches on the
    /// field number, and skips numbers it does not know. Because the writer omits default values,
    /// any property without a field keeps its constructed value. For example, a stream holding only
    /// fields 1 and 15 sets RaidId and TargetType and nothing else.
    /// </summary>
    private static CommonData.EntityCommons.RaidRewardCommon Read(CommonData.EntityCommons.RaidRewardCommon item, ProtoBuf.ProtoReader reader)
    {
        int field;
        while ((field = reader.ReadFieldHeader()) > 0)
        {
            if ((object)item == null)
            {
                item = new CommonData.EntityCommons.RaidRewardCommon();
                ProtoBuf.ProtoReader.NoteObject(item, reader);
            }
            switch (field)
            {
                case 1:
                    item.RaidId = ProtoBuf.BclHelpers.ReadGuid(reader);
                    break;
                case 2:
                    // The string is assigned only when it is non-null, so a null result never
                    // overwrites an existing value.
                    string targetAllianceName = reader.ReadString();
                    if (targetAllianceName != null)
                    {
                        item.TargetAllianceName = targetAllianceName;
                    }
                    break;
                case 3:
                    item.TargetAllianceLevel = reader.ReadInt32();
                    break;
                case 4:
                    item.TargetSubType = reader.ReadInt32();
                    break;
                case 5:
                    item.Won = reader.ReadBoolean();
                    break;
                case 6:
                    // ReadDateTime reads the same length-delimited form that WriteDateTime
                    // produced for field 6.
                    item.RaidEndTime = ProtoBuf.BclHelpers.ReadDateTime(reader);
                    break;
                case 10:
                    item.IsRedeemed = reader.ReadBoolean();
                    break;
                case 11:
                    item.ChestId = ProtoBuf.BclHelpers.ReadGuid(reader);
                    break;
                case 12:
                    item.AlliancePoints = reader.ReadInt32();
                    break;
                case 13:
                    item.AllianceCredit = reader.ReadInt32();
                    break;
                case 14:
                    item.PlanetLevel = reader.ReadInt32();
                    break;
                case 15:
                    item.TargetType = reader.ReadInt32();
                    break;
                // Unknown field numbers, such as 7 or 16, are consumed and dropped. Streams
                // carrying extra fields still parse, and those fields are lost if the object is
                // written again.
                default:
                    reader.SkipField();
                    break;
            }
        }
        if ((object)item == null)
        {
            item = new CommonData.EntityCommons.RaidRewardCommon();
            ProtoBuf.ProtoReader.NoteObject(item, reader);
        }
        return item;
    }
    /// <summary>
    /// Writes a RelicCommon as fields 1 to 6. The Guid and the four ints are written only when they
    /// are non-default, and DeactivationTime is written every time.
    /// </summary>
    private static void Write(CommonData.EntityCommons.RelicCommon item, ProtoBuf.ProtoWriter writer)
    {
        if (((object)item).GetType() != typeof(CommonData.EntityCommons.RelicCommon))
        {
            ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(CommonData.EntityCommons.RelicCommon), ((object)item).GetType());
        }
        System.Guid relicId = item.RelicId;
        // A Guid.Empty RelicId is left out, so the reader cannot tell a missing field from an
        // empty id.
        if (relicId != System.Guid.Empty)
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, writer);
            ProtoBuf.BclHelpers.WriteGuid(relicId, writer);
        }
        int boost = item.Boost;
        if (boost != 0)
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.Variant, writer);
            ProtoBuf.ProtoWriter.WriteInt32(boost, writer);
        }
        int state = item.State;
        if (state != 0)
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(3, ProtoBuf.WireType.Variant, writer);
            ProtoBuf.ProtoWriter.WriteInt32(state, writer);
        }
        int relicType = item.RelicType;
        if (relicType != 0)
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(4, ProtoBuf.WireType.Variant, writer);
            ProtoBuf.ProtoWriter.WriteInt32(relicType, writer);
        }
        int level = item.Level;
        if (level != 0)
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(5, ProtoBuf.WireType.Variant, writer);
            ProtoBuf.ProtoWriter.WriteInt32(level, writer);
        }
        // DeactivationTime has no default check, so field 6 appears in every serialized
        // RelicCommon.
        System.DateTime deactivationTime = item.DeactivationTime;
        ProtoBuf.ProtoWriter.WriteFieldHeader(6, ProtoBuf.WireType.String, writer);
        ProtoBuf.BclHelpers.WriteDateTime(deactivationTime, writer);
    }
    /// <summary>
    /// Reads a RelicCommon by mapping fields 1 to 6 onto the properties of a lazily created
    /// instance. Any other field number is skipped, and properties whose field is absent keep their
    /// constructed values.
    /// </summary>
    private static CommonData.EntityCommons.RelicCommon Read(CommonData.EntityCommons.RelicCommon item, ProtoBuf.ProtoReader reader)
    {
        int field;
        while ((field = reader.ReadFieldHeader()) > 0)
        {
            if ((object)item == null)
            {
                item = new CommonData.EntityCommons.RelicCommon();
                ProtoBuf.ProtoReader.NoteObject(item, reader);
            }
            switch (field)
            {
                case 1:
                    item.RelicId = ProtoBuf.BclHelpers.ReadGuid(reader);
                    break;
                case 2:
                    item.Boost = reader.ReadInt32();
                    break;
                case 3:
                    item.State = reader.ReadInt32();
                    break;
                case 4:
                    item.RelicType = reader.ReadInt32();
                    break;
                case 5:
                    item.Level = reader.ReadInt32();
                    break;
                case 6:
                    item.DeactivationTime = ProtoBuf.BclHelpers.ReadDateTime(reader);
                    break;
                default:
                    reader.SkipField();
                    break;
            }
        }
        if ((object)item == null)
        {
            item = new CommonData.EntityCommons.RelicCommon();
            ProtoBuf.ProtoReader.NoteObject(item, reader);
        }
        return item;
    }
    /// <summary>
    /// Writes the four int members of a ResourceGroupCommon as varint fields 1 to 4, leaving out
    /// each zero. For example, Credit 0, Plastic 5, Alloy 0 and Exo 2 produce only field 2 with 5
    /// and field 4 with 2.
    /// </summary>
    private static void Write(CommonData.EntityCommons.ResourceGroupCommon item, ProtoBuf.ProtoWriter writer)
    {
        if (((object)item).GetType() != typeof(CommonData.EntityCommons.ResourceGroupCommon))
        {
            ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(CommonData.EntityCommons.ResourceGroupCommon), ((object)item).GetType());
        }
        int credit = item.Credit;
        if (credit != 0)
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, writer);
            ProtoBuf.ProtoWriter.WriteInt32(credit, writer);
        }
        int plastic = item.Plastic;
        if (plastic != 0)
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.Variant, writer);
            ProtoBuf.ProtoWriter.WriteInt32(plastic, writer);
        }
        int alloy = item.Alloy;
        if (alloy != 0)
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(3, ProtoBuf.WireType.Variant, writer);
            ProtoBuf.ProtoWriter.WriteInt32(alloy, writer);
        }
        int exo = item.Exo;
        if (exo != 0)
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(4, ProtoBuf.WireType.Variant, writer);
            ProtoBuf.ProtoWriter.WriteInt32(exo, writer);
        }
    }
    /// <summary>
    /// Reverses the ResourceGroupCommon writer. Fields 1 to 4 set Credit, Plastic, Alloy and Exo,
    /// so in the example above Credit and Alloy are not assigned and stay at their constructed
    /// values.
    /// </summary>
    private static CommonData.EntityCommons.ResourceGroupCommon Read(CommonData.EntityCommons.ResourceGroupCommon item, ProtoBuf.ProtoReader reader)
    {
        int field;
        while ((field = reader.ReadFieldHeader()) > 0)
        {
            if ((object)item == null)
            {
                item = new CommonData.EntityCommons.ResourceGroupCommon();
                ProtoBuf.ProtoReader.NoteObject(item, reader);
            }
            switch (field)
            {
                case 1:
                    item.Credit = reader.ReadInt32();
                    break;
                case 2:
                    item.Plastic = reader.ReadInt32();
                    break;
                case 3:
                    item.Alloy = reader.ReadInt32();
                    break;
                case 4:
                    item.Exo = reader.ReadInt32();
                    break;
                default:
                    reader.SkipField();
                    break;
            }
        }
        if ((object)item == null)
        {
            item = new CommonData.EntityCommons.ResourceGroupCommon();
            ProtoBuf.ProtoReader.NoteObject(item, reader);
        }
        return item;
    }
    /// <summary>
    /// Writes a ReplayCommon as a Guid, three byte arrays, two strings and one int, with field
    /// numbers 1 to 7. References are omitted only when null and the int only when zero.
    /// </summary>
    private static void Write(CommonData.EntityCommons.ReplayCommon item, ProtoBuf.ProtoWriter writer)
    {
        if (((object)item).GetType() != typeof(CommonData.EntityCommons.ReplayCommon))
        {
            ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(CommonData.EntityCommons.ReplayCommon), ((object)item).GetType());
        }
        System.Guid battleId = item.BattleId;
        if (battleId != System.Guid.Empty)
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, writer);
            ProtoBuf.BclHelpers.WriteGuid(battleId, writer);
        }
        byte[] inputs = item.Inputs;
        // An empty but non-null array is still written, as field 2 with length 0. A null array
        // writes nothing.
        if (inputs != null)
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.String, writer);
            // WriteBytes emits the length prefix and then the raw bytes unchanged, so the array
            // contents are opaque to this serializer.
            ProtoBuf.ProtoWriter.WriteBytes(inputs, writer);
        }
        string configUrl = item.ConfigUrl;
        if (configUrl != null)
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(3, ProtoBuf.WireType.String, writer);
            ProtoBuf.ProtoWriter.WriteString(configUrl, writer);
        }
        byte[] initialState = item.InitialState;
        if (initialState != null)
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(4, ProtoBuf.WireType.String, writer);
            ProtoBuf.ProtoWriter.WriteBytes(initialState, writer);
        }
        string replayVersion = item.ReplayVersion;
        if (replayVersion != null)
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(5, ProtoBuf.WireType.String, writer);
            ProtoBuf.ProtoWriter.WriteString(replayVersion, writer);
        }
        int attackType = item.AttackType;
        if (attackType != 0)
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(6, ProtoBuf.WireType.Variant, writer);
            ProtoBuf.ProtoWriter.WriteInt32(attackType, writer);
        }
        byte[] attackDailyTasks = item.AttackDailyTasksCommon;
        if (attackDailyTasks != null)
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(7, ProtoBuf.WireType.String, writer);
            ProtoBuf.ProtoWriter.WriteBytes(attackDailyTasks, writer);
        }
    }
    /// <summary>
    /// Reads a ReplayCommon. The byte-array fields go through AppendBytes, which concatenates onto
    /// any bytes the instance already holds instead of replacing them. This matters when the caller
    /// passes an existing item or when a field number repeats.
    /// </summary>
    private static CommonData.EntityCommons.ReplayCommon Read(CommonData.EntityCommons.ReplayCommon item, ProtoBuf.ProtoReader reader)
    {
        int field;
        while ((field = reader.ReadFieldHeader()) > 0)
        {
            if ((object)item == null)
            {
                item = new CommonData.EntityCommons.ReplayCommon();
                ProtoBuf.ProtoReader.NoteObject(item, reader);
            }
            // These locals are shared by every case of the switch, because each array or string
            // field uses the same read-then-check pattern.
            byte[] bytes;
            string text;
            switch (field)
            {
                case 1:
                    item.BattleId = ProtoBuf.BclHelpers.ReadGuid(reader);
                    break;
                case 2:
                    // AppendBytes returns the existing array extended by the field's payload. For
                    // example, Inputs holding 3 bytes plus a field carrying 2 bytes gives a 5-byte
                    // array, and when Inputs is null the result is just the 2 new bytes.
                    bytes = ProtoBuf.ProtoReader.AppendBytes(item.Inputs, reader);
                    // The result is assigned only when it is non-null, so an existing array is
                    // never cleared by this step.
                    if (bytes != null)
                    {
                        item.Inputs = bytes;
                    }
                    break;
                case 3:
                    text = reader.ReadString();
                    if (text != null)
                    {
                        item.ConfigUrl = text;
                    }
                    break;
                case 4:
                    bytes = ProtoBuf.ProtoReader.AppendBytes(item.InitialState, reader);
                    if (bytes != null)
                    {
                        item.InitialState = bytes;
                    }
                    break;
                case 5:
                    text = reader.ReadString();
                    if (text != null)
                    {
                        item.ReplayVersion = text;
                    }
                    break;
                case 6:
                    item.AttackType = reader.ReadInt32();
                    break;
                case 7:
                    // AttackDailyTasksCommon is stored as a byte array, and this serializer
                    // appends it as raw bytes without parsing its contents.
                    bytes = ProtoBuf.ProtoReader.AppendBytes(item.AttackDailyTasksCommon, reader);
                    if (bytes != null)
                    {
                        item.AttackDailyTasksCommon = bytes;
                    }
                    break;
                default:
                    reader.SkipField();
                    break;
            }
        }
        if ((object)item == null)
        {
            item = new CommonData.EntityCommons.ReplayCommon();
            ProtoBuf.ProtoReader.NoteObject(item, reader);
        }
        return item;
    }
    /// <summary>
    /// Writes a ScoutPlayerResultCommon. Each Buildings element becomes its own field-1
    /// sub-message, and Player becomes a single field-2 sub-message, each element or player written
    /// through its own Write overload.
    /// </summary>
    private static void Write(CommonData.EntityCommons.ScoutPlayerResultCommon item, ProtoBuf.ProtoWriter writer)
    {
        if (((object)item).GetType() != typeof(CommonData.EntityCommons.ScoutPlayerResultCommon))
        {
            ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(CommonData.EntityCommons.ScoutPlayerResultCommon), ((object)item).GetType());
        }
        CommonData.EntityCommons.BuildingCommon[] buildings = item.Buildings;
        ProtoBuf.SubItemToken token;
        if (buildings != null)
        {
            foreach (CommonData.EntityCommons.BuildingCommon building in buildings)
            {
                // Null elements are skipped, so an array such as [a, null, b] is written as two
                // field-1 entries and reads back as [a, b].
                if ((object)building != null)
                {
                    ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, writer);
                    // StartSubItem and EndSubItem wrap the nested message in a length prefix. The
                    // token returned here must be passed back to EndSubItem, and nested writes
                    // must close in order.
                    token = ProtoBuf.ProtoWriter.StartSubItem(building, writer);
                    Write(building, writer);
                    ProtoBuf.ProtoWriter.EndSubItem(token, writer);
                }
            }
        }
        CommonData.EntityCommons.PlayerCommon player = item.Player;
        if ((object)player != null)
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.String, writer);
            // The token variable is reused for Player, which is safe because the previous sub-item
            // was already closed by EndSubItem.
            token = ProtoBuf.ProtoWriter.StartSubItem(player, writer);
            Write(player, writer);
            ProtoBuf.ProtoWriter.EndSubItem(token, writer);
        }
    }
    /// <summary>
    /// Reads a ScoutPlayerResultCommon. Runs of field-1 entries are collected into a list and
    /// appended to any existing Buildings array. Field 2 is merged into the current Player, and all
    /// other fields are skipped.
    /// </summary>
    private static CommonData.EntityCommons.ScoutPlayerResultCommon Read(CommonData.EntityCommons.ScoutPlayerResultCommon item, ProtoBuf.ProtoReader reader)
    {
        int field;
        while ((field = reader.ReadFieldHeader()) > 0)
        {
            if ((object)item == null)
            {
                item = new CommonData.EntityCommons.ScoutPlayerResultCommon();
                ProtoBuf.ProtoReader.NoteObject(item, reader);
            }
            ProtoBuf.SubItemToken token;
            switch (field)
            {
                case 1:
                    // The existing array is kept so that the new elements are added after it
                    // rather than replacing it. A caller-supplied item, or field-1 entries
                    // interrupted by another field, therefore accumulate.
                    CommonData.EntityCommons.BuildingCommon[] existing = item.Buildings;
                    System.Collections.Generic.List<CommonData.EntityCommons.BuildingCommon> added = new System.Collections.Generic.List<CommonData.EntityCommons.BuildingCommon>();
                    // The current field number is captured so that the loop below keeps reading
                    // only while the next headers carry that same number.
                    int fieldNumber = reader.FieldNumber;
                    do
                    {
                        token = ProtoBuf.ProtoReader.StartSubItem(reader);
                        // Passing null makes each building a new instance, so elements never merge
                        // into one another.
                        CommonData.EntityCommons.BuildingCommon building = Read((CommonData.EntityCommons.BuildingCommon)null, reader);
                        ProtoBuf.ProtoReader.EndSubItem(token, reader);
                        added.Add(building);
                    } while (reader.TryReadFieldHeader(fieldNumber));
                    // The new array is sized from both parts. For example, 2 existing buildings
                    // and 3 added ones give a 5-element array, with the old ones at indexes 0 and
                    // 1 and the new ones at 2 to 4.
                    int existingCount = existing == null ? 0 : existing.Length;
                    CommonData.EntityCommons.BuildingCommon[] buildings = new CommonData.EntityCommons.BuildingCommon[existingCount + added.Count];
                    if (existingCount != 0)
                    {
                        existing.CopyTo(buildings, 0);
                    }
                    added.CopyTo(buildings, existingCount);
                    item.Buildings = buildings;
                    break;
                case 2:
                    token = ProtoBuf.ProtoReader.StartSubItem(reader);
                    // Passing item.Player lets a repeated or caller-provided Player be merged into
                    // rather than replaced.
                    CommonData.EntityCommons.PlayerCommon player = Read(item.Player, reader);
                    ProtoBuf.ProtoReader.EndSubItem(token, reader);
                    // Player is replaced only when the nested read returned an object, which keeps
                    // a non-null Player from being set to null.
                    if ((object)player != null)
                    {
                        item.Player = player;
                    }
                    break;
                default:
                    reader.SkipField();
                    break;
            }
        }
        if ((object)item == null)
        {
            item = new CommonData.EntityCommons.ScoutPlayerResultCommon();
            ProtoBuf.ProtoReader.NoteObject(item, reader);
        }
        return item;
    }
    /// <summary>
    /// Writes a ServerTimeCommon as the single field 1, with no default check, so the timestamp is
    /// present even for default(DateTime).
    /// </summary>
    private static void Write(CommonData.EntityCommons.ServerTimeCommon item, ProtoBuf.ProtoWriter writer)
    {
        if (((object)item).GetType() != typeof(CommonData.EntityCommons.ServerTimeCommon))
        {
            ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(CommonData.EntityCommons.ServerTimeCommon), ((object)item).GetType());
        }
        System.DateTime serverTime = item.ServerTime;
        ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, writer);
        ProtoBuf.BclHelpers.WriteDateTime(serverTime, writer);
    }
    /// <summary>
    /// Reads a ServerTimeCommon. Only field 1 is recognized, and any other field is skipped. An
    /// empty message yields an instance whose ServerTime keeps its constructed value.
    /// </summary>
    private static CommonData.EntityCommons.ServerTimeCommon Read(CommonData.EntityCommons.ServerTimeCommon item, ProtoBuf.ProtoReader reader)
    {
        int field;
        while ((field = reader.ReadFieldHeader()) > 0)
        {
            if ((object)item == null)
            {
                item = new CommonData.EntityCommons.ServerTimeCommon();
                ProtoBuf.ProtoReader.NoteObject(item, reader);
            }
            if (field == 1)
            {
                item.ServerTime = ProtoBuf.BclHelpers.ReadDateTime(reader);
            }
            else
            {
                reader.SkipField();
            }
        }
        if ((object)item == null)
        {
            item = new CommonData.EntityCommons.ServerTimeCommon();
            ProtoBuf.ProtoReader.NoteObject(item, reader);
        }
        return item;
    }
    /// <summary>
    /// Writes a SharedEventParticipantCommon as fields 1 to 4. PlayerId is omitted when it is
    /// Guid.Empty, PlayerName when null, and Level and AchievementPoints when zero.
    /// </summary>
    private static void Write(CommonData.EntityCommons.SharedEventParticipantCommon item, ProtoBuf.ProtoWriter writer)
    {
        if (((object)item).GetType() != typeof(CommonData.EntityCommons.SharedEventParticipantCommon))
        {
            ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(CommonData.EntityCommons.SharedEventParticipantCommon), ((object)item).GetType());
        }
        System.Guid playerId = item.PlayerId;
        if (playerId != System.Guid.Empty)
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, writer);
            ProtoBuf.BclHelpers.WriteGuid(playerId, writer);
        }
        string playerName = item.PlayerName;
        // An empty but non-null PlayerName is still written, as field 2 with length 0.
        if (playerName != null)
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.String, writer);
            ProtoBuf.ProtoWriter.WriteString(playerName, writer);
        }
        int level = item.Level;
        if (level != 0)
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(3, ProtoBuf.WireType.Variant, writer);
            ProtoBuf.ProtoWriter.WriteInt32(level, writer);
        }
        int achievementPoints = item.AchievementPoints;
        // A negative AchievementPoints is non-zero, so it is written, and as an int32 varint it
        // takes ten bytes on the wire.
        if (achievementPoints != 0)
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(4, ProtoBuf.WireType.Variant, writer);
            ProtoBuf.ProtoWriter.WriteInt32(achievementPoints, writer);
        }
    }
}
