/*
 * Fetches the buildings of one station as a BuildingCommon array under GetStationBuildings,
 * identified by the alliance and station ids.
 */
using System;
using Combat.Network.Requests;
using CommonData.EntityCommons;
using Common.NetworkCodes;

public class GetStationBuildingsRequest : GameNetworkRequest<BuildingCommon[]>
{
    public override MessageSubCode MessageSubCode { get { return MessageSubCode.GetStationBuildings; } }

    public GetStationBuildingsRequest(Guid allianceId, Guid stationId, bool useDrone, Action<short, BuildingCommon[]> callBack)
        : base(callBack)
    {
        Parameters.Add((byte)ParameterCode.TargetAllianceId, allianceId);
        Parameters.Add((byte)ParameterCode.TargetStationId, stationId);
        // The drone flag uses the same UseDrone key as ScoutBotsRequest and ScoutPlayerRequest.
        Parameters.Add((byte)ParameterCode.UseDrone, useDrone);
    }
}
