/*
 * Turns bot capture and scout records, building state, building movement and a captured-data
 * container into protobuf fields and back. Each Write overload first rejects any runtime type
 * other than its exact declared type. It then emits each member under a fixed field number and
 * leaves out default values, except DateTime members, which it always writes. Each Read overload
 * loops over field headers and creates its instance the first time a field arrives, registering it
 * with NoteObject before setting any member. It skips unknown field numbers and returns an
 * instance even for an empty message. The CapturedDataCommon writer nests records as
 * length-delimited sub-items by calling the other Write overloads, so the field numbers used by
 * each Write and its matching Read must stay in step.
 */
using System;


using ProtoBuf;

using ProtoBuf.Meta;




public sealed partial class CommonSerializer : TypeModel

{

    /// <summary>
    /// Merges a BotsCapturedCommon message into value, or into a new instance when value is null.
    /// Guids arrive on fields 1, 2 and 6, the DateTime on field 3, and Int32 values on fields 4, 5,
    /// 7 and 8. A member whose field is absent keeps the value it already had, or the constructor
    /// default on a new instance.
    /// </summary>
    private static CommonData.EntityCommons.BotsCapturedCommon Read(CommonData.EntityCommons.BotsCapturedCommon value, ProtoReader source)

    {

        int num;

        // ReadFieldHeader returns the next field number and returns 0 at the end of the current
        // message or sub-item, which ends the loop. If a field number appears twice, the later
        // value wins, because each case only assigns.
        while ((num = source.ReadFieldHeader()) > 0)

        {

            switch (num)

            {

                case 1:

				{

					// Every case repeats this guard so that whichever field arrives first creates
					// the instance and registers it with the reader through NoteObject before any
					// member is set.
					if (value == null)

					{

						CommonData.EntityCommons.BotsCapturedCommon local = (CommonData.EntityCommons.BotsCapturedCommon)(value = new CommonData.EntityCommons.BotsCapturedCommon());

						ProtoReader.NoteObject(local, source);

					}

					// BclHelpers.ReadGuid reads the encoding that BclHelpers.WriteGuid produces. A
					// Guid written by other means would not round-trip here.
					Guid guid1 = BclHelpers.ReadGuid(source);

					value.PlayerId = guid1;

				}

                    break;

                case 2:

				{

					if (value == null)

					{

						CommonData.EntityCommons.BotsCapturedCommon local = (CommonData.EntityCommons.BotsCapturedCommon)(value = new CommonData.EntityCommons.BotsCapturedCommon());

						ProtoReader.NoteObject(local, source);

					}

					Guid guid1 = BclHelpers.ReadGuid(source);

					value.BattleId = guid1;

				}

                    break;

                case 3:

				{

					if (value == null)

					{

						CommonData.EntityCommons.BotsCapturedCommon local = (CommonData.EntityCommons.BotsCapturedCommon)(value = new CommonData.EntityCommons.BotsCapturedCommon());

						ProtoReader.NoteObject(local, source);

					}

					// BclHelpers.ReadDateTime reads the encoding that BclHelpers.WriteDateTime
					// produces on the write side.
					DateTime time = BclHelpers.ReadDateTime(source);

					value.CaptureTime = time;

				}

                    break;

                case 4:

				{

					if (value == null)

					{

						CommonData.EntityCommons.BotsCapturedCommon local = (CommonData.EntityCommons.BotsCapturedCommon)(value = new CommonData.EntityCommons.BotsCapturedCommon());

						ProtoReader.NoteObject(local, source);

					}

					// ReadInt32 decodes a varint into a signed 32-bit value and assigns it
					// directly, with no range check on CaptureLoot.
					int num1 = source.ReadInt32();

					value.CaptureLoot = num1;

				}

                    break;

                case 5:

				{

					if (value == null)

					{

						CommonData.EntityCommons.BotsCapturedCommon local = (CommonData.EntityCommons.BotsCapturedCommon)(value = new CommonData.EntityCommons.BotsCapturedCommon());

						ProtoReader.NoteObject(local, source);

					}

					int num1 = source.ReadInt32();

					value.CaptureLootType = num1;

				}

                    break;

                case 6:

				{

					if (value == null)

					{

						CommonData.EntityCommons.BotsCapturedCommon local = (CommonData.EntityCommons.BotsCapturedCommon)(value = new CommonData.EntityCommons.BotsCapturedCommon());

						ProtoReader.NoteObject(local, source);

					}

					Guid guid1 = BclHelpers.ReadGuid(source);

					value.CapturedClusterId = guid1;

				}

                    break;

                case 7:

				{

					if (value == null)

					{

						CommonData.EntityCommons.BotsCapturedCommon local = (CommonData.EntityCommons.BotsCapturedCommon)(value = new CommonData.EntityCommons.BotsCapturedCommon());

						ProtoReader.NoteObject(local, source);

					}

					int num1 = source.ReadInt32();

					value.CapturedAreaId = num1;

				}

                    break;

                case 8:

				{

					if (value == null)

					{

						CommonData.EntityCommons.BotsCapturedCommon local = (CommonData.EntityCommons.BotsCapturedCommon)(value = new CommonData.EntityCommons.BotsCapturedCommon());

						ProtoReader.NoteObject(local, source);

					}

					int num1 = source.ReadInt32();

					value.CapturedSlot = num1;

				}

                    break;

                // For an unrecognised field number, the instance is still created, and then
                // SkipField consumes that field's payload. Without the skip, the next
                // ReadFieldHeader would start inside the unread payload and lose alignment with
                // the stream.
                default:

                {

					if (value == null)

					{

						CommonData.EntityCommons.BotsCapturedCommon local = (CommonData.EntityCommons.BotsCapturedCommon)(value = new CommonData.EntityCommons.BotsCapturedCommon());

						ProtoReader.NoteObject(local, source);

					}

                    source.SkipField();

                    break;

                }

            }

        }

        // A message with no fields never enters the loop body, so the instance is created here
        // instead. As a result, Read never returns null.
        if (value == null)

        {

			CommonData.EntityCommons.BotsCapturedCommon local = (CommonData.EntityCommons.BotsCapturedCommon)(value = new CommonData.EntityCommons.BotsCapturedCommon());

            ProtoReader.NoteObject(local, source);

        }

        return value;

    }

