/*
 * Loads a ReplayCommon under GetReplay. It sends two keys, the player id under TargetPlayerId and
 * the battle id under BattleId, the same keys EndAttackRequest sends.
 */
using System;
using Combat.Network.Requests;
using CommonData.EntityCommons;
using Common.NetworkCodes;

public class GetReplayRequest : GameNetworkRequest<ReplayCommon>
{
    public override MessageSubCode MessageSubCode { get { return MessageSubCode.GetReplay; } }

    public GetReplayRequest(Guid targetPlayerId, Guid battleId, Action<short, ReplayCommon> callBack)
        : base(callBack)
    {
        Parameters.Add((byte)ParameterCode.TargetPlayerId, targetPlayerId);
        Parameters.Add((byte)ParameterCode.BattleId, battleId);
    }
}
