/*
 * Lists the participants of one shared event instance. The event id and instance id are sent
 * together, as in the event attack requests, under GetSharedEventParticipants. The reply is a
 * SharedEventParticipantCommon array.
 */
using System;
using Combat.Network.Requests;
using CommonData.EntityCommons;
using Common.NetworkCodes;

namespace Common.ClientRequests.Events
{
    public class GetSharedEventParticipantsRequest : GameNetworkRequest<SharedEventParticipantCommon[]>
    {
        public GetSharedEventParticipantsRequest(Guid eventId, Guid instanceId, Action<short, SharedEventParticipantCommon[]> callBack)
            : base(callBack)
        {
            Parameters.Add((byte)ParameterCode.EventId, eventId);
            Parameters.Add((byte)ParameterCode.InstanceId, instanceId);
        }

        public override MessageSubCode MessageSubCode { get { return MessageSubCode.GetSharedEventParticipants; } }
    }
}