    /// <summary>
    /// Writes a BotsScoutCommon. A subclass instance fails the exact-type comparison and is passed
    /// to ThrowUnexpectedSubtype, because only this type's two fields would be written.
    /// </summary>
    private static void Write(CommonData.EntityCommons.BotsScoutCommon obj, ProtoWriter dest)

    {

        Type type = obj.GetType();

        if (type != typeof(CommonData.EntityCommons.BotsScoutCommon))

        {

            TypeModel.ThrowUnexpectedSubtype(typeof(CommonData.EntityCommons.BotsScoutCommon), type);

        }

        // A null GalaxyPositionData writes nothing for field 1. A non-null one goes through
        // WriteNetObject with 48 and UseConstructor, the same arguments that Read passes to
        // ReadNetObject.
        CommonData.GalaxyPositionData valOrNull = obj.GalaxyPositionData;

        if (valOrNull != null)

        {

            ProtoWriter.WriteFieldHeader(1, WireType.String, dest);

            BclHelpers.WriteNetObject(valOrNull, dest, 48, BclHelpers.NetObjectOptions.UseConstructor);

        }

        // ScoutTime is written on every call, even when it holds the DateTime default, so a reader
        // always finds field 2.
        DateTime time = obj.ScoutTime;

        ProtoWriter.WriteFieldHeader(2, WireType.String, dest);

        BclHelpers.WriteDateTime(time, dest);

    }

    /// <summary>
    /// Reads a BotsScoutCommon, with GalaxyPositionData on field 1 and ScoutTime on field 2. It
    /// follows the same lazy-creation, skip-unknown and never-null pattern as the other Read
    /// overloads.
    /// </summary>
    private static CommonData.EntityCommons.BotsScoutCommon Read(CommonData.EntityCommons.BotsScoutCommon value, ProtoReader source)

