/*
 * Converts game data objects to and from the protobuf wire format with protobuf-net's low-level
 * ProtoReader and ProtoWriter API, as part of a TypeModel subclass. Each Write method emits the
 * object's properties as numbered fields, and each Read method walks the field headers back and
 * sets the matching properties. The field numbers and wire types in a Write method must stay
 * identical to those in its Read method, or data written by one will not round-trip through the
 * other. Readers create their target object only when none was passed in, and otherwise merge into
 * the given instance.
 */
using System;
using CommonData.EntityCommons;
using ProtoBuf;
using ProtoBuf.Meta;
using ProtoBuf.Serializers;

public sealed partial class CommonSerializer : TypeModel
{
	/// <summary>
	/// Fills an AreaCommon from the reader, reusing obj when one is supplied; field 1 is the area
	/// id and field 2 is a byte blob, and every other field number is skipped.
	/// </summary>
	private static AreaCommon Read(AreaCommon obj, ProtoReader reader)
	{
		int num;
		// ReadFieldHeader returns zero at the end of the current message or stream, so the loop
		// consumes exactly one message's fields and stops there.
		while ((num = reader.ReadFieldHeader()) > 0)
		{
			if (num != 1)
			{
				if (num == 2)
				{
					// The instance is created lazily on the first field and registered with
					// NoteObject before any property is set, so reference tracking in the reader
					// can resolve later references to this same object.
					if (obj == null)
					{
						AreaCommon areaCommon = new AreaCommon();
						ProtoReader.NoteObject(areaCommon, reader);
						obj = areaCommon;
					}
					// AppendBytes adds to whatever GalaxyObjectBytes already holds, so two
					// occurrences of field 2, or a caller-supplied obj that already has bytes, end
					// up concatenated rather than replaced.
					byte[] value = ProtoReader.AppendBytes(obj.GalaxyObjectBytes, reader);
					if (value != null)
					{
						obj.GalaxyObjectBytes = value;
					}
				}
				else
				{
					if (obj == null)
					{
						AreaCommon areaCommon = new AreaCommon();
						ProtoReader.NoteObject(areaCommon, reader);
						obj = areaCommon;
					}
					// Unknown field numbers are skipped rather than rejected, so data written with
					// extra fields still reads; those fields are dropped.
					reader.SkipField();
				}
			}
			else
			{
				if (obj == null)
				{
					AreaCommon areaCommon = new AreaCommon();
					ProtoReader.NoteObject(areaCommon, reader);
					obj = areaCommon;
				}
				// The wire value is a varint that is narrowed to a byte for AreaId, so the writer
				// side must keep area ids within 0 to 255.
				byte areaId = reader.ReadByte();
				obj.AreaId = areaId;
			}
		}
		// An empty message has no fields, so without this step the method would return null;
		// instead it returns a fresh default AreaCommon.
		if (obj == null)
		{
			AreaCommon areaCommon = new AreaCommon();
			ProtoReader.NoteObject(areaCommon, reader);
			obj = areaCommon;
		}
		return obj;
	}

