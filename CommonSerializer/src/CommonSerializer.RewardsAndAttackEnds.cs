public sealed partial class CommonSerializer : global::ProtoBuf.Meta.TypeModel
{
	/// <summary>
	/// Builds or fills a DailyRewardCommon from a protobuf stream by reading field headers until
	/// ReadFieldHeader returns zero or less, which marks the end of the message or of the enclosing
	/// sub-item. Each known field sets one property. Each unknown field is skipped. The method
	/// never returns null: a null input is replaced by a fresh instance on the first field, or at
	/// the end if the message has no fields.
	/// </summary>
	static CommonData.EntityCommons.DailyRewardCommon Read(CommonData.EntityCommons.DailyRewardCommon value, global::ProtoBuf.ProtoReader source)
	{
		int num;
		// The loop also stops at the length limit set by an enclosing StartSubItem, so the same
		// loop serves top-level and nested messages.
		while ((num = source.ReadFieldHeader()) > 0)
		{
			System.DateTime dtv;
			switch (num)
			{
				case 1:
					// The instance is created lazily inside every case. NoteObject registers it
					// with the reader before any field value is read, so reference-tracked reads
					// later in the message (field 6 uses AsReference) can see the object under
					// construction.
					if (value == null)
					{
						value = new CommonData.EntityCommons.DailyRewardCommon();
						global::ProtoBuf.ProtoReader.NoteObject(value, source);
					}
					
					// Field 1 is decoded with protobuf-net's BCL DateTime helper, so the writer
					// must use the matching BclHelpers.WriteDateTime encoding.
					dtv = ProtoBuf.BclHelpers.ReadDateTime(source);
					value.LastReceivedTime = dtv;
					continue;
				case 2:
					if (value == null)
					{
						value = new CommonData.EntityCommons.DailyRewardCommon();
						global::ProtoBuf.ProtoReader.NoteObject(value, source);
					}
					
					int i32 = source.ReadInt32();
					value.CurrentDay = i32;
					continue;
				case 3:
					if (value == null)
					{
						value = new CommonData.EntityCommons.DailyRewardCommon();
						global::ProtoBuf.ProtoReader.NoteObject(value, source);
					}
					
					i32 = source.ReadInt32();
					value.CurrentBatchPlanetLevel = i32;
					continue;
				case 4:
					if (value == null)
					{
						value = new CommonData.EntityCommons.DailyRewardCommon();
						global::ProtoBuf.ProtoReader.NoteObject(value, source);
					}
					
					// Repeated field values are appended to any array already on the object rather
					// than replacing it. Reading into an object whose RewardsClaimed has 2
					// entries, from a stream carrying 3, leaves 5 entries.
					bool[] oldValue = value.RewardsClaimed;
					var tmp = new global::System.Collections.Generic.List<bool>();
					
					// A length-delimited wire type means the packed form: one block holding
					// back-to-back varints, read until HasSubValue reports the block is used up.
					// Any other wire type is the unpacked form handled below.
					if (source.WireType == ProtoBuf.WireType.String)
					{
						var tmp2 = global::ProtoBuf.ProtoReader.StartSubItem(source);
						while (global::ProtoBuf.ProtoReader.HasSubValue(ProtoBuf.WireType.Variant, source))
							tmp.Add(source.ReadBoolean());
						global::ProtoBuf.ProtoReader.EndSubItem(tmp2, source);
					}
					else
					{
						// In the unpacked form the header for the first element is already
						// consumed, so do/while reads one value first. TryReadFieldHeader then
						// consumes the next header only if it carries this same field number,
						// leaving any other field for the outer loop.
						var tmp2 = source.FieldNumber;
						do
							tmp.Add(source.ReadBoolean()); while (source.TryReadFieldHeader(tmp2));
					}
					var tmp3 = oldValue;
					// When there is no existing array, the old length counts as 0. For example, a
					// null array plus 3 read values gives a 3-element array and no copy. An old
					// length of 2 gives a 5-element array with old values at 0..1 and new ones at
					// 2..4.
					var tmp4 = tmp3 == null ? 0 : tmp3.Length;
					var tmp5 = tmp4;
					var tmp6 = tmp4 + tmp.Count;
					var tmp7 = new bool[tmp6];
					if (tmp5 != 0) oldValue.CopyTo(tmp7, 0);
					// The new values always go after the old ones, so the order on the wire is
					// kept and earlier content stays first.
					tmp.CopyTo(tmp7, tmp5);
					// A new array is always assigned, even when nothing was read (for example an
					// empty packed block), in which case it is a same-length copy of the old one.
					value.RewardsClaimed = tmp7;
					continue;
				case 5:
					if (value == null)
					{
						value = new CommonData.EntityCommons.DailyRewardCommon();
						global::ProtoBuf.ProtoReader.NoteObject(value, source);
					}
					
					
					// ChestsClaimed follows the same packed-or-unpacked read and
					// append-to-existing rule as RewardsClaimed in field 4.
					bool[] oldValue2 = value.ChestsClaimed;
					var tmp9 = new global::System.Collections.Generic.List<bool>();
					
					if (source.WireType == ProtoBuf.WireType.String)
					{
						var tmp10 = global::ProtoBuf.ProtoReader.StartSubItem(source);
						while (global::ProtoBuf.ProtoReader.HasSubValue(ProtoBuf.WireType.Variant, source))
							tmp9.Add(source.ReadBoolean());
						global::ProtoBuf.ProtoReader.EndSubItem(tmp10, source);
					}
					else
					{
						var tmp10 = source.FieldNumber;
						do
							tmp9.Add(source.ReadBoolean()); while (source.TryReadFieldHeader(tmp10));
					}
					var tmp11 = oldValue2;
					var tmp12 = tmp11 == null ? 0 : tmp11.Length;
					var tmp13 = tmp12;
					var tmp14 = tmp12 + tmp9.Count;
					var tmp15 = new bool[tmp14];
					if (tmp13 != 0) oldValue2.CopyTo(tmp15, 0);
					tmp9.CopyTo(tmp15, tmp13);
					value.ChestsClaimed = tmp15;
					continue;
				case 6:
					if (value == null)
					{
						value = new CommonData.EntityCommons.DailyRewardCommon();
						global::ProtoBuf.ProtoReader.NoteObject(value, source);
					}
					
					
					// The chest is read through the net-object path, which can resolve a reference
					// to an object seen earlier in the stream instead of a fresh copy. The current
					// RewardChest is passed in so its data can be merged.
					var tmp17 = (CommonData.EntityCommons.ChestCommon)ProtoBuf.BclHelpers.ReadNetObject(value.RewardChest, source, 28, typeof(CommonData.EntityCommons.ChestCommon), ProtoBuf.BclHelpers.NetObjectOptions.AsReference | ProtoBuf.BclHelpers.NetObjectOptions.UseConstructor);
					// A null result leaves the existing RewardChest untouched, so a missing or
					// empty read never clears it.
					if (tmp17 != null) value.RewardChest = tmp17;
					continue;
				default:
					if (value == null)
					{
						value = new CommonData.EntityCommons.DailyRewardCommon();
						global::ProtoBuf.ProtoReader.NoteObject(value, source);
					}
					
					
					// Unknown field numbers are skipped whatever their wire type, so data carrying
					// extra fields still reads. The instance is still created first, so a message
					// of only unknown fields yields an empty object.
					source.SkipField();
					continue;
			}
		}
		// Reached when the message had no fields at all; an empty message still produces a
		// registered, default-valued instance.
		if (value == null)
		{
			value = new CommonData.EntityCommons.DailyRewardCommon();
			global::ProtoBuf.ProtoReader.NoteObject(value, source);
		}
		
		
		return value;
	}
	/// <summary>
	/// Writes ChestCommon as fields 1, 3, 5 and 6, each skipped when it holds its default
	/// (Guid.Empty, 0, false, 0). A reader therefore leaves those properties at their defaults. The
	/// exact-type check throws for any subclass, because the layout written here covers only this
	/// type's own members.
	/// </summary>
	static void Write(CommonData.EntityCommons.ChestCommon value, global::ProtoBuf.ProtoWriter dest)
	{
		if (value.GetType() != typeof(CommonData.EntityCommons.ChestCommon))
		{
		
			global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(CommonData.EntityCommons.ChestCommon), value.GetType());
		}
		
		global::System.Guid val = value.ChestId;
		if (val != global::System.Guid.Empty)
		{
			// A Guid is written as a length-delimited value, which is why the header uses
			// WireType.String.
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, dest);
			ProtoBuf.BclHelpers.WriteGuid(val, dest);
		}
		
		
		
		
		CommonData.TypeEnums.ChestType val2 = value.ChestType;
		// Only the enum values listed in the switch are accepted. Any other numeric value,
		// including one cast into the enum, raises ThrowEnumException. A new ChestType member
		// therefore needs a case here and in the matching Read.
		if (val2 != 0)
		{
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(3, global::ProtoBuf.WireType.Variant, dest);
			switch ((int)val2)
			{
				case 0: global::ProtoBuf.ProtoWriter.WriteInt32(0, dest); break;
				case 1: global::ProtoBuf.ProtoWriter.WriteInt32(1, dest); break;
				case 2: global::ProtoBuf.ProtoWriter.WriteInt32(2, dest); break;
				case 25: global::ProtoBuf.ProtoWriter.WriteInt32(25, dest); break;
				case 50: global::ProtoBuf.ProtoWriter.WriteInt32(50, dest); break;
				case 100: global::ProtoBuf.ProtoWriter.WriteInt32(100, dest); break;
				case 101: global::ProtoBuf.ProtoWriter.WriteInt32(101, dest); break;
				case 102: global::ProtoBuf.ProtoWriter.WriteInt32(102, dest); break;
				case 200: global::ProtoBuf.ProtoWriter.WriteInt32(200, dest); break;
				case 201: global::ProtoBuf.ProtoWriter.WriteInt32(201, dest); break;
				default: global::ProtoBuf.ProtoWriter.ThrowEnumException(dest, val2); break;
			}
		}
		
		
		bool val3 = value.IsRedeemed;
		// False is the default and is not written; a reader sees an absent field 5 and keeps
		// IsRedeemed false.
		if (val3)
		{
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(5, global::ProtoBuf.WireType.Variant, dest);
			ProtoBuf.ProtoWriter.WriteBoolean(val3, dest);
		}
		
		
		int val4 = value.PlanetLevel;
		if (val4 != 0)
		{
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(6, global::ProtoBuf.WireType.Variant, dest);
			ProtoBuf.ProtoWriter.WriteInt32(val4, dest);
		}
		
		
	}
	/// <summary>
	/// Reads ChestCommon fields 1, 3, 5 and 6 into a given or lazily created instance. Other field
	/// numbers, including 2 and 4, are skipped. It returns a non-null object even for an empty
	/// message.
	/// </summary>
	static CommonData.EntityCommons.ChestCommon Read(CommonData.EntityCommons.ChestCommon value, global::ProtoBuf.ProtoReader source)
	{
		// Declared outside the loop and reassigned only by the enum switch. If field 3 appears
		// twice, the later value wins.
		CommonData.TypeEnums.ChestType x = default(CommonData.TypeEnums.ChestType);
		int num;
		while ((num = source.ReadFieldHeader()) > 0)
		{
			System.Guid gv;
			switch (num)
			{
				case 1:
					if (value == null)
					{
						value = new CommonData.EntityCommons.ChestCommon();
						global::ProtoBuf.ProtoReader.NoteObject(value, source);
					}
					
					gv = ProtoBuf.BclHelpers.ReadGuid(source);
					value.ChestId = gv;
					continue;
				case 3:
					if (value == null)
					{
						value = new CommonData.EntityCommons.ChestCommon();
						global::ProtoBuf.ProtoReader.NoteObject(value, source);
					}
					
					int i32 = source.ReadInt32();
					// Maps the wire integer back to ChestType using the same accepted set as
					// Write. For example, 25 becomes ChestType 25, while 3 is not listed and
					// throws through ThrowEnumException instead of storing an undefined value.
					switch (i32)
					{
						case 0: x = (CommonData.TypeEnums.ChestType)0; break;
						case 1: x = (CommonData.TypeEnums.ChestType)1; break;
						case 2: x = (CommonData.TypeEnums.ChestType)2; break;
						case 25: x = (CommonData.TypeEnums.ChestType)25; break;
						case 50: x = (CommonData.TypeEnums.ChestType)50; break;
						case 100: x = (CommonData.TypeEnums.ChestType)100; break;
						case 101: x = (CommonData.TypeEnums.ChestType)101; break;
						case 102: x = (CommonData.TypeEnums.ChestType)102; break;
						case 200: x = (CommonData.TypeEnums.ChestType)200; break;
						case 201: x = (CommonData.TypeEnums.ChestType)201; break;
						default: source.ThrowEnumException(typeof(CommonData.TypeEnums.ChestType), i32); break;
					}
					
					
					CommonData.TypeEnums.ChestType enumValue = x;
					value.ChestType = enumValue;
					continue;
				case 5:
					if (value == null)
					{
						value = new CommonData.EntityCommons.ChestCommon();
						global::ProtoBuf.ProtoReader.NoteObject(value, source);
					}
					
					bool bv = source.ReadBoolean();
					value.IsRedeemed = bv;
					continue;
				case 6:
					if (value == null)
					{
						value = new CommonData.EntityCommons.ChestCommon();
						global::ProtoBuf.ProtoReader.NoteObject(value, source);
					}
					
					i32 = source.ReadInt32();
					value.PlanetLevel = i32;
					continue;
				default:
					if (value == null)
					{
						value = new CommonData.EntityCommons.ChestCommon();
						global::ProtoBuf.ProtoReader.NoteObject(value, source);
					}
					
					source.SkipField();
					continue;
			}
		}
		
		if (value == null)
		{
			value = new CommonData.EntityCommons.ChestCommon();
			global::ProtoBuf.ProtoReader.NoteObject(value, source);
		}
		
		
		return value;
	}
	/// <summary>
	/// Writes DroneBuildProcessCommon as fields 1 to 4 and rejects subclasses. BuildingId, Type and
	/// Count are omitted when they hold default values, but BuildStarted has no such check.
	/// </summary>
	static void Write(CommonData.EntityCommons.DroneBuildProcessCommon value, global::ProtoBuf.ProtoWriter dest)
	{
		if (value.GetType() != typeof(CommonData.EntityCommons.DroneBuildProcessCommon))
		{
		
			global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(CommonData.EntityCommons.DroneBuildProcessCommon), value.GetType());
		}
		
		global::System.Guid val = value.BuildingId;
		if (val != global::System.Guid.Empty)
		{
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, dest);
			ProtoBuf.BclHelpers.WriteGuid(val, dest);
		}
		
		
		int val2 = value.Type;
		if (val2 != 0)
		{
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.Variant, dest);
			ProtoBuf.ProtoWriter.WriteInt32(val2, dest);
		}
		
		
		int val3 = value.Count;
		if (val3 != 0)
		{
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(3, global::ProtoBuf.WireType.Variant, dest);
			ProtoBuf.ProtoWriter.WriteInt32(val3, dest);
		}
		
		
		System.DateTime val4 = value.BuildStarted;
		// Field 4 is written every time, even for default(DateTime), so readers always receive an
		// explicit BuildStarted value.
		global::ProtoBuf.ProtoWriter.WriteFieldHeader(4, global::ProtoBuf.WireType.String, dest);
		ProtoBuf.BclHelpers.WriteDateTime(val4, dest);
		
	}
	/// <summary>
	/// Reads DroneBuildProcessCommon fields 1 to 4, skipping any others. The result is never null.
	/// Fields not present keep whatever value the passed-in or freshly created instance already
	/// had.
	/// </summary>
	static CommonData.EntityCommons.DroneBuildProcessCommon Read(CommonData.EntityCommons.DroneBuildProcessCommon value, global::ProtoBuf.ProtoReader source)
	{
		int num;
		while ((num = source.ReadFieldHeader()) > 0)
		{
			System.Guid gv;
			switch (num)
			{
				case 1:
					if (value == null)
					{
						value = new CommonData.EntityCommons.DroneBuildProcessCommon();
						global::ProtoBuf.ProtoReader.NoteObject(value, source);
					}
					
					gv = ProtoBuf.BclHelpers.ReadGuid(source);
					value.BuildingId = gv;
					continue;
				case 2:
					if (value == null)
					{
						value = new CommonData.EntityCommons.DroneBuildProcessCommon();
						global::ProtoBuf.ProtoReader.NoteObject(value, source);
					}
					
					int i32 = source.ReadInt32();
					value.Type = i32;
					continue;
				case 3:
					if (value == null)
					{
						value = new CommonData.EntityCommons.DroneBuildProcessCommon();
						global::ProtoBuf.ProtoReader.NoteObject(value, source);
					}
					
					i32 = source.ReadInt32();
					value.Count = i32;
					continue;
				case 4:
					if (value == null)
					{
						value = new CommonData.EntityCommons.DroneBuildProcessCommon();
						global::ProtoBuf.ProtoReader.NoteObject(value, source);
					}
					
					System.DateTime dtv = ProtoBuf.BclHelpers.ReadDateTime(source);
					value.BuildStarted = dtv;
					continue;
				default:
					if (value == null)
					{
						value = new CommonData.EntityCommons.DroneBuildProcessCommon();
						global::ProtoBuf.ProtoReader.NoteObject(value, source);
					}
					
					source.SkipField();
					continue;
			}
		}
		
		if (value == null)
		{
			value = new CommonData.EntityCommons.DroneBuildProcessCommon();
			global::ProtoBuf.ProtoReader.NoteObject(value, source);
		}
		
		
		return value;
	}
	/// <summary>
	/// Writes EndAttackResponseCommon: two flags written only when true, then PlayerCaptured as a
	/// nested length-delimited message. The nested Write overload is chosen by the property's
	/// static type.
	/// </summary>
	static void Write(CommonData.EntityCommons.EndAttackResponseCommon value, global::ProtoBuf.ProtoWriter dest)
	{
		if (value.GetType() != typeof(CommonData.EntityCommons.EndAttackResponseCommon))
		{
		
			global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(CommonData.EntityCommons.EndAttackResponseCommon), value.GetType());
		}
		
		bool val = value.AchivementPointsWon;
		if (val)
		{
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.Variant, dest);
			ProtoBuf.ProtoWriter.WriteBoolean(val, dest);
		}
		
		
		bool val2 = value.AllianceCreditWon;
		if (val2)
		{
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.Variant, dest);
			ProtoBuf.ProtoWriter.WriteBoolean(val2, dest);
		}
		
		
		var tmp = value.PlayerCaptured;
		// Returning here ends the method. Any field added below would be silently skipped whenever
		// PlayerCaptured is null, so new fields belong above this check.
		if (tmp == null) return;
		global::ProtoBuf.ProtoWriter.WriteFieldHeader(3, global::ProtoBuf.WireType.String, dest);
		// StartSubItem and EndSubItem bracket the nested message so its length prefix can be
		// written. The token from StartSubItem must be handed back to EndSubItem on the same
		// writer.
		var tmp2 = global::ProtoBuf.ProtoWriter.StartSubItem(tmp, dest);
		Write(tmp, dest);
		global::ProtoBuf.ProtoWriter.EndSubItem(tmp2, dest);
	}
	/// <summary>
	/// Reads EndAttackResponseCommon fields 1 to 3. Field 3 is decoded by the Read overload for
	/// PlayerCaptured's type, merging into any existing value.
	/// </summary>
	static CommonData.EntityCommons.EndAttackResponseCommon Read(CommonData.EntityCommons.EndAttackResponseCommon value, global::ProtoBuf.ProtoReader source)
	{
		int num;
		while ((num = source.ReadFieldHeader()) > 0)
		{
			bool bv;
			switch (num)
			{
				case 1:
					if (value == null)
					{
						value = new CommonData.EntityCommons.EndAttackResponseCommon();
						global::ProtoBuf.ProtoReader.NoteObject(value, source);
					}
					
					bv = source.ReadBoolean();
					value.AchivementPointsWon = bv;
					continue;
				case 2:
					if (value == null)
					{
						value = new CommonData.EntityCommons.EndAttackResponseCommon();
						global::ProtoBuf.ProtoReader.NoteObject(value, source);
					}
					
					bv = source.ReadBoolean();
					value.AllianceCreditWon = bv;
					continue;
				case 3:
					if (value == null)
					{
						value = new CommonData.EntityCommons.EndAttackResponseCommon();
						global::ProtoBuf.ProtoReader.NoteObject(value, source);
					}
					
					var tmp = value.PlayerCaptured;
					// StartSubItem limits the reader to the nested message's length, so the inner
					// Read loop sees ReadFieldHeader return zero at its end. EndSubItem then
					// restores the outer limit using the returned token.
					var tmp2 = global::ProtoBuf.ProtoReader.StartSubItem(source);
					tmp = Read(tmp, source);
					global::ProtoBuf.ProtoReader.EndSubItem(tmp2, source);
					// The nested Read is given the current PlayerCaptured, so it fills that object
					// in place. The assignment only changes anything when the property was null
					// and a new object was produced.
					if (tmp != null) value.PlayerCaptured = tmp;
					continue;
				default:
					if (value == null)
					{
						value = new CommonData.EntityCommons.EndAttackResponseCommon();
						global::ProtoBuf.ProtoReader.NoteObject(value, source);
					}
					
					source.SkipField();
					continue;
			}
		}
		
		if (value == null)
		{
			value = new CommonData.EntityCommons.EndAttackResponseCommon();
			global::ProtoBuf.ProtoReader.NoteObject(value, source);
		}
		
		
		return value;
	}
	/// <summary>
	/// Writes EndAiAttackResultCommon as two optional nested messages, fields 1 and 2, each encoded
	/// by the Write overload for its property's type and wrapped in a sub-item for its length
	/// prefix.
	/// </summary>
	static void Write(CommonData.EntityCommons.EndAiAttackResultCommon value, global::ProtoBuf.ProtoWriter dest)
	{
		if (value.GetType() != typeof(CommonData.EntityCommons.EndAiAttackResultCommon))
		{
		
			global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(CommonData.EntityCommons.EndAiAttackResultCommon), value.GetType());
		}
		
		var tmp = value.OverseerChest;
		if (tmp != null)
		{
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, dest);
			var tmp2 = global::ProtoBuf.ProtoWriter.StartSubItem(tmp, dest);
			Write(tmp, dest);
			global::ProtoBuf.ProtoWriter.EndSubItem(tmp2, dest);
		}
		
		
		var tmp3 = value.BotsCaptured;
		// As in EndAttackResponseCommon, this early return is only correct because BotsCaptured is
		// the last field written.
		if (tmp3 == null) return;
		global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.String, dest);
		var tmp4 = global::ProtoBuf.ProtoWriter.StartSubItem(tmp3, dest);
		Write(tmp3, dest);
		global::ProtoBuf.ProtoWriter.EndSubItem(tmp4, dest);
	}
	/// <summary>
	/// Reads EndAiAttackResultCommon by decoding fields 1 and 2 as nested messages. Each is merged
	/// into the existing property value, and the property is replaced only with a non-null result.
	/// </summary>
	static CommonData.EntityCommons.EndAiAttackResultCommon Read(CommonData.EntityCommons.EndAiAttackResultCommon value, global::ProtoBuf.ProtoReader source)
	{
		int num;
		while ((num = source.ReadFieldHeader()) > 0)
		{

			switch (num)
			{
				case 1:
					if (value == null)
					{
						value = new CommonData.EntityCommons.EndAiAttackResultCommon();
						global::ProtoBuf.ProtoReader.NoteObject(value, source);
					}
				
					var tmp = value.OverseerChest;
					var tmp2 = global::ProtoBuf.ProtoReader.StartSubItem(source);
					// OverseerChest is passed to the matching Read overload, which reuses it when
					// non-null and creates a new instance otherwise.
					tmp = Read(tmp, source);
					global::ProtoBuf.ProtoReader.EndSubItem(tmp2, source);
					if (tmp != null) value.OverseerChest = tmp;
					continue;
				case 2:
					if (value == null)
					{
						value = new CommonData.EntityCommons.EndAiAttackResultCommon();
						global::ProtoBuf.ProtoReader.NoteObject(value, source);
					}
				
					var tmp4 = value.BotsCaptured;
					var tmp5 = global::ProtoBuf.ProtoReader.StartSubItem(source);
					tmp4 = Read(tmp4, source);
					global::ProtoBuf.ProtoReader.EndSubItem(tmp5, source);
					if (tmp4 != null) value.BotsCaptured = tmp4;
					continue;
				default:
					if (value == null)
					{
						value = new CommonData.EntityCommons.EndAiAttackResultCommon();
						global::ProtoBuf.ProtoReader.NoteObject(value, source);
					}
				
					source.SkipField();
					continue;
			}
		}
		
		if (value == null)
		{
			value = new CommonData.EntityCommons.EndAiAttackResultCommon();
			global::ProtoBuf.ProtoReader.NoteObject(value, source);
		}
		
		
		return value;
	}
	/// <summary>
	/// Writes EndEventAttackResultCommon as two int32 fields, omitting each when it is zero. A
	/// result of PlanetLevel 0 and DamageDone 0 therefore encodes to an empty message.
	/// </summary>
	static void Write(CommonData.EntityCommons.EndEventAttackResultCommon value, global::ProtoBuf.ProtoWriter dest)
	{
		if (value.GetType() != typeof(CommonData.EntityCommons.EndEventAttackResultCommon))
		{
		
			global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(CommonData.EntityCommons.EndEventAttackResultCommon), value.GetType());
		}
		
		int val = value.PlanetLevel;
		if (val != 0)
		{
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.Variant, dest);
			ProtoBuf.ProtoWriter.WriteInt32(val, dest);
		}
		
		
		int val2 = value.DamageDone;
		if (val2 != 0)
		{
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.Variant, dest);
			ProtoBuf.ProtoWriter.WriteInt32(val2, dest);
		}
		
		
	}
	/// <summary>
	/// Reads EndEventAttackResultCommon fields 1 and 2. A field missing from the stream leaves that
	/// property at its existing value, which for a new instance is 0.
	/// </summary>
	static CommonData.EntityCommons.EndEventAttackResultCommon Read(CommonData.EntityCommons.EndEventAttackResultCommon value, global::ProtoBuf.ProtoReader source)
	{
		int num;
		while ((num = source.ReadFieldHeader()) > 0)
		{
			int i32;
			switch (num)
			{
				case 1:
					if (value == null)
					{
						value = new CommonData.EntityCommons.EndEventAttackResultCommon();
						global::ProtoBuf.ProtoReader.NoteObject(value, source);
					}
					
					i32 = source.ReadInt32();
					value.PlanetLevel = i32;
					continue;
				case 2:
					if (value == null)
					{
						value = new CommonData.EntityCommons.EndEventAttackResultCommon();
						global::ProtoBuf.ProtoReader.NoteObject(value, source);
					}
					
					i32 = source.ReadInt32();
					value.DamageDone = i32;
					continue;
				default:
					if (value == null)
					{
						value = new CommonData.EntityCommons.EndEventAttackResultCommon();
						global::ProtoBuf.ProtoReader.NoteObject(value, source);
					}
					
					source.SkipField();
					continue;
			}
		}
		
		if (value == null)
		{
			value = new CommonData.EntityCommons.EndEventAttackResultCommon();
			global::ProtoBuf.ProtoReader.NoteObject(value, source);
		}
		
		
		return value;
	}
	/// <summary>
	/// Writes EventCommon as fields 1 to 8 and rejects subclasses. StartTime and EndTime are
	/// written unconditionally, while the Guid, string, ints and flags are omitted at their default
	/// or null values. Unlike the other Write methods here, it is internal.
	/// </summary>
	internal static void Write(CommonData.EntityCommons.EventCommon value, global::ProtoBuf.ProtoWriter dest)
	{
		if (value.GetType() != typeof(CommonData.EntityCommons.EventCommon))
		{
		
			global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(CommonData.EntityCommons.EventCommon), value.GetType());
		}
		
		global::System.Guid val = value.EventId;
		if (val != global::System.Guid.Empty)
		{
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, dest);
			ProtoBuf.BclHelpers.WriteGuid(val, dest);
		}
		
		
		string val2 = value.ContentId;
		// Only null is skipped. Any non-null string, however short, is written with its length
		// prefix, so it reads back as a string rather than null.
		if (val2 != null)
		{
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.String, dest);
			ProtoBuf.ProtoWriter.WriteString(val2, dest);
		}
		
		
		System.DateTime val3 = value.StartTime;
		// Both timestamps are written without a default check, so field 3 and field 4 are always
		// present in the output.
		global::ProtoBuf.ProtoWriter.WriteFieldHeader(3, global::ProtoBuf.WireType.String, dest);
		ProtoBuf.BclHelpers.WriteDateTime(val3, dest);
		
		
		System.DateTime val4 = value.EndTime;
		global::ProtoBuf.ProtoWriter.WriteFieldHeader(4, global::ProtoBuf.WireType.String, dest);
		ProtoBuf.BclHelpers.WriteDateTime(val4, dest);
		
		
		int val5 = value.EventType;
		if (val5 != 0)
		{
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(5, global::ProtoBuf.WireType.Variant, dest);
			ProtoBuf.ProtoWriter.WriteInt32(val5, dest);
		}
		
		
		bool val6 = value.IsDone;
		if (val6)
		{
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(6, global::ProtoBuf.WireType.Variant, dest);
			ProtoBuf.ProtoWriter.WriteBoolean(val6, dest);
		}
		
		
		bool val7 = value.IsWon;
		if (val7)
		{
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(7, global::ProtoBuf.WireType.Variant, dest);
			ProtoBuf.ProtoWriter.WriteBoolean(val7, dest);
		}
		
		
		int val8 = value.EventSubType;
		// The sub-type is written independently of EventType, each omitted only when zero, so a
		// reader must treat a missing field 8 as 0.
		if (val8 != 0)
		{
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(8, global::ProtoBuf.WireType.Variant, dest);
			ProtoBuf.ProtoWriter.WriteInt32(val8, dest);
		}
		
		
	}
}
