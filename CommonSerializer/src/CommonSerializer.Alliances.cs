/*
 * Converts alliance, alliance member, alliance station, alliance raid and area records to and from
 * protobuf-net's wire format, as members of a custom TypeModel. Each Write method first rejects
 * any subclass instance. It then emits fields in ascending field-number order, leaving out fields
 * that hold the type default (empty Guid, zero, false, null), while DateTime fields are always
 * emitted. Each Read method loops over field headers until the reader reports the end of the
 * current message, creates the target object lazily on the first header, registers it with the
 * reader, and skips field numbers it does not know. Because a non-null value passed in is updated
 * rather than replaced, reads merge into existing objects, and the area container appends decoded
 * areas to any array it already holds.
 */
using CommonData.EntityCommons;
using ProtoBuf;
using ProtoBuf.Meta;
using System;
using System.Collections.Generic;

public sealed partial class CommonSerializer : TypeModel
{
  /// <summary>
  /// Maps field numbers 1 to 11 onto the raid's properties. Any other number is skipped, so a
  /// message carrying extra fields still decodes. When value is passed in non-null, only the fields
  /// present in the stream are overwritten and the rest keep their current values. The result is
  /// never null, even for a message with no fields.
  /// </summary>
  private static AllianceRaidCommon Read(AllianceRaidCommon value, ProtoReader source)
  {
    // ReadFieldHeader returns 0 at the end of the current message or sub-item, which ends the
    // loop. Fields may arrive in any order, and a field number seen twice overwrites the earlier
    // value.
    while (source.ReadFieldHeader() > 0)
    {
      switch (source.FieldNumber)
      {
        case 1:
          // The same lazy creation is repeated in every case so the object exists before any
          // property is set, whichever field happens to come first. NoteObject registers the new
          // instance with the reader at the moment it is created.
          if (value == null)
          {
            object instance = new AllianceRaidCommon();
            ProtoReader.NoteObject(instance, source);
            value = (AllianceRaidCommon)instance;
          }
          // Guids are read through BclHelpers, which matches the length-delimited form that
          // BclHelpers.WriteGuid produces on the write side.
          Guid guid1 = BclHelpers.ReadGuid(source);
          value.AttackerAllianceId = guid1;
          continue;
        case 2:
          if (value == null)
          {
            object instance = new AllianceRaidCommon();
            ProtoReader.NoteObject(instance, source);
            value = (AllianceRaidCommon)instance;
          }
          string str = source.ReadString();
          // A null string from the reader leaves AttackerAllianceName untouched, so merging into
          // an existing raid keeps its previous name.
          if (str != null)
          {
            value.AttackerAllianceName = str;
            continue;
          }
          continue;
        case 3:
          if (value == null)
          {
            object instance = new AllianceRaidCommon();
            ProtoReader.NoteObject(instance, source);
            value = (AllianceRaidCommon)instance;
          }
          Guid guid2 = BclHelpers.ReadGuid(source);
          value.AllianceRaidId = guid2;
          continue;
        case 4:
          if (value == null)
          {
            object instance = new AllianceRaidCommon();
            ProtoReader.NoteObject(instance, source);
            value = (AllianceRaidCommon)instance;
          }
          Guid guid3 = BclHelpers.ReadGuid(source);
          value.TargetAllianceId = guid3;
          continue;
        case 5:
          if (value == null)
          {
            object instance = new AllianceRaidCommon();
            ProtoReader.NoteObject(instance, source);
            value = (AllianceRaidCommon)instance;
          }
          Guid guid4 = BclHelpers.ReadGuid(source);
          value.TargetId = guid4;
          continue;
        case 6:
          if (value == null)
          {
            object instance = new AllianceRaidCommon();
            ProtoReader.NoteObject(instance, source);
            value = (AllianceRaidCommon)instance;
          }
          DateTime dateTime1 = BclHelpers.ReadDateTime(source);
          value.StartTime = dateTime1;
          continue;
        case 7:
          if (value == null)
          {
            object instance = new AllianceRaidCommon();
            ProtoReader.NoteObject(instance, source);
            value = (AllianceRaidCommon)instance;
          }
          DateTime dateTime2 = BclHelpers.ReadDateTime(source);
          value.EndTime = dateTime2;
          continue;
        case 8:
          if (value == null)
          {
            object instance = new AllianceRaidCommon();
            ProtoReader.NoteObject(instance, source);
            value = (AllianceRaidCommon)instance;
          }
          bool flag = source.ReadBoolean();
          value.IsCompleted = flag;
          continue;
        case 9:
          if (value == null)
          {
            object instance = new AllianceRaidCommon();
            ProtoReader.NoteObject(instance, source);
            value = (AllianceRaidCommon)instance;
          }
          // Progress is held as a single byte, so it is read with ReadByte rather than ReadInt32.
          byte num = source.ReadByte();
          value.Progress = num;
          continue;
        case 10:
          if (value == null)
          {
            object instance = new AllianceRaidCommon();
            ProtoReader.NoteObject(instance, source);
            value = (AllianceRaidCommon)instance;
          }
          Guid guid5 = BclHelpers.ReadGuid(source);
          value.ClusterId = guid5;
          continue;
        case 11:
          if (value == null)
          {
            object instance = new AllianceRaidCommon();
            ProtoReader.NoteObject(instance, source);
            value = (AllianceRaidCommon)instance;
          }
          int num1 = source.ReadInt32();
          value.AreaId = num1;
          continue;
        default:
          // Unknown field numbers still create the object first, so a message made only of unknown
          // fields yields an empty instance. Then the field's payload is skipped whatever its wire
          // type.
          if (value == null)
          {
            object instance = new AllianceRaidCommon();
            ProtoReader.NoteObject(instance, source);
            value = (AllianceRaidCommon)instance;
          }
          source.SkipField();
          continue;
      }
    }
    // Reached with value still null only when the message held no fields at all, for example an
    // empty sub-item. An empty object is returned so callers never receive null.
    if (value == null)
    {
      object instance = new AllianceRaidCommon();
      ProtoReader.NoteObject(instance, source);
      value = (AllianceRaidCommon)instance;
    }
    return value;
  }