	/// <summary>
	/// Writes the daily-task flags and counters as fields 1 to 11; values equal to their default
	/// are left out entirely, which the reader sees as "field absent".
	/// </summary>
	private static void Write(AttackDailyTasksCommon obj, ProtoWriter writer)
	{
		// Only the exact type is accepted; a subclass would carry extra state this method cannot
		// write, so ThrowUnexpectedSubtype stops serialization instead.
		if (obj.GetType() != typeof(AttackDailyTasksCommon))
		{
			TypeModel.ThrowUnexpectedSubtype(typeof(AttackDailyTasksCommon), obj.GetType());
		}
		// Booleans are written only when true, so a false flag produces no bytes; a reader merging
		// into an existing object then keeps that object's previous value instead of resetting it
		// to false.
		bool useAllModifiers = obj.UseAllModifiers;
		if (useAllModifiers)
		{
			ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
			ProtoWriter.WriteBoolean(useAllModifiers, writer);
		}
		bool doNotUseModifiers = obj.DoNotUseModifiers;
		if (doNotUseModifiers)
		{
			ProtoWriter.WriteFieldHeader(2, WireType.Variant, writer);
			ProtoWriter.WriteBoolean(doNotUseModifiers, writer);
		}
		bool doNotUseHealers = obj.DoNotUseHealers;
		if (doNotUseHealers)
		{
			ProtoWriter.WriteFieldHeader(3, WireType.Variant, writer);
			ProtoWriter.WriteBoolean(doNotUseHealers, writer);
		}
		// Counters follow the same rule with zero as the default; for example FightersUsed = 3
		// becomes header byte 32, that is (4 << 3) | 0 for field 4 as a varint, followed by the
		// value byte 3.
		int fightersUsed = obj.FightersUsed;
		if (fightersUsed != 0)
		{
			ProtoWriter.WriteFieldHeader(4, WireType.Variant, writer);
			ProtoWriter.WriteInt32(fightersUsed, writer);
		}
		int tanksUsed = obj.TanksUsed;
		if (tanksUsed != 0)
		{
			ProtoWriter.WriteFieldHeader(5, WireType.Variant, writer);
			ProtoWriter.WriteInt32(tanksUsed, writer);
		}
		int snipersUsed = obj.SnipersUsed;
		if (snipersUsed != 0)
		{
			ProtoWriter.WriteFieldHeader(6, WireType.Variant, writer);
			ProtoWriter.WriteInt32(snipersUsed, writer);
		}
		int fixbotsUsed = obj.FixbotsUsed;
		if (fixbotsUsed != 0)
		{
			ProtoWriter.WriteFieldHeader(7, WireType.Variant, writer);
			ProtoWriter.WriteInt32(fixbotsUsed, writer);
		}
		int teslasUsed = obj.TeslasUsed;
		if (teslasUsed != 0)
		{
			ProtoWriter.WriteFieldHeader(8, WireType.Variant, writer);
			ProtoWriter.WriteInt32(teslasUsed, writer);
		}
		// The property name AntiShieldsUSed is used as it stands; field 9 must match the read
		// side's case 9.
		int antiShieldsUSed = obj.AntiShieldsUSed;
		if (antiShieldsUSed != 0)
		{
			ProtoWriter.WriteFieldHeader(9, WireType.Variant, writer);
			ProtoWriter.WriteInt32(antiShieldsUSed, writer);
		}
		bool useOnlyOneSquad = obj.UseOnlyOneSquad;
		if (useOnlyOneSquad)
		{
			ProtoWriter.WriteFieldHeader(10, WireType.Variant, writer);
			ProtoWriter.WriteBoolean(useOnlyOneSquad, writer);
		}
		bool doNotDoInvalidWaypoints = obj.DoNotDoInvalidWaypoints;
		if (doNotDoInvalidWaypoints)
		{
			ProtoWriter.WriteFieldHeader(11, WireType.Variant, writer);
			ProtoWriter.WriteBoolean(doNotDoInvalidWaypoints, writer);
		}
	}

