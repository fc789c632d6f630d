/*
 * Converts seven event, feed, friend and gift data types to and from the protobuf wire format,
 * with one Write and one Read method per type. Each Write throws for any runtime type other than
 * the exact declared class, then emits fields in ascending field-number order and omits values
 * equal to their default. The exceptions are DateTime fields, which are always emitted. Each Read
 * loops over field headers, creates its object when the first field arrives, assigns fields by
 * number and skips unknown ones. Field numbers and wire types must stay identical between each
 * Write and its Read.
 */
using System;
using CommonData;
using CommonData.EntityCommons;
using CommonData.TypeEnums.Events;
using ProtoBuf;
using ProtoBuf.Meta;

public sealed partial class CommonSerializer : TypeModel
{
	/// <summary>
	/// Writes the chest as a nested object, the sub-type through an explicit number mapping, and
	/// the event name as a string.
	/// </summary>
	internal static void Write(EventRewardCommon a, ProtoWriter b)
	{
		// A derived instance would lose any fields the base layout lacks, so it throws instead of
		// writing a partial message.
		if (a.GetType() != typeof(EventRewardCommon))
		{
			TypeModel.ThrowUnexpectedSubtype(typeof(EventRewardCommon), a.GetType());
		}
		ChestCommon chestCommon = a.ChestCommon;
		if (chestCommon != null)
		{
			ProtoWriter.WriteFieldHeader(1, WireType.String, b);
			// AsReference lets a ChestCommon instance that occurs more than once in one stream be
			// written once and referenced afterwards. The key 28 must match the one passed in
			// Read.
			BclHelpers.WriteNetObject(chestCommon, b, 28, BclHelpers.NetObjectOptions.AsReference | BclHelpers.NetObjectOptions.UseConstructor);
		}
		EventSubType eventSubType = a.EventSubType;
		// StandardEvent is the default and is left off the wire, so when Read finds no field 2,
		// the sub-type is left as it was.
		if (eventSubType != EventSubType.StandardEvent)
		{
			ProtoWriter.WriteFieldHeader(2, WireType.Variant, b);
			// Each enum member maps explicitly to a wire number (StandardEvent 0 through Tutorial
			// 12). The numbers come from this switch, not the enum's underlying values, so
			// reordering the enum does not change the wire format, but a new member needs a case
			// here and in Read.
			switch (eventSubType)
			{
			case EventSubType.StandardEvent:
				ProtoWriter.WriteInt32(0, b);
				break;
			case EventSubType.AllianceEvent:
				ProtoWriter.WriteInt32(1, b);
				break;
			case EventSubType.GodEvent:
				ProtoWriter.WriteInt32(2, b);
				break;
			case EventSubType.PlayerEvent:
				ProtoWriter.WriteInt32(3, b);
				break;
			case EventSubType.RaceEvent:
				ProtoWriter.WriteInt32(4, b);
				break;
			case EventSubType.EventFast:
				ProtoWriter.WriteInt32(5, b);
				break;
			case EventSubType.Cluster:
				ProtoWriter.WriteInt32(6, b);
				break;
			case EventSubType.Invasion:
				ProtoWriter.WriteInt32(7, b);
				break;
			case EventSubType.Warzone:
				ProtoWriter.WriteInt32(8, b);
				break;
			case EventSubType.ExposedShipment:
				ProtoWriter.WriteInt32(9, b);
				break;
			case EventSubType.DeepSpace:
				ProtoWriter.WriteInt32(10, b);
				break;
			case EventSubType.LootGoblin:
				ProtoWriter.WriteInt32(11, b);
				break;
			case EventSubType.Tutorial:
				ProtoWriter.WriteInt32(12, b);
				break;
			default:
				// Reached only for a value outside the named members, such as an integer cast to
				// EventSubType.
				ProtoWriter.ThrowEnumException(b, eventSubType);
				break;
			}
		}
		string eventName = a.EventName;
		// A null name is omitted, while an empty string is still written as a zero-length field 3.
		if (eventName != null)
		{
			ProtoWriter.WriteFieldHeader(3, WireType.String, b);
			ProtoWriter.WriteString(eventName, b);
		}
	}