    {

        int num;

        while ((num = source.ReadFieldHeader()) > 0)

        {

            switch (num)

            {

                case 1:

				{

					if (value == null)

					{

						CommonData.EntityCommons.BotsScoutCommon local = (CommonData.EntityCommons.BotsScoutCommon)(value = new CommonData.EntityCommons.BotsScoutCommon());

						ProtoReader.NoteObject(local, source);

					}

					// The current GalaxyPositionData is passed in so that ReadNetObject can fill
					// or return an object based on it. The result is assigned back only when it is
					// non-null, so a null result leaves an existing position in place.
					CommonData.GalaxyPositionData valOrNull = (CommonData.GalaxyPositionData)BclHelpers.ReadNetObject(value.GalaxyPositionData, source, 48, typeof(CommonData.GalaxyPositionData), BclHelpers.NetObjectOptions.UseConstructor);

					if (valOrNull != null)

					{

						value.GalaxyPositionData = valOrNull;

					}

				}

                    break;

                case 2:

				{

					if (value == null)

					{

						CommonData.EntityCommons.BotsScoutCommon local = (CommonData.EntityCommons.BotsScoutCommon)(value = new CommonData.EntityCommons.BotsScoutCommon());

						ProtoReader.NoteObject(local, source);

					}

					// The DateTime on field 2 overwrites ScoutTime unconditionally, matching the
					// write side, which always emits it.
					DateTime time = BclHelpers.ReadDateTime(source);

					value.ScoutTime = time;

				}

                    break;

                default:

                {

					if (value == null)

					{

						CommonData.EntityCommons.BotsScoutCommon local = (CommonData.EntityCommons.BotsScoutCommon)(value = new CommonData.EntityCommons.BotsScoutCommon());

						ProtoReader.NoteObject(local, source);

					}

                    source.SkipField();

                    break;

                }

            }

        }

        if (value == null)

        {

			CommonData.EntityCommons.BotsScoutCommon local = (CommonData.EntityCommons.BotsScoutCommon)(value = new CommonData.EntityCommons.BotsScoutCommon());

            ProtoReader.NoteObject(local, source);

        }

        return value;

    }

    /// <summary>
    /// Writes a BuildingDamageStateCommon as a Guid on field 1, an Int32 on field 2 and a bool on
    /// field 3, each only when it is not the default. For example, Id set, Damage 0 and IsDestroyed
    /// false produce only field 1. Reading that back leaves Damage and IsDestroyed at the target's
    /// existing values.
    /// </summary>
    private static void Write(CommonData.EntityCommons.BuildingDamageStateCommon obj, ProtoWriter dest)

    {

        Type type = obj.GetType();

        if (type != typeof(CommonData.EntityCommons.BuildingDamageStateCommon))

        {

            TypeModel.ThrowUnexpectedSubtype(typeof(CommonData.EntityCommons.BuildingDamageStateCommon), type);

        }

        Guid guid1 = obj.Id;

        if (guid1 != Guid.Empty)

        {

            ProtoWriter.WriteFieldHeader(1, WireType.String, dest);

            BclHelpers.WriteGuid(guid1, dest);

        }

        int num = obj.Damage;

        if (num != 0)

        {

            // Damage goes out as a plain varint through WriteInt32. A negative value is
            // sign-extended to 64 bits on the wire and so takes the full ten varint bytes.
            ProtoWriter.WriteFieldHeader(2, WireType.Variant, dest);

            ProtoWriter.WriteInt32(num, dest);

        }

        bool flag = obj.IsDestroyed;

        // Only true is written, because false is the default and reading an absent field 3 leaves
        // IsDestroyed unchanged.
        if (flag)

        {

            ProtoWriter.WriteFieldHeader(3, WireType.Variant, dest);

            ProtoWriter.WriteBoolean(flag, dest);

        }

    }

    /// <summary>
    /// Reads a BuildingDamageStateCommon, with Id on field 1, Damage on field 2 and IsDestroyed on
    /// field 3.
    /// </summary>
    private static CommonData.EntityCommons.BuildingDamageStateCommon Read(CommonData.EntityCommons.BuildingDamageStateCommon value, ProtoReader source)

    {

        int num;

        while ((num = source.ReadFieldHeader()) > 0)

        {

            switch (num)

            {

                case 1:

				{

					if (value == null)

					{

						CommonData.EntityCommons.BuildingDamageStateCommon @object = (CommonData.EntityCommons.BuildingDamageStateCommon)(value = new CommonData.EntityCommons.BuildingDamageStateCommon());

						ProtoReader.NoteObject(@object, source);

					}

					// The Guid on field 1 replaces Id. When the writer left Id out because it was
					// Guid.Empty, this case never runs.
					Guid guid1 = BclHelpers.ReadGuid(source);

					value.Id = guid1;

				}

                    break;

                case 2:

				{

					if (value == null)

					{

						CommonData.EntityCommons.BuildingDamageStateCommon local = (CommonData.EntityCommons.BuildingDamageStateCommon)(value = new CommonData.EntityCommons.BuildingDamageStateCommon());

						ProtoReader.NoteObject(local, source);

					}

					int num1 = source.ReadInt32();

					value.Damage = num1;

				}

                    break;

                case 3:

				{

					if (value == null)

					{

						CommonData.EntityCommons.BuildingDamageStateCommon local = (CommonData.EntityCommons.BuildingDamageStateCommon)(value = new CommonData.EntityCommons.BuildingDamageStateCommon());

						ProtoReader.NoteObject(local, source);

					}

					// ReadBoolean reads the varint that WriteBoolean produced on the write side.
					bool flag = source.ReadBoolean();

					value.IsDestroyed = flag;

				}

                    break;

                default:

                {

					if (value == null)

					{

						CommonData.EntityCommons.BuildingDamageStateCommon local = (CommonData.EntityCommons.BuildingDamageStateCommon)(value = new CommonData.EntityCommons.BuildingDamageStateCommon());

						ProtoReader.NoteObject(local, source);

					}

                    source.SkipField();

                    break;

                }

            }

        }

        // An empty message reaches this point with value still null and gets a default instance
        // here.
        if (value == null)

        {

			CommonData.EntityCommons.BuildingDamageStateCommon local = (CommonData.EntityCommons.BuildingDamageStateCommon)(value = new CommonData.EntityCommons.BuildingDamageStateCommon());

            ProtoReader.NoteObject(local, source);

        }

        return value;

    }

