/*
 * Starts an attack on another player under StartPlayerAttack. It sends the target id, two bool
 * flags and a gem count, and gets back a PlayerAttackStartCommon.
 */
using System;
using Combat.Network.Requests;
using CommonData.EntityCommons;
using Common.NetworkCodes;

namespace Common.ClientRequests.Player
{
    public class StartPlayerAttackRequest : GameNetworkRequest<PlayerAttackStartCommon>
    {
        public override MessageSubCode MessageSubCode { get { return MessageSubCode.StartPlayerAttack; } }

        public StartPlayerAttackRequest(Guid targetPlayerId, bool isFriendDuel, bool isLastPlayerTarget, int gems, Action<short, PlayerAttackStartCommon> callBack)
            : base(callBack)
        {
            Parameters.Add((byte)ParameterCode.TargetPlayerId, targetPlayerId);
            Parameters.Add((byte)ParameterCode.IsFriendDuel, isFriendDuel);
            Parameters.Add((byte)ParameterCode.IsLastPlayerTarget, isLastPlayerTarget);
            // The gem count is sent as an int under the same Gems key StartAiAttackRequest uses;
            // nothing here checks its range.
            Parameters.Add((byte)ParameterCode.Gems, gems);
        }
    }
}
