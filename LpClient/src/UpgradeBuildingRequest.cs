/*
 * Upgrades one building by sending its id and a gem count under the UpgradeBuilding subcode. The
 * callback receives only a short.
 */
using System;
using Combat.Network.Requests;
using Common.NetworkCodes;

public class UpgradeBuildingRequest : GameNetworkRequest
{
    public UpgradeBuildingRequest(Guid buildingId, int gems, Action<short> callBack)
        : base(callBack)
    {
        Parameters.Add((byte)ParameterCode.BuildingId, buildingId);
        Parameters.Add((byte)ParameterCode.Gems, gems);
    }

    public override MessageSubCode MessageSubCode { get { return MessageSubCode.UpgradeBuilding; } }
}
