/*
 * Converts player, daily-task, scout and raid records to and from the protobuf wire format with
 * hand-written `ProtoWriter` and `ProtoReader` calls, one `Write`/`Read` overload pair per record
 * type, chosen by the static type of the argument. Each writer rejects subclasses, then emits
 * fields in ascending field-number order. Each reader walks field headers until the current
 * message ends, creating the target object on the first header if the caller passed null.
 * `RaidLootCommon` nests other records as length-delimited sub-items and calls the overloads for
 * `SocialAttackLootShipCommon` and `RaidRewardCommon`, so those overloads must exist in the same
 * partial class.
 */
using System;
using ProtoBuf;
using ProtoBuf.Meta;

#pragma warning restore 1591
#pragma warning restore 675
#pragma warning restore 612
#pragma warning restore 162
public sealed partial class CommonSerializer : TypeModel
{
#region CommonData.EntityCommons.PlayerCommon
/// <summary>
/// Writes `PlayerCommon` fields 1 to 21. Guids are skipped when empty, strings when null, and
/// numbers when zero, so those values take no bytes. The three `DateTime` fields are always
/// written, even when they hold `default(DateTime)`. Because zeros are omitted, reading such a
/// stream into an existing object leaves that object's fields unchanged, rather than resetting them
/// to zero.
/// </summary>
private static void Write(CommonData.EntityCommons.PlayerCommon obj, ProtoWriter dest)
{
	// The exact type check means an instance of a derived class throws here instead of being
	// written without its extra members. A null `obj` fails earlier, on `GetType`.
	if(obj.GetType() != typeof(CommonData.EntityCommons.PlayerCommon)) TypeModel.ThrowUnexpectedSubtype(typeof(CommonData.EntityCommons.PlayerCommon), obj.GetType());

	System.Guid x1 = obj.Id;
	// A Guid goes out under wire type `String` because `BclHelpers` encodes it as a nested
	// length-delimited message, not as a raw 16-byte value.
	if(x1 != System.Guid.Empty) { ProtoWriter.WriteFieldHeader(1, WireType.String, dest); BclHelpers.WriteGuid(x1, dest);}
	System.Guid x2 = obj.ClusterId;
	if(x2 != System.Guid.Empty) { ProtoWriter.WriteFieldHeader(2, WireType.String, dest); BclHelpers.WriteGuid(x2, dest);}
	int x3 = obj.AreaId;
	// Int32 values use varint encoding, so small positive numbers take one or two bytes. A
	// negative value such as -1 takes ten bytes, because it is sign-extended to 64 bits.
	if(x3 != 0) { ProtoWriter.WriteFieldHeader(3, WireType.Variant, dest); ProtoWriter.WriteInt32(x3, dest);}
	int x4 = obj.GalaxySlotNumber;
	if(x4 != 0) { ProtoWriter.WriteFieldHeader(4, WireType.Variant, dest); ProtoWriter.WriteInt32(x4, dest);}
	string x5 = obj.Name;
	if(x5 != null) { ProtoWriter.WriteFieldHeader(5, WireType.String, dest); ProtoWriter.WriteString(x5, dest);}
	int x6 = obj.NameSuffix;
	if(x6 != 0) { ProtoWriter.WriteFieldHeader(6, WireType.Variant, dest); ProtoWriter.WriteInt32(x6, dest);}
	int x7 = obj.Credit;
	if(x7 != 0) { ProtoWriter.WriteFieldHeader(7, WireType.Variant, dest); ProtoWriter.WriteInt32(x7, dest);}
	int x8 = obj.Plastic;
	if(x8 != 0) { ProtoWriter.WriteFieldHeader(8, WireType.Variant, dest); ProtoWriter.WriteInt32(x8, dest);}
	int x9 = obj.Alloy;
	if(x9 != 0) { ProtoWriter.WriteFieldHeader(9, WireType.Variant, dest); ProtoWriter.WriteInt32(x9, dest);}
	int x10 = obj.Exo;
	if(x10 != 0) { ProtoWriter.WriteFieldHeader(10, WireType.Variant, dest); ProtoWriter.WriteInt32(x10, dest);}
	int x11 = obj.Gems;
	if(x11 != 0) { ProtoWriter.WriteFieldHeader(11, WireType.Variant, dest); ProtoWriter.WriteInt32(x11, dest);}
	byte x12 = obj.Color;
	// The byte `Color` is still sent as a varint. A value of 200 needs two bytes on the wire.
	if(x12 != 0) { ProtoWriter.WriteFieldHeader(12, WireType.Variant, dest); ProtoWriter.WriteByte(x12, dest);}
	int x13 = obj.TotalXP;
	if(x13 != 0) { ProtoWriter.WriteFieldHeader(13, WireType.Variant, dest); ProtoWriter.WriteInt32(x13, dest);}
	int x14 = obj.Level;
	if(x14 != 0) { ProtoWriter.WriteFieldHeader(14, WireType.Variant, dest); ProtoWriter.WriteInt32(x14, dest);}
	int x15 = obj.Score;
	if(x15 != 0) { ProtoWriter.WriteFieldHeader(15, WireType.Variant, dest); ProtoWriter.WriteInt32(x15, dest);}
	System.Guid x16 = obj.AllianceId;
	if(x16 != System.Guid.Empty) { ProtoWriter.WriteFieldHeader(16, WireType.String, dest); BclHelpers.WriteGuid(x16, dest);}
	int x17 = obj.CurrentBoonLevel;
	if(x17 != 0) { ProtoWriter.WriteFieldHeader(17, WireType.Variant, dest); ProtoWriter.WriteInt32(x17, dest);}
	System.DateTime x18 = obj.LastBoonUpdateTime;
	{ ProtoWriter.WriteFieldHeader(18, WireType.String, dest); BclHelpers.WriteDateTime(x18, dest);}
	System.DateTime x19 = obj.LastCapturedTime;
	{ ProtoWriter.WriteFieldHeader(19, WireType.String, dest); BclHelpers.WriteDateTime(x19, dest);}
	System.DateTime x20 = obj.LastRingChangedTime;
	{ ProtoWriter.WriteFieldHeader(20, WireType.String, dest); BclHelpers.WriteDateTime(x20, dest);}
	int x21 = obj.CurrentCampaignStep;
	if(x21 != 0) { ProtoWriter.WriteFieldHeader(21, WireType.Variant, dest); ProtoWriter.WriteInt32(x21, dest);}
}
/// <summary>
/// Merges a `PlayerCommon` from `source` into `obj`, or into a new instance when `obj` is null.
/// Fields absent from the stream keep whatever value `obj` already had.
/// </summary>
private static CommonData.EntityCommons.PlayerCommon Read(CommonData.EntityCommons.PlayerCommon obj, ProtoReader source)
{

	int fieldNumber;
	// `ReadFieldHeader` returns zero when the current message or sub-item has no more fields,
	// which ends the loop.
	while((fieldNumber = source.ReadFieldHeader()) > 0)
	{
		switch(fieldNumber)
		{
			// The object is created lazily on the first field of any number. `NoteObject`
			// registers it with the reader before any field is assigned.
			case 1: if(obj==null)ProtoReader.NoteObject(obj=new CommonData.EntityCommons.PlayerCommon(), source);
				obj.Id = global::ProtoBuf.BclHelpers.ReadGuid(source);
				break;
		case 2: if(obj==null)ProtoReader.NoteObject(obj=new CommonData.EntityCommons.PlayerCommon(), source);
				obj.ClusterId = global::ProtoBuf.BclHelpers.ReadGuid(source);
				break;
		case 3: if(obj==null)ProtoReader.NoteObject(obj=new CommonData.EntityCommons.PlayerCommon(), source);
				obj.AreaId = source.ReadInt32();
				break;
		case 4: if(obj==null)ProtoReader.NoteObject(obj=new CommonData.EntityCommons.PlayerCommon(), source);
				obj.GalaxySlotNumber = source.ReadInt32();
				break;
		case 5: if(obj==null)ProtoReader.NoteObject(obj=new CommonData.EntityCommons.PlayerCommon(), source);
				{ string x = source.ReadString(); if(x != null) obj.Name = x; }
				break;
		case 6: if(obj==null)ProtoReader.NoteObject(obj=new CommonData.EntityCommons.PlayerCommon(), source);
				obj.NameSuffix = source.ReadInt32();
				break;
		case 7: if(obj==null)ProtoReader.NoteObject(obj=new CommonData.EntityCommons.PlayerCommon(), source);
				obj.Credit = source.ReadInt32();
				break;
		case 8: if(obj==null)ProtoReader.NoteObject(obj=new CommonData.EntityCommons.PlayerCommon(), source);
				obj.Plastic = source.ReadInt32();
				break;
		case 9: if(obj==null)ProtoReader.NoteObject(obj=new CommonData.EntityCommons.PlayerCommon(), source);
				obj.Alloy = source.ReadInt32();
				break;
		case 10: if(obj==null)ProtoReader.NoteObject(obj=new CommonData.EntityCommons.PlayerCommon(), source);
				obj.Exo = source.ReadInt32();
				break;
		case 11: if(obj==null)ProtoReader.NoteObject(obj=new CommonData.EntityCommons.PlayerCommon(), source);
				obj.Gems = source.ReadInt32();
				break;
		case 12: if(obj==null)ProtoReader.NoteObject(obj=new CommonData.EntityCommons.PlayerCommon(), source);
				obj.Color = source.ReadByte();
				break;
		case 13: if(obj==null)ProtoReader.NoteObject(obj=new CommonData.EntityCommons.PlayerCommon(), source);
				obj.TotalXP = source.ReadInt32();
				break;
		case 14: if(obj==null)ProtoReader.NoteObject(obj=new CommonData.EntityCommons.PlayerCommon(), source);
				obj.Level = source.ReadInt32();
				break;
		case 15: if(obj==null)ProtoReader.NoteObject(obj=new CommonData.EntityCommons.PlayerCommon(), source);
				obj.Score = source.ReadInt32();
				break;
		case 16: if(obj==null)ProtoReader.NoteObject(obj=new CommonData.EntityCommons.PlayerCommon(), source);
				obj.AllianceId = global::ProtoBuf.BclHelpers.ReadGuid(source);
				break;
		case 17: if(obj==null)ProtoReader.NoteObject(obj=new CommonData.EntityCommons.PlayerCommon(), source);
				obj.CurrentBoonLevel = source.ReadInt32();
				break;
		case 18: if(obj==null)ProtoReader.NoteObject(obj=new CommonData.EntityCommons.PlayerCommon(), source);
				obj.LastBoonUpdateTime = global::ProtoBuf.BclHelpers.ReadDateTime(source);
				break;
		case 19: if(obj==null)ProtoReader.NoteObject(obj=new CommonData.EntityCommons.PlayerCommon(), source);
				obj.LastCapturedTime = global::ProtoBuf.BclHelpers.ReadDateTime(source);
				break;
		case 20: if(obj==null)ProtoReader.NoteObject(obj=new CommonData.EntityCommons.PlayerCommon(), source);
				obj.LastRingChangedTime = global::ProtoBuf.BclHelpers.ReadDateTime(source);
				break;
		case 21: if(obj==null)ProtoReader.NoteObject(obj=new CommonData.EntityCommons.PlayerCommon(), source);
				obj.CurrentCampaignStep = source.ReadInt32();
				break;
			// Unknown field numbers are consumed with `SkipField`, so a stream that carries extra
			// fields still reads without error.
			default:
				if(obj==null)ProtoReader.NoteObject(obj=new CommonData.EntityCommons.PlayerCommon(), source);
				source.SkipField();
				break;
		}
	}
	// Guarantees a non-null return even when the message contained no fields at all.
	if(obj==null)ProtoReader.NoteObject(obj=new CommonData.EntityCommons.PlayerCommon(), source);
	return obj;
}
#endregion
#region CommonData.EntityCommons.PlayerNameCommon
/// <summary>
/// Writes the player id, name and suffix, omitting an empty Guid, a null name and a zero suffix. A
/// record holding only those defaults produces an empty message.
/// </summary>
private static void Write(CommonData.EntityCommons.PlayerNameCommon obj, ProtoWriter dest)
{
	if(obj.GetType() != typeof(CommonData.EntityCommons.PlayerNameCommon)) TypeModel.ThrowUnexpectedSubtype(typeof(CommonData.EntityCommons.PlayerNameCommon), obj.GetType());

	System.Guid x1 = obj.PlayerId;
	if(x1 != System.Guid.Empty) { ProtoWriter.WriteFieldHeader(1, WireType.String, dest); BclHelpers.WriteGuid(x1, dest);}
	string x2 = obj.Name;
	if(x2 != null) { ProtoWriter.WriteFieldHeader(2, WireType.String, dest); ProtoWriter.WriteString(x2, dest);}
	int x3 = obj.NameSuffix;
	if(x3 != 0) { ProtoWriter.WriteFieldHeader(3, WireType.Variant, dest); ProtoWriter.WriteInt32(x3, dest);}
}
/// <summary>
/// Uses the same lazy-creation and merge rules as the `PlayerCommon` reader, but for fields 1 to 3.
/// </summary>
private static CommonData.EntityCommons.PlayerNameCommon Read(CommonData.EntityCommons.PlayerNameCommon obj, ProtoReader source)
{

	int fieldNumber;
	while((fieldNumber = source.ReadFieldHeader()) > 0)
	{
		switch(fieldNumber)
		{
			case 1: if(obj==null)ProtoReader.NoteObject(obj=new CommonData.EntityCommons.PlayerNameCommon(), source);
				obj.PlayerId = global::ProtoBuf.BclHelpers.ReadGuid(source);
				break;
		case 2: if(obj==null)ProtoReader.NoteObject(obj=new CommonData.EntityCommons.PlayerNameCommon(), source);
				{ string x = source.ReadString(); if(x != null) obj.Name = x; }
				break;
		case 3: if(obj==null)ProtoReader.NoteObject(obj=new CommonData.EntityCommons.PlayerNameCommon(), source);
				obj.NameSuffix = source.ReadInt32();
				break;
			default:
				if(obj==null)ProtoReader.NoteObject(obj=new CommonData.EntityCommons.PlayerNameCommon(), source);
				source.SkipField();
				break;
		}
	}
	// An empty message reaches this line with `obj` still null, for example one written from an
	// empty Guid, a null name and a zero suffix. A fresh object is created so callers never
	// receive null.
	if(obj==null)ProtoReader.NoteObject(obj=new CommonData.EntityCommons.PlayerNameCommon(), source);
	return obj;
}
#endregion
#region CommonData.EntityCommons.PlayerDailyTaskCommon
/// <summary>
/// `Date` is stored as a string and written only when non-null. `CompletionTime` is written on
/// every call.
/// </summary>
private static void Write(CommonData.EntityCommons.PlayerDailyTaskCommon obj, ProtoWriter dest)
{
	if(obj.GetType() != typeof(CommonData.EntityCommons.PlayerDailyTaskCommon)) TypeModel.ThrowUnexpectedSubtype(typeof(CommonData.EntityCommons.PlayerDailyTaskCommon), obj.GetType());

	string x1 = obj.Date;
	if(x1 != null) { ProtoWriter.WriteFieldHeader(1, WireType.String, dest); ProtoWriter.WriteString(x1, dest);}
	int x2 = obj.TaskType;
	if(x2 != 0) { ProtoWriter.WriteFieldHeader(2, WireType.Variant, dest); ProtoWriter.WriteInt32(x2, dest);}
	int x3 = obj.CompletionCount;
	if(x3 != 0) { ProtoWriter.WriteFieldHeader(3, WireType.Variant, dest); ProtoWriter.WriteInt32(x3, dest);}
	System.DateTime x4 = obj.CompletionTime;
	{ ProtoWriter.WriteFieldHeader(4, WireType.String, dest); BclHelpers.WriteDateTime(x4, dest);}
	int x5 = obj.RewardCategory;
	if(x5 != 0) { ProtoWriter.WriteFieldHeader(5, WireType.Variant, dest); ProtoWriter.WriteInt32(x5, dest);}
}
/// <summary>
/// Fields 1 to 5 map back onto the same properties. Any field missing from the stream keeps its
/// current value on `obj`.
/// </summary>
private static CommonData.EntityCommons.PlayerDailyTaskCommon Read(CommonData.EntityCommons.PlayerDailyTaskCommon obj, ProtoReader source)
{

	int fieldNumber;
	while((fieldNumber = source.ReadFieldHeader()) > 0)
	{
		switch(fieldNumber)
		{
			case 1: if(obj==null)ProtoReader.NoteObject(obj=new CommonData.EntityCommons.PlayerDailyTaskCommon(), source);
				{ string x = source.ReadString(); if(x != null) obj.Date = x; }
				break;
		case 2: if(obj==null)ProtoReader.NoteObject(obj=new CommonData.EntityCommons.PlayerDailyTaskCommon(), source);
				obj.TaskType = source.ReadInt32();
				break;
		case 3: if(obj==null)ProtoReader.NoteObject(obj=new CommonData.EntityCommons.PlayerDailyTaskCommon(), source);
				obj.CompletionCount = source.ReadInt32();
				break;
		case 4: if(obj==null)ProtoReader.NoteObject(obj=new CommonData.EntityCommons.PlayerDailyTaskCommon(), source);
				obj.CompletionTime = global::ProtoBuf.BclHelpers.ReadDateTime(source);
				break;
		case 5: if(obj==null)ProtoReader.NoteObject(obj=new CommonData.EntityCommons.PlayerDailyTaskCommon(), source);
				obj.RewardCategory = source.ReadInt32();
				break;
			default:
				if(obj==null)ProtoReader.NoteObject(obj=new CommonData.EntityCommons.PlayerDailyTaskCommon(), source);
				source.SkipField();
				break;
		}
	}
	if(obj==null)ProtoReader.NoteObject(obj=new CommonData.EntityCommons.PlayerDailyTaskCommon(), source);
	return obj;
}
#endregion
#region CommonData.EntityCommons.IdTargetScoutCommon
/// <summary>
/// Writes the target Guid only when it is non-empty, and always writes `ScoutTime`.
/// </summary>
private static void Write(CommonData.EntityCommons.IdTargetScoutCommon obj, ProtoWriter dest)
{
	if(obj.GetType() != typeof(CommonData.EntityCommons.IdTargetScoutCommon)) TypeModel.ThrowUnexpectedSubtype(typeof(CommonData.EntityCommons.IdTargetScoutCommon), obj.GetType());

	System.Guid x1 = obj.TargetId;
	if(x1 != System.Guid.Empty) { ProtoWriter.WriteFieldHeader(1, WireType.String, dest); BclHelpers.WriteGuid(x1, dest);}
	System.DateTime x2 = obj.ScoutTime;
	{ ProtoWriter.WriteFieldHeader(2, WireType.String, dest); BclHelpers.WriteDateTime(x2, dest);}
}
/// <summary>
/// Reads fields 1 and 2 into `obj`, creating it if needed, and skips any other field.
/// </summary>
private static CommonData.EntityCommons.IdTargetScoutCommon Read(CommonData.EntityCommons.IdTargetScoutCommon obj, ProtoReader source)
{

	int fieldNumber;
	while((fieldNumber = source.ReadFieldHeader()) > 0)
	{
		switch(fieldNumber)
		{
			case 1: if(obj==null)ProtoReader.NoteObject(obj=new CommonData.EntityCommons.IdTargetScoutCommon(), source);
				obj.TargetId = global::ProtoBuf.BclHelpers.ReadGuid(source);
				break;
		case 2: if(obj==null)ProtoReader.NoteObject(obj=new CommonData.EntityCommons.IdTargetScoutCommon(), source);
				obj.ScoutTime = global::ProtoBuf.BclHelpers.ReadDateTime(source);
				break;
			default:
				if(obj==null)ProtoReader.NoteObject(obj=new CommonData.EntityCommons.IdTargetScoutCommon(), source);
				source.SkipField();
				break;
		}
	}
	if(obj==null)ProtoReader.NoteObject(obj=new CommonData.EntityCommons.IdTargetScoutCommon(), source);
	return obj;
}
#endregion
#region CommonData.EntityCommons.RaidAttackCommon
/// <summary>
/// `StartTime` is the only field and is always written. The message is therefore never empty.
/// </summary>
private static void Write(CommonData.EntityCommons.RaidAttackCommon obj, ProtoWriter dest)
{
	if(obj.GetType() != typeof(CommonData.EntityCommons.RaidAttackCommon)) TypeModel.ThrowUnexpectedSubtype(typeof(CommonData.EntityCommons.RaidAttackCommon), obj.GetType());

	System.DateTime x1 = obj.StartTime;
	{ ProtoWriter.WriteFieldHeader(1, WireType.String, dest); BclHelpers.WriteDateTime(x1, dest);}
}
/// <summary>
/// Field 1 restores `StartTime`. Anything else is skipped.
/// </summary>
private static CommonData.EntityCommons.RaidAttackCommon Read(CommonData.EntityCommons.RaidAttackCommon obj, ProtoReader source)
{

	int fieldNumber;
	while((fieldNumber = source.ReadFieldHeader()) > 0)
	{
		switch(fieldNumber)
		{
			case 1: if(obj==null)ProtoReader.NoteObject(obj=new CommonData.EntityCommons.RaidAttackCommon(), source);
				obj.StartTime = global::ProtoBuf.BclHelpers.ReadDateTime(source);
				break;
			default:
				if(obj==null)ProtoReader.NoteObject(obj=new CommonData.EntityCommons.RaidAttackCommon(), source);
				source.SkipField();
				break;
		}
	}
	if(obj==null)ProtoReader.NoteObject(obj=new CommonData.EntityCommons.RaidAttackCommon(), source);
	return obj;
}
#endregion
#region CommonData.EntityCommons.RaidLootCommon
/// <summary>
/// Writes the loot ship as field 1 and each reward as a separate field-2 entry. Every nested object
/// is framed between `StartSubItem` and `EndSubItem`.
/// </summary>
private static void Write(CommonData.EntityCommons.RaidLootCommon obj, ProtoWriter dest)
{
	if(obj.GetType() != typeof(CommonData.EntityCommons.RaidLootCommon)) TypeModel.ThrowUnexpectedSubtype(typeof(CommonData.EntityCommons.RaidLootCommon), obj.GetType());

	CommonData.EntityCommons.SocialAttackLootShipCommon x1 = obj.LootShip;
	// The same token variable serves both the ship and each reward. This works because every
	// `StartSubItem` is closed before the next one begins.
	SubItemToken tok1;
	// The cast selects the matching `Write` overload. `EndSubItem` must receive the token from the
	// matching `StartSubItem` so that the nested message is closed correctly.
	if(x1 != null) { ProtoWriter.WriteFieldHeader(1, WireType.String, dest); tok1 = ProtoWriter.StartSubItem(x1, dest); Write((CommonData.EntityCommons.SocialAttackLootShipCommon)x1, dest); ProtoWriter.EndSubItem(tok1, dest);}
	CommonData.EntityCommons.RaidRewardCommon[] x2 = obj.RaidRewards;
	if(x2 != null) {
		// Null elements are skipped and leave no placeholder in the stream. An array `[a, null,
		// b]` is written as two entries and reads back as a two-element array.
		for(int i = 0; i < x2.Length; i++) {CommonData.EntityCommons.RaidRewardCommon x;
			x = x2[i];
			if(x != null) {
				ProtoWriter.WriteFieldHeader(2, WireType.String, dest);
				tok1 = ProtoWriter.StartSubItem(x, dest); Write((CommonData.EntityCommons.RaidRewardCommon)x, dest); ProtoWriter.EndSubItem(tok1, dest);
			}}
	}
}
/// <summary>
/// Reads the loot ship and rewards into `obj`, merging with whatever it already holds, or into a
/// new instance when `obj` is null.
/// </summary>
private static CommonData.EntityCommons.RaidLootCommon Read(CommonData.EntityCommons.RaidLootCommon obj, ProtoReader source)
{

	int fieldNumber;
	while((fieldNumber = source.ReadFieldHeader()) > 0)
	{
		switch(fieldNumber)
		{
			case 1: if(obj==null)ProtoReader.NoteObject(obj=new CommonData.EntityCommons.RaidLootCommon(), source);
				{
					// Field 1 is a length-delimited sub-item. `EndSubItem` restores the outer
					// message's limits before the loop reads the next header.
					SubItemToken tok = ProtoReader.StartSubItem(source);
					// Passing the current `LootShip` lets the nested reader update an existing
					// ship rather than replace it.
					CommonData.EntityCommons.SocialAttackLootShipCommon x = Read(obj.LootShip, source);
					ProtoReader.EndSubItem(tok, source);
					// A null result keeps the previous `LootShip`.
					if(x != null) obj.LootShip = x;
				}
				break;
		case 2: if(obj==null)ProtoReader.NoteObject(obj=new CommonData.EntityCommons.RaidLootCommon(), source);
				{
					// Existing rewards are kept, and the entries read here are appended after
					// them.
					CommonData.EntityCommons.RaidRewardCommon[] oldItems = obj.RaidRewards;
					System.Collections.Generic.List<CommonData.EntityCommons.RaidRewardCommon> list = new System.Collections.Generic.List<CommonData.EntityCommons.RaidRewardCommon>();
					// Saves the current field number, 2, so that `TryReadFieldHeader` consumes
					// only immediately repeated reward entries.
					int field = source.FieldNumber;
					// The `do` loop reads the reward whose header was already consumed, then keeps
					// going while the next header is also field 2. A different header is left
					// unread for the outer switch.
					do {
						SubItemToken tok = ProtoReader.StartSubItem(source);
						// Passes null rather than an element of `oldItems`, so no existing reward
						// is merged into.
						CommonData.EntityCommons.RaidRewardCommon item = Read((CommonData.EntityCommons.RaidRewardCommon)null, source);
						ProtoReader.EndSubItem(tok, source);
						list.Add(item);
					} while(source.TryReadFieldHeader(field));
					int oldLength = oldItems == null ? 0 : oldItems.Length;
					// The combined array holds the old items followed by the new ones. For
					// example, two existing rewards plus three read here give an array of length
					// five, with the new rewards at indexes 2 to 4.
					CommonData.EntityCommons.RaidRewardCommon[] items = new CommonData.EntityCommons.RaidRewardCommon[oldLength + list.Count];
					if(oldLength != 0) oldItems.CopyTo(items, 0);
					list.CopyTo(items, oldLength);
					// If field-2 entries are separated by another field, each run reaches this
					// case separately, and each run appends again.
					obj.RaidRewards = items;
				}
				break;
			default:
				if(obj==null)ProtoReader.NoteObject(obj=new CommonData.EntityCommons.RaidLootCommon(), source);
				source.SkipField();
				break;
		}
	}
	// Makes sure an empty loot message still produces an object, with `LootShip` and `RaidRewards`
	// left at the defaults of a new instance.
	if(obj==null)ProtoReader.NoteObject(obj=new CommonData.EntityCommons.RaidLootCommon(), source);
	return obj;
}
#endregion
#region CommonData.EntityCommons.RaidParticipantCommon
/// <summary>
/// Only the exact-type check runs here. No fields of a `RaidParticipantCommon` are written, so the
/// nested message has no content.
/// </summary>
private static void Write(CommonData.EntityCommons.RaidParticipantCommon obj, ProtoWriter dest)
{
	if(obj.GetType() != typeof(CommonData.EntityCommons.RaidParticipantCommon)) TypeModel.ThrowUnexpectedSubtype(typeof(CommonData.EntityCommons.RaidParticipantCommon), obj.GetType());

}
#endregion
}
