/*
 * Fetches a PlayerCommon under GetPlayer, either for a given player id or with no id at all.
 */
using System;
using Combat.Network.Requests;
using CommonData.EntityCommons;
using Common.NetworkCodes;

public class GetPlayerRequest : GameNetworkRequest<PlayerCommon>
{
    public override MessageSubCode MessageSubCode { get { return MessageSubCode.GetPlayer; } }

    public GetPlayerRequest(Guid targetPlayerId, Action<short, PlayerCommon> callBack)
        : base(callBack)
    {
        Parameters.Add((byte)ParameterCode.TargetPlayerId, targetPlayerId);
    }

    /// <summary>
    /// This overload adds no TargetPlayerId key, so the request carries only the sub-code.
    /// </summary>
    public GetPlayerRequest(Action<short, PlayerCommon> callBack)
        : base(callBack)
    {
    }
}
