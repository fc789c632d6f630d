/*
 * Fetches buildings as a BuildingCommon array under the GetBuildings subcode.
 */
using System;
using Combat.Network.Requests;
using CommonData.EntityCommons;
using Common.NetworkCodes;

public class GetBuildingsRequest : GameNetworkRequest<BuildingCommon[]>
{
    public GetBuildingsRequest(Action<short, BuildingCommon[]> callBack)
        : base(callBack)
    {
    }

    /// <summary>
    /// Adds the target player id. The parameterless form sends no TargetPlayerId key at all.
    /// </summary>
    public GetBuildingsRequest(Guid targetPlayerId, Action<short, BuildingCommon[]> callBack)
        : base(callBack)
    {
        Parameters.Add((byte)ParameterCode.TargetPlayerId, targetPlayerId);
    }

    public override MessageSubCode MessageSubCode { get { return MessageSubCode.GetBuildings; } }
}
