/*
 * Hand-written protobuf-net readers and writers for the heal drone, heal timeline and initial-data
 * entity types, all part of a TypeModel subclass. Each reader loops over field headers and
 * dispatches on the field number. It creates the target object lazily and registers it with
 * NoteObject, skips unknown fields, and returns a non-null instance even for an empty message.
 * Each writer first rejects any runtime subtype, then emits each member under a fixed field
 * number. Nested objects and dictionary entries go inside StartSubItem/EndSubItem pairs and are
 * handed to Write or Read overloads of the same partial class.
 */
using System;
using System.Collections.Generic;
using CommonData.EntityCommons;
using ProtoBuf;
using ProtoBuf.Meta;

public sealed partial class CommonSerializer : TypeModel
{
    /// <summary>
    /// Fills value if one is passed in, otherwise builds a new one; field 1 is SentTime and field 2
    /// is PlayerId, matching the numbers the HealDroneCommon writer uses.
    /// </summary>
    private static HealDroneCommon Read(HealDroneCommon value, ProtoReader reader)
    {
        int field;
        // ReadFieldHeader returns 0 at the end of the current message or sub-item, which ends the
        // loop.
        while ((field = reader.ReadFieldHeader()) > 0) switch (field)
            {
                case 1:
                    // SentTime
                    if (value == null)
                    {
                        value = new HealDroneCommon();
                        // The instance is registered with the reader as soon as it exists, before
                        // any of its fields are assigned.
                        ProtoReader.NoteObject(value, reader);
                    }
                    // BclHelpers.ReadDateTime decodes the same encoding that
                    // BclHelpers.WriteDateTime produces in the writer below.
                    DateTime sentTime = BclHelpers.ReadDateTime(reader);
                    value.SentTime = sentTime;
                    break;
                case 2:
                    // PlayerId
                    if (value == null)
                    {
                        value = new HealDroneCommon();
                        ProtoReader.NoteObject(value, reader);
                    }
                    Guid playerId = BclHelpers.ReadGuid(reader);
                    value.PlayerId = playerId;
                    break;
                // Unrecognised field numbers are skipped, so a message carrying extra fields still
                // parses into the known ones.
                default:
                    if (value == null)
                    {
                        value = new HealDroneCommon();
                        ProtoReader.NoteObject(value, reader);
                    }
                    reader.SkipField();
                    break;
            }
        // With no fields at all (for example an empty sub-message, where ReadFieldHeader returns 0
        // at once), a default instance is still created, so the method never returns null.
        if (value == null)
        {
            value = new HealDroneCommon();
            ProtoReader.NoteObject(value, reader);
        }
        return value;
    }

    /// <summary>
    /// Reads the TimeLine dictionary from repeated field 1, where each occurrence is one
    /// length-delimited key/value entry.
    /// </summary>
    private static HealTimeLineCommon Read(HealTimeLineCommon value, ProtoReader reader)
    {
        int field;
        while ((field = reader.ReadFieldHeader()) > 0) switch (field)
            {
                case 1:
                    // TimeLine
                    if (value == null)
                    {
                        value = new HealTimeLineCommon();
                        ProtoReader.NoteObject(value, reader);
                    }
                    // An existing dictionary is filled in place; a new one is created only when
                    // TimeLine is null.
                    var timeLine = value.TimeLine;
                    var oldVal = timeLine;
                    if (timeLine == null) timeLine = new Dictionary<DateTime, Int32>();
                    // The current field number is kept so that the do/while consumes every
                    // consecutive occurrence of the same field in one pass through
                    // TryReadFieldHeader.
                    int fieldNumber = reader.FieldNumber;
                    do
                    {
                        // Entries are added through ICollection<KeyValuePair>.Add, which on a
                        // Dictionary throws ArgumentException for a key already present, so a
                        // stream repeating a DateTime key fails instead of overwriting.
                        var target = timeLine;
                        DateTime key;
                        // Key and value start at default(DateTime) and 0; an entry whose
                        // sub-message lacks one of them keeps that default. For example, an entry
                        // holding only a key is read back with a value of 0.
                        key = default(DateTime);
                        Int32 val;
                        val = 0;
                        var pair = new KeyValuePair<DateTime, Int32>(key, val);
                        // The token bounds the pair reader to this one length-prefixed entry;
                        // EndSubItem must follow with the same token before the next header is
                        // read.
                        var token = ProtoReader.StartSubItem(reader);
                        var readPair = Read(pair, reader);
                        ProtoReader.EndSubItem(token, reader);
                        ((ICollection<KeyValuePair<DateTime, Int32>>) target).Add(readPair);
                    } while (reader.TryReadFieldHeader(fieldNumber));
                    var newVal = timeLine;
                    // Assigns back only when a new dictionary was created, since an existing one
                    // was already filled in place.
                    if (newVal != oldVal) value.TimeLine = newVal;
                    break;
                default:
                    if (value == null)
                    {
                        value = new HealTimeLineCommon();
                        ProtoReader.NoteObject(value, reader);
                    }
                    reader.SkipField();
                    break;
            }
        if (value == null)
        {
            value = new HealTimeLineCommon();
            ProtoReader.NoteObject(value, reader);
        }
        return value;
    }

