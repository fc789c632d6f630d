/*
 * Scouts another player under ScoutPlayer, sending the target id, a friend-duel flag and a drone
 * flag, and receives a ScoutPlayerResultCommon.
 */
using System;
using Combat.Network.Requests;
using CommonData.EntityCommons;
using CommonData;
using Common.NetworkCodes;

public class ScoutPlayerRequest : GameNetworkRequest<ScoutPlayerResultCommon>
{
    public override MessageSubCode MessageSubCode { get { return MessageSubCode.ScoutPlayer; } }

    public ScoutPlayerRequest(Guid targetPlayerId, bool isFriendDuel, bool useDrone, Action<short, ScoutPlayerResultCommon> callBack)
        : base(callBack)
    {
        Parameters.Add((byte)ParameterCode.TargetPlayerId, targetPlayerId);
        // The friend-duel flag goes under the same IsFriendDuel key that StartPlayerAttackRequest
        // uses.
        Parameters.Add((byte)ParameterCode.IsFriendDuel, isFriendDuel);
        Parameters.Add((byte)ParameterCode.UseDrone, useDrone);
    }
}
