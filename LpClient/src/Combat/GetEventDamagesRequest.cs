/*
 * Asks for the damage states of one event instance, identified by event id and instance id,
 * through the GetEventDamages subcode. The reply has the same EventBuildingDamageStateCommon[]
 * type that DoEventDamageRequest returns.
 */
using System;
using Combat.Network.Requests;
using CommonData.EntityCommons;
using Common.NetworkCodes;

namespace Combat
{
    public class GetEventDamagesRequest : GameNetworkRequest<EventBuildingDamageStateCommon[]>
    {
        public GetEventDamagesRequest(Guid eventId, Guid instanceId, Action<short, EventBuildingDamageStateCommon[]> callBack) 
            : base(callBack)
        {
            Parameters.Add((byte)ParameterCode.EventId, eventId);
            Parameters.Add((byte)ParameterCode.InstanceId, instanceId);
        }

        public override MessageSubCode MessageSubCode { get { return MessageSubCode.GetEventDamages; } }
    }
}
