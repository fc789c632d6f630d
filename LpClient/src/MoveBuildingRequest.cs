/*
 * Moves a building to a new position under the MoveBuilding subcode, with an optional amount of
 * gathered resources.
 */
using System;
using UnityEngine;
using Combat.Network.Requests;
using Common.NetworkCodes;

public class MoveBuildingRequest : GameNetworkRequest
{
    public MoveBuildingRequest(Guid buildingId, Vector2 position, Action<short> callBack)
        : base(callBack)
    {
        Parameters.Add((byte)ParameterCode.BuildingId, buildingId);
        // The Vector2 is split into separate float entries for x and y, matching the PositionX and
        // PositionY keys that CreateBuildingRequest uses.
        Parameters.Add((byte)ParameterCode.PositionX, position.x);
        Parameters.Add((byte)ParameterCode.PositionY, position.y);
    }

    public MoveBuildingRequest(Guid buildingId, Vector2 position, int resourcesGathered, Action<short> callBack)
        : this(buildingId, position, callBack)
    {
        Parameters.Add((byte)ParameterCode.ResourceAmount, resourcesGathered);
    }

    public override MessageSubCode MessageSubCode { get { return MessageSubCode.MoveBuilding; } }
}
