/*
 * Builds a request for raid participant data, sending the raid id under the RaidId code; the
 * callback's second argument is one RaidParticipantCommon rather than an array.
 */
using System;

using CommonData.EntityCommons;

using Combat.Network.Requests;

using Common.NetworkCodes;

namespace Combat.Network.Requests.AllianceRaid
{
    public class GetRaidParticipantRequest : GameNetworkRequest<RaidParticipantCommon>
    {
        public GetRaidParticipantRequest(Guid raidId, Action<short, RaidParticipantCommon> callBack)
            :base(callBack)
        {
            Parameters.Add((byte)ClientParameterCode.RaidId, raidId);
        }

        public override MessageSubCode MessageSubCode
        {
            get
            {
                return MessageSubCode.GetRaidParticipant;
            }
        }
    }
}
