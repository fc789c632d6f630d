/*
 * Serializable result of creating a unit: the unit data plus a gem count.
 */
using ProtoBuf;
using System;

namespace CommonData.EntityCommons
{
    [Serializable]
    [ProtoContract]
    public class UnitCreationCommon
    {
        public UnitCreationCommon()
        {
            //Needed otherwise Protobuf-net will spew forth errors
        }

        /// <summary>
        /// Sets both values in one call; neither is checked, so a null unit or a negative gem count
        /// is stored as given.
        /// </summary>
        public UnitCreationCommon(UnitCommon unitCommon, int gems)
        {
            UnitCommon = unitCommon;
            Gems = gems;
        }

        /// <summary>
        /// AsReference keeps the unit's object identity through protobuf-net.
        /// </summary>
        [ProtoMember(1, AsReference = true)]
        public UnitCommon UnitCommon { get; set; }

        [ProtoMember(2)]
        public int Gems { get; set; }
    }
}
