/*
 * Builds the UpgradeStationBuilding request. The building's Guid goes into the parameters under
 * OtherEntityId and the station's Guid under TargetId, so the two ids travel under separate codes.
 * The callback is handed to the base request.
 */
using System;
using Combat.Network.Requests;
using Common.NetworkCodes;

/// <summary>
/// Request for upgrading a station building
/// </summary>
public class UpgradeStationBuildingRequest : GameNetworkRequest
{
    public UpgradeStationBuildingRequest(Guid buildingId, Guid stationId, Action<short> callBack)
        : base(callBack)
    {
        Parameters.Add((byte)MessageParameterCode.OtherEntityId, buildingId);
        Parameters.Add((byte)MessageParameterCode.TargetId, stationId);
    }

    /// <summary>
    /// <see cref="GameNetworkRequest.MessageSubCode"/>
    /// </summary>          
    public override MessageSubCode MessageSubCode
    {
        get { return MessageSubCode.UpgradeStationBuilding; }
    }
}
