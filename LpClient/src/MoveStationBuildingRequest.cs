/*
 * Moves one or more buildings on a station under MoveStationBuilding. The constructor keeps its
 * arguments in properties and also sends three of them, and the callback receives only a short.
 */
using System;
using Combat.Network.Requests;
using Common.NetworkCodes;
using CommonData.EntityCommons;

public class MoveStationBuildingRequest : GameNetworkRequest
{
    public override MessageSubCode MessageSubCode { get { return MessageSubCode.MoveStationBuilding; } }
    /// <summary>
    /// The private setters fix these values once the constructor has run.
    /// </summary>
    public Guid StationId { get; private set; }
    public bool IsRelic { get; private set; }
    public bool IsAlmostOver { get; private set; }
    public BuildingMovementCommon[] BuildingMovements { get; private set; }

    public MoveStationBuildingRequest(Guid stationId, BuildingMovementCommon[] buildingMovements, bool isRelic, bool isAlmostOver, Action<short> callBack) 
        : base(callBack)
    {
        BuildingMovements = buildingMovements;
        StationId = stationId;
        IsRelic = isRelic;
        IsAlmostOver = isAlmostOver;

        // Only the movements, the station id and the relic flag go into Parameters; IsAlmostOver
        // is kept on the instance alone.
        Parameters.Add((byte)ParameterCode.BuildingMovements, buildingMovements);
        Parameters.Add((byte)ParameterCode.TargetStationId, stationId);
        Parameters.Add((byte)ParameterCode.IsRelic, isRelic);
    }
}