	/// <summary>
	/// Reads fields 1 to 11 back into an AttackDailyTasksCommon, merging into obj when supplied;
	/// each case mirrors the same field number in the matching Write.
	/// </summary>
	private static AttackDailyTasksCommon Read(AttackDailyTasksCommon obj, ProtoReader reader)
	{
		int num;
		// Fields may arrive in any order or repeat; a repeated scalar field simply overwrites the
		// property, so the last occurrence wins.
		while ((num = reader.ReadFieldHeader()) > 0)
		{
			switch (num)
			{
			case 1:
			{
				// Every case repeats the lazy create-and-NoteObject step, because whichever field
				// arrives first must produce the instance before its value can be stored.
				if (obj == null)
				{
					AttackDailyTasksCommon attackDailyTasksCommon = new AttackDailyTasksCommon();
					ProtoReader.NoteObject(attackDailyTasksCommon, reader);
					obj = attackDailyTasksCommon;
				}
				bool useAllModifiers = reader.ReadBoolean();
				obj.UseAllModifiers = useAllModifiers;
				break;
			}
			case 2:
			{
				if (obj == null)
				{
					AttackDailyTasksCommon attackDailyTasksCommon = new AttackDailyTasksCommon();
					ProtoReader.NoteObject(attackDailyTasksCommon, reader);
					obj = attackDailyTasksCommon;
				}
				bool doNotUseModifiers = reader.ReadBoolean();
				obj.DoNotUseModifiers = doNotUseModifiers;
				break;
			}
			case 3:
			{
				if (obj == null)
				{
					AttackDailyTasksCommon attackDailyTasksCommon = new AttackDailyTasksCommon();
					ProtoReader.NoteObject(attackDailyTasksCommon, reader);
					obj = attackDailyTasksCommon;
				}
				bool doNotUseHealers = reader.ReadBoolean();
				obj.DoNotUseHealers = doNotUseHealers;
				break;
			}
			case 4:
			{
				if (obj == null)
				{
					AttackDailyTasksCommon attackDailyTasksCommon = new AttackDailyTasksCommon();
					ProtoReader.NoteObject(attackDailyTasksCommon, reader);
					obj = attackDailyTasksCommon;
				}
				int fightersUsed = reader.ReadInt32();
				obj.FightersUsed = fightersUsed;
				break;
			}
			case 5:
			{
				if (obj == null)
				{
					AttackDailyTasksCommon attackDailyTasksCommon = new AttackDailyTasksCommon();
					ProtoReader.NoteObject(attackDailyTasksCommon, reader);
					obj = attackDailyTasksCommon;
				}
				int tanksUsed = reader.ReadInt32();
				obj.TanksUsed = tanksUsed;
				break;
			}
			case 6:
			{
				if (obj == null)
				{
					AttackDailyTasksCommon attackDailyTasksCommon = new AttackDailyTasksCommon();
					ProtoReader.NoteObject(attackDailyTasksCommon, reader);
					obj = attackDailyTasksCommon;
				}
				int snipersUsed = reader.ReadInt32();
				obj.SnipersUsed = snipersUsed;
				break;
			}
			case 7:
			{
				if (obj == null)
				{
					AttackDailyTasksCommon attackDailyTasksCommon = new AttackDailyTasksCommon();
					ProtoReader.NoteObject(attackDailyTasksCommon, reader);
					obj = attackDailyTasksCommon;
				}
				int fixbotsUsed = reader.ReadInt32();
				obj.FixbotsUsed = fixbotsUsed;
				break;
			}
			case 8:
			{
				if (obj == null)
				{
					AttackDailyTasksCommon attackDailyTasksCommon = new AttackDailyTasksCommon();
					ProtoReader.NoteObject(attackDailyTasksCommon, reader);
					obj = attackDailyTasksCommon;
				}
				int teslasUsed = reader.ReadInt32();
				obj.TeslasUsed = teslasUsed;
				break;
			}
			case 9:
			{
				if (obj == null)
				{
					AttackDailyTasksCommon attackDailyTasksCommon = new AttackDailyTasksCommon();
					ProtoReader.NoteObject(attackDailyTasksCommon, reader);
					obj = attackDailyTasksCommon;
				}
				int antiShieldsUSed = reader.ReadInt32();
				obj.AntiShieldsUSed = antiShieldsUSed;
				break;
			}
			case 10:
			{
				if (obj == null)
				{
					AttackDailyTasksCommon attackDailyTasksCommon = new AttackDailyTasksCommon();
					ProtoReader.NoteObject(attackDailyTasksCommon, reader);
					obj = attackDailyTasksCommon;
				}
				bool useOnlyOneSquad = reader.ReadBoolean();
				obj.UseOnlyOneSquad = useOnlyOneSquad;
				break;
			}
			case 11:
			{
				if (obj == null)
				{
					AttackDailyTasksCommon attackDailyTasksCommon = new AttackDailyTasksCommon();
					ProtoReader.NoteObject(attackDailyTasksCommon, reader);
					obj = attackDailyTasksCommon;
				}
				bool doNotDoInvalidWaypoints = reader.ReadBoolean();
				obj.DoNotDoInvalidWaypoints = doNotDoInvalidWaypoints;
				break;
			}
			// Field numbers outside 1 to 11 are skipped, so adding a new field on the write side
			// does not break readers that lack the case.
			default:
			{
				if (obj == null)
				{
					AttackDailyTasksCommon attackDailyTasksCommon = new AttackDailyTasksCommon();
					ProtoReader.NoteObject(attackDailyTasksCommon, reader);
					obj = attackDailyTasksCommon;
				}
				reader.SkipField();
				break;
			}
			}
		}
		// A message with no fields still yields a default instance, so callers never get null back
		// from this method.
		if (obj == null)
		{
			AttackDailyTasksCommon attackDailyTasksCommon = new AttackDailyTasksCommon();
			ProtoReader.NoteObject(attackDailyTasksCommon, reader);
			obj = attackDailyTasksCommon;
		}
		return obj;
	}

