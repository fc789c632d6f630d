/*
 * Fetches one event as an EventCommon. It sends the given id under the ParticipantId key with the
 * GetEvent subcode and adds no other parameters.
 */
using System;
using Combat.Network.Requests;
using CommonData.EntityCommons;
using Common.NetworkCodes;

namespace Combat.Network.Requests.Events
{
    public class GetEventRequest : GameNetworkRequest<EventCommon>
    {
        public GetEventRequest(Guid eventId, Action<short, EventCommon> callBack)
            : base(callBack)
        {
            Parameters.Add((byte)ParameterCode.ParticipantId, eventId);
        }

        public override MessageSubCode MessageSubCode { get { return MessageSubCode.GetEvent; } }
    }
}