  /// <summary>
  /// Writes member fields 1 to 5, the same numbers that the matching Read expects. Default-valued
  /// fields are left out, and the reader's freshly created object then supplies those defaults.
  /// </summary>
  private static void Write(AllianceMemberCommon value, ProtoWriter dest)
  {
    // Only the exact type is accepted. A subclass instance makes ThrowUnexpectedSubtype throw
    // instead of silently dropping the subclass's extra state.
    if (((object) value).GetType() != typeof (AllianceMemberCommon))
      TypeModel.ThrowUnexpectedSubtype(typeof (AllianceMemberCommon), ((object) value).GetType());
    Guid playerId = value.PlayerId;
    // An empty PlayerId is not written. The reader never sees field 1, and a new member keeps
    // Guid.Empty.
    if (playerId != Guid.Empty)
    {
      ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
      BclHelpers.WriteGuid(playerId, dest);
    }
    byte roleType = value.RoleType;
    // RoleType is a byte but goes out as a varint. A value of 0 is omitted, and any other value
    // such as 3 is written as header 2 followed by a single varint byte.
    if (roleType != (byte) 0)
    {
      ProtoWriter.WriteFieldHeader(2, WireType.Variant, dest);
      ProtoWriter.WriteByte(roleType, dest);
    }
    int allianceCreditEarned = value.AllianceCreditEarned;
    if (allianceCreditEarned != 0)
    {
      ProtoWriter.WriteFieldHeader(3, WireType.Variant, dest);
      ProtoWriter.WriteInt32(allianceCreditEarned, dest);
    }
    // Both DateTime fields are written unconditionally, even when they hold default(DateTime), so
    // the reader always assigns MemberJoinedTime and LastLoginTime.
    DateTime memberJoinedTime = value.MemberJoinedTime;
    ProtoWriter.WriteFieldHeader(4, WireType.String, dest);
    BclHelpers.WriteDateTime(memberJoinedTime, dest);
    DateTime lastLoginTime = value.LastLoginTime;
    ProtoWriter.WriteFieldHeader(5, WireType.String, dest);
    BclHelpers.WriteDateTime(lastLoginTime, dest);
  }

