/*
 * Requests an Ffa event's status as an EventStatusCommon, with the id argument under
 * ParticipantId. Only the GetFfaEventStatus subcode sets it apart from the big and alliance
 * versions.
 */
using System;
using Combat.Network.Requests;
using CommonData.EntityCommons;
using Common.NetworkCodes;

namespace Combat.Network.Requests.Events
{
    public class GetFfaEventStatus : GameNetworkRequest<EventStatusCommon>
    {
        public GetFfaEventStatus(Guid eventId, Action<short, EventStatusCommon> callBack)
            : base(callBack)
        {
            Parameters.Add((byte)ParameterCode.ParticipantId, eventId);
        }

        public override MessageSubCode MessageSubCode { get { return MessageSubCode.GetFfaEventStatus; } }
    }
}
