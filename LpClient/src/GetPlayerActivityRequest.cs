/*
 * Fetches a PlayerActivityCommon for one player under GetPlayerActivity. The player's Guid is the
 * only parameter, under TargetPlayerId.
 */
using System;
using Combat.Network.Requests;
using CommonData.EntityCommons;
using Common.NetworkCodes;

public class GetPlayerActivityRequest : GameNetworkRequest<PlayerActivityCommon>
{
    public override MessageSubCode MessageSubCode { get { return MessageSubCode.GetPlayerActivity; } }

    public GetPlayerActivityRequest(Guid targetPlayerId, Action<short, PlayerActivityCommon> callBack)
        : base(callBack)
    {
        Parameters.Add((byte)ParameterCode.TargetPlayerId, targetPlayerId);
    }
}
