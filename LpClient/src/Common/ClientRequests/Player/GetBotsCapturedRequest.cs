/*
 * Looks up a BotsCapturedCommon for one attack under GetBotsCaptured. The only parameter is the
 * attack Guid under AttackId, the same key GetPlayerCapturedRequest and RevengeRequest use.
 */
using System;
using Combat.Network.Requests;
using CommonData.EntityCommons;
using Common.NetworkCodes;

namespace Common.ClientRequests.Player
{
    public class GetBotsCapturedRequest : GameNetworkRequest<BotsCapturedCommon>
    {
        public override MessageSubCode MessageSubCode { get { return MessageSubCode.GetBotsCaptured; } }

        public GetBotsCapturedRequest(Guid attackId, Action<short, BotsCapturedCommon> callBack)
            : base(callBack)
        {
            Parameters.Add((byte)ParameterCode.AttackId, attackId);
        }
    }
}
