/*
 * Fetches the warp gate charge of one alliance station. The station id is the only parameter, sent
 * with the GetWarpGateCharge subcode, and the callback receives a WarpGateChargeCommon.
 */
using System;
using Combat.Network.Requests;
using CommonData.EntityCommons;
using Common.NetworkCodes;

namespace Combat.Network.Requests.AllianceStation
{
    public class GetWarpGateChargeRequest : GameNetworkRequest<WarpGateChargeCommon>
    {
        public GetWarpGateChargeRequest(Guid stationId, Action<short, WarpGateChargeCommon> callBack)
            : base(callBack)
        {
            Parameters.Add((byte)ParameterCode.StationId, stationId);
        }

        public override MessageSubCode MessageSubCode { get { return MessageSubCode.GetWarpGateCharge; } }
    }
}