    /// <summary>
    /// Writes a BuildingHealthStateCommon using the same field numbers and wire types as the damage
    /// state writer, with Health in place of Damage. Because of this, bytes from either writer
    /// parse without error under either reader.
    /// </summary>
    private static void Write(CommonData.EntityCommons.BuildingHealthStateCommon obj, ProtoWriter dest)

    {

        Type type = obj.GetType();

        if (type != typeof(CommonData.EntityCommons.BuildingHealthStateCommon))

        {

            TypeModel.ThrowUnexpectedSubtype(typeof(CommonData.EntityCommons.BuildingHealthStateCommon), type);

        }

        Guid guid1 = obj.Id;

        if (guid1 != Guid.Empty)

        {

            ProtoWriter.WriteFieldHeader(1, WireType.String, dest);

            BclHelpers.WriteGuid(guid1, dest);

        }

        // A Health of 0 is omitted. A building at zero health that is not destroyed serializes
        // only its Id, and the reader then leaves Health at the target's current value.
        int num = obj.Health;

        if (num != 0)

        {

            ProtoWriter.WriteFieldHeader(2, WireType.Variant, dest);

            ProtoWriter.WriteInt32(num, dest);

        }

        bool flag = obj.IsDestroyed;

        if (flag)

        {

            ProtoWriter.WriteFieldHeader(3, WireType.Variant, dest);

            ProtoWriter.WriteBoolean(flag, dest);

        }

    }

    /// <summary>
    /// Reads a BuildingHealthStateCommon, with Id on field 1, Health on field 2 and IsDestroyed on
    /// field 3. Absent fields keep the target's existing values.
    /// </summary>
    private static CommonData.EntityCommons.BuildingHealthStateCommon Read(CommonData.EntityCommons.BuildingHealthStateCommon value, ProtoReader source)

    {

        int num;

        while ((num = source.ReadFieldHeader()) > 0)

        {

            switch (num)

            {

                case 1:

				{

					if (value == null)

					{

						CommonData.EntityCommons.BuildingHealthStateCommon @object = (CommonData.EntityCommons.BuildingHealthStateCommon)(value = new CommonData.EntityCommons.BuildingHealthStateCommon());

						ProtoReader.NoteObject(@object, source);

					}

					Guid guid1 = BclHelpers.ReadGuid(source);

					value.Id = guid1;

				}

                    break;

                case 2:

				{

					if (value == null)

					{

						CommonData.EntityCommons.BuildingHealthStateCommon local = (CommonData.EntityCommons.BuildingHealthStateCommon)(value = new CommonData.EntityCommons.BuildingHealthStateCommon());

						ProtoReader.NoteObject(local, source);

					}

					// ReadInt32 decodes field 2 as a signed varint, which is the counterpart of
					// WriteInt32 on the write side.
					int num1 = source.ReadInt32();

					value.Health = num1;

				}

                    break;

                case 3:

				{

					if (value == null)

					{

						CommonData.EntityCommons.BuildingHealthStateCommon local = (CommonData.EntityCommons.BuildingHealthStateCommon)(value = new CommonData.EntityCommons.BuildingHealthStateCommon());

						ProtoReader.NoteObject(local, source);

					}

					bool flag = source.ReadBoolean();

					value.IsDestroyed = flag;

				}

                    break;

                default:

                {

					if (value == null)

					{

						CommonData.EntityCommons.BuildingHealthStateCommon local = (CommonData.EntityCommons.BuildingHealthStateCommon)(value = new CommonData.EntityCommons.BuildingHealthStateCommon());

						ProtoReader.NoteObject(local, source);

					}

                    source.SkipField();

                    break;

                }

            }

        }

        // This ensures a non-null result when the message carried no fields at all.
        if (value == null)

        {

			CommonData.EntityCommons.BuildingHealthStateCommon local = (CommonData.EntityCommons.BuildingHealthStateCommon)(value = new CommonData.EntityCommons.BuildingHealthStateCommon());

            ProtoReader.NoteObject(local, source);

        }

        return value;

    }