	/// <summary>
	/// Writes an attack record as fields 1 to 23; default values are omitted except the timestamp
	/// in field 6, which is always written.
	/// </summary>
	private static void Write(AttackCommon obj, ProtoWriter writer)
	{
		if (obj.GetType() != typeof(AttackCommon))
		{
			TypeModel.ThrowUnexpectedSubtype(typeof(AttackCommon), obj.GetType());
		}
		// Guid.Empty is treated as the default and not written; a non-empty Guid goes out with
		// WireType.String because BclHelpers encodes it as a length-prefixed nested message.
		Guid playerId = obj.PlayerId;
		if (!(playerId == Guid.Empty))
		{
			ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
			BclHelpers.WriteGuid(playerId, writer);
		}
		Guid attackerId = obj.AttackerId;
		if (!(attackerId == Guid.Empty))
		{
			ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
			BclHelpers.WriteGuid(attackerId, writer);
		}
		Guid battleId = obj.BattleId;
		if (!(battleId == Guid.Empty))
		{
			ProtoWriter.WriteFieldHeader(3, WireType.String, writer);
			BclHelpers.WriteGuid(battleId, writer);
		}
		// Only null is omitted; an empty string is still written as field 4 with length zero, so
		// the reader can tell empty from absent.
		string attackerName = obj.AttackerName;
		if (attackerName != null)
		{
			ProtoWriter.WriteFieldHeader(4, WireType.String, writer);
			ProtoWriter.WriteString(attackerName, writer);
		}
		bool attackerWon = obj.AttackerWon;
		if (attackerWon)
		{
			ProtoWriter.WriteFieldHeader(5, WireType.Variant, writer);
			ProtoWriter.WriteBoolean(attackerWon, writer);
		}
		// There is no default check here, so field 6 appears in every encoded attack, even when
		// the time holds DateTime's default value.
		DateTime attackEntityUpdatedTime = obj.AttackEntityUpdatedTime;
		ProtoWriter.WriteFieldHeader(6, WireType.String, writer);
		BclHelpers.WriteDateTime(attackEntityUpdatedTime, writer);
		int creditLoot = obj.CreditLoot;
		if (creditLoot != 0)
		{
			ProtoWriter.WriteFieldHeader(7, WireType.Variant, writer);
			ProtoWriter.WriteInt32(creditLoot, writer);
		}
		bool isFriendDuel = obj.IsFriendDuel;
		if (isFriendDuel)
		{
			ProtoWriter.WriteFieldHeader(8, WireType.Variant, writer);
			ProtoWriter.WriteBoolean(isFriendDuel, writer);
		}
		int attackerXp = obj.AttackerXp;
		if (attackerXp != 0)
		{
			ProtoWriter.WriteFieldHeader(9, WireType.Variant, writer);
			ProtoWriter.WriteInt32(attackerXp, writer);
		}
		int alloyLoot = obj.AlloyLoot;
		if (alloyLoot != 0)
		{
			ProtoWriter.WriteFieldHeader(10, WireType.Variant, writer);
			ProtoWriter.WriteInt32(alloyLoot, writer);
		}
		int plasticLoot = obj.PlasticLoot;
		if (plasticLoot != 0)
		{
			ProtoWriter.WriteFieldHeader(11, WireType.Variant, writer);
			ProtoWriter.WriteInt32(plasticLoot, writer);
		}
		int exoLoot = obj.ExoLoot;
		if (exoLoot != 0)
		{
			ProtoWriter.WriteFieldHeader(12, WireType.Variant, writer);
			ProtoWriter.WriteInt32(exoLoot, writer);
		}
		int captureLoot = obj.CaptureLoot;
		if (captureLoot != 0)
		{
			ProtoWriter.WriteFieldHeader(13, WireType.Variant, writer);
			ProtoWriter.WriteInt32(captureLoot, writer);
		}
		int replicatorPercentage = obj.ReplicatorPercentage;
		if (replicatorPercentage != 0)
		{
			ProtoWriter.WriteFieldHeader(14, WireType.Variant, writer);
			ProtoWriter.WriteInt32(replicatorPercentage, writer);
		}
		bool revengeUsed = obj.RevengeUsed;
		if (revengeUsed)
		{
			ProtoWriter.WriteFieldHeader(15, WireType.Variant, writer);
			ProtoWriter.WriteBoolean(revengeUsed, writer);
		}
		// From field 16 on, the header no longer fits one byte: (16 << 3) | 0 = 128, which needs
		// two varint bytes, so each of these fields costs one extra byte when present.
		int fightersLost = obj.FightersLost;
		if (fightersLost != 0)
		{
			ProtoWriter.WriteFieldHeader(16, WireType.Variant, writer);
			ProtoWriter.WriteInt32(fightersLost, writer);
		}
		int tanksLost = obj.TanksLost;
		if (tanksLost != 0)
		{
			ProtoWriter.WriteFieldHeader(17, WireType.Variant, writer);
			ProtoWriter.WriteInt32(tanksLost, writer);
		}
		int snipersLost = obj.SnipersLost;
		if (snipersLost != 0)
		{
			ProtoWriter.WriteFieldHeader(18, WireType.Variant, writer);
			ProtoWriter.WriteInt32(snipersLost, writer);
		}
		int teslaGuysLost = obj.TeslaGuysLost;
		if (teslaGuysLost != 0)
		{
			ProtoWriter.WriteFieldHeader(19, WireType.Variant, writer);
			ProtoWriter.WriteInt32(teslaGuysLost, writer);
		}
		int fixBotsLost = obj.FixBotsLost;
		if (fixBotsLost != 0)
		{
			ProtoWriter.WriteFieldHeader(20, WireType.Variant, writer);
			ProtoWriter.WriteInt32(fixBotsLost, writer);
		}
		int antiShieldsLost = obj.AntiShieldsLost;
		if (antiShieldsLost != 0)
		{
			ProtoWriter.WriteFieldHeader(21, WireType.Variant, writer);
			ProtoWriter.WriteInt32(antiShieldsLost, writer);
		}
		// Null leaves field 22 out; any non-null version string, empty included, is written.
		string replayVersion = obj.ReplayVersion;
		if (replayVersion != null)
		{
			ProtoWriter.WriteFieldHeader(22, WireType.String, writer);
			ProtoWriter.WriteString(replayVersion, writer);
		}
		// WriteInt32 with a varint encodes a negative value sign-extended to 64 bits, so a
		// LevelDifference of -1 takes ten bytes, while 1 takes one.
		int levelDifference = obj.LevelDifference;
		if (levelDifference != 0)
		{
			ProtoWriter.WriteFieldHeader(23, WireType.Variant, writer);
			ProtoWriter.WriteInt32(levelDifference, writer);
		}
	}