  /// <summary>
  /// Decodes the member fields written above. The parameter named input is the reader, and the
  /// field-to-property mapping is the same as in Write.
  /// </summary>
  private static AllianceMemberCommon Read(AllianceMemberCommon value, ProtoReader input)
  {
    while (input.ReadFieldHeader() > 0)
    {
      switch (input.FieldNumber)
      {
        case 1:
          if (value == null)
          {
            value = new AllianceMemberCommon();
            ProtoReader.NoteObject((object) value, input);
          }
          Guid guid1 = BclHelpers.ReadGuid(input);
          value.PlayerId = guid1;
          continue;
        case 2:
          if (value == null)
          {
            value = new AllianceMemberCommon();
            ProtoReader.NoteObject((object) value, input);
          }
          byte num1 = input.ReadByte();
          value.RoleType = num1;
          continue;
        case 3:
          if (value == null)
          {
            value = new AllianceMemberCommon();
            ProtoReader.NoteObject((object) value, input);
          }
          int num2 = input.ReadInt32();
          value.AllianceCreditEarned = num2;
          continue;
        case 4:
          if (value == null)
          {
            value = new AllianceMemberCommon();
            ProtoReader.NoteObject((object) value, input);
          }
          DateTime dateTime1 = BclHelpers.ReadDateTime(input);
          value.MemberJoinedTime = dateTime1;
          continue;
        case 5:
          if (value == null)
          {
            value = new AllianceMemberCommon();
            ProtoReader.NoteObject((object) value, input);
          }
          DateTime dateTime2 = BclHelpers.ReadDateTime(input);
          value.LastLoginTime = dateTime2;
          continue;
        default:
          if (value == null)
          {
            value = new AllianceMemberCommon();
            ProtoReader.NoteObject((object) value, input);
          }
          // Field numbers other than 1 to 5 are skipped so that extra fields do not stop the
          // decode.
          input.SkipField();
          continue;
      }
    }
    // Only an empty message reaches here with value null. It still produces a member with all
    // default properties.
    if (value == null)
    {
      value = new AllianceMemberCommon();
      ProtoReader.NoteObject((object) value, input);
    }
    return value;
  }

  /// <summary>
  /// Writes alliance fields 1 to 7 in ascending order. Every field is optional on the wire: Guids
  /// are left out when empty, numbers when zero, and Name when null.
  /// </summary>
  private static void Write(AllianceCommon value, ProtoWriter dest)
  {
    if (((object) value).GetType() != typeof (AllianceCommon))
      TypeModel.ThrowUnexpectedSubtype(typeof (AllianceCommon), ((object) value).GetType());
    Guid clusterId = value.ClusterId;
    if (clusterId != Guid.Empty)
    {
      ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
      BclHelpers.WriteGuid(clusterId, dest);
    }
    int areaId = value.AreaId;
    if (areaId != 0)
    {
      ProtoWriter.WriteFieldHeader(2, WireType.Variant, dest);
      ProtoWriter.WriteInt32(areaId, dest);
    }
    Guid id = value.Id;
    if (id != Guid.Empty)
    {
      ProtoWriter.WriteFieldHeader(3, WireType.String, dest);
      BclHelpers.WriteGuid(id, dest);
    }
    string name = value.Name;
    // Only null is checked, so an empty Name is still written as a zero-length string field, and
    // Read then assigns that empty string.
    if (name != null)
    {
      ProtoWriter.WriteFieldHeader(4, WireType.String, dest);
      ProtoWriter.WriteString(name, dest);
    }
    int allianceCredit = value.AllianceCredit;
    if (allianceCredit != 0)
    {
      ProtoWriter.WriteFieldHeader(5, WireType.Variant, dest);
      ProtoWriter.WriteInt32(allianceCredit, dest);
    }
    byte level = value.Level;
    if (level != (byte) 0)
    {
      ProtoWriter.WriteFieldHeader(6, WireType.Variant, dest);
      ProtoWriter.WriteByte(level, dest);
    }
    int alliancePoints = value.AlliancePoints;
    // This is the last field, so returning early when AlliancePoints is zero skips only field 7
    // and nothing else.
    if (alliancePoints == 0)
      return;
    ProtoWriter.WriteFieldHeader(7, WireType.Variant, dest);
    ProtoWriter.WriteInt32(alliancePoints, dest);
  }

