/*
 * Places a new building from the caller's building id, type, x and y position and gem count. The
 * CreateBuilding subcode names the call, and its callback gets only a short.
 */
using System;
using UnityEngine;
using Combat.Network.Requests;
using CommonData.TypeEnums;
using Common.NetworkCodes;

public class CreateBuildingRequest : GameNetworkRequest
{
    public CreateBuildingRequest(Guid buildingId, BuildingType type, float positionX, float positionY, int gems, Action<short> callBack)
        : base(callBack)
    {
        Parameters.Add((byte)ParameterCode.BuildingId, buildingId);
        // The building type is narrowed to byte here, while the other requests send their enums as
        // int.
        Parameters.Add((byte)ParameterCode.Type, (byte)type);
        Parameters.Add((byte)ParameterCode.PositionX, positionX);
        Parameters.Add((byte)ParameterCode.PositionY, positionY);
        Parameters.Add((byte)ParameterCode.Gems, gems);
    }

    public override MessageSubCode MessageSubCode { get { return MessageSubCode.CreateBuilding; } }
}