	/// <summary>
	/// Reads an attack record back, merging into obj when supplied; case numbers 1 to 23 must stay
	/// aligned with the field numbers in the matching Write.
	/// </summary>
	private static AttackCommon Read(AttackCommon obj, ProtoReader reader)
	{
		int num;
		while ((num = reader.ReadFieldHeader()) > 0)
		{
			switch (num)
			{
			case 1:
			{
				if (obj == null)
				{
					AttackCommon attackCommon = new AttackCommon();
					ProtoReader.NoteObject(attackCommon, reader);
					obj = attackCommon;
				}
				// ReadGuid consumes the nested message written by BclHelpers.WriteGuid; since the
				// writer drops Guid.Empty, a missing field 1 leaves PlayerId at whatever obj
				// already held.
				Guid guid = BclHelpers.ReadGuid(reader);
				obj.PlayerId = guid;
				break;
			}
			case 2:
			{
				if (obj == null)
				{
					AttackCommon attackCommon = new AttackCommon();
					ProtoReader.NoteObject(attackCommon, reader);
					obj = attackCommon;
				}
				Guid guid = BclHelpers.ReadGuid(reader);
				obj.AttackerId = guid;
				break;
			}
			case 3:
			{
				if (obj == null)
				{
					AttackCommon attackCommon = new AttackCommon();
					ProtoReader.NoteObject(attackCommon, reader);
					obj = attackCommon;
				}
				Guid guid = BclHelpers.ReadGuid(reader);
				obj.BattleId = guid;
				break;
			}
			case 4:
			{
				if (obj == null)
				{
					AttackCommon attackCommon = new AttackCommon();
					ProtoReader.NoteObject(attackCommon, reader);
					obj = attackCommon;
				}
				// The null test means a null result never overwrites an existing AttackerName; any
				// string read from the wire, empty included, replaces it.
				string attackerName = reader.ReadString();
				if (attackerName != null)
				{
					obj.AttackerName = attackerName;
				}
				break;
			}
			case 5:
			{
				if (obj == null)
				{
					AttackCommon attackCommon = new AttackCommon();
					ProtoReader.NoteObject(attackCommon, reader);
					obj = attackCommon;
				}
				bool attackerWon = reader.ReadBoolean();
				obj.AttackerWon = attackerWon;
				break;
			}
			case 6:
			{
				if (obj == null)
				{
					AttackCommon attackCommon = new AttackCommon();
					ProtoReader.NoteObject(attackCommon, reader);
					obj = attackCommon;
				}
				// This reads the nested timestamp that the writer always emits as field 6.
				DateTime attackEntityUpdatedTime = BclHelpers.ReadDateTime(reader);
				obj.AttackEntityUpdatedTime = attackEntityUpdatedTime;
				break;
			}
			case 7:
			{
				if (obj == null)
				{
					AttackCommon attackCommon = new AttackCommon();
					ProtoReader.NoteObject(attackCommon, reader);
					obj = attackCommon;
				}
				int creditLoot = reader.ReadInt32();
				obj.CreditLoot = creditLoot;
				break;
			}
			case 8:
			{
				if (obj == null)
				{
					AttackCommon attackCommon = new AttackCommon();
					ProtoReader.NoteObject(attackCommon, reader);
					obj = attackCommon;
				}
				bool isFriendDuel = reader.ReadBoolean();
				obj.IsFriendDuel = isFriendDuel;
				break;
			}
			case 9:
			{
				if (obj == null)
				{
					AttackCommon attackCommon = new AttackCommon();
					ProtoReader.NoteObject(attackCommon, reader);
					obj = attackCommon;
				}
				int attackerXp = reader.ReadInt32();
				obj.AttackerXp = attackerXp;
				break;
			}
			case 10:
			{
				if (obj == null)
				{
					AttackCommon attackCommon = new AttackCommon();
					ProtoReader.NoteObject(attackCommon, reader);
					obj = attackCommon;
				}
				int alloyLoot = reader.ReadInt32();
				obj.AlloyLoot = alloyLoot;
				break;
			}
			case 11:
			{
				if (obj == null)
				{
					AttackCommon attackCommon = new AttackCommon();
					ProtoReader.NoteObject(attackCommon, reader);
					obj = attackCommon;
				}
				int plasticLoot = reader.ReadInt32();
				obj.PlasticLoot = plasticLoot;
				break;
			}
			case 12:
			{
				if (obj == null)
				{
					AttackCommon attackCommon = new AttackCommon();
					ProtoReader.NoteObject(attackCommon, reader);
					obj = attackCommon;
				}
				int exoLoot = reader.ReadInt32();
				obj.ExoLoot = exoLoot;
				break;
			}
			case 13:
			{
				if (obj == null)
				{
					AttackCommon attackCommon = new AttackCommon();
					ProtoReader.NoteObject(attackCommon, reader);
					obj = attackCommon;
				}
				int captureLoot = reader.ReadInt32();
				obj.CaptureLoot = captureLoot;
				break;
			}
			case 14:
			{
				if (obj == null)
				{
					AttackCommon attackCommon = new AttackCommon();
					ProtoReader.NoteObject(attackCommon, reader);
					obj = attackCommon;
				}
				int replicatorPercentage = reader.ReadInt32();
				obj.ReplicatorPercentage = replicatorPercentage;
				break;
			}
			case 15:
			{
				if (obj == null)
				{
					AttackCommon attackCommon = new AttackCommon();
					ProtoReader.NoteObject(attackCommon, reader);
					obj = attackCommon;
				}
				bool revengeUsed = reader.ReadBoolean();
				obj.RevengeUsed = revengeUsed;
				break;
			}
			case 16:
			{
				if (obj == null)
				{
					AttackCommon attackCommon = new AttackCommon();
					ProtoReader.NoteObject(attackCommon, reader);
					obj = attackCommon;
				}
				int fightersLost = reader.ReadInt32();
				obj.FightersLost = fightersLost;
				break;
			}
			case 17:
			{
				if (obj == null)
				{
					AttackCommon attackCommon = new AttackCommon();
					ProtoReader.NoteObject(attackCommon, reader);
					obj = attackCommon;
				}
				int tanksLost = reader.ReadInt32();
				obj.TanksLost = tanksLost;
				break;
			}
			case 18:
			{
				if (obj == null)
				{
					AttackCommon attackCommon = new AttackCommon();
					ProtoReader.NoteObject(attackCommon, reader);
					obj = attackCommon;
				}
				int snipersLost = reader.ReadInt32();
				obj.SnipersLost = snipersLost;
				break;
			}
			case 19:
			{
				if (obj == null)
				{
					AttackCommon attackCommon = new AttackCommon();
					ProtoReader.NoteObject(attackCommon, reader);
					obj = attackCommon;
				}
				int teslaGuysLost = reader.ReadInt32();
				obj.TeslaGuysLost = teslaGuysLost;
				break;
			}
			case 20:
			{
				if (obj == null)
				{
					AttackCommon attackCommon = new AttackCommon();
					ProtoReader.NoteObject(attackCommon, reader);
					obj = attackCommon;
				}
				int fixBotsLost = reader.ReadInt32();
				obj.FixBotsLost = fixBotsLost;
				break;
			}
			case 21:
			{
				if (obj == null)
				{
					AttackCommon attackCommon = new AttackCommon();
					ProtoReader.NoteObject(attackCommon, reader);
					obj = attackCommon;
				}
				int antiShieldsLost = reader.ReadInt32();
				obj.AntiShieldsLost = antiShieldsLost;
				break;
			}
			case 22:
			{
				if (obj == null)
				{
					AttackCommon attackCommon = new AttackCommon();
					ProtoReader.NoteObject(attackCommon, reader);
					obj = attackCommon;
				}
				// As with field 4, only a non-null string replaces the current ReplayVersion.
				string replayVersion = reader.ReadString();
				if (replayVersion != null)
				{
					obj.ReplayVersion = replayVersion;
				}
				break;
			}
			case 23:
			{
				if (obj == null)
				{
					AttackCommon attackCommon = new AttackCommon();
					ProtoReader.NoteObject(attackCommon, reader);
					obj = attackCommon;
				}
				// The varint is read back as a 32-bit value, so a ten-byte encoding of a negative
				// difference returns to the same negative int.
				int levelDifference = reader.ReadInt32();
				obj.LevelDifference = levelDifference;
				break;
			}
			// Unrecognized field numbers are skipped, and the loop goes on to the next header.
			default:
			{
				if (obj == null)
				{
					AttackCommon attackCommon = new AttackCommon();
					ProtoReader.NoteObject(attackCommon, reader);
					obj = attackCommon;
				}
				reader.SkipField();
				break;
			}
			}
		}
		// A message with no fields returns a fresh default AttackCommon rather than null.
		if (obj == null)
		{
			AttackCommon attackCommon = new AttackCommon();
			ProtoReader.NoteObject(attackCommon, reader);
			obj = attackCommon;
		}
		return obj;
	}

