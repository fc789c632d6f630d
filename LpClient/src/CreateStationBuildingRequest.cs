/*
 * Places a new building on a station under CreateStationBuilding. It sends the building and
 * station ids, the building type and a 2D position.
 */
using Common.Logic;
using Common.NetworkCodes;
using Combat.Network.Requests;
using System;
using CommonData.TypeEnums;
using UnityEngine;

public class CreateStationBuildingRequest : GameNetworkRequest
{
    public override MessageSubCode MessageSubCode { get { return MessageSubCode.CreateStationBuilding; } }

    public CreateStationBuildingRequest(Guid buildingId, Guid stationId, BuildingType type, Vector2 position, Action<short> callBack)
        : base(callBack)
    {
        Parameters.Add((byte)ParameterCode.TargetBuildingId, buildingId);
        Parameters.Add((byte)ParameterCode.TargetStationId, stationId);
        // The BuildingType enum goes out as a byte.
        Parameters.Add((byte)ParameterCode.BuildingType, (byte)type);
        // The Unity Vector2 is split into two float keys; for example, (3.5, -2) sends 3.5 under
        // XPosition and -2 under YPosition.
        Parameters.Add((byte)ParameterCode.XPosition, position.x);
        Parameters.Add((byte)ParameterCode.YPosition, position.y);
    }
}
