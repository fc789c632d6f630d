/*
 * Builds the request that starts an attack on an AI target under the StartBotsAttack sub-code. The
 * constructor packs the galaxy position, layout id, overseer flag and gem count into Parameters,
 * and the callback receives a short and an AiAttackStartCommon.
 */
using System;
using Combat.Network.Requests;
using CommonData;
using Common.NetworkCodes;
using CommonData.EntityCommons;

namespace Assets.UnityPackages.Common.ClientRequests.Player
{
    public class StartAiAttackRequest : GameNetworkRequest<AiAttackStartCommon>
    {
        public override MessageSubCode MessageSubCode { get { return MessageSubCode.StartBotsAttack; } }

        public StartAiAttackRequest(GalaxyPositionData galaxyPositionData, string layoutId, bool isOverseer, int gems, Action<short, AiAttackStartCommon> callBack)
            : base(callBack)
        {
            Parameters.Add((byte)ParameterCode.GalaxyPositionData, galaxyPositionData);
            Parameters.Add((byte)ParameterCode.IsOverseer, isOverseer);
            Parameters.Add((byte)ParameterCode.Gems, gems);
            Parameters.Add((byte)ParameterCode.LayoutId, layoutId);
        }
    }
}
