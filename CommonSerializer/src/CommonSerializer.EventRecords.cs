/*
 * Static forwarding overloads for the event record types. Each Read or Write takes one record and
 * calls the method with the same name and parameter type on CommonData.CommonSerializer, returning
 * its result unchanged. Because they are overloads, the root Deserialize switch reaches them
 * through its casts like any other reader.
 */
using CommonData.EntityCommons;
using ProtoBuf;
using ProtoBuf.Meta;

/// <summary>
/// The event records are read and written by CommonData.CommonSerializer; the keys 33 to 37 of
/// this model hand them on to it.
/// </summary>
public sealed partial class CommonSerializer : TypeModel {
    /// <summary>
    /// EventCommon has only a Read here, while the nested model's Write for EventCommon calls back
    /// into this model.
    /// </summary>
    static EventCommon Read(EventCommon value, ProtoReader source) => CommonData.CommonSerializer.Read(value, source);
    static void Write(EventAttackStartCommon value, ProtoWriter dest) => CommonData.CommonSerializer.Write(value, dest);
    static EventAttackStartCommon Read(EventAttackStartCommon value, ProtoReader source) => CommonData.CommonSerializer.Read(value, source);
    static void Write(EventDataCommon value, ProtoWriter dest) => CommonData.CommonSerializer.Write(value, dest);
    static EventDataCommon Read(EventDataCommon value, ProtoReader source) => CommonData.CommonSerializer.Read(value, source);
    static void Write(EventBuildingDamageStateCommon value, ProtoWriter dest) => CommonData.CommonSerializer.Write(value, dest);
    static EventBuildingDamageStateCommon Read(EventBuildingDamageStateCommon value, ProtoReader source) => CommonData.CommonSerializer.Read(value, source);
    static void Write(EventLootShipRewardsCommon value, ProtoWriter dest) => CommonData.CommonSerializer.Write(value, dest);
    static EventLootShipRewardsCommon Read(EventLootShipRewardsCommon value, ProtoReader source) => CommonData.CommonSerializer.Read(value, source);
}
