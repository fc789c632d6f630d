/*
 * Serializable result of scouting a player: that player's data plus an array of buildings.
 */
using System;
using ProtoBuf;

namespace CommonData.EntityCommons
{
    [Serializable]
    [ProtoContract]
    public class ScoutPlayerResultCommon
    {
        [ProtoMember(1)]
        public BuildingCommon[] Buildings { get; set; }

        [ProtoMember(2)]
        public PlayerCommon Player { get; set; }
    }
}