	/// <summary>
	/// Reads into an existing instance when a is non-null, so absent fields keep their current
	/// values. Otherwise it creates a new instance.
	/// </summary>
	internal static EventRewardCommon Read(EventRewardCommon a, ProtoReader b)
	{
		// Declared outside the loop. If field 2 appears twice, the later value wins.
		EventSubType eventSubType = default(EventSubType);
		int num;
		// ReadFieldHeader returns zero or less at the end of the message, which ends the loop.
		while ((num = b.ReadFieldHeader()) > 0)
		{
			// The object is created only once a field is present, and NoteObject registers it with
			// the reader before any nested reads so reference-tracked data can point back to it.
			if (a == null)
			{
				EventRewardCommon eventRewardCommon = new EventRewardCommon();
				ProtoReader.NoteObject(eventRewardCommon, b);
				a = eventRewardCommon;
			}
			switch (num)
			{
			case 1:
			{
				// The current ChestCommon is passed in so the incoming data merges into it. A null
				// result keeps the existing chest.
				ChestCommon chestCommon = (ChestCommon)BclHelpers.ReadNetObject(a.ChestCommon, b, 28, typeof(ChestCommon), BclHelpers.NetObjectOptions.AsReference | BclHelpers.NetObjectOptions.UseConstructor);
				if (chestCommon != null)
				{
					a.ChestCommon = chestCommon;
				}
				break;
			}
			case 2:
			{
				int value = b.ReadInt32();
				// This is the inverse of the Write mapping. An unknown number, for example 13,
				// throws rather than being skipped, unlike unknown field numbers.
				switch (value)
				{
				case 0:
					eventSubType = EventSubType.StandardEvent;
					break;
				case 1:
					eventSubType = EventSubType.AllianceEvent;
					break;
				case 2:
					eventSubType = EventSubType.GodEvent;
					break;
				case 3:
					eventSubType = EventSubType.PlayerEvent;
					break;
				case 4:
					eventSubType = EventSubType.RaceEvent;
					break;
				case 5:
					eventSubType = EventSubType.EventFast;
					break;
				case 6:
					eventSubType = EventSubType.Cluster;
					break;
				case 7:
					eventSubType = EventSubType.Invasion;
					break;
				case 8:
					eventSubType = EventSubType.Warzone;
					break;
				case 9:
					eventSubType = EventSubType.ExposedShipment;
					break;
				case 10:
					eventSubType = EventSubType.DeepSpace;
					break;
				case 11:
					eventSubType = EventSubType.LootGoblin;
					break;
				case 12:
					eventSubType = EventSubType.Tutorial;
					break;
				default:
					b.ThrowEnumException(typeof(EventSubType), value);
					break;
				}
				a.EventSubType = eventSubType;
				break;
			}
			case 3:
			{
				string text = b.ReadString();
				// A null read leaves the existing name in place rather than clearing it.
				if (text != null)
				{
					a.EventName = text;
				}
				break;
			}
			default:
				// An unrecognized field number, for example 4, is skipped so the remaining fields
				// still read.
				b.SkipField();
				break;
			}
		}
		// An empty message produces no headers, so this ensures the caller still gets a fresh
		// non-null instance.
		if (a == null)
		{
			EventRewardCommon eventRewardCommon5 = new EventRewardCommon();
			ProtoReader.NoteObject(eventRewardCommon5, b);
			a = eventRewardCommon5;
		}
		return a;
	}

	/// <summary>
	/// EventType and EventSubType are plain ints here and are written directly as varints, with
	/// none of the enum mapping EventRewardCommon uses.
	/// </summary>
	private static void Write(EventParticipantCommon a, ProtoWriter b)
	{
		if (a.GetType() != typeof(EventParticipantCommon))
		{
			TypeModel.ThrowUnexpectedSubtype(typeof(EventParticipantCommon), a.GetType());
		}
		Guid eventId = a.EventId;
		// Guid.Empty is omitted. Any other Guid is written length-delimited through BclHelpers.
		if (eventId != Guid.Empty)
		{
			ProtoWriter.WriteFieldHeader(1, WireType.String, b);
			BclHelpers.WriteGuid(eventId, b);
		}
		int eventType = a.EventType;
		if (eventType != 0)
		{
			ProtoWriter.WriteFieldHeader(2, WireType.Variant, b);
			ProtoWriter.WriteInt32(eventType, b);
		}
		int eventSubType = a.EventSubType;
		if (eventSubType != 0)
		{
			ProtoWriter.WriteFieldHeader(3, WireType.Variant, b);
			ProtoWriter.WriteInt32(eventSubType, b);
		}
		bool isWon = a.IsWon;
		// Only true is written, because false is the default and reads back the same when absent.
		if (isWon)
		{
			ProtoWriter.WriteFieldHeader(4, WireType.Variant, b);
			ProtoWriter.WriteBoolean(isWon, b);
		}
	}

