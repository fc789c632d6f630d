/*
 * Sends a batch of building damage states for an event attack as a DoEventDamage request, together
 * with win and final flags and raw replay bytes. The reply is an array of
 * EventBuildingDamageStateCommon.
 */
using System;
using Combat.Network.Requests;
using CommonData.EntityCommons;
using Common.NetworkCodes;

namespace Combat
{
    public class DoEventDamageRequest : GameNetworkRequest<EventBuildingDamageStateCommon[]>
    {
        /// <summary>
        /// won and final are separate booleans, so a caller can report a victory on a call that is
        /// not final, or a final call that lost.
        /// </summary>
        public DoEventDamageRequest(Guid eventId, Guid instanceId, Guid attackId, BuildingDamageStateCommon[] damageStates, bool won, 
            bool final, byte[] replayBytes, Action<short, EventBuildingDamageStateCommon[]> callBack, Action<ErrorCode, byte> errorCallBack) 
            : base(callBack, errorCallBack)
        {
            Parameters.Add((byte)ParameterCode.AttackId, attackId);
            Parameters.Add((byte)ParameterCode.InstanceId, instanceId);
            Parameters.Add((byte)ParameterCode.DamageStates, damageStates);
            Parameters.Add((byte)ParameterCode.IsVictory, won);
            Parameters.Add((byte)ParameterCode.EventId, eventId);
            Parameters.Add((byte)ParameterCode.BytesCollection, replayBytes);
            Parameters.Add((byte)ParameterCode.Final, final);
        }

        public override MessageSubCode MessageSubCode { get { return MessageSubCode.DoEventDamage; } }
    }
}
