/*
 * Starts an alliance station upgrade by station id under the UpgradeAllianceStation subcode. The
 * callback receives only a short.
 */
using System;
using Combat.Network.Requests;
using CommonData.EntityCommons;
using Common.NetworkCodes;

public class StartUpgradeAllianceStationRequest : GameNetworkRequest
{
    public StartUpgradeAllianceStationRequest(Guid stationId, Action<short> callBack)
        : base(callBack)
    {
        Parameters.Add((byte)ParameterCode.StationId, stationId);
    }

    public override MessageSubCode MessageSubCode { get { return MessageSubCode.UpgradeAllianceStation; } }
}
