/*
 * Starts a repair of one alliance station by its id. The subcode is InitiateAllianceStationRepair,
 * and the untyped base gives the callback just a short.
 */
using System;
using Combat.Network.Requests;
using CommonData.EntityCommons;
using Common.NetworkCodes;

public class StartAllianceStationRepairRequest : GameNetworkRequest
{
    public StartAllianceStationRepairRequest(Guid stationId, Action<short> callBack)
        : base(callBack)
    {
        Parameters.Add((byte)ParameterCode.StationId, stationId);
    }

    public override MessageSubCode MessageSubCode { get { return MessageSubCode.InitiateAllianceStationRepair; } }
}
