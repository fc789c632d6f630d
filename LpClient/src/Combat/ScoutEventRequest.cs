/*
 * Scouts an event by sending the event id and a useDrone flag with the ScoutEvent subcode. The
 * base is untyped, so the callback receives only a short.
 */
using System;
using Combat.Network.Requests;
using Common.NetworkCodes;

namespace Combat
{
    public class ScoutEventRequest : GameNetworkRequest
    {
        public ScoutEventRequest(Guid eventId, bool useDrone, Action<short> callBack)
            : base(callBack)
        {
            Parameters.Add((byte)ParameterCode.EventId, eventId);
            Parameters.Add((byte)ParameterCode.UseDrone, useDrone);
        }

        public override MessageSubCode MessageSubCode { get { return MessageSubCode.ScoutEvent; } }
    }
}