    /// <summary>
    /// SentTime is always written, even when it holds the default value; PlayerId is written only
    /// when it differs from Guid.Empty.
    /// </summary>
    private static void Write(HealDroneCommon value, ProtoWriter writer)
    {
        // Only the exact type is written; a derived instance is passed to ThrowUnexpectedSubtype
        // instead of being serialized with only the base fields.
        if (value.GetType() != typeof (HealDroneCommon))
        {
            ThrowUnexpectedSubtype(typeof (HealDroneCommon), value.GetType());
        }
        DateTime sentTime = value.SentTime;
        // BclHelpers writes DateTime and Guid as length-delimited sub-messages, which is why the
        // header uses WireType.String.
        ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
        BclHelpers.WriteDateTime(sentTime, writer);
        Guid playerId = value.PlayerId;
        if (playerId != Guid.Empty)
        {
            ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
            BclHelpers.WriteGuid(playerId, writer);
        }
    }

    /// <summary>
    /// Each dictionary entry becomes its own field-1 occurrence wrapping one key/value pair. A null
    /// or empty dictionary writes nothing, and the reader then leaves TimeLine as it finds it.
    /// </summary>
    private static void Write(HealTimeLineCommon value, ProtoWriter writer)
    {
        if (value.GetType() != typeof (HealTimeLineCommon))
        {
            ThrowUnexpectedSubtype(typeof (HealTimeLineCommon), value.GetType());
        }
        var dictionary = value.TimeLine;
        if (dictionary != null)
        {
            foreach (KeyValuePair<DateTime, Int32> current in dictionary)
            {
                ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
                // A null instance is passed because the KeyValuePair being written is a struct
                // copy rather than a tracked object.
                var token = ProtoWriter.StartSubItem(null, writer);
                // The per-pair Write overload produces the entry that the KeyValuePair Read
                // overload consumes on the reading side.
                Write(current, writer);
                ProtoWriter.EndSubItem(token, writer);
            }
        }
    }