    /// <summary>
    /// Writes a BuildingCommon across twelve fields. Guids use 1 and 2, bytes 3 to 5, floats 6 and
    /// 7, DateTimes 8 and 9, a bool 10, and Int32 values 11 and 12. The two timestamps are always
    /// written, and every other field is written only when it differs from its default.
    /// </summary>
    private static void Write(CommonData.EntityCommons.BuildingCommon obj, ProtoWriter dest)

    {

        Type type = obj.GetType();

        if (type != typeof(CommonData.EntityCommons.BuildingCommon))

        {

            TypeModel.ThrowUnexpectedSubtype(typeof(CommonData.EntityCommons.BuildingCommon), type);

        }

        Guid guid1 = obj.Id;

        if (guid1 != Guid.Empty)

        {

            ProtoWriter.WriteFieldHeader(1, WireType.String, dest);

            BclHelpers.WriteGuid(guid1, dest);

        }

        Guid guid2 = obj.PlayerId;

        if (guid2 != Guid.Empty)

        {

            ProtoWriter.WriteFieldHeader(2, WireType.String, dest);

            BclHelpers.WriteGuid(guid2, dest);

        }

        // The byte members Type, State and Level each go out as a varint through WriteByte and are
        // omitted when 0. A zero Type on the wire is therefore the same as no Type at all.
        byte num1 = obj.Type;

        if (num1 != 0)

        {

            ProtoWriter.WriteFieldHeader(3, WireType.Variant, dest);

            ProtoWriter.WriteByte(num1, dest);

        }

        byte num2 = obj.State;

        if (num2 != 0)

        {

            ProtoWriter.WriteFieldHeader(4, WireType.Variant, dest);

            ProtoWriter.WriteByte(num2, dest);

        }

        byte num3 = obj.Level;

        if (num3 != 0)

        {

            ProtoWriter.WriteFieldHeader(5, WireType.Variant, dest);

            ProtoWriter.WriteByte(num3, dest);

        }

        // The float comparison treats negative zero as equal to 0, so -0.0f is omitted and the
        // reader leaves PositionX unchanged. NaN compares unequal to 0, so it is written as four
        // Fixed32 bytes.
        float num4 = obj.PositionX;

        if (num4 != 0)

        {

            ProtoWriter.WriteFieldHeader(6, WireType.Fixed32, dest);

            ProtoWriter.WriteSingle(num4, dest);

        }

        float num5 = obj.PositionY;

        if (num5 != 0)

        {

            ProtoWriter.WriteFieldHeader(7, WireType.Fixed32, dest);

            ProtoWriter.WriteSingle(num5, dest);

        }

        // UpdateTimeStamp and LastGatheredTimeStamp have no default check and are written on every
        // call, in field order 8 then 9.
        DateTime time1 = obj.UpdateTimeStamp;

        ProtoWriter.WriteFieldHeader(8, WireType.String, dest);

        BclHelpers.WriteDateTime(time1, dest);

        DateTime time2 = obj.LastGatheredTimeStamp;

        ProtoWriter.WriteFieldHeader(9, WireType.String, dest);

        BclHelpers.WriteDateTime(time2, dest);

        // IsUpgrading is emitted only when true, so a reader sees field 10 only for upgrading
        // buildings.
        bool flag = obj.IsUpgrading;

        if (flag)

        {

            ProtoWriter.WriteFieldHeader(10, WireType.Variant, dest);

            ProtoWriter.WriteBoolean(flag, dest);

        }

        // CurrentAmount and SquadNumber are each omitted at 0 and written as varints otherwise. As
        // with Damage, a negative value costs ten bytes.
        int num6 = obj.CurrentAmount;

        if (num6 != 0)

        {

            ProtoWriter.WriteFieldHeader(11, WireType.Variant, dest);

            ProtoWriter.WriteInt32(num6, dest);

        }

        int num7 = obj.SquadNumber;

        if (num7 != 0)

        {

            ProtoWriter.WriteFieldHeader(12, WireType.Variant, dest);

            ProtoWriter.WriteInt32(num7, dest);

        }

    }

