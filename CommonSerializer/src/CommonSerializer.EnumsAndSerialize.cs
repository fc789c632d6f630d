public sealed partial class CommonSerializer : ProtoBuf.Meta.TypeModel
{
	/// <summary>
	/// Decodes a single varint into an AchievementClaimStatus by explicit wire number, not by
	/// casting, so the C# numeric values of the members need not match the wire numbers. The
	/// incoming value is overwritten whenever a known number arrives. It reaches the return
	/// unchanged only if the default case's call returns without throwing.
	/// </summary>
	private static CommonData.TypeEnums.AchievementClaimStatus Read(CommonData.TypeEnums.AchievementClaimStatus value, ProtoBuf.ProtoReader reader)
	{
		// Consumes exactly one varint and no field header, so the caller must already have read
		// the header for this field before calling.
		int wireValue = reader.ReadInt32();
		switch (wireValue)
		{
			case 0:
				value = CommonData.TypeEnums.AchievementClaimStatus.NEW;
				break;
			case 1:
				value = CommonData.TypeEnums.AchievementClaimStatus.VIEWED;
				break;
			case 2:
				value = CommonData.TypeEnums.AchievementClaimStatus.CLAIMED;
				break;
			case 3:
				value = CommonData.TypeEnums.AchievementClaimStatus.UNLOCKED;
				break;
			// Any wire number other than 0 to 3 goes to protobuf-net's enum error path. For
			// example, a stream carrying 4 is rejected rather than mapped to a member.
			default:
				reader.ThrowEnumException(typeof(CommonData.TypeEnums.AchievementClaimStatus), wireValue);
				break;
		}
		// On the recognised cases this is the freshly mapped member. The parameter is reused only
		// as the result slot.
		return value;
	}

	/// <summary>
	/// Encodes a GameCenterResult as field 1 with a varint payload, the exact inverse of the
	/// matching Read below. For example, AVAILABLE produces the header key (1 &lt;&lt; 3) | 0 = 8
	/// followed by the single byte 2.
	/// </summary>
	private static void Write(CommonData.TypeEnums.GameCenterResult value, ProtoBuf.ProtoWriter writer)
	{
		// The header is written before the switch, so an unmapped value has already emitted a
		// field header when the default case reports the error.
		ProtoBuf.ProtoWriter.WriteFieldHeader((int)1, ProtoBuf.WireType.Variant, writer);
		switch (value)
		{
			case CommonData.TypeEnums.GameCenterResult.UNKNOWN:
				ProtoBuf.ProtoWriter.WriteInt32((int)0, writer);
				break;
			case CommonData.TypeEnums.GameCenterResult.UNAVAILABLE:
				ProtoBuf.ProtoWriter.WriteInt32((int)1, writer);
				break;
			case CommonData.TypeEnums.GameCenterResult.AVAILABLE:
				ProtoBuf.ProtoWriter.WriteInt32((int)2, writer);
				break;
			case CommonData.TypeEnums.GameCenterResult.AUTHENTICATION_ERROR:
				ProtoBuf.ProtoWriter.WriteInt32((int)3, writer);
				break;
			// Reached by any value outside the four named members, such as a cast integer. Adding
			// a member to the enum without adding a case here makes writing it fail.
			default:
				ProtoBuf.ProtoWriter.ThrowEnumException(writer, value);
				break;
		}
	}

	/// <summary>
	/// Mirror of the Write above: wire numbers 0 to 3 map back to the same four members, and
	/// anything else goes to the enum error path. Both switches must change together or values will
	/// not round-trip.
	/// </summary>
	private static CommonData.TypeEnums.GameCenterResult Read(CommonData.TypeEnums.GameCenterResult value, ProtoBuf.ProtoReader reader)
	{
		int wireValue = reader.ReadInt32();
		switch (wireValue)
		{
			case 0:
				value = CommonData.TypeEnums.GameCenterResult.UNKNOWN;
				break;
			case 1:
				value = CommonData.TypeEnums.GameCenterResult.UNAVAILABLE;
				break;
			case 2:
				value = CommonData.TypeEnums.GameCenterResult.AVAILABLE;
				break;
			case 3:
				value = CommonData.TypeEnums.GameCenterResult.AUTHENTICATION_ERROR;
				break;
			default:
				reader.ThrowEnumException(typeof(CommonData.TypeEnums.GameCenterResult), wireValue);
				break;
		}
		return value;
	}

	/// <summary>
	/// Writes ChestType with a sparse wire numbering: 0, 1, 2, 25, 50, 100 to 102, 200 and 201.
	/// Gaps are never produced, and the Read below rejects them.
	/// </summary>
	private static void Write(CommonData.TypeEnums.ChestType value, ProtoBuf.ProtoWriter writer)
	{
		ProtoBuf.ProtoWriter.WriteFieldHeader((int)1, ProtoBuf.WireType.Variant, writer);
		switch (value)
		{
			case CommonData.TypeEnums.ChestType.NONE:
				ProtoBuf.ProtoWriter.WriteInt32((int)0, writer);
				break;
			case CommonData.TypeEnums.ChestType.DAILY:
				ProtoBuf.ProtoWriter.WriteInt32((int)1, writer);
				break;
			case CommonData.TypeEnums.ChestType.ATTACK_CHEST:
				ProtoBuf.ProtoWriter.WriteInt32((int)2, writer);
				break;
			// Wire number 25 is fixed by this mapping, not derived from the member's position.
			// Renumbering the enum in C# leaves the wire format unchanged as long as this case
			// stays.
			case CommonData.TypeEnums.ChestType.RESEARCH_CLOSE_CALL_CHEST:
				ProtoBuf.ProtoWriter.WriteInt32((int)25, writer);
				break;
			case CommonData.TypeEnums.ChestType.GEM_ACQUISITION_CHEST:
				ProtoBuf.ProtoWriter.WriteInt32((int)50, writer);
				break;
			case CommonData.TypeEnums.ChestType.SOCIAL_CHEST:
				ProtoBuf.ProtoWriter.WriteInt32((int)100, writer);
				break;
			case CommonData.TypeEnums.ChestType.REFERRAL_CHEST:
				ProtoBuf.ProtoWriter.WriteInt32((int)101, writer);
				break;
			case CommonData.TypeEnums.ChestType.PVP_CHEST:
				ProtoBuf.ProtoWriter.WriteInt32((int)102, writer);
				break;
			// Values above 127 take two varint bytes. For example, 200 is encoded as 0xC8 0x01, so
			// these chest types cost one byte more on the wire than the low-numbered ones.
			case CommonData.TypeEnums.ChestType.EXPLORATION_REWARD_ITEM:
				ProtoBuf.ProtoWriter.WriteInt32((int)200, writer);
				break;
			case CommonData.TypeEnums.ChestType.EXPLORATION_REWARD_INSTANT:
				ProtoBuf.ProtoWriter.WriteInt32((int)201, writer);
				break;
			default:
				ProtoBuf.ProtoWriter.ThrowEnumException(writer, value);
				break;
		}
	}

	/// <summary>
	/// Inverse of the ChestType writer. Each of the ten wire numbers maps to exactly one member, so
	/// every value written above reads back as the same member.
	/// </summary>
	private static CommonData.TypeEnums.ChestType Read(CommonData.TypeEnums.ChestType value, ProtoBuf.ProtoReader reader)
	{
		int wireValue = reader.ReadInt32();
		switch (wireValue)
		{
			case 0:
				value = CommonData.TypeEnums.ChestType.NONE;
				break;
			case 1:
				value = CommonData.TypeEnums.ChestType.DAILY;
				break;
			case 2:
				value = CommonData.TypeEnums.ChestType.ATTACK_CHEST;
				break;
			// The numbers between the listed cases, such as 3 to 24 or 103 to 199, have no member
			// and fall through to the default.
			case 25:
				value = CommonData.TypeEnums.ChestType.RESEARCH_CLOSE_CALL_CHEST;
				break;
			case 50:
				value = CommonData.TypeEnums.ChestType.GEM_ACQUISITION_CHEST;
				break;
			case 100:
				value = CommonData.TypeEnums.ChestType.SOCIAL_CHEST;
				break;
			case 101:
				value = CommonData.TypeEnums.ChestType.REFERRAL_CHEST;
				break;
			case 102:
				value = CommonData.TypeEnums.ChestType.PVP_CHEST;
				break;
			case 200:
				value = CommonData.TypeEnums.ChestType.EXPLORATION_REWARD_ITEM;
				break;
			case 201:
				value = CommonData.TypeEnums.ChestType.EXPLORATION_REWARD_INSTANT;
				break;
			// Unknown chest numbers are reported through the reader rather than skipped, so a
			// newer sender with an extra chest type makes the whole read fail.
			default:
				reader.ThrowEnumException(typeof(CommonData.TypeEnums.ChestType), wireValue);
				break;
		}
		return value;
	}

	/// <summary>
	/// Encodes EventSubType as field 1 varint using contiguous wire numbers 0 to 4. The members map
	/// in declaration order here, and the Read below depends on the same order.
	/// </summary>
	private static void Write(CommonData.TypeEnums.Events.EventSubType value, ProtoBuf.ProtoWriter writer)
	{
		ProtoBuf.ProtoWriter.WriteFieldHeader((int)1, ProtoBuf.WireType.Variant, writer);
		switch (value)
		{
			case CommonData.TypeEnums.Events.EventSubType.EXTERNAL_LINK:
				ProtoBuf.ProtoWriter.WriteInt32((int)0, writer);
				break;
			case CommonData.TypeEnums.Events.EventSubType.PIRATE_SHIP:
				ProtoBuf.ProtoWriter.WriteInt32((int)1, writer);
				break;
			case CommonData.TypeEnums.Events.EventSubType.DOUBLE_SPACE_GEMS:
				ProtoBuf.ProtoWriter.WriteInt32((int)2, writer);
				break;
			case CommonData.TypeEnums.Events.EventSubType.TRIPLE_SPACE_GEMS:
				ProtoBuf.ProtoWriter.WriteInt32((int)3, writer);
				break;
			case CommonData.TypeEnums.Events.EventSubType.SUPER_SPACE_GEMS:
				ProtoBuf.ProtoWriter.WriteInt32((int)4, writer);
				break;
			default:
				ProtoBuf.ProtoWriter.ThrowEnumException(writer, value);
				break;
		}
	}

	/// <summary>
	/// Maps varints 0 to 4 back to the five EventSubType members. Any other number is handed to the
	/// reader's enum error path.
	/// </summary>
	private static CommonData.TypeEnums.Events.EventSubType Read(CommonData.TypeEnums.Events.EventSubType value, ProtoBuf.ProtoReader reader)
	{
		int wireValue = reader.ReadInt32();
		switch (wireValue)
		{
			case 0:
				value = CommonData.TypeEnums.Events.EventSubType.EXTERNAL_LINK;
				break;
			case 1:
				value = CommonData.TypeEnums.Events.EventSubType.PIRATE_SHIP;
				break;
			case 2:
				value = CommonData.TypeEnums.Events.EventSubType.DOUBLE_SPACE_GEMS;
				break;
			case 3:
				value = CommonData.TypeEnums.Events.EventSubType.TRIPLE_SPACE_GEMS;
				break;
			case 4:
				value = CommonData.TypeEnums.Events.EventSubType.SUPER_SPACE_GEMS;
				break;
			default:
				reader.ThrowEnumException(typeof(CommonData.TypeEnums.Events.EventSubType), wireValue);
				break;
		}
		return value;
	}

	/// <summary>
	/// EventType uses 0 to 2 for its ordinary members and sets ERROR apart at 100. A varint of 100
	/// still fits in one byte.
	/// </summary>
	private static void Write(CommonData.TypeEnums.Events.EventType value, ProtoBuf.ProtoWriter writer)
	{
		ProtoBuf.ProtoWriter.WriteFieldHeader((int)1, ProtoBuf.WireType.Variant, writer);
		switch (value)
		{
			case CommonData.TypeEnums.Events.EventType.TARGETED:
				ProtoBuf.ProtoWriter.WriteInt32((int)0, writer);
				break;
			case CommonData.TypeEnums.Events.EventType.GLOBAL:
				ProtoBuf.ProtoWriter.WriteInt32((int)1, writer);
				break;
			case CommonData.TypeEnums.Events.EventType.RANDOM:
				ProtoBuf.ProtoWriter.WriteInt32((int)2, writer);
				break;
			// The gap between 2 and 100 is part of the wire contract, so the Read below must keep
			// case 100 rather than 3.
			case CommonData.TypeEnums.Events.EventType.ERROR:
				ProtoBuf.ProtoWriter.WriteInt32((int)100, writer);
				break;
			default:
				ProtoBuf.ProtoWriter.ThrowEnumException(writer, value);
				break;
		}
	}

	/// <summary>
	/// Inverse of the EventType writer. Numbers 3 to 99 and anything above 100 are rejected through
	/// the enum error path.
	/// </summary>
	private static CommonData.TypeEnums.Events.EventType Read(CommonData.TypeEnums.Events.EventType value, ProtoBuf.ProtoReader reader)
	{
		int wireValue = reader.ReadInt32();
		switch (wireValue)
		{
			case 0:
				value = CommonData.TypeEnums.Events.EventType.TARGETED;
				break;
			case 1:
				value = CommonData.TypeEnums.Events.EventType.GLOBAL;
				break;
			case 2:
				value = CommonData.TypeEnums.Events.EventType.RANDOM;
				break;
			case 100:
				value = CommonData.TypeEnums.Events.EventType.ERROR;
				break;
			default:
				reader.ThrowEnumException(typeof(CommonData.TypeEnums.Events.EventType), wireValue);
				break;
		}
		return value;
	}

	/// <summary>
	/// Encodes TransmissionElementType as field 1 varint with wire numbers 0, 1 and 2, following
	/// the same header-then-value pattern as the other enum writers.
	/// </summary>
	private static void Write(CommonData.TypeEnums.TransmissionElementType value, ProtoBuf.ProtoWriter writer)
	{
		ProtoBuf.ProtoWriter.WriteFieldHeader((int)1, ProtoBuf.WireType.Variant, writer);
		switch (value)
		{
			case CommonData.TypeEnums.TransmissionElementType.UNDEFINED:
				ProtoBuf.ProtoWriter.WriteInt32((int)0, writer);
				break;
			case CommonData.TypeEnums.TransmissionElementType.SYSTEM_LEVEL:
				ProtoBuf.ProtoWriter.WriteInt32((int)1, writer);
				break;
			case CommonData.TypeEnums.TransmissionElementType.GLOBAL:
				ProtoBuf.ProtoWriter.WriteInt32((int)2, writer);
				break;
			default:
				ProtoBuf.ProtoWriter.ThrowEnumException(writer, value);
				break;
		}
	}

	/// <summary>
	/// Accepts only 0, 1 and 2, and returns the matching TransmissionElementType member.
	/// </summary>
	private static CommonData.TypeEnums.TransmissionElementType Read(CommonData.TypeEnums.TransmissionElementType value, ProtoBuf.ProtoReader reader)
	{
		int wireValue = reader.ReadInt32();
		switch (wireValue)
		{
			case 0:
				value = CommonData.TypeEnums.TransmissionElementType.UNDEFINED;
				break;
			case 1:
				value = CommonData.TypeEnums.TransmissionElementType.SYSTEM_LEVEL;
				break;
			case 2:
				value = CommonData.TypeEnums.TransmissionElementType.GLOBAL;
				break;
			default:
				reader.ThrowEnumException(typeof(CommonData.TypeEnums.TransmissionElementType), wireValue);
				break;
		}
		return value;
	}

	/// <summary>
	/// Try to get the key for a known type
	/// </summary>
	/// <returns>
	/// key for known type. Otherwise return -1
	/// </returns>
	protected override int GetKeyImpl(System.Type type)
	{
		int key;
		// The lookup is keyed by the exact System.Type passed in. A type absent from knownTypes,
		// including a subclass of a listed type unless it has its own entry, gets -1.
		if (knownTypes.TryGetValue(type, out key))
		{
			return key;
		}
		return -1;
	}

	/// <summary>
	/// Dispatches a boxed value to its type-specific Write overload based on the key produced
	/// through GetKeyImpl. The cast in each case must match the type stored under that key.
	/// </summary>
	protected override void Serialize(int key, object value, ProtoBuf.ProtoWriter dest)
	{
		// A key outside 0 to 100, including the -1 returned for unknown types, reaches the empty
		// default and writes nothing at all.
		switch (key)
		{
			// Keys are dense from 0 to 100 and each maps to exactly one Write overload; changing a
			// number here without changing knownTypes sends values to the wrong writer.
			case 0:
				// For reference types the cast throws InvalidCastException if the object's runtime
				// type is incompatible with the listed class.
				Write((CommonData.EntityCommons.AiAttackStartCommon)value, dest);
				break;
			case 1:
				Write((CommonData.EntityCommons.PlayerAttackStartCommon)value, dest);
				break;
			case 2:
				Write((CommonData.EntityCommons.AllianceAttackStartCommon)value, dest);
				break;
			case 3:
				Write((CommonData.EntityCommons.AchievementCommon)value, dest);
				break;
			case 4:
				Write((CommonData.EntityCommons.AttackStartCommon)value, dest);
				break;
			case 5:
				Write((CommonData.EntityCommons.AllianceGemDonationRedeemCommon)value, dest);
				break;
			case 6:
				Write((CommonData.EntityCommons.AllianceRaidCommon)value, dest);
				break;
			case 7:
				Write((CommonData.EntityCommons.AllianceMemberCommon)value, dest);
				break;
			case 8:
				Write((CommonData.EntityCommons.AllianceCommon)value, dest);
				break;
			case 9:
				Write((CommonData.EntityCommons.AllianceStationCommon)value, dest);
				break;
			case 10:
				Write((CommonData.EntityCommons.AreaContainerCommon)value, dest);
				break;
			case 11:
				Write((CommonData.EntityCommons.AreaCommon)value, dest);
				break;
			case 12:
				Write((CommonData.EntityCommons.AttackDailyTasksCommon)value, dest);
				break;
			case 13:
				Write((CommonData.EntityCommons.AttackCommon)value, dest);
				break;
			case 14:
				Write((CommonData.EntityCommons.BotsCapturedCommon)value, dest);
				break;
			case 15:
				Write((CommonData.EntityCommons.BotsScoutCommon)value, dest);
				break;
			case 16:
				Write((CommonData.EntityCommons.BuildingDamageStateCommon)value, dest);
				break;
			case 17:
				Write((CommonData.EntityCommons.BuildingHealthStateCommon)value, dest);
				break;
			case 18:
				Write((CommonData.EntityCommons.BuildingCommon)value, dest);
				break;
			case 19:
				Write((CommonData.EntityCommons.BuildingMovementCommon)value, dest);
				break;
			case 20:
				Write((CommonData.EntityCommons.CapturedDataCommon)value, dest);
				break;
			case 21:
				Write((CommonData.EntityCommons.ChatMessageCommon)value, dest);
				break;
			case 22:
				Write((CommonData.EntityCommons.ChatDataCommon)value, dest);
				break;
			case 23:
				Write((CommonData.EntityCommons.ChatChannelDataCommon)value, dest);
				break;
			case 24:
				Write((CommonData.EntityCommons.ClusterCommon)value, dest);
				break;
			case 25:
				Write((CommonData.EntityCommons.ConnectGameCenterResultCommon)value, dest);
				break;
			case 26:
				Write((CommonData.EntityCommons.ContributionCommon)value, dest);
				break;
			case 27:
				Write((CommonData.EntityCommons.DailyRewardCommon)value, dest);
				break;
			case 28:
				Write((CommonData.EntityCommons.ChestCommon)value, dest);
				break;
			case 29:
				Write((CommonData.EntityCommons.DroneBuildProcessCommon)value, dest);
				break;
			case 30:
				Write((CommonData.EntityCommons.EndAttackResponseCommon)value, dest);
				break;
			case 31:
				Write((CommonData.EntityCommons.EndAiAttackResultCommon)value, dest);
				break;
			case 32:
				Write((CommonData.EntityCommons.EndEventAttackResultCommon)value, dest);
				break;
			case 33:
				Write((CommonData.EntityCommons.EventCommon)value, dest);
				break;
			case 34:
				Write((CommonData.EntityCommons.EventAttackStartCommon)value, dest);
				break;
			case 35:
				Write((CommonData.EntityCommons.EventDataCommon)value, dest);
				break;
			case 36:
				Write((CommonData.EntityCommons.EventBuildingDamageStateCommon)value, dest);
				break;
			case 37:
				Write((CommonData.EntityCommons.EventLootShipRewardsCommon)value, dest);
				break;
			case 38:
				Write((CommonData.EntityCommons.EventRewardCommon)value, dest);
				break;
			case 39:
				Write((CommonData.EntityCommons.EventParticipantCommon)value, dest);
				break;
			case 40:
				Write((CommonData.EntityCommons.EventStatusCommon)value, dest);
				break;
			case 41:
				Write((CommonData.EntityCommons.FeedCommentCommon)value, dest);
				break;
			case 42:
				Write((CommonData.EntityCommons.FeedPostCommon)value, dest);
				break;
			case 43:
				Write((CommonData.EntityCommons.FriendCommon)value, dest);
				break;
			case 44:
				Write((CommonData.EntityCommons.GemGiftCommon)value, dest);
				break;
			case 45:
				Write((CommonData.EntityCommons.GetConfigResponseCommon)value, dest);
				break;
			case 46:
				Write((CommonData.EntityCommons.GlobalChatChannelDataCommon)value, dest);
				break;
			case 47:
				Write((CommonData.EntityCommons.GlobalNewsItemCommon)value, dest);
				break;
			case 48:
				Write((CommonData.GalaxyPositionData)value, dest);
				break;
			case 49:
				Write((CommonData.EntityCommons.GatherResourcesResultCommon)value, dest);
				break;
			case 50:
				Write((CommonData.GameCenterVerificationCommon)value, dest);
				break;
			case 51:
				Write((CommonData.EntityCommons.NewGalaxyObjectCommon)value, dest);
				break;
			case 52:
				Write((CommonData.EntityCommons.NewGalaxyObjectContainerCommon)value, dest);
				break;
			case 53:
				Write((CommonData.EntityCommons.HealDroneCommon)value, dest);
				break;
			case 54:
				Write((CommonData.EntityCommons.HealTimeLineCommon)value, dest);
				break;
			case 55:
				Write((CommonData.EntityCommons.InitialDataCommon)value, dest);
				break;
			case 56:
				Write((CommonData.EntityCommons.LeaderboardDataCommon)value, dest);
				break;
			case 57:
				Write((CommonData.EntityCommons.LeaderboardEntryCommon)value, dest);
				break;
			case 58:
				Write((CommonData.EntityCommons.LoadExistingAccountGameCenterResultCommon)value, dest);
				break;
			case 59:
				Write((CommonData.EntityCommons.LootShipCommon)value, dest);
				break;
			case 60:
				Write((CommonData.EntityCommons.LoginCommon)value, dest);
				break;
			case 61:
				Write((CommonData.PeerConnectionData)value, dest);
				break;
			case 62:
				Write((CommonData.EntityCommons.PersonalAllianceBoostCommon)value, dest);
				break;
			case 63:
				Write((CommonData.EntityCommons.PlayerCapturedCommon)value, dest);
				break;
			case 64:
				Write((CommonData.EntityCommons.PlayerCommon)value, dest);
				break;
			case 65:
				Write((CommonData.EntityCommons.PlayerNameCommon)value, dest);
				break;
			case 66:
				Write((CommonData.EntityCommons.PlayerDailyTaskCommon)value, dest);
				break;
			case 67:
				Write((CommonData.EntityCommons.IdTargetScoutCommon)value, dest);
				break;
			case 68:
				Write((CommonData.EntityCommons.RaidAttackCommon)value, dest);
				break;
			case 69:
				Write((CommonData.EntityCommons.RaidLootCommon)value, dest);
				break;
			case 70:
				Write((CommonData.EntityCommons.RaidParticipantCommon)value, dest);
				break;
			case 71:
				Write((CommonData.EntityCommons.RaidRewardCommon)value, dest);
				break;
			case 72:
				Write((CommonData.EntityCommons.RelicCommon)value, dest);
				break;
			case 73:
				Write((CommonData.EntityCommons.ResourceGroupCommon)value, dest);
				break;
			case 74:
				Write((CommonData.EntityCommons.ReplayCommon)value, dest);
				break;
			case 75:
				Write((CommonData.EntityCommons.ScoutPlayerResultCommon)value, dest);
				break;
			case 76:
				Write((CommonData.EntityCommons.ServerTimeCommon)value, dest);
				break;
			case 77:
				Write((CommonData.EntityCommons.SharedEventParticipantCommon)value, dest);
				break;
			case 78:
				Write((CommonData.EntityCommons.SocialAttackLootShipCommon)value, dest);
				break;
			case 79:
				Write((CommonData.EntityCommons.ScoutDataCommon)value, dest);
				break;
			case 80:
				Write((CommonData.EntityCommons.StationBuildingEditorCommon)value, dest);
				break;
			case 81:
				Write((CommonData.EntityCommons.StationBuildingHealCommon)value, dest);
				break;
			case 82:
				Write((CommonData.EntityCommons.StationBuildingHealDataCommon)value, dest);
				break;
			case 83:
				Write((CommonData.EntityCommons.UnitCreationCommon)value, dest);
				break;
			case 84:
				Write((CommonData.EntityCommons.UnitCommon)value, dest);
				break;
			case 85:
				Write((CommonData.EntityCommons.UnitUpgradeCommon)value, dest);
				break;
			case 86:
				Write((CommonData.EntityCommons.UniqueDailyTaskCommon)value, dest);
				break;
			case 87:
				Write((CommonData.EntityCommons.WarpGateChargeCommon)value, dest);
				break;
			case 88:
				Write((CommonData.EntityCommons.PlayerActivityEntry)value, dest);
				break;
			case 89:
				Write((CommonData.AllianceActivityEntry)value, dest);
				break;
			case 90:
				Write((CommonData.EntityCommons.PlayerActivityCommon)value, dest);
				break;
			case 91:
				Write((CommonData.PlayerAllianceInvite)value, dest);
				break;
			case 92:
				// Keys 92 to 98 carry enums as boxed values. Unboxing needs the exact enum type,
				// so a boxed int or a different enum under these keys throws InvalidCastException.
				Write((CommonData.TypeEnums.AchievementType)value, dest);
				break;
			case 93:
				Write((CommonData.TypeEnums.AchievementClaimStatus)value, dest);
				break;
			case 94:
				Write((CommonData.TypeEnums.GameCenterResult)value, dest);
				break;
			case 95:
				Write((CommonData.TypeEnums.ChestType)value, dest);
				break;
			case 96:
				Write((CommonData.TypeEnums.Events.EventSubType)value, dest);
				break;
			case 97:
				Write((CommonData.TypeEnums.Events.EventType)value, dest);
				break;
			case 98:
				Write((CommonData.TypeEnums.TransmissionElementType)value, dest);
				break;
			case 99:
				// KeyValuePair is a struct, so this is an unbox and a copy. The overload chosen is
				// the one defined below with the DateTime key and int value.
				Write((System.Collections.Generic.KeyValuePair<System.DateTime, int>)value, dest);
				break;
			case 100:
				Write((CommonData.EntityCommons.PersonalNewsItemCommon)value, dest);
				break;
			default:
				break;
		}
	}

	/// <summary>
	/// Writes the pair as a two-field message: field 1 holds the DateTime and field 2 holds the
	/// int. The field numbers must match the Read below.
	/// </summary>
	private static void Write(System.Collections.Generic.KeyValuePair<System.DateTime, int> obj, ProtoBuf.ProtoWriter dest)
	{
		System.DateTime key = obj.Key;
		// Field 1 is declared length-delimited because protobuf-net's BclHelpers.WriteDateTime
		// writes the DateTime as a nested sub-message rather than a bare scalar.
		ProtoBuf.ProtoWriter.WriteFieldHeader((int)1, ProtoBuf.WireType.String, dest);
		ProtoBuf.BclHelpers.WriteDateTime(key, dest);
		int value = obj.Value;
		// Field 2 is a plain varint. A negative count written through WriteInt32 takes ten bytes,
		// while small non-negative counts take one.
		ProtoBuf.ProtoWriter.WriteFieldHeader((int)2, ProtoBuf.WireType.Variant, dest);
		ProtoBuf.ProtoWriter.WriteInt32(value, dest);
	}
	/// <summary>
	/// Reads fields until ReadFieldHeader returns 0 at the end of the current message. It starts
	/// from the key and value in the incoming pair, so a field missing from the stream keeps
	/// whatever the caller passed in.
	/// </summary>
	private static System.Collections.Generic.KeyValuePair<System.DateTime, int> Read(System.Collections.Generic.KeyValuePair<System.DateTime, int> obj, ProtoBuf.ProtoReader source)
	{
		// Seeding from obj makes the incoming pair the default for each field. For example, with
		// default(obj) and a stream holding only field 2 = 5, the result is (default DateTime, 5).
		System.DateTime key = obj.Key;
		int value = obj.Value;
		int fieldNumber;
		// If a field number appears more than once, the later occurrence overwrites the earlier
		// one, so the last value on the wire wins.
		while ((fieldNumber = source.ReadFieldHeader()) > 0)
		{
			switch (fieldNumber)
			{
				case 1:
					key = ProtoBuf.BclHelpers.ReadDateTime(source);
					break;
				case 2:
					value = source.ReadInt32();
					break;
				// Unknown field numbers are consumed with SkipField so that the reader stays
				// aligned on the next header instead of failing.
				default:
					source.SkipField();
					break;
			}
		}
		// KeyValuePair has no setters, so a new pair is built from the collected locals once the
		// loop ends and then returned.
		obj = new System.Collections.Generic.KeyValuePair<System.DateTime, int>(key, value);
		return obj;
	}
}