	/// <summary>
	/// Same lazy-create and merge pattern. Each field is overwritten whenever it appears.
	/// </summary>
	private static EventParticipantCommon Read(EventParticipantCommon a, ProtoReader b)
	{
		int num;
		while ((num = b.ReadFieldHeader()) > 0)
		{
			if (a == null)
			{
				EventParticipantCommon eventParticipantCommon = new EventParticipantCommon();
				ProtoReader.NoteObject(eventParticipantCommon, b);
				a = eventParticipantCommon;
			}
			switch (num)
			{
			case 1:
				a.EventId = BclHelpers.ReadGuid(b);
				break;
			case 2:
				a.EventType = b.ReadInt32();
				break;
			case 3:
				a.EventSubType = b.ReadInt32();
				break;
			case 4:
				a.IsWon = b.ReadBoolean();
				break;
			default:
				b.SkipField();
				break;
			}
		}
		if (a == null)
		{
			EventParticipantCommon eventParticipantCommon6 = new EventParticipantCommon();
			ProtoReader.NoteObject(eventParticipantCommon6, b);
			a = eventParticipantCommon6;
		}
		return a;
	}

	/// <summary>
	/// Both shorts are written as varints and omitted when zero.
	/// </summary>
	private static void Write(EventStatusCommon a, ProtoWriter b)
	{
		if (a.GetType() != typeof(EventStatusCommon))
		{
			TypeModel.ThrowUnexpectedSubtype(typeof(EventStatusCommon), a.GetType());
		}
		short participants = a.Participants;
		if (participants != 0)
		{
			ProtoWriter.WriteFieldHeader(1, WireType.Variant, b);
			ProtoWriter.WriteInt16(participants, b);
		}
		short progress = a.Progress;
		if (progress != 0)
		{
			ProtoWriter.WriteFieldHeader(2, WireType.Variant, b);
			ProtoWriter.WriteInt16(progress, b);
		}
	}

	/// <summary>
	/// An empty message yields an instance with both counts zero.
	/// </summary>
	private static EventStatusCommon Read(EventStatusCommon a, ProtoReader b)
	{
		int num;
		while ((num = b.ReadFieldHeader()) > 0)
		{
			if (a == null)
			{
				EventStatusCommon eventStatusCommon = new EventStatusCommon();
				ProtoReader.NoteObject(eventStatusCommon, b);
				a = eventStatusCommon;
			}
			switch (num)
			{
			case 1:
				a.Participants = b.ReadInt16();
				break;
			case 2:
				a.Progress = b.ReadInt16();
				break;
			default:
				b.SkipField();
				break;
			}
		}
		if (a == null)
		{
			EventStatusCommon eventStatusCommon4 = new EventStatusCommon();
			ProtoReader.NoteObject(eventStatusCommon4, b);
			a = eventStatusCommon4;
		}
		return a;
	}

