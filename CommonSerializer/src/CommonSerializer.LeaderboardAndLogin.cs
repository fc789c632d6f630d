/*
 * Holds the protobuf-net write and read routines for the leaderboard, login, loot ship, peer
 * connection, personal alliance boost and player capture records, as part of a custom TypeModel.
 * Each Write method first rejects any runtime subtype, then emits each field under a fixed tag
 * number. It leaves out fields that hold their default (empty Guid, zero number or byte, false,
 * null string or nullable), but always writes non-nullable DateTime fields. Each Read method loops
 * over field headers, creates the target lazily and registers it with NoteObject, assigns fields
 * by tag, skips unknown tags, and returns a new instance even when the message is empty. The
 * LeaderboardDataCommon reader calls the LeaderboardEntryCommon reader once per nested entry,
 * between StartSubItem and EndSubItem.
 */
using System.Collections.Generic;
using CommonData;
using CommonData.EntityCommons;
using ProtoBuf.Meta;

public sealed partial class CommonSerializer : TypeModel
{
	/// <summary>
	/// Fills the instance passed in, or a newly created one, from the reader. Field 1 is the rank.
	/// Fields 2 and 3 are repeated nested entries that are appended to the Top and
	/// SurroundingEntries arrays the instance already holds, rather than replacing them.
	/// </summary>
	private static LeaderboardDataCommon Read(LeaderboardDataCommon value, global::ProtoBuf.ProtoReader source)
	{
		// ReadFieldHeader returns 0 at the end of the current message or sub-item, which ends the
		// loop. Every known tag assigns its value and continues, so only unknown tags reach the
		// code after the switch.
		while (source.ReadFieldHeader() > 0)
		{
			switch (source.FieldNumber)
			{
			case 1:
				// The target is created only once the first field arrives. NoteObject tells the
				// reader about the new instance before any of its fields are set, so
				// protobuf-net's object tracking sees it from the start.
				if (value == null)
				{
					LeaderboardDataCommon created = new LeaderboardDataCommon();
					global::ProtoBuf.ProtoReader.NoteObject(created, source);
					value = created;
				}
				value.Rank = source.ReadInt32();
				continue;
			case 2:
			{
				if (value == null)
				{
					LeaderboardDataCommon created = new LeaderboardDataCommon();
					global::ProtoBuf.ProtoReader.NoteObject(created, source);
					value = created;
				}
				// The current array is captured first so that a second block of tag-2 entries
				// later in the stream is appended after the first block, not written over it.
				LeaderboardEntryCommon[] top = value.Top;
				List<LeaderboardEntryCommon> readEntries = new List<LeaderboardEntryCommon>();
				// The tag is saved so the do/while loop below can take every consecutive repeat of
				// the same field in one pass.
				int fieldNumber = source.FieldNumber;
				do
				{
					List<LeaderboardEntryCommon> targetList = readEntries;
					// Each entry is a length-delimited sub-message. StartSubItem limits the reader
					// to that entry's bytes, and EndSubItem must get the same token back to
					// restore the outer position before the next header is read.
					global::ProtoBuf.SubItemToken subItemToken = global::ProtoBuf.ProtoReader.StartSubItem(source);
					// Passing null makes the entry reader build a new LeaderboardEntryCommon for
					// each element, so no two array slots share one object.
					LeaderboardEntryCommon entry = Read((LeaderboardEntryCommon)null, source);
					global::ProtoBuf.ProtoReader.EndSubItem(subItemToken, source);
					targetList.Add(entry);
				}
				while (source.TryReadFieldHeader(fieldNumber));
				LeaderboardEntryCommon[] existing = top;
				int existingLength;
				if (top == null)
				{
					existingLength = 0;
				}
				else
				{
					LeaderboardEntryCommon[] existingArray = existing;
					existingLength = existingArray.Length;
				}
				int offset = existingLength;
				// Example: with 2 existing entries and 3 just read, merged has length 5. The old
				// entries go to indexes 0–1 and the new ones to indexes 2–4.
				LeaderboardEntryCommon[] merged = new LeaderboardEntryCommon[existingLength + readEntries.Count];
				// When there is no existing array the length is 0, so this check also keeps CopyTo
				// from running on a null reference.
				if (offset != 0)
				{
					top.CopyTo(merged, 0);
				}
				readEntries.CopyTo(merged, offset);
				top = merged;
				LeaderboardEntryCommon[] result = top;
				// merged was just allocated, so this test always passes and Top always ends up as
				// the combined array.
				if (result != null)
				{
					value.Top = result;
				}
				continue;
			}
			case 3:
			{
				if (value == null)
				{
					LeaderboardDataCommon created = new LeaderboardDataCommon();
					global::ProtoBuf.ProtoReader.NoteObject(created, source);
					value = created;
				}
				// Works the same way as tag 2, but collects into SurroundingEntries. Entries are
				// appended after whatever that array already holds.
				LeaderboardEntryCommon[] surroundingEntries = value.SurroundingEntries;
				List<LeaderboardEntryCommon> readEntries = new List<LeaderboardEntryCommon>();
				int fieldNumber = source.FieldNumber;
				do
				{
					List<LeaderboardEntryCommon> targetList = readEntries;
					global::ProtoBuf.SubItemToken subItemToken = global::ProtoBuf.ProtoReader.StartSubItem(source);
					LeaderboardEntryCommon entry = Read((LeaderboardEntryCommon)null, source);
					global::ProtoBuf.ProtoReader.EndSubItem(subItemToken, source);
					targetList.Add(entry);
				}
				while (source.TryReadFieldHeader(fieldNumber));
				LeaderboardEntryCommon[] existing = surroundingEntries;
				int existingLength;
				if (surroundingEntries == null)
				{
					existingLength = 0;
				}
				else
				{
					LeaderboardEntryCommon[] existingArray = existing;
					existingLength = existingArray.Length;
				}
				int offset = existingLength;
				LeaderboardEntryCommon[] merged = new LeaderboardEntryCommon[existingLength + readEntries.Count];
				if (offset != 0)
				{
					surroundingEntries.CopyTo(merged, 0);
				}
				readEntries.CopyTo(merged, offset);
				existing = merged;
				LeaderboardEntryCommon[] result = existing;
				if (result != null)
				{
					value.SurroundingEntries = result;
				}
				continue;
			}
			}
			// An unrecognised tag still causes the instance to be created, so the caller gets an
			// object back even when every field in the message is unknown.
			if (value == null)
			{
				LeaderboardDataCommon created = new LeaderboardDataCommon();
				global::ProtoBuf.ProtoReader.NoteObject(created, source);
				value = created;
			}
			// SkipField consumes the payload according to its wire type, which keeps the next
			// ReadFieldHeader lined up on a header boundary.
			source.SkipField();
		}
		// A message with no fields at all still produces a new instance, so this reader never
		// returns null.
		if (value == null)
		{
			LeaderboardDataCommon created = new LeaderboardDataCommon();
			global::ProtoBuf.ProtoReader.NoteObject(created, source);
			value = created;
		}
		return value;
	}

