/*
 * Joins an alliance event using its id under the EventId key and the JoinAllianceEvent subcode.
 * Like the other join requests, the callback receives an EventDataCommon.
 */
using System;
using Combat.Network.Requests;
using CommonData.EntityCommons;
using Common.NetworkCodes;

namespace Combat.Network.Requests.Events
{
    public class JoinAllianceEventRequest : GameNetworkRequest<EventDataCommon>
    {
        public JoinAllianceEventRequest(Guid eventId, Action<short, EventDataCommon> callBack)
            : base(callBack)
        {
            Parameters.Add((byte)ParameterCode.EventId, eventId);
        }

        public override MessageSubCode MessageSubCode { get { return MessageSubCode.JoinAllianceEvent; } }
    }
}