  /// <summary>
  /// The parameter named dest is the reader here. Field numbers 1 to 7 line up with the
  /// AllianceCommon Write above.
  /// </summary>
  private static AllianceCommon Read(AllianceCommon value, ProtoReader dest)
  {
    while (dest.ReadFieldHeader() > 0)
    {
      switch (dest.FieldNumber)
      {
        case 1:
          if (value == null)
          {
            value = new AllianceCommon();
            ProtoReader.NoteObject((object) value, dest);
          }
          Guid guid1 = BclHelpers.ReadGuid(dest);
          value.ClusterId = guid1;
          continue;
        case 2:
          if (value == null)
          {
            value = new AllianceCommon();
            ProtoReader.NoteObject((object) value, dest);
          }
          int num1 = dest.ReadInt32();
          value.AreaId = num1;
          continue;
        case 3:
          if (value == null)
          {
            value = new AllianceCommon();
            ProtoReader.NoteObject((object) value, dest);
          }
          Guid guid2 = BclHelpers.ReadGuid(dest);
          value.Id = guid2;
          continue;
        case 4:
          if (value == null)
          {
            value = new AllianceCommon();
            ProtoReader.NoteObject((object) value, dest);
          }
          string str = dest.ReadString();
          // A null string leaves Name unchanged, so merging into an existing alliance keeps its
          // old name.
          if (str != null)
          {
            value.Name = str;
            continue;
          }
          continue;
        case 5:
          if (value == null)
          {
            value = new AllianceCommon();
            ProtoReader.NoteObject((object) value, dest);
          }
          int num2 = dest.ReadInt32();
          value.AllianceCredit = num2;
          continue;
        case 6:
          if (value == null)
          {
            value = new AllianceCommon();
            ProtoReader.NoteObject((object) value, dest);
          }
          byte num3 = dest.ReadByte();
          value.Level = num3;
          continue;
        case 7:
          if (value == null)
          {
            value = new AllianceCommon();
            ProtoReader.NoteObject((object) value, dest);
          }
          int num4 = dest.ReadInt32();
          value.AlliancePoints = num4;
          continue;
        default:
          if (value == null)
          {
            value = new AllianceCommon();
            ProtoReader.NoteObject((object) value, dest);
          }
          // Unknown field numbers are skipped after making sure the object exists.
          dest.SkipField();
          continue;
      }
    }
    // This branch is taken only for a message with no fields, so the caller always gets an
    // alliance back.
    if (value == null)
    {
      value = new AllianceCommon();
      ProtoReader.NoteObject((object) value, dest);
    }
    return value;
  }

