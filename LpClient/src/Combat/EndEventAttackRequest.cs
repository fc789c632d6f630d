/*
 * Ends an event attack: the constructor records the unit layout id, the event, instance and attack
 * ids, and the victory flag under their ParameterCode keys. The EndEventAttack subcode names the
 * call, and the answer is an EndEventAttackResultCommon.
 */
using System;
using Combat.Network.Requests;
using CommonData.EntityCommons;
using Common.NetworkCodes;

namespace Combat
{
    public class EndEventAttackRequest : GameNetworkRequest<EndEventAttackResultCommon>
    {
        /// <summary>
        /// attackId goes under the same AttackId key that DoEventDamageRequest uses for its attack.
        /// </summary>
        public EndEventAttackRequest(string unitLayoutId, Guid eventId, Guid instanceId, Guid attackId, bool isWon, Action<short, EndEventAttackResultCommon> callBack)
            : base(callBack)
        {
            Parameters.Add((byte)ParameterCode.UnitLayoutId, unitLayoutId);
            Parameters.Add((byte)ParameterCode.EventId, eventId);
            Parameters.Add((byte)ParameterCode.InstanceId, instanceId);
            Parameters.Add((byte)ParameterCode.AttackId, attackId);
            Parameters.Add((byte)ParameterCode.IsVictory, isWon);
        }

        public override MessageSubCode MessageSubCode { get { return MessageSubCode.EndEventAttack; } }
    }
}
