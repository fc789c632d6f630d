public sealed partial class CommonSerializer : ProtoBuf.Meta.TypeModel {
    /// <summary>
    /// Fills an InitialDataCommon from the reader's current message and returns it. If obj is
    /// non-null, fields are merged into that instance; if it is null, an instance is created when
    /// the first field arrives. Field handling differs by kind: scalars overwrite, byte fields and
    /// repeated fields append to what is already there, and single nested messages are read into
    /// the existing child so that it is merged. Because every path ends with obj non-null, this
    /// overload never returns null.
    /// </summary>
    static global::CommonData.EntityCommons.InitialDataCommon Read(global::CommonData.EntityCommons.InitialDataCommon obj, ProtoBuf.ProtoReader reader) {
        int fieldNumber;
        // ReadFieldHeader returns 0 when the current message or bounded sub-item has no more data,
        // which ends the loop. Field numbers arrive in wire order, not numeric order, and the same
        // number may appear more than once. Each visit to a case merges with whatever earlier
        // visits stored.
        while ((fieldNumber = reader.ReadFieldHeader()) > 0) switch (fieldNumber) {
            case 1:
                // Every case repeats this lazy creation because any field can be the first one on
                // the wire. The new instance is registered with the reader through NoteObject
                // before any nested Read runs below it.
                if (obj == default) {
                    ProtoBuf.ProtoReader.NoteObject(obj = new global::CommonData.EntityCommons.InitialDataCommon(), reader);
                }
                {
                    // StartSubItem consumes the length prefix and limits reading to this nested
                    // message, so the inner Read's loop stops at the message's end. EndSubItem
                    // must be paired with it to restore the outer limit. If the two are skipped or
                    // swapped, the next fields would be read from the wrong position.
                    ProtoBuf.SubItemToken token = ProtoBuf.ProtoReader.StartSubItem(reader);
                    // The current Player is passed in, not null, so a second field-1 entry on the
                    // wire merges into the same object instead of replacing it.
                    var tmp = Read(obj.Player, reader);
                    ProtoBuf.ProtoReader.EndSubItem(token, reader);
                    // If the nested Read returns null, the existing Player is kept unchanged.
                    if (!(tmp == default)) {
                        obj.Player = tmp;
                    }
                }
                break;
            case 2:
                if (obj == default) {
                    ProtoBuf.ProtoReader.NoteObject(obj = new global::CommonData.EntityCommons.InitialDataCommon(), reader);
                }
                {
                    // Repeated field 2 is stored as separate length-delimited entries that share
                    // one field number. Entries that arrive next to each other are gathered in one
                    // pass here. Anything already in Buildings is kept in front of the new
                    // entries.
                    var oldArr = obj.Buildings;
                    var newRoot = new global::System.Collections.Generic.List<global::CommonData.EntityCommons.BuildingCommon>();
                    // FieldNumber still holds the number whose header was just consumed. The loop
                    // needs it to recognise later entries of the same list.
                    var listField = reader.FieldNumber;
                    // A do/while is used because the header for the first element was already read
                    // by the outer loop. Its payload must be consumed before any check for more
                    // elements.
                    do {
                        ProtoBuf.SubItemToken token = ProtoBuf.ProtoReader.StartSubItem(reader);
                        // Each element is read into a fresh instance (null is passed) rather than
                        // merged into an existing one. Every entry therefore becomes its own array
                        // slot.
                        var tmp = Read((global::CommonData.EntityCommons.BuildingCommon)null, reader);
                        ProtoBuf.ProtoReader.EndSubItem(token, reader);
                        newRoot.Add(tmp);
                    } while (reader.TryReadFieldHeader(listField));
                    // A null array counts as length 0. Example: Buildings holds 2 items and 3
                    // consecutive field-2 entries follow, so oldLen is 2 and newArr has 5 slots.
                    // The old items go to indices 0 and 1, and the new ones fill indices 2 to 4.
                    var oldLen = oldArr == null ? 0 : oldArr.Length;
                    var newArr = new global::CommonData.EntityCommons.BuildingCommon[oldLen + newRoot.Count];
                    // Copying the old items first keeps their order and indices stable. Entries of
                    // this field that are split by other fields therefore accumulate in wire order
                    // across several visits to this case.
                    if (oldLen != 0) oldArr.CopyTo(newArr, 0);
                    newRoot.CopyTo(newArr, oldLen);
                    var tmp1 = newArr;
                    if (!(tmp1 == default)) {
                        obj.Buildings = tmp1;
                    }
                }
                break;
            case 3:
                if (obj == default) {
                    ProtoBuf.ProtoReader.NoteObject(obj = new global::CommonData.EntityCommons.InitialDataCommon(), reader);
                }
                {
                    // DroneBuildProcesses (field 3) follows the same append pattern as field 2.
                    // Elements already present stay first, and each consecutive field-3 entry adds
                    // one new slot.
                    var oldArr = obj.DroneBuildProcesses;
                    var newRoot = new global::System.Collections.Generic.List<global::CommonData.EntityCommons.DroneBuildProcessCommon>();
                    var listField = reader.FieldNumber;
                    do {
                        ProtoBuf.SubItemToken token = ProtoBuf.ProtoReader.StartSubItem(reader);
                        var tmp = Read((global::CommonData.EntityCommons.DroneBuildProcessCommon)null, reader);
                        ProtoBuf.ProtoReader.EndSubItem(token, reader);
                        newRoot.Add(tmp);
                    } while (reader.TryReadFieldHeader(listField));
                    var oldLen = oldArr == null ? 0 : oldArr.Length;
                    var newArr = new global::CommonData.EntityCommons.DroneBuildProcessCommon[oldLen + newRoot.Count];
                    if (oldLen != 0) oldArr.CopyTo(newArr, 0);
                    // New elements start at index oldLen. When the array was null before, that
                    // index is 0 and the result holds only the elements just read.
                    newRoot.CopyTo(newArr, oldLen);
                    var tmp2 = newArr;
                    if (!(tmp2 == default)) {
                        obj.DroneBuildProcesses = tmp2;
                    }
                }
                break;
            case 4:
                if (obj == default) {
                    ProtoBuf.ProtoReader.NoteObject(obj = new global::CommonData.EntityCommons.InitialDataCommon(), reader);
                }
                {
                    // Units (field 4) use the same read-then-concatenate steps. A message with no
                    // field-4 entries leaves the property exactly as it was passed in.
                    var oldArr = obj.Units;
                    var newRoot = new global::System.Collections.Generic.List<global::CommonData.EntityCommons.UnitCommon>();
                    var listField = reader.FieldNumber;
                    do {
                        ProtoBuf.SubItemToken token = ProtoBuf.ProtoReader.StartSubItem(reader);
                        var tmp = Read((global::CommonData.EntityCommons.UnitCommon)null, reader);
                        ProtoBuf.ProtoReader.EndSubItem(token, reader);
                        newRoot.Add(tmp);
                    } while (reader.TryReadFieldHeader(listField));
                    var oldLen = oldArr == null ? 0 : oldArr.Length;
                    var newArr = new global::CommonData.EntityCommons.UnitCommon[oldLen + newRoot.Count];
                    if (oldLen != 0) oldArr.CopyTo(newArr, 0);
                    newRoot.CopyTo(newArr, oldLen);
                    var tmp3 = newArr;
                    if (!(tmp3 == default)) {
                        obj.Units = tmp3;
                    }
                }
                break;
            case 5:
                if (obj == default) {
                    ProtoBuf.ProtoReader.NoteObject(obj = new global::CommonData.EntityCommons.InitialDataCommon(), reader);
                }
                {
                    // UnitUpgrades (field 5) collects consecutive entries into a temporary list
                    // first. The final array size is known only after the run of same-numbered
                    // headers ends.
                    var oldArr = obj.UnitUpgrades;
                    var newRoot = new global::System.Collections.Generic.List<global::CommonData.EntityCommons.UnitUpgradeCommon>();
                    var listField = reader.FieldNumber;
                    do {
                        ProtoBuf.SubItemToken token = ProtoBuf.ProtoReader.StartSubItem(reader);
                        var tmp = Read((global::CommonData.EntityCommons.UnitUpgradeCommon)null, reader);
                        ProtoBuf.ProtoReader.EndSubItem(token, reader);
                        newRoot.Add(tmp);
                    } while (reader.TryReadFieldHeader(listField));
                    var oldLen = oldArr == null ? 0 : oldArr.Length;
                    var newArr = new global::CommonData.EntityCommons.UnitUpgradeCommon[oldLen + newRoot.Count];
                    if (oldLen != 0) oldArr.CopyTo(newArr, 0);
                    newRoot.CopyTo(newArr, oldLen);
                    var tmp4 = newArr;
                    if (!(tmp4 == default)) {
                        obj.UnitUpgrades = tmp4;
                    }
                }
                break;
            case 6:
                if (obj == default) {
                    ProtoBuf.ProtoReader.NoteObject(obj = new global::CommonData.EntityCommons.InitialDataCommon(), reader);
                }
                {
                    ProtoBuf.SubItemToken token = ProtoBuf.ProtoReader.StartSubItem(reader);
                    // DailyReward (field 6) is a single nested message. Like Player, the existing
                    // value is passed in so that repeated occurrences merge.
                    var tmp = Read(obj.DailyReward, reader);
                    ProtoBuf.ProtoReader.EndSubItem(token, reader);
                    if (!(tmp == default)) {
                        obj.DailyReward = tmp;
                    }
                }
                break;
            case 7:
                if (obj == default) {
                    ProtoBuf.ProtoReader.NoteObject(obj = new global::CommonData.EntityCommons.InitialDataCommon(), reader);
                }
                {
                    // Friends (field 7) follows the same list pattern. Each Friends entry consumes
                    // its own length-delimited payload between StartSubItem and EndSubItem.
                    var oldArr = obj.Friends;
                    var newRoot = new global::System.Collections.Generic.List<global::CommonData.EntityCommons.FriendCommon>();
                    var listField = reader.FieldNumber;
                    do {
                        ProtoBuf.SubItemToken token = ProtoBuf.ProtoReader.StartSubItem(reader);
                        var tmp = Read((global::CommonData.EntityCommons.FriendCommon)null, reader);
                        ProtoBuf.ProtoReader.EndSubItem(token, reader);
                        newRoot.Add(tmp);
                    } while (reader.TryReadFieldHeader(listField));
                    var oldLen = oldArr == null ? 0 : oldArr.Length;
                    var newArr = new global::CommonData.EntityCommons.FriendCommon[oldLen + newRoot.Count];
                    if (oldLen != 0) oldArr.CopyTo(newArr, 0);
                    newRoot.CopyTo(newArr, oldLen);
                    var tmp5 = newArr;
                    if (!(tmp5 == default)) {
                        obj.Friends = tmp5;
                    }
                }
                break;
            case 8:
                if (obj == default) {
                    ProtoBuf.ProtoReader.NoteObject(obj = new global::CommonData.EntityCommons.InitialDataCommon(), reader);
                }
                {
                    ProtoBuf.SubItemToken token = ProtoBuf.ProtoReader.StartSubItem(reader);
                    // PlayerActivity (field 8) is merged into its current value in the same way as
                    // the other single nested messages.
                    var tmp = Read(obj.PlayerActivity, reader);
                    ProtoBuf.ProtoReader.EndSubItem(token, reader);
                    if (!(tmp == default)) {
                        obj.PlayerActivity = tmp;
                    }
                }
                break;
            case 9:
                if (obj == default) {
                    ProtoBuf.ProtoReader.NoteObject(obj = new global::CommonData.EntityCommons.InitialDataCommon(), reader);
                }
                {
                    // AppendBytes reads a length-delimited byte payload and joins it to the end of
                    // the existing TutorialCheckpoints bytes, with null treated as empty. Example:
                    // existing bytes of length 3 plus a field of length 2 give length 5. Two
                    // field-9 entries on the wire are therefore concatenated, not replaced.
                    var tmp = ProtoBuf.ProtoReader.AppendBytes(obj.TutorialCheckpoints, reader);
                    if (!(tmp == default)) {
                        obj.TutorialCheckpoints = tmp;
                    }
                }
                break;
            case 10:
                if (obj == default) {
                    ProtoBuf.ProtoReader.NoteObject(obj = new global::CommonData.EntityCommons.InitialDataCommon(), reader);
                }
                {
                    // SessionNumber (field 10) is a scalar read as a varint. Each occurrence
                    // overwrites the previous one, so the last value on the wire wins.
                    var tmp = reader.ReadInt32();
                    obj.SessionNumber = tmp;
                }
                break;
            case 11:
                if (obj == default) {
                    ProtoBuf.ProtoReader.NoteObject(obj = new global::CommonData.EntityCommons.InitialDataCommon(), reader);
                }
                {
                    ProtoBuf.SubItemToken token = ProtoBuf.ProtoReader.StartSubItem(reader);
                    // Alliance (field 11) is a single nested message, merged into the current
                    // Alliance instance when one is already set.
                    var tmp = Read(obj.Alliance, reader);
                    ProtoBuf.ProtoReader.EndSubItem(token, reader);
                    if (!(tmp == default)) {
                        obj.Alliance = tmp;
                    }
                }
                break;
            case 12:
                if (obj == default) {
                    ProtoBuf.ProtoReader.NoteObject(obj = new global::CommonData.EntityCommons.InitialDataCommon(), reader);
                }
                {
                    // Stations (field 12) are appended to any existing array with the same
                    // consecutive-run loop used for the other repeated fields.
                    var oldArr = obj.Stations;
                    var newRoot = new global::System.Collections.Generic.List<global::CommonData.EntityCommons.AllianceStationCommon>();
                    var listField = reader.FieldNumber;
                    do {
                        ProtoBuf.SubItemToken token = ProtoBuf.ProtoReader.StartSubItem(reader);
                        var tmp = Read((global::CommonData.EntityCommons.AllianceStationCommon)null, reader);
                        ProtoBuf.ProtoReader.EndSubItem(token, reader);
                        newRoot.Add(tmp);
                    } while (reader.TryReadFieldHeader(listField));
                    var oldLen = oldArr == null ? 0 : oldArr.Length;
                    var newArr = new global::CommonData.EntityCommons.AllianceStationCommon[oldLen + newRoot.Count];
                    if (oldLen != 0) oldArr.CopyTo(newArr, 0);
                    newRoot.CopyTo(newArr, oldLen);
                    var tmp6 = newArr;
                    if (!(tmp6 == default)) {
                        obj.Stations = tmp6;
                    }
                }
                break;
            case 13:
                if (obj == default) {
                    ProtoBuf.ProtoReader.NoteObject(obj = new global::CommonData.EntityCommons.InitialDataCommon(), reader);
                }
                {
                    // Members (field 13) use the same pattern. A run of N consecutive field-13
                    // entries grows the array by exactly N slots.
                    var oldArr = obj.Members;
                    var newRoot = new global::System.Collections.Generic.List<global::CommonData.EntityCommons.AllianceMemberCommon>();
                    var listField = reader.FieldNumber;
                    do {
                        ProtoBuf.SubItemToken token = ProtoBuf.ProtoReader.StartSubItem(reader);
                        var tmp = Read((global::CommonData.EntityCommons.AllianceMemberCommon)null, reader);
                        ProtoBuf.ProtoReader.EndSubItem(token, reader);
                        newRoot.Add(tmp);
                    } while (reader.TryReadFieldHeader(listField));
                    var oldLen = oldArr == null ? 0 : oldArr.Length;
                    var newArr = new global::CommonData.EntityCommons.AllianceMemberCommon[oldLen + newRoot.Count];
                    if (oldLen != 0) oldArr.CopyTo(newArr, 0);
                    newRoot.CopyTo(newArr, oldLen);
                    var tmp7 = newArr;
                    if (!(tmp7 == default)) {
                        obj.Members = tmp7;
                    }
                }
                break;
            case 14:
                if (obj == default) {
                    ProtoBuf.ProtoReader.NoteObject(obj = new global::CommonData.EntityCommons.InitialDataCommon(), reader);
                }
                {
                    // Boosts (field 14) follow the same list pattern. Each element is read with
                    // null passed in, so it becomes a fresh instance.
                    var oldArr = obj.Boosts;
                    var newRoot = new global::System.Collections.Generic.List<global::CommonData.EntityCommons.PersonalAllianceBoostCommon>();
                    var listField = reader.FieldNumber;
                    do {
                        ProtoBuf.SubItemToken token = ProtoBuf.ProtoReader.StartSubItem(reader);
                        var tmp = Read((global::CommonData.EntityCommons.PersonalAllianceBoostCommon)null, reader);
                        ProtoBuf.ProtoReader.EndSubItem(token, reader);
                        newRoot.Add(tmp);
                    } while (reader.TryReadFieldHeader(listField));
                    var oldLen = oldArr == null ? 0 : oldArr.Length;
                    var newArr = new global::CommonData.EntityCommons.PersonalAllianceBoostCommon[oldLen + newRoot.Count];
                    if (oldLen != 0) oldArr.CopyTo(newArr, 0);
                    newRoot.CopyTo(newArr, oldLen);
                    var tmp8 = newArr;
                    if (!(tmp8 == default)) {
                        obj.Boosts = tmp8;
                    }
                }
                break;
            case 15:
                if (obj == default) {
                    ProtoBuf.ProtoReader.NoteObject(obj = new global::CommonData.EntityCommons.InitialDataCommon(), reader);
                }
                {
                    // AllianceGemDonationRedeems (field 15) use the same append steps. Existing
                    // elements keep their positions at the start of the new array.
                    var oldArr = obj.AllianceGemDonationRedeems;
                    var newRoot = new global::System.Collections.Generic.List<global::CommonData.EntityCommons.AllianceGemDonationRedeemCommon>();
                    var listField = reader.FieldNumber;
                    do {
                        ProtoBuf.SubItemToken token = ProtoBuf.ProtoReader.StartSubItem(reader);
                        var tmp = Read((global::CommonData.EntityCommons.AllianceGemDonationRedeemCommon)null, reader);
                        ProtoBuf.ProtoReader.EndSubItem(token, reader);
                        newRoot.Add(tmp);
                    } while (reader.TryReadFieldHeader(listField));
                    var oldLen = oldArr == null ? 0 : oldArr.Length;
                    var newArr = new global::CommonData.EntityCommons.AllianceGemDonationRedeemCommon[oldLen + newRoot.Count];
                    if (oldLen != 0) oldArr.CopyTo(newArr, 0);
                    newRoot.CopyTo(newArr, oldLen);
                    var tmp9 = newArr;
                    if (!(tmp9 == default)) {
                        obj.AllianceGemDonationRedeems = tmp9;
                    }
                }
                break;
            case 16:
                if (obj == default) {
                    ProtoBuf.ProtoReader.NoteObject(obj = new global::CommonData.EntityCommons.InitialDataCommon(), reader);
                }
                {
                    // Clusters (field 16) use the same list pattern. The temporary list lets any
                    // number of consecutive entries be read before the final array is sized.
                    var oldArr = obj.Clusters;
                    var newRoot = new global::System.Collections.Generic.List<global::CommonData.EntityCommons.ClusterCommon>();
                    var listField = reader.FieldNumber;
                    do {
                        ProtoBuf.SubItemToken token = ProtoBuf.ProtoReader.StartSubItem(reader);
                        var tmp = Read((global::CommonData.EntityCommons.ClusterCommon)null, reader);
                        ProtoBuf.ProtoReader.EndSubItem(token, reader);
                        newRoot.Add(tmp);
                    } while (reader.TryReadFieldHeader(listField));
                    var oldLen = oldArr == null ? 0 : oldArr.Length;
                    var newArr = new global::CommonData.EntityCommons.ClusterCommon[oldLen + newRoot.Count];
                    if (oldLen != 0) oldArr.CopyTo(newArr, 0);
                    newRoot.CopyTo(newArr, oldLen);
                    var tmp10 = newArr;
                    if (!(tmp10 == default)) {
                        obj.Clusters = tmp10;
                    }
                }
                break;
            case 17:
                if (obj == default) {
                    ProtoBuf.ProtoReader.NoteObject(obj = new global::CommonData.EntityCommons.InitialDataCommon(), reader);
                }
                {
                    // ParticipatedEvents (field 17) use the same list pattern. Field 18 has no
                    // case here, so a field-18 entry goes to the default branch and is skipped.
                    var oldArr = obj.ParticipatedEvents;
                    var newRoot = new global::System.Collections.Generic.List<global::CommonData.EntityCommons.EventDataCommon>();
                    var listField = reader.FieldNumber;
                    do {
                        ProtoBuf.SubItemToken token = ProtoBuf.ProtoReader.StartSubItem(reader);
                        var tmp = Read((global::CommonData.EntityCommons.EventDataCommon)null, reader);
                        ProtoBuf.ProtoReader.EndSubItem(token, reader);
                        newRoot.Add(tmp);
                    } while (reader.TryReadFieldHeader(listField));
                    var oldLen = oldArr == null ? 0 : oldArr.Length;
                    var newArr = new global::CommonData.EntityCommons.EventDataCommon[oldLen + newRoot.Count];
                    if (oldLen != 0) oldArr.CopyTo(newArr, 0);
                    newRoot.CopyTo(newArr, oldLen);
                    var tmp11 = newArr;
                    if (!(tmp11 == default)) {
                        obj.ParticipatedEvents = tmp11;
                    }
                }
                break;
            case 19:
                if (obj == default) {
                    ProtoBuf.ProtoReader.NoteObject(obj = new global::CommonData.EntityCommons.InitialDataCommon(), reader);
                }
                {
                    ProtoBuf.SubItemToken token = ProtoBuf.ProtoReader.StartSubItem(reader);
                    // Captured (field 19) is a single nested message, merged into its current
                    // value.
                    var tmp = Read(obj.Captured, reader);
                    ProtoBuf.ProtoReader.EndSubItem(token, reader);
                    if (!(tmp == default)) {
                        obj.Captured = tmp;
                    }
                }
                break;
            case 20:
                if (obj == default) {
                    ProtoBuf.ProtoReader.NoteObject(obj = new global::CommonData.EntityCommons.InitialDataCommon(), reader);
                }
                {
                    // Achievements (field 20) are appended with the same consecutive-run loop and
                    // concatenation.
                    var oldArr = obj.Achievements;
                    var newRoot = new global::System.Collections.Generic.List<global::CommonData.EntityCommons.AchievementCommon>();
                    var listField = reader.FieldNumber;
                    do {
                        ProtoBuf.SubItemToken token = ProtoBuf.ProtoReader.StartSubItem(reader);
                        var tmp = Read((global::CommonData.EntityCommons.AchievementCommon)null, reader);
                        ProtoBuf.ProtoReader.EndSubItem(token, reader);
                        newRoot.Add(tmp);
                    } while (reader.TryReadFieldHeader(listField));
                    var oldLen = oldArr == null ? 0 : oldArr.Length;
                    var newArr = new global::CommonData.EntityCommons.AchievementCommon[oldLen + newRoot.Count];
                    if (oldLen != 0) oldArr.CopyTo(newArr, 0);
                    newRoot.CopyTo(newArr, oldLen);
                    var tmp12 = newArr;
                    if (!(tmp12 == default)) {
                        obj.Achievements = tmp12;
                    }
                }
                break;
            case 21:
                if (obj == default) {
                    ProtoBuf.ProtoReader.NoteObject(obj = new global::CommonData.EntityCommons.InitialDataCommon(), reader);
                }
                {
                    // GemGifts (field 21) follow the same list pattern. Non-consecutive runs each
                    // add to the end of the array built so far.
                    var oldArr = obj.GemGifts;
                    var newRoot = new global::System.Collections.Generic.List<global::CommonData.EntityCommons.GemGiftCommon>();
                    var listField = reader.FieldNumber;
                    do {
                        ProtoBuf.SubItemToken token = ProtoBuf.ProtoReader.StartSubItem(reader);
                        var tmp = Read((global::CommonData.EntityCommons.GemGiftCommon)null, reader);
                        ProtoBuf.ProtoReader.EndSubItem(token, reader);
                        newRoot.Add(tmp);
                    } while (reader.TryReadFieldHeader(listField));
                    var oldLen = oldArr == null ? 0 : oldArr.Length;
                    var newArr = new global::CommonData.EntityCommons.GemGiftCommon[oldLen + newRoot.Count];
                    if (oldLen != 0) oldArr.CopyTo(newArr, 0);
                    newRoot.CopyTo(newArr, oldLen);
                    var tmp13 = newArr;
                    if (!(tmp13 == default)) {
                        obj.GemGifts = tmp13;
                    }
                }
                break;
            case 22:
                if (obj == default) {
                    ProtoBuf.ProtoReader.NoteObject(obj = new global::CommonData.EntityCommons.InitialDataCommon(), reader);
                }
                {
                    // Relics (field 22) are the last repeated field handled. They are appended to
                    // any existing Relics in the same way.
                    var oldArr = obj.Relics;
                    var newRoot = new global::System.Collections.Generic.List<global::CommonData.EntityCommons.RelicCommon>();
                    var listField = reader.FieldNumber;
                    do {
                        ProtoBuf.SubItemToken token = ProtoBuf.ProtoReader.StartSubItem(reader);
                        var tmp = Read((global::CommonData.EntityCommons.RelicCommon)null, reader);
                        ProtoBuf.ProtoReader.EndSubItem(token, reader);
                        newRoot.Add(tmp);
                    } while (reader.TryReadFieldHeader(listField));
                    var oldLen = oldArr == null ? 0 : oldArr.Length;
                    var newArr = new global::CommonData.EntityCommons.RelicCommon[oldLen + newRoot.Count];
                    if (oldLen != 0) oldArr.CopyTo(newArr, 0);
                    newRoot.CopyTo(newArr, oldLen);
                    var tmp14 = newArr;
                    if (!(tmp14 == default)) {
                        obj.Relics = tmp14;
                    }
                }
                break;
            // An unknown field number still forces obj to exist, so a message made only of
            // unrecognised fields still returns an instance.
            default:
                if (obj == default) {
                    ProtoBuf.ProtoReader.NoteObject(obj = new global::CommonData.EntityCommons.InitialDataCommon(), reader);
                }
                // SkipField uses the header's wire type to discard exactly this field's payload.
                // Without it, the next ReadFieldHeader would read from the middle of the unknown
                // data.
                reader.SkipField();
                break;
        }
        // This runs when the message had no fields at all and obj was passed in as null. An empty
        // message therefore yields a new default instance rather than null.
        if (obj == default) {
            ProtoBuf.ProtoReader.NoteObject(obj = new global::CommonData.EntityCommons.InitialDataCommon(), reader);
        }
        return obj;
    }

    /// <summary>
    /// Writes a LeaderboardDataCommon as protobuf fields 1, 2 and 3, in that order. Nested values
    /// are wrapped with StartSubItem and EndSubItem, which write the length prefix that a reader's
    /// StartSubItem later uses to bound the nested message.
    /// </summary>
    static void Write(global::CommonData.EntityCommons.LeaderboardDataCommon obj, ProtoBuf.ProtoWriter writer) {
        var type = (((object) obj).GetType());
        // Only the exact declared type is accepted. Any derived type is rejected through
        // ThrowUnexpectedSubtype before anything is written, so no partial output is produced for
        // it.
        if (type != (typeof (global::CommonData.EntityCommons.LeaderboardDataCommon))) {
            ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof (global::CommonData.EntityCommons.LeaderboardDataCommon), type);
        }
        {
            var tmp = obj.Rank;
            // A Rank of 0 is not written, so readers see the type's default for a missing field.
            // Example: Rank 5 writes header byte 0x08 (field 1 shifted left by 3, wire type 0)
            // followed by the varint 5.
            if (tmp != default) {
                ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, writer);
                ProtoBuf.ProtoWriter.WriteInt32(tmp, writer);
            }
        }
        {
            var obsArr = obj.Top;
            // A null Top writes nothing. On the reading side this cannot be told apart from an
            // empty collection.
            if (obsArr != default) {
                // Each element is written as its own field-2 entry with the length-delimited wire
                // type, one header per element and no packing. This layout matches the do/while
                // and TryReadFieldHeader loop used for repeated fields on the reading side.
                foreach (var ele in obsArr) {
                    // Null elements are skipped without a placeholder, so the count on the wire
                    // can be smaller than the collection's count. Example: [a, null, b] produces
                    // two field-2 entries, and a reader rebuilds a two-element array.
                    if (ele != default) {
                        ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.String, writer);
                        {
                            ProtoBuf.SubItemToken subToken;
                            // StartSubItem takes the element itself so that the writer can track
                            // it while its nested content is written. EndSubItem must follow the
                            // nested Write to close the length prefix.
                            subToken = ProtoBuf.ProtoWriter.StartSubItem(ele, writer);
                            // This resolves to the Write overload for the element's static type,
                            // which writes that element's own fields inside the sub-item.
                            Write(ele, writer);
                            ProtoBuf.ProtoWriter.EndSubItem(subToken, writer);
                        }
                    }
                }
            }
        }
        {
            // SurroundingEntries are written after Top as field 3, using the same per-element
            // headers, null skipping and sub-item wrapping as field 2.
            var obsArr = obj.SurroundingEntries;
            if (obsArr != default) {
                foreach (var ele in obsArr) {
                    if (ele != default) {
                        ProtoBuf.ProtoWriter.WriteFieldHeader(3, ProtoBuf.WireType.String, writer);
                        {
                            ProtoBuf.SubItemToken subToken;
                            subToken = ProtoBuf.ProtoWriter.StartSubItem(ele, writer);
                            Write(ele, writer);
                            ProtoBuf.ProtoWriter.EndSubItem(subToken, writer);
                        }
                    }
                }
            }
        }
    }
}