	/// <summary>
	/// The three Guids are omitted when empty, but PostTime is always written.
	/// </summary>
	private static void Write(FeedCommentCommon a, ProtoWriter b)
	{
		if (a.GetType() != typeof(FeedCommentCommon))
		{
			TypeModel.ThrowUnexpectedSubtype(typeof(FeedCommentCommon), a.GetType());
		}
		Guid feedPostId = a.FeedPostId;
		if (feedPostId != Guid.Empty)
		{
			ProtoWriter.WriteFieldHeader(1, WireType.String, b);
			BclHelpers.WriteGuid(feedPostId, b);
		}
		Guid commentId = a.CommentId;
		if (commentId != Guid.Empty)
		{
			ProtoWriter.WriteFieldHeader(2, WireType.String, b);
			BclHelpers.WriteGuid(commentId, b);
		}
		Guid playerId = a.PlayerId;
		if (playerId != Guid.Empty)
		{
			ProtoWriter.WriteFieldHeader(3, WireType.String, b);
			BclHelpers.WriteGuid(playerId, b);
		}
		DateTime postTime = a.PostTime;
		// There is no default check here, so even DateTime.MinValue is serialized as field 4.
		ProtoWriter.WriteFieldHeader(4, WireType.String, b);
		BclHelpers.WriteDateTime(postTime, b);
		string message = a.Message;
		if (message != null)
		{
			ProtoWriter.WriteFieldHeader(5, WireType.String, b);
			ProtoWriter.WriteString(message, b);
		}
	}

	/// <summary>
	/// A comment with no fields on the wire comes back with empty Guids and the default DateTime.
	/// </summary>
	private static FeedCommentCommon Read(FeedCommentCommon a, ProtoReader b)
	{
		int num;
		while ((num = b.ReadFieldHeader()) > 0)
		{
			if (a == null)
			{
				FeedCommentCommon feedCommentCommon = new FeedCommentCommon();
				ProtoReader.NoteObject(feedCommentCommon, b);
				a = feedCommentCommon;
			}
			switch (num)
			{
			case 1:
				a.FeedPostId = BclHelpers.ReadGuid(b);
				break;
			case 2:
				a.CommentId = BclHelpers.ReadGuid(b);
				break;
			case 3:
				a.PlayerId = BclHelpers.ReadGuid(b);
				break;
			case 4:
				a.PostTime = BclHelpers.ReadDateTime(b);
				break;
			case 5:
			{
				string text = b.ReadString();
				// A null read keeps any message already on the instance.
				if (text != null)
				{
					a.Message = text;
				}
				break;
			}
			default:
				b.SkipField();
				break;
			}
		}
		if (a == null)
		{
			FeedCommentCommon feedCommentCommon7 = new FeedCommentCommon();
			ProtoReader.NoteObject(feedCommentCommon7, b);
			a = feedCommentCommon7;
		}
		return a;
	}

	/// <summary>
	/// Writes thirteen fields in order. The Guids are length-delimited, LikeCount is a varint, and
	/// the two scores are Fixed64 doubles.
	/// </summary>
	private static void Write(FeedPostCommon a, ProtoWriter b)
	{
		if (a.GetType() != typeof(FeedPostCommon))
		{
			TypeModel.ThrowUnexpectedSubtype(typeof(FeedPostCommon), a.GetType());
		}
		Guid feedPostId = a.FeedPostId;
		if (feedPostId != Guid.Empty)
		{
			ProtoWriter.WriteFieldHeader(1, WireType.String, b);
			BclHelpers.WriteGuid(feedPostId, b);
		}
		DateTime postTimestamp = a.PostTimestamp;
		ProtoWriter.WriteFieldHeader(2, WireType.String, b);
		// PostTimestamp is written unconditionally, like PostTime in FeedCommentCommon.
		BclHelpers.WriteDateTime(postTimestamp, b);
		Guid playerId = a.PlayerId;
		if (playerId != Guid.Empty)
		{
			ProtoWriter.WriteFieldHeader(3, WireType.String, b);
			BclHelpers.WriteGuid(playerId, b);
		}
		string playerName = a.PlayerName;
		if (playerName != null)
		{
			ProtoWriter.WriteFieldHeader(4, WireType.String, b);
			ProtoWriter.WriteString(playerName, b);
		}
		string text = a.Text;
		if (text != null)
		{
			ProtoWriter.WriteFieldHeader(5, WireType.String, b);
			ProtoWriter.WriteString(text, b);
		}
		Guid clusterId = a.ClusterId;
		if (clusterId != Guid.Empty)
		{
			ProtoWriter.WriteFieldHeader(6, WireType.String, b);
			BclHelpers.WriteGuid(clusterId, b);
		}
		Guid allianceId = a.AllianceId;
		if (allianceId != Guid.Empty)
		{
			ProtoWriter.WriteFieldHeader(7, WireType.String, b);
			BclHelpers.WriteGuid(allianceId, b);
		}
		string screenshotUrl = a.ScreenshotUrl;
		if (screenshotUrl != null)
		{
			ProtoWriter.WriteFieldHeader(8, WireType.String, b);
			ProtoWriter.WriteString(screenshotUrl, b);
		}
		byte[] thumbnail = a.Thumbnail;
		// A null thumbnail is omitted, while an empty array is still written as a zero-length
		// field 9.
		if (thumbnail != null)
		{
			ProtoWriter.WriteFieldHeader(9, WireType.String, b);
			ProtoWriter.WriteBytes(thumbnail, b);
		}
		Guid replayId = a.ReplayId;
		if (replayId != Guid.Empty)
		{
			ProtoWriter.WriteFieldHeader(10, WireType.String, b);
			BclHelpers.WriteGuid(replayId, b);
		}
		int likeCount = a.LikeCount;
		if (likeCount != 0)
		{
			ProtoWriter.WriteFieldHeader(11, WireType.Variant, b);
			ProtoWriter.WriteInt32(likeCount, b);
		}
		double hotScore = a.HotScore;
		// Because -0.0 compares equal to 0.0, negative zero is also omitted and reads back as 0.0.
		// NaN is not equal to 0.0, so it is written.
		if (hotScore != 0.0)
		{
			ProtoWriter.WriteFieldHeader(12, WireType.Fixed64, b);
			ProtoWriter.WriteDouble(hotScore, b);
		}
		double trendingScore = a.TrendingScore;
		if (trendingScore != 0.0)
		{
			ProtoWriter.WriteFieldHeader(13, WireType.Fixed64, b);
			ProtoWriter.WriteDouble(trendingScore, b);
		}
	}

