/*
 * Joins a big event. Both constructor forms use the JoinBigEvent subcode and return an
 * EventDataCommon.
 */
using System;
using Combat.Network.Requests;
using CommonData.EntityCommons;
using Common.NetworkCodes;

namespace Combat
{
    public class JoinBigEventRequest : GameNetworkRequest<EventDataCommon>
    {
        public JoinBigEventRequest(Guid eventId, Action<short, EventDataCommon> callBack) 
            : base(callBack)
        {
            Parameters.Add((byte)ParameterCode.EventId, eventId);
        }

        /// <summary>
        /// Adds WasNotified next to the event id. The shorter constructor leaves that key out
        /// entirely instead of sending false.
        /// </summary>
        public JoinBigEventRequest(Guid eventId, bool wasNotified, Action<short, EventDataCommon> callBack)
            : base(callBack)
        {
            Parameters.Add((byte)ParameterCode.EventId, eventId);
            Parameters.Add((byte)ParameterCode.WasNotified, wasNotified);
        }

        public override MessageSubCode MessageSubCode { get { return MessageSubCode.JoinBigEvent; } }
    }
}
