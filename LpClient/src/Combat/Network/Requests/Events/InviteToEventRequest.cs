/*
 * Invites another player to an event by sending the event id, the target player id and the
 * caller's socket id under the InviteToEvent subcode. The untyped base hands the callback only a
 * short.
 */
using System;
using Combat.Network.Requests;
using CommonData.EntityCommons;
using Common.NetworkCodes;

namespace Combat.Network.Requests.Events
{
    public class InviteToEventRequest : GameNetworkRequest
    {
        public InviteToEventRequest(Guid eventId, Guid targetPlayerId, string socketId, Action<short> callBack)
            : base(callBack)
        {
            Parameters.Add((byte)ParameterCode.EventId, eventId);
            Parameters.Add((byte)ParameterCode.TargetPlayerId, targetPlayerId);
            Parameters.Add((byte)ParameterCode.SocketId, socketId);
        }

        public override MessageSubCode MessageSubCode { get { return MessageSubCode.InviteToEvent; } }
    }
}
