/*
 * Starts an event attack: the constructor puts the event id, instance id and gem count into
 * Parameters under byte-cast ParameterCode keys. The StartEventAttack subcode names the call, and
 * the callback gets a short and an EventAttackStartCommon.
 */
using System;
using Common.NetworkCodes;
using Combat.Network.Requests;
using CommonData.EntityCommons;

namespace Assets.UnityPackages.Common.ClientRequests.Player
{
    public class StartEventAttackRequest : GameNetworkRequest<EventAttackStartCommon>
    {
        public StartEventAttackRequest(Guid eventId, Guid instanceId, int gems,
            Action<short, EventAttackStartCommon> callBack)
            : base(callBack)
        {
            Parameters.Add((byte)ParameterCode.EventId, eventId);
            Parameters.Add((byte)ParameterCode.InstanceId, instanceId);
            Parameters.Add((byte)ParameterCode.Gems, gems);
        }

        public override MessageSubCode MessageSubCode { get { return MessageSubCode.StartEventAttack; } }
    }
}