  /// <summary>
  /// Writes station fields 1 to 15. The four Guids, the ints and the bool are omitted at their
  /// defaults, while the three DateTime fields, 12, 14 and 15, are always present.
  /// </summary>
  private static void Write(AllianceStationCommon value, ProtoWriter dest)
  {
    if (((object) value).GetType() != typeof (AllianceStationCommon))
      TypeModel.ThrowUnexpectedSubtype(typeof (AllianceStationCommon), ((object) value).GetType());
    Guid id1 = value.Id;
    if (id1 != Guid.Empty)
    {
      ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
      BclHelpers.WriteGuid(id1, dest);
    }
    Guid allianceId = value.AllianceId;
    if (allianceId != Guid.Empty)
    {
      ProtoWriter.WriteFieldHeader(2, WireType.String, dest);
      BclHelpers.WriteGuid(allianceId, dest);
    }
    Guid clusterId = value.ClusterId;
    if (clusterId != Guid.Empty)
    {
      ProtoWriter.WriteFieldHeader(3, WireType.String, dest);
      BclHelpers.WriteGuid(clusterId, dest);
    }
    Guid repairId = value.RepairId;
    if (repairId != Guid.Empty)
    {
      ProtoWriter.WriteFieldHeader(4, WireType.String, dest);
      BclHelpers.WriteGuid(repairId, dest);
    }
    int subType = value.SubType;
    if (subType != 0)
    {
      ProtoWriter.WriteFieldHeader(5, WireType.Variant, dest);
      ProtoWriter.WriteInt32(subType, dest);
    }
    int level = value.Level;
    if (level != 0)
    {
      ProtoWriter.WriteFieldHeader(6, WireType.Variant, dest);
      ProtoWriter.WriteInt32(level, dest);
    }
    bool isUpgrading = value.IsUpgrading;
    // IsUpgrading is only written when true. A false value is simply absent, and the reader's new
    // object defaults to false.
    if (isUpgrading)
    {
      ProtoWriter.WriteFieldHeader(7, WireType.Variant, dest);
      ProtoWriter.WriteBoolean(isUpgrading, dest);
    }
    int plasticContributed = value.PlasticContributed;
    if (plasticContributed != 0)
    {
      ProtoWriter.WriteFieldHeader(8, WireType.Variant, dest);
      ProtoWriter.WriteInt32(plasticContributed, dest);
    }
    int alloyContributed = value.AlloyContributed;
    if (alloyContributed != 0)
    {
      ProtoWriter.WriteFieldHeader(9, WireType.Variant, dest);
      ProtoWriter.WriteInt32(alloyContributed, dest);
    }
    int exoContributed = value.ExoContributed;
    if (exoContributed != 0)
    {
      ProtoWriter.WriteFieldHeader(10, WireType.Variant, dest);
      ProtoWriter.WriteInt32(exoContributed, dest);
    }
    int state = value.State;
    if (state != 0)
    {
      ProtoWriter.WriteFieldHeader(11, WireType.Variant, dest);
      ProtoWriter.WriteInt32(state, dest);
    }
    // Field 12 is written without a default check, between optional int fields, and the field
    // numbers still rise in order on the wire.
    DateTime lastRingChangedTime = value.LastRingChangedTime;
    ProtoWriter.WriteFieldHeader(12, WireType.String, dest);
    BclHelpers.WriteDateTime(lastRingChangedTime, dest);
    int galaxySlotNumber = value.GalaxySlotNumber;
    if (galaxySlotNumber != 0)
    {
      ProtoWriter.WriteFieldHeader(13, WireType.Variant, dest);
      ProtoWriter.WriteInt32(galaxySlotNumber, dest);
    }
    // RepairStartedTime and DeactivationTime are always emitted, even at default(DateTime).
    DateTime repairStartedTime = value.RepairStartedTime;
    ProtoWriter.WriteFieldHeader(14, WireType.String, dest);
    BclHelpers.WriteDateTime(repairStartedTime, dest);
    DateTime deactivationTime = value.DeactivationTime;
    ProtoWriter.WriteFieldHeader(15, WireType.String, dest);
    BclHelpers.WriteDateTime(deactivationTime, dest);
  }

