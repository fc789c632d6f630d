/*
 * Looks up the events a participant has taken part in. The participant id is the only parameter,
 * it is sent with the GetParticipatedEvents subcode, and the callback receives an EventDataCommon
 * array.
 */
using System;
using Combat.Network.Requests;
using CommonData.EntityCommons;
using Common.NetworkCodes;

namespace Combat
{
    public class GetParticipatedEventsRequest : GameNetworkRequest<EventDataCommon[]>
    {
        public GetParticipatedEventsRequest(Guid participantId, Action<short, EventDataCommon[]> callBack)
            : base(callBack)
        {
            Parameters.Add((byte)ParameterCode.ParticipantId, participantId);
        }

        public override MessageSubCode MessageSubCode { get { return MessageSubCode.GetParticipatedEvents; } }
    }
}
