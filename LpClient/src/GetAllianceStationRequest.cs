/*
 * Fetches one alliance station as an AllianceStationCommon, identified by both the alliance id and
 * the station id, under the GetAllianceStation subcode.
 */
using System;
using Combat.Network.Requests;
using CommonData.EntityCommons;
using Common.NetworkCodes;

public class GetAllianceStationRequest : GameNetworkRequest<AllianceStationCommon>
{
    public GetAllianceStationRequest(Guid allianceId, Guid stationId, Action<short, AllianceStationCommon> callBack)
        : base(callBack)
    {
        Parameters.Add((byte)ParameterCode.AllianceId, allianceId);
        Parameters.Add((byte)ParameterCode.StationId, stationId);
    }

    public override MessageSubCode MessageSubCode { get { return MessageSubCode.GetAllianceStation; } }
}