  /// <summary>
  /// Decodes the station fields 1 to 15 written above into value. It creates value on the first
  /// header if the caller passed null.
  /// </summary>
  private static AllianceStationCommon Read(AllianceStationCommon value, ProtoReader dest)
  {
    while (dest.ReadFieldHeader() > 0)
    {
      switch (dest.FieldNumber)
      {
        case 1:
          if (value == null)
          {
            value = new AllianceStationCommon();
            ProtoReader.NoteObject((object) value, dest);
          }
          Guid guid1 = BclHelpers.ReadGuid(dest);
          value.Id = guid1;
          continue;
        case 2:
          if (value == null)
          {
            value = new AllianceStationCommon();
            ProtoReader.NoteObject((object) value, dest);
          }
          Guid guid2 = BclHelpers.ReadGuid(dest);
          value.AllianceId = guid2;
          continue;
        case 3:
          if (value == null)
          {
            value = new AllianceStationCommon();
            ProtoReader.NoteObject((object) value, dest);
          }
          Guid guid3 = BclHelpers.ReadGuid(dest);
          value.ClusterId = guid3;
          continue;
        case 4:
          if (value == null)
          {
            value = new AllianceStationCommon();
            ProtoReader.NoteObject((object) value, dest);
          }
          Guid guid4 = BclHelpers.ReadGuid(dest);
          value.RepairId = guid4;
          continue;
        case 5:
          if (value == null)
          {
            value = new AllianceStationCommon();
            ProtoReader.NoteObject((object) value, dest);
          }
          int num1 = dest.ReadInt32();
          value.SubType = num1;
          continue;
        case 6:
          if (value == null)
          {
            value = new AllianceStationCommon();
            ProtoReader.NoteObject((object) value, dest);
          }
          int num2 = dest.ReadInt32();
          value.Level = num2;
          continue;
        case 7:
          if (value == null)
          {
            value = new AllianceStationCommon();
            ProtoReader.NoteObject((object) value, dest);
          }
          bool flag = dest.ReadBoolean();
          value.IsUpgrading = flag;
          continue;
        case 8:
          if (value == null)
          {
            value = new AllianceStationCommon();
            ProtoReader.NoteObject((object) value, dest);
          }
          int num3 = dest.ReadInt32();
          value.PlasticContributed = num3;
          continue;
        case 9:
          if (value == null)
          {
            value = new AllianceStationCommon();
            ProtoReader.NoteObject((object) value, dest);
          }
          int num4 = dest.ReadInt32();
          value.AlloyContributed = num4;
          continue;
        case 10:
          if (value == null)
          {
            value = new AllianceStationCommon();
            ProtoReader.NoteObject((object) value, dest);
          }
          int num5 = dest.ReadInt32();
          value.ExoContributed = num5;
          continue;
        case 11:
          if (value == null)
          {
            value = new AllianceStationCommon();
            ProtoReader.NoteObject((object) value, dest);
          }
          int num6 = dest.ReadInt32();
          value.State = num6;
          continue;
        case 12:
          if (value == null)
          {
            value = new AllianceStationCommon();
            ProtoReader.NoteObject((object) value, dest);
          }
          DateTime dateTime1 = BclHelpers.ReadDateTime(dest);
          value.LastRingChangedTime = dateTime1;
          continue;
        case 13:
          if (value == null)
          {
            value = new AllianceStationCommon();
            ProtoReader.NoteObject((object) value, dest);
          }
          int num7 = dest.ReadInt32();
          value.GalaxySlotNumber = num7;
          continue;
        case 14:
          if (value == null)
          {
            value = new AllianceStationCommon();
            ProtoReader.NoteObject((object) value, dest);
          }
          DateTime dateTime2 = BclHelpers.ReadDateTime(dest);
          value.RepairStartedTime = dateTime2;
          continue;
        case 15:
          if (value == null)
          {
            value = new AllianceStationCommon();
            ProtoReader.NoteObject((object) value, dest);
          }
          DateTime dateTime3 = BclHelpers.ReadDateTime(dest);
          value.DeactivationTime = dateTime3;
          continue;
        default:
          if (value == null)
          {
            value = new AllianceStationCommon();
            ProtoReader.NoteObject((object) value, dest);
          }
          // Unknown field numbers are skipped so that extra fields in the stream are tolerated.
          dest.SkipField();
          continue;
      }
    }
    // An empty message still yields a station with default properties rather than null.
    if (value == null)
    {
      value = new AllianceStationCommon();
      ProtoReader.NoteObject((object) value, dest);
    }
    return value;
  }

  /// <summary>
  /// Writes each non-null area as its own field-1 entry, nested as a sub-item, followed by
  /// ClusterHash as field 2 when it is nonzero.
  /// </summary>
  private static void Write(AreaContainerCommon value, ProtoWriter dest)
  {
    if (((object) value).GetType() != typeof (AreaContainerCommon))
      TypeModel.ThrowUnexpectedSubtype(typeof (AreaContainerCommon), ((object) value).GetType());
    AreaCommon[] areaCommons = value.AreaCommons;
    if (areaCommons != null)
    {
      // Null elements are skipped rather than encoded. For example, the array [a, null, b] writes
      // two field-1 entries, reads back with length 2, and b moves from index 2 to index 1.
      foreach (AreaCommon areaCommon in areaCommons)
      {
        if (areaCommon != null)
        {
          ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
          // StartSubItem and EndSubItem frame the nested AreaCommon so the reader can find its
          // end. Each token must be passed back to its own EndSubItem after the nested Write
          // finishes.
          SubItemToken subItemToken = ProtoWriter.StartSubItem((object) areaCommon, dest);
          CommonSerializer.Write((AreaCommon) areaCommon, dest);
          ProtoWriter.EndSubItem(subItemToken, dest);
        }
      }
    }
    int clusterHash = value.ClusterHash;
    // ClusterHash is the last field, so returning when it is zero omits only field 2.
    if (clusterHash == 0)
      return;
    ProtoWriter.WriteFieldHeader(2, WireType.Variant, dest);
    ProtoWriter.WriteInt32(clusterHash, dest);
  }