    /// <summary>
    /// Reads a BuildingCommon into value or a new instance, using the same twelve field numbers
    /// that the writer uses. Fields that the writer left out as defaults are not assigned, so a
    /// reused target keeps its earlier values for those members.
    /// </summary>
    private static CommonData.EntityCommons.BuildingCommon Read(CommonData.EntityCommons.BuildingCommon value, ProtoReader source)

    {

        int num;

        while ((num = source.ReadFieldHeader()) > 0)

        {

            switch (num)

            {

                case 1:

				{

					if (value == null)

					{

						CommonData.EntityCommons.BuildingCommon local = (CommonData.EntityCommons.BuildingCommon)(value = new CommonData.EntityCommons.BuildingCommon());

						ProtoReader.NoteObject(local, source);

					}

					Guid guid1 = BclHelpers.ReadGuid(source);

					value.Id = guid1;

				}

                    break;

                case 2:

				{

					if (value == null)

					{

						CommonData.EntityCommons.BuildingCommon local = (CommonData.EntityCommons.BuildingCommon)(value = new CommonData.EntityCommons.BuildingCommon());

						ProtoReader.NoteObject(local, source);

					}

					Guid guid1 = BclHelpers.ReadGuid(source);

					value.PlayerId = guid1;

				}

                    break;

                case 3:

				{

					if (value == null)

					{

						CommonData.EntityCommons.BuildingCommon local = (CommonData.EntityCommons.BuildingCommon)(value = new CommonData.EntityCommons.BuildingCommon());

						ProtoReader.NoteObject(local, source);

					}

					// ReadByte reads the varint that WriteByte produced on the write side.
					byte num1 = source.ReadByte();

					value.Type = num1;

				}

                    break;

                case 4:

				{

					if (value == null)

					{

						CommonData.EntityCommons.BuildingCommon local = (CommonData.EntityCommons.BuildingCommon)(value = new CommonData.EntityCommons.BuildingCommon());

						ProtoReader.NoteObject(local, source);

					}

					byte num1 = source.ReadByte();

					value.State = num1;

				}

                    break;

                case 5:

				{

					if (value == null)

					{

						CommonData.EntityCommons.BuildingCommon local = (CommonData.EntityCommons.BuildingCommon)(value = new CommonData.EntityCommons.BuildingCommon());

						ProtoReader.NoteObject(local, source);

					}

					byte num1 = source.ReadByte();

					value.Level = num1;

				}

                    break;

                case 6:

				{

					if (value == null)

					{

						CommonData.EntityCommons.BuildingCommon local = (CommonData.EntityCommons.BuildingCommon)(value = new CommonData.EntityCommons.BuildingCommon());

						ProtoReader.NoteObject(local, source);

					}

					// ReadSingle reads the four Fixed32 bytes that WriteSingle produced on the
					// write side, so NaN and infinities round-trip as written.
					float num1 = source.ReadSingle();

					value.PositionX = num1;

				}

                    break;

                case 7:

				{

					if (value == null)

					{

						CommonData.EntityCommons.BuildingCommon local = (CommonData.EntityCommons.BuildingCommon)(value = new CommonData.EntityCommons.BuildingCommon());

						ProtoReader.NoteObject(local, source);

					}

					float num1 = source.ReadSingle();

					value.PositionY = num1;

				}

                    break;

                case 8:

				{

					if (value == null)

					{

						CommonData.EntityCommons.BuildingCommon local = (CommonData.EntityCommons.BuildingCommon)(value = new CommonData.EntityCommons.BuildingCommon());

						ProtoReader.NoteObject(local, source);

					}

					// Field 8 is always present in output from the writer, so on a normal round
					// trip UpdateTimeStamp is always assigned.
					DateTime time = BclHelpers.ReadDateTime(source);

					value.UpdateTimeStamp = time;

				}

                    break;

                case 9:

				{

					if (value == null)

					{

						CommonData.EntityCommons.BuildingCommon local = (CommonData.EntityCommons.BuildingCommon)(value = new CommonData.EntityCommons.BuildingCommon());

						ProtoReader.NoteObject(local, source);

					}

					DateTime time = BclHelpers.ReadDateTime(source);

					value.LastGatheredTimeStamp = time;

				}

                    break;

                case 10:

				{

					if (value == null)

					{

						CommonData.EntityCommons.BuildingCommon local = (CommonData.EntityCommons.BuildingCommon)(value = new CommonData.EntityCommons.BuildingCommon());

						ProtoReader.NoteObject(local, source);

					}

					bool flag = source.ReadBoolean();

					value.IsUpgrading = flag;

				}

                    break;

                case 11:

				{

					if (value == null)

					{

						CommonData.EntityCommons.BuildingCommon local = (CommonData.EntityCommons.BuildingCommon)(value = new CommonData.EntityCommons.BuildingCommon());

						ProtoReader.NoteObject(local, source);

					}

					int num1 = source.ReadInt32();

					value.CurrentAmount = num1;

				}

                    break;

                case 12:

				{

					if (value == null)

					{

						CommonData.EntityCommons.BuildingCommon local = (CommonData.EntityCommons.BuildingCommon)(value = new CommonData.EntityCommons.BuildingCommon());

						ProtoReader.NoteObject(local, source);

					}

					int num1 = source.ReadInt32();

					value.SquadNumber = num1;

				}

                    break;

                default:

                {

					if (value == null)

					{

						CommonData.EntityCommons.BuildingCommon local = (CommonData.EntityCommons.BuildingCommon)(value = new CommonData.EntityCommons.BuildingCommon());

						ProtoReader.NoteObject(local, source);

					}

                    source.SkipField();

                    break;

                }

            }

        }

        // This covers a zero-field message, returning a default BuildingCommon instead of null.
        if (value == null)

        {

			CommonData.EntityCommons.BuildingCommon local = (CommonData.EntityCommons.BuildingCommon)(value = new CommonData.EntityCommons.BuildingCommon());

            ProtoReader.NoteObject(local, source);

        }

        return value;

    }