	/// <summary>
	/// Writes a captured-bots record as fields 1 to 8, with the same exact-type check and omission
	/// of default values as the other writers.
	/// </summary>
	private static void Write(BotsCapturedCommon obj, ProtoWriter writer)
	{
		if (obj.GetType() != typeof(BotsCapturedCommon))
		{
			TypeModel.ThrowUnexpectedSubtype(typeof(BotsCapturedCommon), obj.GetType());
		}
		// PlayerId and BattleId are left out when empty, so a reader sees an absent field and
		// keeps its existing value.
		Guid playerId = obj.PlayerId;
		if (!(playerId == Guid.Empty))
		{
			ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
			BclHelpers.WriteGuid(playerId, writer);
		}
		Guid battleId = obj.BattleId;
		if (!(battleId == Guid.Empty))
		{
			ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
			BclHelpers.WriteGuid(battleId, writer);
		}
		// Like the attack timestamp, CaptureTime is written unconditionally, so field 3 is present
		// in every encoded record.
		DateTime captureTime = obj.CaptureTime;
		ProtoWriter.WriteFieldHeader(3, WireType.String, writer);
		BclHelpers.WriteDateTime(captureTime, writer);
		int captureLoot = obj.CaptureLoot;
		if (captureLoot != 0)
		{
			ProtoWriter.WriteFieldHeader(4, WireType.Variant, writer);
			ProtoWriter.WriteInt32(captureLoot, writer);
		}
		// A CaptureLootType of zero is treated as default and not written, so a reader cannot
		// distinguish an explicit zero from a missing field.
		int captureLootType = obj.CaptureLootType;
		if (captureLootType != 0)
		{
			ProtoWriter.WriteFieldHeader(5, WireType.Variant, writer);
			ProtoWriter.WriteInt32(captureLootType, writer);
		}
		// Field 6 is another Guid written as a length-prefixed nested message, and it is skipped
		// when empty.
		Guid capturedClusterId = obj.CapturedClusterId;
		if (!(capturedClusterId == Guid.Empty))
		{
			ProtoWriter.WriteFieldHeader(6, WireType.String, writer);
			BclHelpers.WriteGuid(capturedClusterId, writer);
		}
		// CapturedAreaId is written as a full Int32 varint here, not narrowed to a byte as
		// AreaCommon's area id is on read.
		int capturedAreaId = obj.CapturedAreaId;
		if (capturedAreaId != 0)
		{
			ProtoWriter.WriteFieldHeader(7, WireType.Variant, writer);
			ProtoWriter.WriteInt32(capturedAreaId, writer);
		}
		// A CapturedSlot of zero is omitted like the other counters; the value 0 therefore has no
		// bytes on the wire.
		int capturedSlot = obj.CapturedSlot;
		if (capturedSlot != 0)
		{
			ProtoWriter.WriteFieldHeader(8, WireType.Variant, writer);
			ProtoWriter.WriteInt32(capturedSlot, writer);
		}
	}
}