	/// <summary>
	/// The local text is shared by the four string cases, and each of them ignores a null read.
	/// </summary>
	private static FeedPostCommon Read(FeedPostCommon a, ProtoReader b)
	{
		int num;
		while ((num = b.ReadFieldHeader()) > 0)
		{
			if (a == null)
			{
				FeedPostCommon feedPostCommon = new FeedPostCommon();
				ProtoReader.NoteObject(feedPostCommon, b);
				a = feedPostCommon;
			}
			string text;
			switch (num)
			{
			case 1:
				a.FeedPostId = BclHelpers.ReadGuid(b);
				break;
			case 2:
				a.PostTimestamp = BclHelpers.ReadDateTime(b);
				break;
			case 3:
				a.PlayerId = BclHelpers.ReadGuid(b);
				break;
			case 4:
				text = b.ReadString();
				if (text != null)
				{
					a.PlayerName = text;
				}
				break;
			case 5:
				text = b.ReadString();
				if (text != null)
				{
					a.Text = text;
				}
				break;
			case 6:
				a.ClusterId = BclHelpers.ReadGuid(b);
				break;
			case 7:
				a.AllianceId = BclHelpers.ReadGuid(b);
				break;
			case 8:
				text = b.ReadString();
				if (text != null)
				{
					a.ScreenshotUrl = text;
				}
				break;
			case 9:
			{
				// AppendBytes adds the incoming bytes after any existing thumbnail. For example, 3
				// bytes already present plus 5 read gives an 8-byte array, which also happens when
				// field 9 repeats.
				byte[] array = ProtoReader.AppendBytes(a.Thumbnail, b);
				if (array != null)
				{
					a.Thumbnail = array;
				}
				break;
			}
			case 10:
				a.ReplayId = BclHelpers.ReadGuid(b);
				break;
			case 11:
				a.LikeCount = b.ReadInt32();
				break;
			case 12:
				// The doubles are read as Fixed64, matching the wire type Write uses for fields 12
				// and 13.
				a.HotScore = b.ReadDouble();
				break;
			case 13:
				a.TrendingScore = b.ReadDouble();
				break;
			default:
				b.SkipField();
				break;
			}
		}
		if (a == null)
		{
			FeedPostCommon feedPostCommon15 = new FeedPostCommon();
			ProtoReader.NoteObject(feedPostCommon15, b);
			a = feedPostCommon15;
		}
		return a;
	}

