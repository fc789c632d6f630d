/*
 * Lists the stations of one alliance by sending just the alliance id with the GetAllianceStations
 * subcode. It returns an AllianceStationCommon array.
 */
using System;
using Combat.Network.Requests;
using CommonData.EntityCommons;
using Common.NetworkCodes;

public class GetAllianceStationsRequest : GameNetworkRequest<AllianceStationCommon[]>
{
    public GetAllianceStationsRequest(Guid allianceId, Action<short, AllianceStationCommon[]> callBack)
        : base(callBack)
    {
        Parameters.Add((byte)ParameterCode.AllianceId, allianceId);
    }

    public override MessageSubCode MessageSubCode { get { return MessageSubCode.GetAllianceStations; } }
}
