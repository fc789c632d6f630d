/*
 * Joins an Ffa event by id. The event id is the only parameter, sent under the JoinFfaEvent
 * subcode, and the callback gets an EventDataCommon, the same result type as the big and alliance
 * joins.
 */
using System;
using Combat.Network.Requests;
using CommonData.EntityCommons;
using Common.NetworkCodes;

namespace Combat
{
    public class JoinFfaEventRequest : GameNetworkRequest<EventDataCommon>
    {
        public JoinFfaEventRequest(Guid eventId, Action<short, EventDataCommon> callBack)
            : base(callBack)
        {
            Parameters.Add((byte)ParameterCode.EventId, eventId);
        }

        public override MessageSubCode MessageSubCode { get { return MessageSubCode.JoinFfaEvent; } }
    }
}