    /// <summary>
    /// Writes the members in ascending field order, 1 to 17 and then 19 to 22. Single objects are
    /// written once when non-null. Arrays become repeated fields with one header per element, and
    /// null elements are skipped: Buildings [a, null, b] writes two field-2 entries, and a reader
    /// sees a two-element sequence.
    /// </summary>
    private static void Write(InitialDataCommon value, ProtoWriter writer)
    {
        if (value.GetType() != typeof (InitialDataCommon))
        {
            ThrowUnexpectedSubtype(typeof (InitialDataCommon), value.GetType());
        }
        PlayerCommon player = value.Player;
        if (player != null)
        {
            ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
            // The sub-item token must be closed with EndSubItem after the nested Write so that the
            // length prefix of the nested message is completed.
            var token = ProtoWriter.StartSubItem(player, writer);
            Write(player, writer);
            ProtoWriter.EndSubItem(token, writer);
        }
        BuildingCommon[] buildings = value.Buildings;
        if (buildings != null)
        {
            foreach (BuildingCommon building in buildings)
            {
                // Null entries produce no output, so element positions are not preserved across a
                // round trip.
                if (building == null) continue;
                ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
                var token = ProtoWriter.StartSubItem(building, writer);
                Write(building, writer);
                ProtoWriter.EndSubItem(token, writer);
            }
        }
        DroneBuildProcessCommon[] droneBuildProcesses = value.DroneBuildProcesses;
        if (droneBuildProcesses != null)
        {
            foreach (DroneBuildProcessCommon process in droneBuildProcesses)
            {
                if (process == null) continue;
                ProtoWriter.WriteFieldHeader(3, WireType.String, writer);
                var token = ProtoWriter.StartSubItem(process, writer);
                Write(process, writer);
                ProtoWriter.EndSubItem(token, writer);
            }
        }
        UnitCommon[] units = value.Units;
        if (units != null)
        {
            foreach (UnitCommon unit in units)
            {
                if (unit == null) continue;
                ProtoWriter.WriteFieldHeader(4, WireType.String, writer);
                var token = ProtoWriter.StartSubItem(unit, writer);
                Write(unit, writer);
                ProtoWriter.EndSubItem(token, writer);
            }
        }
        UnitUpgradeCommon[] unitUpgrades = value.UnitUpgrades;
        if (unitUpgrades != null)
        {
            foreach (UnitUpgradeCommon upgrade in unitUpgrades)
            {
                if (upgrade == null) continue;
                ProtoWriter.WriteFieldHeader(5, WireType.String, writer);
                var token = ProtoWriter.StartSubItem(upgrade, writer);
                Write(upgrade, writer);
                ProtoWriter.EndSubItem(token, writer);
            }
        }
        DailyRewardCommon dailyReward = value.DailyReward;
        if (dailyReward != null)
        {
            ProtoWriter.WriteFieldHeader(6, WireType.String, writer);
            var token = ProtoWriter.StartSubItem(dailyReward, writer);
            Write(dailyReward, writer);
            ProtoWriter.EndSubItem(token, writer);
        }
        FriendCommon[] friends = value.Friends;
        if (friends != null)
        {
            foreach (FriendCommon friend in friends)
            {
                if (friend == null) continue;
                ProtoWriter.WriteFieldHeader(7, WireType.String, writer);
                var token = ProtoWriter.StartSubItem(friend, writer);
                Write(friend, writer);
                ProtoWriter.EndSubItem(token, writer);
            }
        }
        PlayerActivityCommon playerActivity = value.PlayerActivity;
        if (playerActivity != null)
        {
            ProtoWriter.WriteFieldHeader(8, WireType.String, writer);
            var token = ProtoWriter.StartSubItem(playerActivity, writer);
            Write(playerActivity, writer);
            ProtoWriter.EndSubItem(token, writer);
        }
        // Written as raw length-delimited bytes; a non-null empty array still emits field 9 with
        // zero length, while a null array emits nothing.
        byte[] tutorialCheckpoints = value.TutorialCheckpoints;
        if (tutorialCheckpoints != null)
        {
            ProtoWriter.WriteFieldHeader(9, WireType.String, writer);
            ProtoWriter.WriteBytes(tutorialCheckpoints, writer);
        }
        // SessionNumber is written only when it is nonzero, so 0 is implied by absence. As a
        // varint, a negative value takes ten bytes on the wire.
        Int32 sessionNumber = value.SessionNumber;
        if (sessionNumber != 0)
        {
            ProtoWriter.WriteFieldHeader(10, WireType.Variant, writer);
            ProtoWriter.WriteInt32(sessionNumber, writer);
        }
        // Alliance is a single nested object, unlike the repeated Stations, Members and Boosts
        // arrays that follow it in fields 12 to 14.
        AllianceCommon alliance = value.Alliance;
        if (alliance != null)
        {
            ProtoWriter.WriteFieldHeader(11, WireType.String, writer);
            var token = ProtoWriter.StartSubItem(alliance, writer);
            Write(alliance, writer);
            ProtoWriter.EndSubItem(token, writer);
        }
        AllianceStationCommon[] stations = value.Stations;
        if (stations != null)
        {
            foreach (AllianceStationCommon station in stations)
            {
                if (station == null) continue;
                ProtoWriter.WriteFieldHeader(12, WireType.String, writer);
                var token = ProtoWriter.StartSubItem(station, writer);
                Write(station, writer);
                ProtoWriter.EndSubItem(token, writer);
            }
        }
        AllianceMemberCommon[] members = value.Members;
        if (members != null)
        {
            foreach (AllianceMemberCommon member in members)
            {
                if (member == null) continue;
                ProtoWriter.WriteFieldHeader(13, WireType.String, writer);
                var token = ProtoWriter.StartSubItem(member, writer);
                Write(member, writer);
                ProtoWriter.EndSubItem(token, writer);
            }
        }
        PersonalAllianceBoostCommon[] boosts = value.Boosts;
        if (boosts != null)
        {
            foreach (PersonalAllianceBoostCommon boost in boosts)
            {
                if (boost == null) continue;
                ProtoWriter.WriteFieldHeader(14, WireType.String, writer);
                var token = ProtoWriter.StartSubItem(boost, writer);
                Write(boost, writer);
                ProtoWriter.EndSubItem(token, writer);
            }
        }
        AllianceGemDonationRedeemCommon[] allianceGemDonationRedeems = value.AllianceGemDonationRedeems;
        if (allianceGemDonationRedeems != null)
        {
            foreach (AllianceGemDonationRedeemCommon redeem in allianceGemDonationRedeems)
            {
                if (redeem == null) continue;
                ProtoWriter.WriteFieldHeader(15, WireType.String, writer);
                var token = ProtoWriter.StartSubItem(redeem, writer);
                Write(redeem, writer);
                ProtoWriter.EndSubItem(token, writer);
            }
        }
        // Clusters follow the same pattern as the other arrays: a repeated field 16, one sub-item
        // per non-null element.
        ClusterCommon[] clusters = value.Clusters;
        if (clusters != null)
        {
            foreach (ClusterCommon cluster in clusters)
            {
                if (cluster == null) continue;
                ProtoWriter.WriteFieldHeader(16, WireType.String, writer);
                var token = ProtoWriter.StartSubItem(cluster, writer);
                Write(cluster, writer);
                ProtoWriter.EndSubItem(token, writer);
            }
        }
        EventDataCommon[] participatedEvents = value.ParticipatedEvents;
        if (participatedEvents != null)
        {
            foreach (EventDataCommon participatedEvent in participatedEvents)
            {
                if (participatedEvent == null) continue;
                ProtoWriter.WriteFieldHeader(17, WireType.String, writer);
                var token = ProtoWriter.StartSubItem(participatedEvent, writer);
                Write(participatedEvent, writer);
                ProtoWriter.EndSubItem(token, writer);
            }
        }
        // Captured is a single nested object written under field 19, directly after
        // ParticipatedEvents in field 17.
        CapturedDataCommon captured = value.Captured;
        if (captured != null)
        {
            ProtoWriter.WriteFieldHeader(19, WireType.String, writer);
            var token = ProtoWriter.StartSubItem(captured, writer);
            Write(captured, writer);
            ProtoWriter.EndSubItem(token, writer);
        }
        AchievementCommon[] achievements = value.Achievements;
        if (achievements != null)
        {
            foreach (AchievementCommon achievement in achievements)
            {
                if (achievement == null) continue;
                ProtoWriter.WriteFieldHeader(20, WireType.String, writer);
                var token = ProtoWriter.StartSubItem(achievement, writer);
                Write(achievement, writer);
                ProtoWriter.EndSubItem(token, writer);
            }
        }
        GemGiftCommon[] gemGifts = value.GemGifts;
        if (gemGifts != null)
        {
            foreach (GemGiftCommon gemGift in gemGifts)
            {
                if (gemGift == null) continue;
                ProtoWriter.WriteFieldHeader(21, WireType.String, writer);
                var token = ProtoWriter.StartSubItem(gemGift, writer);
                Write(gemGift, writer);
                ProtoWriter.EndSubItem(token, writer);
            }
        }
        // Relics are the last member written, as repeated field 22; nothing else is written after
        // this loop.
        RelicCommon[] relics = value.Relics;
        if (relics != null)
        {
            foreach (RelicCommon relic in relics)
            {
                if (relic == null) continue;
                ProtoWriter.WriteFieldHeader(22, WireType.String, writer);
                var token = ProtoWriter.StartSubItem(relic, writer);
                Write(relic, writer);
                ProtoWriter.EndSubItem(token, writer);
            }
        }
    }
}