  /// <summary>
  /// Reads repeated field 1 into the AreaCommons array, appending to any existing elements, and
  /// field 2 into ClusterHash. Unknown fields are skipped.
  /// </summary>
  private static AreaContainerCommon Read(AreaContainerCommon value, ProtoReader souce)
  {
    while (souce.ReadFieldHeader() > 0)
    {
      switch (souce.FieldNumber)
      {
        case 1:
          if (value == null)
          {
            object instance = new AreaContainerCommon();
            ProtoReader.NoteObject(instance, souce);
            value = (AreaContainerCommon)instance;
          }
          // The current array is captured before reading so that the new elements are added after
          // it rather than replacing it.
          AreaCommon[] areaCommons = value.AreaCommons;
          List<AreaCommon> readItems = new List<AreaCommon>();
          // TryReadFieldHeader consumes the next header only when it carries this same field
          // number, so one pass gathers a run of consecutive entries. A different number is left
          // for the outer loop. If field 1 appears again later, this case runs again and appends
          // once more.
          int fieldNumber = souce.FieldNumber;
          do
          {
            List<AreaCommon> list = readItems;
            // Each element is a length-delimited sub-item. Passing null asks the AreaCommon Read
            // for a fresh object, and EndSubItem moves the reader past that element's end.
            SubItemToken token = ProtoReader.StartSubItem(souce);
            AreaCommon areaCommon = CommonSerializer.Read((AreaCommon)null, souce);
            ProtoReader.EndSubItem(token, souce);
            list.Add(areaCommon);
          }
          while (souce.TryReadFieldHeader(fieldNumber));
          AreaCommon[] existing = areaCommons;
          int num;
          // A null existing array counts as length 0, so nothing is copied from it and the new
          // items start at index 0.
          if (areaCommons == null)
            num = 0;
          else
            num = existing.Length;
          int length = num;
          // The merged array is sized to hold both parts. For example, with 2 existing areas and 3
          // read, the result has 5 slots: the old ones at 0–1 and the new ones at 2–4.
          AreaCommon[] localArray = new AreaCommon[length + readItems.Count];
          if (length != 0)
            areaCommons.CopyTo((Array) localArray, 0);
          readItems.CopyTo(localArray, length);
          AreaCommon[] areaCommonArray = localArray;
          if (areaCommonArray != null)
          {
            value.AreaCommons = areaCommonArray;
            continue;
          }
          continue;
        case 2:
          if (value == null)
          {
            object instance = new AreaContainerCommon();
            ProtoReader.NoteObject(instance, souce);
            value = (AreaContainerCommon)instance;
          }
          // ClusterHash is read as a plain Int32 and overwrites any earlier value.
          int num1 = souce.ReadInt32();
          value.ClusterHash = num1;
          continue;
        default:
          if (value == null)
          {
            object instance = new AreaContainerCommon();
            ProtoReader.NoteObject(instance, souce);
            value = (AreaContainerCommon)instance;
          }
          souce.SkipField();
          continue;
      }
    }
    if (value == null)
    {
      object instance = new AreaContainerCommon();
      ProtoReader.NoteObject(instance, souce);
      value = (AreaContainerCommon)instance;
    }
    return value;
  }

  /// <summary>
  /// Writes the area's AreaId as field 1 and its raw GalaxyObjectBytes as field 2. Both are left
  /// out at their defaults.
  /// </summary>
  private static void Write(AreaCommon value, ProtoWriter dest)
  {
    if (((object) value).GetType() != typeof (AreaCommon))
      TypeModel.ThrowUnexpectedSubtype(typeof (AreaCommon), ((object) value).GetType());
    byte areaId = value.AreaId;
    // AreaId is a byte sent as a varint and is omitted when it is 0.
    if (areaId != (byte) 0)
    {
      ProtoWriter.WriteFieldHeader(1, WireType.Variant, dest);
      ProtoWriter.WriteByte(areaId, dest);
    }
    byte[] galaxyObjectBytes = value.GalaxyObjectBytes;
    // A null byte array ends the method with field 2 omitted. An empty but non-null array is still
    // written as a zero-length bytes field.
    if (galaxyObjectBytes == null)
      return;
    ProtoWriter.WriteFieldHeader(2, WireType.String, dest);
    ProtoWriter.WriteBytes(galaxyObjectBytes, dest);
  }
}