	/// <summary>
	/// Status is a byte sent as a varint and omitted when zero.
	/// </summary>
	private static void Write(FriendCommon a, ProtoWriter b)
	{
		if (a.GetType() != typeof(FriendCommon))
		{
			TypeModel.ThrowUnexpectedSubtype(typeof(FriendCommon), a.GetType());
		}
		Guid friendPlayerId = a.FriendPlayerId;
		if (friendPlayerId != Guid.Empty)
		{
			ProtoWriter.WriteFieldHeader(1, WireType.String, b);
			BclHelpers.WriteGuid(friendPlayerId, b);
		}
		string friendName = a.FriendName;
		if (friendName != null)
		{
			ProtoWriter.WriteFieldHeader(2, WireType.String, b);
			ProtoWriter.WriteString(friendName, b);
		}
		// Values 0 through 255 fit the byte, and zero is treated as absent.
		byte status = a.Status;
		if (status != 0)
		{
			ProtoWriter.WriteFieldHeader(3, WireType.Variant, b);
			ProtoWriter.WriteByte(status, b);
		}
	}

	private static FriendCommon Read(FriendCommon a, ProtoReader b)
	{
		int num;
		while ((num = b.ReadFieldHeader()) > 0)
		{
			if (a == null)
			{
				FriendCommon friendCommon = new FriendCommon();
				ProtoReader.NoteObject(friendCommon, b);
				a = friendCommon;
			}
			switch (num)
			{
			case 1:
				a.FriendPlayerId = BclHelpers.ReadGuid(b);
				break;
			case 2:
			{
				string text = b.ReadString();
				if (text != null)
				{
					a.FriendName = text;
				}
				break;
			}
			case 3:
				// ReadByte reads the varint back into the byte Status.
				a.Status = b.ReadByte();
				break;
			default:
				b.SkipField();
				break;
			}
		}
		if (a == null)
		{
			FriendCommon friendCommon5 = new FriendCommon();
			ProtoReader.NoteObject(friendCommon5, b);
			a = friendCommon5;
		}
		return a;
	}

	/// <summary>
	/// Ticks is a string property and is sent as text, not as a number.
	/// </summary>
	private static void Write(GemGiftCommon a, ProtoWriter b)
	{
		if (a.GetType() != typeof(GemGiftCommon))
		{
			TypeModel.ThrowUnexpectedSubtype(typeof(GemGiftCommon), a.GetType());
		}
		int gems = a.Gems;
		if (gems != 0)
		{
			ProtoWriter.WriteFieldHeader(1, WireType.Variant, b);
			ProtoWriter.WriteInt32(gems, b);
		}
		string message = a.Message;
		if (message != null)
		{
			ProtoWriter.WriteFieldHeader(2, WireType.String, b);
			ProtoWriter.WriteString(message, b);
		}
		// A null Ticks is omitted, and Read then leaves the property unchanged.
		string ticks = a.Ticks;
		if (ticks != null)
		{
			ProtoWriter.WriteFieldHeader(3, WireType.String, b);
			ProtoWriter.WriteString(ticks, b);
		}
	}

	/// <summary>
	/// Field 1 is read as Int32, and fields 2 and 3 share the local text, each ignoring a null
	/// read.
	/// </summary>
	private static GemGiftCommon Read(GemGiftCommon a, ProtoReader b)
	{
		int num;
		while ((num = b.ReadFieldHeader()) > 0)
		{
			if (a == null)
			{
				GemGiftCommon gemGiftCommon = new GemGiftCommon();
				ProtoReader.NoteObject(gemGiftCommon, b);
				a = gemGiftCommon;
			}
			string text;
			switch (num)
			{
			case 1:
				a.Gems = b.ReadInt32();
				break;
			case 2:
				text = b.ReadString();
				if (text != null)
				{
					a.Message = text;
				}
				break;
			case 3:
				text = b.ReadString();
				if (text != null)
				{
					a.Ticks = text;
				}
				break;
			default:
				b.SkipField();
				break;
			}
		}
		// An empty message gives zero gems and whatever string values a new GemGiftCommon starts
		// with.
		if (a == null)
		{
			GemGiftCommon gemGiftCommon5 = new GemGiftCommon();
			ProtoReader.NoteObject(gemGiftCommon5, b);
			a = gemGiftCommon5;
		}
		return a;
	}
}
