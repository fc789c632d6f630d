/*
 * Serializes only the event record types. knownTypes gives each type a key by its array position,
 * GetKeyImpl looks a type up there, and Serialize and Deserialize switch on that key to call the
 * typed Write or Read. Records nested inside events are not encoded by this model: its small Read
 * and Write overloads pass them to the root CommonSerializer.
 */
using System;
using CommonData.EntityCommons;
using ProtoBuf;

namespace CommonData {
    /// <summary>
    /// The event records' own model. The records they hold (EventCommon, rewards, loot ships) are
    /// read and written by the root CommonSerializer.
    /// </summary>
    public sealed partial class CommonSerializer {
        /// <summary>
        /// The array position is the key, so this order and the case numbers in both switches must
        /// stay in step. For example, EventDataCommon at index 2 is written by case 2.
        /// </summary>
        static readonly Type[] knownTypes = {
            typeof(EventCommon), typeof(EventAttackStartCommon), typeof(EventDataCommon),
            typeof(EventBuildingDamageStateCommon), typeof(EventLootShipRewardsCommon)
        };

        internal static void Write(EventCommon value, ProtoWriter dest) => global::CommonSerializer.Write(value, dest);
        static void Write(SocialAttackLootShipCommon value, ProtoWriter dest) => global::CommonSerializer.Write(value, dest);
        static SocialAttackLootShipCommon Read(SocialAttackLootShipCommon value, ProtoReader source) => global::CommonSerializer.Read(value, source);
        static void Write(EventRewardCommon value, ProtoWriter dest) => global::CommonSerializer.Write(value, dest);
        static EventRewardCommon Read(EventRewardCommon value, ProtoReader source) => global::CommonSerializer.Read(value, source);

        /// <summary>
        /// Array.IndexOf returns -1 for any type not listed. No case below matches -1, so such a
        /// type is silently neither written nor read.
        /// </summary>
        protected override int GetKeyImpl(Type type) {
            return Array.IndexOf(knownTypes, type);
        }

        protected override void Serialize(int key, object value, ProtoWriter dest) {
            switch (key) {
                case 0: Write((EventCommon) value, dest); break;
                case 1: Write((EventAttackStartCommon) value, dest); break;
                case 2: Write((EventDataCommon) value, dest); break;
                case 3: Write((EventBuildingDamageStateCommon) value, dest); break;
                case 4: Write((EventLootShipRewardsCommon) value, dest); break;
            }
        }

        protected override object Deserialize(int key, object value, ProtoReader source) {
            switch (key) {
                case 0: return Read((EventCommon) value, source);
                case 1: return Read((EventAttackStartCommon) value, source);
                case 2: return Read((EventDataCommon) value, source);
                case 3: return Read((EventBuildingDamageStateCommon) value, source);
                case 4: return Read((EventLootShipRewardsCommon) value, source);
            }
            return null;
        }
    }
}
