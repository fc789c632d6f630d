/*
 * Deactivates an alliance station by sending its station id and the caller's socket id under the
 * DeactivateAllianceStation subcode. The untyped base passes only a short to the callback.
 */
using System;
using Combat.Network.Requests;
using CommonData.EntityCommons;
using Common.NetworkCodes;

public class DeactivateAllianceStationRequest : GameNetworkRequest
{
    public DeactivateAllianceStationRequest(Guid stationId, string socketId, Action<short> callBack)
        : base(callBack)
    {
        Parameters.Add((byte)ParameterCode.StationId, stationId);

        Parameters.Add((byte)ParameterCode.SocketId, socketId);
    }

    public override MessageSubCode MessageSubCode { get { return MessageSubCode.DeactivateAllianceStation; } }
}
