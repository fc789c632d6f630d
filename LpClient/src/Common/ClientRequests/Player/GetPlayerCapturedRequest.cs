/*
 * Has the same shape as GetBotsCapturedRequest but uses GetPlayerCaptured: an attack Guid goes out
 * under AttackId, and a PlayerCapturedCommon comes back through the callback.
 */
using System;
using Combat.Network.Requests;
using CommonData.EntityCommons;
using Common.NetworkCodes;

namespace Common.ClientRequests.Player
{
    public class GetPlayerCapturedRequest : GameNetworkRequest<PlayerCapturedCommon>
    {
        public override MessageSubCode MessageSubCode { get { return MessageSubCode.GetPlayerCaptured; } }

        public GetPlayerCapturedRequest(Guid attackId, Action<short, PlayerCapturedCommon> callBack)
            : base(callBack)
        {
            Parameters.Add((byte)ParameterCode.AttackId, attackId);
        }
    }
}