	/// <summary>
	/// Writes one leaderboard entry: Id under tag 1, Score under tag 2, Level under tag 3 and Name
	/// under tag 4, each only when it holds a non-default value.
	/// </summary>
	private static void Write(LeaderboardEntryCommon obj, global::ProtoBuf.ProtoWriter dest)
	{
		// The type check is exact. An instance of a subclass causes ThrowUnexpectedSubtype,
		// because only the base type's fields are written here.
		if ((object)((object)obj).GetType() != typeof(LeaderboardEntryCommon))
		{
			TypeModel.ThrowUnexpectedSubtype(typeof(LeaderboardEntryCommon), ((object)obj).GetType());
		}
		global::System.Guid id = obj.Id;
		// An empty Id is left out of the stream, so on reading Id keeps whatever value the new
		// instance starts with.
		if (!(id == global::System.Guid.Empty))
		{
			// BclHelpers writes a Guid as a length-delimited value, which is why the header uses
			// the String wire type.
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, dest);
			global::ProtoBuf.BclHelpers.WriteGuid(id, dest);
		}
		int score = obj.Score;
		// A zero Score, and on the next field a zero Level, is not written at all. Any nonzero
		// value, including a negative one, is written as a varint.
		if (score != 0)
		{
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.Variant, dest);
			global::ProtoBuf.ProtoWriter.WriteInt32(score, dest);
		}
		int level = obj.Level;
		if (level != 0)
		{
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(3, global::ProtoBuf.WireType.Variant, dest);
			global::ProtoBuf.ProtoWriter.WriteInt32(level, dest);
		}
		string name = obj.Name;
		// Only a null Name is left out. An empty string is still written under tag 4.
		if (name != null)
		{
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(4, global::ProtoBuf.WireType.String, dest);
			global::ProtoBuf.ProtoWriter.WriteString(name, dest);
		}
	}

	/// <summary>
	/// Mirrors the entry writer: tags 1–4 set Id, Score, Level and Name, and any other tag is
	/// skipped.
	/// </summary>
	private static LeaderboardEntryCommon Read(LeaderboardEntryCommon value, global::ProtoBuf.ProtoReader source)
	{
		while (source.ReadFieldHeader() > 0)
		{
			switch (source.FieldNumber)
			{
			case 1:
			{
				if (value == null)
				{
					LeaderboardEntryCommon created = new LeaderboardEntryCommon();
					global::ProtoBuf.ProtoReader.NoteObject(created, source);
					value = created;
				}
				global::System.Guid id = global::ProtoBuf.BclHelpers.ReadGuid(source);
				value.Id = id;
				continue;
			}
			case 2:
				if (value == null)
				{
					LeaderboardEntryCommon created = new LeaderboardEntryCommon();
					global::ProtoBuf.ProtoReader.NoteObject(created, source);
					value = created;
				}
				value.Score = source.ReadInt32();
				continue;
			case 3:
				if (value == null)
				{
					LeaderboardEntryCommon created = new LeaderboardEntryCommon();
					global::ProtoBuf.ProtoReader.NoteObject(created, source);
					value = created;
				}
				value.Level = source.ReadInt32();
				continue;
			case 4:
			{
				if (value == null)
				{
					LeaderboardEntryCommon created = new LeaderboardEntryCommon();
					global::ProtoBuf.ProtoReader.NoteObject(created, source);
					value = created;
				}
				string name = source.ReadString();
				// Only a non-null string is assigned, so Name keeps its existing value otherwise.
				if (name != null)
				{
					value.Name = name;
				}
				continue;
			}
			}
			if (value == null)
			{
				LeaderboardEntryCommon created = new LeaderboardEntryCommon();
				global::ProtoBuf.ProtoReader.NoteObject(created, source);
				value = created;
			}
			source.SkipField();
		}
		if (value == null)
		{
			LeaderboardEntryCommon created = new LeaderboardEntryCommon();
			global::ProtoBuf.ProtoReader.NoteObject(created, source);
			value = created;
		}
		return value;
	}

	/// <summary>
	/// Writes the single AccountCreateTime field under tag 1. There is no default check, so a
	/// default DateTime is written as well.
	/// </summary>
	private static void Write(LoadExistingAccountGameCenterResultCommon obj, global::ProtoBuf.ProtoWriter dest)
	{
		if ((object)((object)obj).GetType() != typeof(LoadExistingAccountGameCenterResultCommon))
		{
			TypeModel.ThrowUnexpectedSubtype(typeof(LoadExistingAccountGameCenterResultCommon), ((object)obj).GetType());
		}
		System.DateTime accountCreateTime = obj.AccountCreateTime;
		global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, dest);
		global::ProtoBuf.BclHelpers.WriteDateTime(accountCreateTime, dest);
	}

	/// <summary>
	/// Reads tag 1 into AccountCreateTime and skips every other tag. If tag 1 is missing, the
	/// property keeps the value the new instance starts with.
	/// </summary>
	private static LoadExistingAccountGameCenterResultCommon Read(LoadExistingAccountGameCenterResultCommon value, global::ProtoBuf.ProtoReader source)
	{
		while (source.ReadFieldHeader() > 0)
		{
			switch (source.FieldNumber)
			{
			case 1:
			{
				if (value == null)
				{
					LoadExistingAccountGameCenterResultCommon created = new LoadExistingAccountGameCenterResultCommon();
					global::ProtoBuf.ProtoReader.NoteObject(created, source);
					value = created;
				}
				System.DateTime accountCreateTime = global::ProtoBuf.BclHelpers.ReadDateTime(source);
				value.AccountCreateTime = accountCreateTime;
				continue;
			}
			}
			if (value == null)
			{
				LoadExistingAccountGameCenterResultCommon created = new LoadExistingAccountGameCenterResultCommon();
				global::ProtoBuf.ProtoReader.NoteObject(created, source);
				value = created;
			}
			source.SkipField();
		}
		if (value == null)
		{
			LoadExistingAccountGameCenterResultCommon created = new LoadExistingAccountGameCenterResultCommon();
			global::ProtoBuf.ProtoReader.NoteObject(created, source);
			value = created;
		}
		return value;
	}

	/// <summary>
	/// Writes LootShipType under tag 1 only when it is nonzero, then always writes LastDelivered
	/// under tag 2.
	/// </summary>
	private static void Write(LootShipCommon obj, global::ProtoBuf.ProtoWriter dest)
	{
		if ((object)((object)obj).GetType() != typeof(LootShipCommon))
		{
			TypeModel.ThrowUnexpectedSubtype(typeof(LootShipCommon), ((object)obj).GetType());
		}
		int lootShipType = obj.LootShipType;
		if (lootShipType != 0)
		{
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.Variant, dest);
			global::ProtoBuf.ProtoWriter.WriteInt32(lootShipType, dest);
		}
		System.DateTime lastDelivered = obj.LastDelivered;
		global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.String, dest);
		global::ProtoBuf.BclHelpers.WriteDateTime(lastDelivered, dest);
	}

	/// <summary>
	/// Assigns tag 1 to LootShipType and tag 2 to LastDelivered as each arrives. A tag that appears
	/// more than once ends with its last value.
	/// </summary>
	private static LootShipCommon Read(LootShipCommon value, global::ProtoBuf.ProtoReader source)
	{
		while (source.ReadFieldHeader() > 0)
		{
			switch (source.FieldNumber)
			{
			case 1:
			{
				if (value == null)
				{
					LootShipCommon created = new LootShipCommon();
					global::ProtoBuf.ProtoReader.NoteObject(created, source);
					value = created;
				}
				int lootShipType = source.ReadInt32();
				value.LootShipType = lootShipType;
				continue;
			}
			case 2:
			{
				if (value == null)
				{
					LootShipCommon created = new LootShipCommon();
					global::ProtoBuf.ProtoReader.NoteObject(created, source);
					value = created;
				}
				System.DateTime lastDelivered = global::ProtoBuf.BclHelpers.ReadDateTime(source);
				value.LastDelivered = lastDelivered;
				continue;
			}
			}
			if (value == null)
			{
				LootShipCommon created = new LootShipCommon();
				global::ProtoBuf.ProtoReader.NoteObject(created, source);
				value = created;
			}
			source.SkipField();
		}
		if (value == null)
		{
			LootShipCommon created = new LootShipCommon();
			global::ProtoBuf.ProtoReader.NoteObject(created, source);
			value = created;
		}
		return value;
	}

	/// <summary>
	/// Writes a login record. PlayerId, Country, IsBanned and SuspendedUntil are left out when they
	/// hold their default, while AccountCreated and LastLogin are always written.
	/// </summary>
	private static void Write(LoginCommon obj, global::ProtoBuf.ProtoWriter dest)
	{
		if ((object)((object)obj).GetType() != typeof(LoginCommon))
		{
			TypeModel.ThrowUnexpectedSubtype(typeof(LoginCommon), ((object)obj).GetType());
		}
		global::System.Guid playerId = obj.PlayerId;
		if (!(playerId == global::System.Guid.Empty))
		{
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, dest);
			global::ProtoBuf.BclHelpers.WriteGuid(playerId, dest);
		}
		System.DateTime accountCreated = obj.AccountCreated;
		global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.String, dest);
		global::ProtoBuf.BclHelpers.WriteDateTime(accountCreated, dest);
		System.DateTime lastLogin = obj.LastLogin;
		global::ProtoBuf.ProtoWriter.WriteFieldHeader(3, global::ProtoBuf.WireType.String, dest);
		global::ProtoBuf.BclHelpers.WriteDateTime(lastLogin, dest);
		string country = obj.Country;
		if (country != null)
		{
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(4, global::ProtoBuf.WireType.String, dest);
			global::ProtoBuf.ProtoWriter.WriteString(country, dest);
		}
		bool isBanned = obj.IsBanned;
		// A false IsBanned is not written. The reader then leaves IsBanned as the new instance has
		// it.
		if (isBanned)
		{
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(5, global::ProtoBuf.WireType.Variant, dest);
			global::ProtoBuf.ProtoWriter.WriteBoolean(isBanned, dest);
		}
		System.DateTime? suspendedUntil = obj.SuspendedUntil;
		// Tag 6 is written only when SuspendedUntil has a value, so a null suspension takes up no
		// bytes in the stream.
		if (suspendedUntil.HasValue)
		{
			System.DateTime value = suspendedUntil.GetValueOrDefault();
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(6, global::ProtoBuf.WireType.String, dest);
			global::ProtoBuf.BclHelpers.WriteDateTime(value, dest);
		}
	}

	/// <summary>
	/// Reads tags 1–6 back into the matching LoginCommon properties and skips unknown tags.
	/// </summary>
	private static LoginCommon Read(LoginCommon value, global::ProtoBuf.ProtoReader source)
	{
		while (source.ReadFieldHeader() > 0)
		{
			switch (source.FieldNumber)
			{
			case 1:
			{
				if (value == null)
				{
					LoginCommon created = new LoginCommon();
					global::ProtoBuf.ProtoReader.NoteObject(created, source);
					value = created;
				}
				global::System.Guid playerId = global::ProtoBuf.BclHelpers.ReadGuid(source);
				value.PlayerId = playerId;
				continue;
			}
			case 2:
			{
				if (value == null)
				{
					LoginCommon created = new LoginCommon();
					global::ProtoBuf.ProtoReader.NoteObject(created, source);
					value = created;
				}
				System.DateTime accountCreated = global::ProtoBuf.BclHelpers.ReadDateTime(source);
				value.AccountCreated = accountCreated;
				continue;
			}
			case 3:
			{
				if (value == null)
				{
					LoginCommon created = new LoginCommon();
					global::ProtoBuf.ProtoReader.NoteObject(created, source);
					value = created;
				}
				System.DateTime lastLogin = global::ProtoBuf.BclHelpers.ReadDateTime(source);
				value.LastLogin = lastLogin;
				continue;
			}
			case 4:
			{
				if (value == null)
				{
					LoginCommon created = new LoginCommon();
					global::ProtoBuf.ProtoReader.NoteObject(created, source);
					value = created;
				}
				string country = source.ReadString();
				if (country != null)
				{
					value.Country = country;
				}
				continue;
			}
			case 5:
			{
				if (value == null)
				{
					LoginCommon created = new LoginCommon();
					global::ProtoBuf.ProtoReader.NoteObject(created, source);
					value = created;
				}
				bool isBanned = source.ReadBoolean();
				value.IsBanned = isBanned;
				continue;
			}
			case 6:
			{
				if (value == null)
				{
					LoginCommon created = new LoginCommon();
					global::ProtoBuf.ProtoReader.NoteObject(created, source);
					value = created;
				}
				// Any tag 6 that is present is wrapped as a nullable with a value. When tag 6 is
				// absent, SuspendedUntil is never assigned.
				System.DateTime? suspendedUntil = new System.DateTime?(global::ProtoBuf.BclHelpers.ReadDateTime(source));
				value.SuspendedUntil = suspendedUntil;
				continue;
			}
			}
			if (value == null)
			{
				LoginCommon created = new LoginCommon();
				global::ProtoBuf.ProtoReader.NoteObject(created, source);
				value = created;
			}
			source.SkipField();
		}
		if (value == null)
		{
			LoginCommon created = new LoginCommon();
			global::ProtoBuf.ProtoReader.NoteObject(created, source);
			value = created;
		}
		return value;
	}

	/// <summary>
	/// Writes PlayerId under tag 1 unless it is empty, and ValidateExtensively under tag 2 only
	/// when it is true.
	/// </summary>
	private static void Write(PeerConnectionData obj, global::ProtoBuf.ProtoWriter dest)
	{
		if ((object)((object)obj).GetType() != typeof(PeerConnectionData))
		{
			TypeModel.ThrowUnexpectedSubtype(typeof(PeerConnectionData), ((object)obj).GetType());
		}
		global::System.Guid playerId = obj.PlayerId;
		if (!(playerId == global::System.Guid.Empty))
		{
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, dest);
			global::ProtoBuf.BclHelpers.WriteGuid(playerId, dest);
		}
		bool validateExtensively = obj.ValidateExtensively;
		if (validateExtensively)
		{
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.Variant, dest);
			global::ProtoBuf.ProtoWriter.WriteBoolean(validateExtensively, dest);
		}
	}

	/// <summary>
	/// Reads tag 1 as a Guid into PlayerId and tag 2 as a bool into ValidateExtensively. Other tags
	/// are skipped.
	/// </summary>
	private static PeerConnectionData Read(PeerConnectionData value, global::ProtoBuf.ProtoReader source)
	{
		while (source.ReadFieldHeader() > 0)
		{
			switch (source.FieldNumber)
			{
			case 1:
			{
				if (value == null)
				{
					PeerConnectionData created = new PeerConnectionData();
					global::ProtoBuf.ProtoReader.NoteObject(created, source);
					value = created;
				}
				global::System.Guid playerId = global::ProtoBuf.BclHelpers.ReadGuid(source);
				value.PlayerId = playerId;
				continue;
			}
			case 2:
				if (value == null)
				{
					PeerConnectionData created = new PeerConnectionData();
					global::ProtoBuf.ProtoReader.NoteObject(created, source);
					value = created;
				}
				value.ValidateExtensively = source.ReadBoolean();
				continue;
			}
			if (value == null)
			{
				PeerConnectionData created = new PeerConnectionData();
				global::ProtoBuf.ProtoReader.NoteObject(created, source);
				value = created;
			}
			source.SkipField();
		}
		if (value == null)
		{
			PeerConnectionData created = new PeerConnectionData();
			global::ProtoBuf.ProtoReader.NoteObject(created, source);
			value = created;
		}
		return value;
	}

	/// <summary>
	/// Writes a personal alliance boost. StationId, StationLevel and Type are left out when they
	/// hold their default, while LastUsedTime and NextBoostReady are always written under tags 2
	/// and 3.
	/// </summary>
	private static void Write(PersonalAllianceBoostCommon obj, global::ProtoBuf.ProtoWriter dest)
	{
		if ((object)((object)obj).GetType() != typeof(PersonalAllianceBoostCommon))
		{
			TypeModel.ThrowUnexpectedSubtype(typeof(PersonalAllianceBoostCommon), ((object)obj).GetType());
		}
		global::System.Guid stationId = obj.StationId;
		if (!(stationId == global::System.Guid.Empty))
		{
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, dest);
			global::ProtoBuf.BclHelpers.WriteGuid(stationId, dest);
		}
		System.DateTime lastUsedTime = obj.LastUsedTime;
		global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.String, dest);
		global::ProtoBuf.BclHelpers.WriteDateTime(lastUsedTime, dest);
		System.DateTime nextBoostReady = obj.NextBoostReady;
		global::ProtoBuf.ProtoWriter.WriteFieldHeader(3, global::ProtoBuf.WireType.String, dest);
		global::ProtoBuf.BclHelpers.WriteDateTime(nextBoostReady, dest);
		int stationLevel = obj.StationLevel;
		if (stationLevel != 0)
		{
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(4, global::ProtoBuf.WireType.Variant, dest);
			global::ProtoBuf.ProtoWriter.WriteInt32(stationLevel, dest);
		}
		// Type is a byte written as a varint under tag 5. A value of 0 is left out.
		byte type = obj.Type;
		if (type != 0)
		{
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(5, global::ProtoBuf.WireType.Variant, dest);
			global::ProtoBuf.ProtoWriter.WriteByte(type, dest);
		}
	}

	/// <summary>
	/// Reads tags 1–5 into StationId, LastUsedTime, NextBoostReady, StationLevel and Type, in the
	/// same order of tags as the writer uses.
	/// </summary>
	private static PersonalAllianceBoostCommon Read(PersonalAllianceBoostCommon value, global::ProtoBuf.ProtoReader source)
	{
		while (source.ReadFieldHeader() > 0)
		{
			switch (source.FieldNumber)
			{
			case 1:
			{
				if (value == null)
				{
					PersonalAllianceBoostCommon created = new PersonalAllianceBoostCommon();
					global::ProtoBuf.ProtoReader.NoteObject(created, source);
					value = created;
				}
				global::System.Guid stationId = global::ProtoBuf.BclHelpers.ReadGuid(source);
				value.StationId = stationId;
				continue;
			}
			case 2:
			{
				if (value == null)
				{
					PersonalAllianceBoostCommon created = new PersonalAllianceBoostCommon();
					global::ProtoBuf.ProtoReader.NoteObject(created, source);
					value = created;
				}
				System.DateTime lastUsedTime = global::ProtoBuf.BclHelpers.ReadDateTime(source);
				value.LastUsedTime = lastUsedTime;
				continue;
			}
			case 3:
			{
				if (value == null)
				{
					PersonalAllianceBoostCommon created = new PersonalAllianceBoostCommon();
					global::ProtoBuf.ProtoReader.NoteObject(created, source);
					value = created;
				}
				System.DateTime nextBoostReady = global::ProtoBuf.BclHelpers.ReadDateTime(source);
				value.NextBoostReady = nextBoostReady;
				continue;
			}
			case 4:
			{
				if (value == null)
				{
					PersonalAllianceBoostCommon created = new PersonalAllianceBoostCommon();
					global::ProtoBuf.ProtoReader.NoteObject(created, source);
					value = created;
				}
				int stationLevel = source.ReadInt32();
				value.StationLevel = stationLevel;
				continue;
			}
			case 5:
			{
				if (value == null)
				{
					PersonalAllianceBoostCommon created = new PersonalAllianceBoostCommon();
					global::ProtoBuf.ProtoReader.NoteObject(created, source);
					value = created;
				}
				byte type = source.ReadByte();
				value.Type = type;
				continue;
			}
			}
			if (value == null)
			{
				PersonalAllianceBoostCommon created = new PersonalAllianceBoostCommon();
				global::ProtoBuf.ProtoReader.NoteObject(created, source);
				value = created;
			}
			source.SkipField();
		}
		if (value == null)
		{
			PersonalAllianceBoostCommon created = new PersonalAllianceBoostCommon();
			global::ProtoBuf.ProtoReader.NoteObject(created, source);
			value = created;
		}
		return value;
	}

	/// <summary>
	/// Writes a capture record. Each of the three Guids under tags 1–3 is left out when it is
	/// empty, CaptureTime is always written under tag 4, and CaptureLoot and CaptureLootType are
	/// written only when nonzero.
	/// </summary>
	private static void Write(PlayerCapturedCommon obj, global::ProtoBuf.ProtoWriter dest)
	{
		if ((object)((object)obj).GetType() != typeof(PlayerCapturedCommon))
		{
			TypeModel.ThrowUnexpectedSubtype(typeof(PlayerCapturedCommon), ((object)obj).GetType());
		}
		global::System.Guid playerId = obj.PlayerId;
		if (!(playerId == global::System.Guid.Empty))
		{
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, dest);
			global::ProtoBuf.BclHelpers.WriteGuid(playerId, dest);
		}
		global::System.Guid battleId = obj.BattleId;
		if (!(battleId == global::System.Guid.Empty))
		{
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.String, dest);
			global::ProtoBuf.BclHelpers.WriteGuid(battleId, dest);
		}
		global::System.Guid capturedPlayerId = obj.CapturedPlayerId;
		if (!(capturedPlayerId == global::System.Guid.Empty))
		{
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(3, global::ProtoBuf.WireType.String, dest);
			global::ProtoBuf.BclHelpers.WriteGuid(capturedPlayerId, dest);
		}
		System.DateTime captureTime = obj.CaptureTime;
		global::ProtoBuf.ProtoWriter.WriteFieldHeader(4, global::ProtoBuf.WireType.String, dest);
		global::ProtoBuf.BclHelpers.WriteDateTime(captureTime, dest);
		int captureLoot = obj.CaptureLoot;
		if (captureLoot != 0)
		{
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(5, global::ProtoBuf.WireType.Variant, dest);
			global::ProtoBuf.ProtoWriter.WriteInt32(captureLoot, dest);
		}
		int captureLootType = obj.CaptureLootType;
		if (captureLootType != 0)
		{
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(6, global::ProtoBuf.WireType.Variant, dest);
			global::ProtoBuf.ProtoWriter.WriteInt32(captureLootType, dest);
		}
	}

	/// <summary>
	/// Reads tags 1–6 back into the capture record's properties. Fields missing from the stream
	/// keep the values the new instance starts with.
	/// </summary>
	private static PlayerCapturedCommon Read(PlayerCapturedCommon value, global::ProtoBuf.ProtoReader source)
	{
		while (source.ReadFieldHeader() > 0)
		{
			switch (source.FieldNumber)
			{
			case 1:
			{
				if (value == null)
				{
					PlayerCapturedCommon created = new PlayerCapturedCommon();
					global::ProtoBuf.ProtoReader.NoteObject(created, source);
					value = created;
				}
				global::System.Guid playerId = global::ProtoBuf.BclHelpers.ReadGuid(source);
				value.PlayerId = playerId;
				continue;
			}
			case 2:
			{
				if (value == null)
				{
					PlayerCapturedCommon created = new PlayerCapturedCommon();
					global::ProtoBuf.ProtoReader.NoteObject(created, source);
					value = created;
				}
				global::System.Guid battleId = global::ProtoBuf.BclHelpers.ReadGuid(source);
				value.BattleId = battleId;
				continue;
			}
			case 3:
			{
				if (value == null)
				{
					PlayerCapturedCommon created = new PlayerCapturedCommon();
					global::ProtoBuf.ProtoReader.NoteObject(created, source);
					value = created;
				}
				global::System.Guid capturedPlayerId = global::ProtoBuf.BclHelpers.ReadGuid(source);
				value.CapturedPlayerId = capturedPlayerId;
				continue;
			}
			case 4:
			{
				if (value == null)
				{
					PlayerCapturedCommon created = new PlayerCapturedCommon();
					global::ProtoBuf.ProtoReader.NoteObject(created, source);
					value = created;
				}
				System.DateTime captureTime = global::ProtoBuf.BclHelpers.ReadDateTime(source);
				value.CaptureTime = captureTime;
				continue;
			}
			case 5:
			{
				if (value == null)
				{
					PlayerCapturedCommon created = new PlayerCapturedCommon();
					global::ProtoBuf.ProtoReader.NoteObject(created, source);
					value = created;
				}
				int captureLoot = source.ReadInt32();
				value.CaptureLoot = captureLoot;
				continue;
			}
			case 6:
			{
				if (value == null)
				{
					PlayerCapturedCommon created = new PlayerCapturedCommon();
					global::ProtoBuf.ProtoReader.NoteObject(created, source);
					value = created;
				}
				int captureLootType = source.ReadInt32();
				value.CaptureLootType = captureLootType;
				continue;
			}
			}
			if (value == null)
			{
				PlayerCapturedCommon created = new PlayerCapturedCommon();
				global::ProtoBuf.ProtoReader.NoteObject(created, source);
				value = created;
			}
			source.SkipField();
		}
		if (value == null)
		{
			PlayerCapturedCommon created = new PlayerCapturedCommon();
			global::ProtoBuf.ProtoReader.NoteObject(created, source);
			value = created;
		}
		return value;
	}
}