    /// <summary>
    /// Writes a BuildingMovementCommon as BuildingId on field 1 and the X and Y floats on fields 2
    /// and 3, each omitted at its default. Because of this, a move to exactly (0, 0) writes only
    /// the id, and the reader keeps whatever X and Y the target already held.
    /// </summary>
    private static void Write(CommonData.EntityCommons.BuildingMovementCommon obj, ProtoWriter dest)

    {

        Type type = obj.GetType();

        if (type != typeof(CommonData.EntityCommons.BuildingMovementCommon))

        {

            TypeModel.ThrowUnexpectedSubtype(typeof(CommonData.EntityCommons.BuildingMovementCommon), type);

        }

        Guid guid1 = obj.BuildingId;

        if (guid1 != Guid.Empty)

        {

            ProtoWriter.WriteFieldHeader(1, WireType.String, dest);

            BclHelpers.WriteGuid(guid1, dest);

        }

        float num1 = obj.X;

        if (num1 != 0)

        {

            ProtoWriter.WriteFieldHeader(2, WireType.Fixed32, dest);

            ProtoWriter.WriteSingle(num1, dest);

        }

        float num2 = obj.Y;

        if (num2 != 0)

        {

            ProtoWriter.WriteFieldHeader(3, WireType.Fixed32, dest);

            ProtoWriter.WriteSingle(num2, dest);

        }

    }

    /// <summary>
    /// Reads a BuildingMovementCommon, with BuildingId on field 1, X on field 2 and Y on field 3.
    /// Fields missing from the message are not assigned.
    /// </summary>
    private static CommonData.EntityCommons.BuildingMovementCommon Read(CommonData.EntityCommons.BuildingMovementCommon value, ProtoReader source)

    {

        int num;

        while ((num = source.ReadFieldHeader()) > 0)

        {

            switch (num)

            {

                case 1:

				{

					if (value == null)

					{

						CommonData.EntityCommons.BuildingMovementCommon local = (CommonData.EntityCommons.BuildingMovementCommon)(value = new CommonData.EntityCommons.BuildingMovementCommon());

						ProtoReader.NoteObject(local, source);

					}

					Guid guid1 = BclHelpers.ReadGuid(source);

					value.BuildingId = guid1;

				}

                    break;

                case 2:

				{

					if (value == null)

					{

						CommonData.EntityCommons.BuildingMovementCommon local = (CommonData.EntityCommons.BuildingMovementCommon)(value = new CommonData.EntityCommons.BuildingMovementCommon());

						ProtoReader.NoteObject(local, source);

					}

					// This is the Fixed32 counterpart of WriteSingle for X. Field 3 uses the same
					// read for Y.
					float num1 = source.ReadSingle();

					value.X = num1;

				}

                    break;

                case 3:

				{

					if (value == null)

					{

						CommonData.EntityCommons.BuildingMovementCommon local = (CommonData.EntityCommons.BuildingMovementCommon)(value = new CommonData.EntityCommons.BuildingMovementCommon());

						ProtoReader.NoteObject(local, source);

					}

					float num1 = source.ReadSingle();

					value.Y = num1;

				}

                    break;

                default:

                {

					if (value == null)

					{

						CommonData.EntityCommons.BuildingMovementCommon local = (CommonData.EntityCommons.BuildingMovementCommon)(value = new CommonData.EntityCommons.BuildingMovementCommon());

						ProtoReader.NoteObject(local, source);

					}

                    source.SkipField();

                    break;

                }

            }

        }

        // An empty movement message still produces a new, registered instance.
        if (value == null)

        {

			CommonData.EntityCommons.BuildingMovementCommon local = (CommonData.EntityCommons.BuildingMovementCommon)(value = new CommonData.EntityCommons.BuildingMovementCommon());

            ProtoReader.NoteObject(local, source);

        }

        return value;

    }

    /// <summary>
    /// Writes a CapturedDataCommon as three repeated fields, with PlayerCaptureds on 1,
    /// BotsCaptureds on 2 and LootShips on 3. Each array element becomes its own length-delimited
    /// entry, written by the matching Write overload.
    /// </summary>
    private static void Write(CommonData.EntityCommons.CapturedDataCommon obj, ProtoWriter dest)

    {

        Type type = obj.GetType();

        if (type != typeof(CommonData.EntityCommons.CapturedDataCommon))

        {

            TypeModel.ThrowUnexpectedSubtype(typeof(CommonData.EntityCommons.CapturedDataCommon), type);

        }

        CommonData.EntityCommons.PlayerCapturedCommon[] local1 = obj.PlayerCaptureds;

        // A null array and an empty array both produce no field 1 entries, so the output does not
        // distinguish them.
        if (local1 != null)

        {

            foreach (CommonData.EntityCommons.PlayerCapturedCommon local2 in local1)

            {

                // Null elements are passed over without output. For example, an array holding a,
                // null and b yields two field 1 entries, and nothing records the gap or the
                // original length.
                if (local2 == null)

                {

                }

                else

                {

                    // A String wire-type header marks a length-delimited value. StartSubItem opens
                    // the nested message, the nested Write emits its fields, and EndSubItem closes
                    // it using the same token, so each StartSubItem needs its EndSubItem before
                    // the next header is written.
                    ProtoWriter.WriteFieldHeader(1, WireType.String, dest);

					SubItemToken token1 = ProtoWriter.StartSubItem(local2, dest);

                    Write(local2, dest);

                    ProtoWriter.EndSubItem(token1, dest);

                }

            }

        }

        // BotsCaptureds follows the same pattern as PlayerCaptureds, with null array or null
        // elements skipped and each element written as a field 2 sub-item.
        CommonData.EntityCommons.BotsCapturedCommon[] local3 = obj.BotsCaptureds;

        if (local3 != null)

        {

            foreach (CommonData.EntityCommons.BotsCapturedCommon local4 in local3)

            {

                if (local4 == null)

                {

                }

                else

                {

                    // Each bot capture record is nested under field 2. The matching Read for
                    // BotsCapturedCommon above parses the sub-item's fields 1 to 8.
                    ProtoWriter.WriteFieldHeader(2, WireType.String, dest);

					SubItemToken token2 = ProtoWriter.StartSubItem(local4, dest);

                    Write(local4, dest);

                    ProtoWriter.EndSubItem(token2, dest);

                }

            }

        }

        // LootShips uses field 3 with the same skip-null and sub-item rules as the two arrays
        // before it.
        CommonData.EntityCommons.LootShipCommon[] local5 = obj.LootShips;

        if (local5 != null)

        {

            foreach (CommonData.EntityCommons.LootShipCommon local6 in local5)

            {

                if (local6 == null)

                {

                }

                else

                {

                    ProtoWriter.WriteFieldHeader(3, WireType.String, dest);

					// Each token belongs to its own sub-item and must be passed to the EndSubItem
					// that closes that sub-item.
					SubItemToken token3 = ProtoWriter.StartSubItem(local6, dest);

                    Write(local6, dest);

                    ProtoWriter.EndSubItem(token3, dest);

                }

            }

        }

    }

}
