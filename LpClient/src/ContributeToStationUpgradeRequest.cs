/*
 * Contributes resources toward an alliance station upgrade. The constructor packs the station id,
 * amount, currency type, resource use type, gem count and socket id, and the
 * ContributeToStationUpgrade subcode names the call.
 */
using System;
using Combat.Network.Requests;
using CommonData.TypeEnums;
using Common.NetworkCodes;

public class ContributeToStationUpgradeRequest : GameNetworkRequest
{
    public ContributeToStationUpgradeRequest(Guid stationId, int resourceAmount, CurrencyType currencyType, ResourceUseType resourceUseType, int gems, string socketId, Action<short> callBack)
        : base(callBack)
    {
        Parameters.Add((byte)ParameterCode.StationId, stationId);
        Parameters.Add((byte)ParameterCode.ResourceAmount, resourceAmount);
        // Both enums are sent as int, and the currency type goes under the generic Type key.
        Parameters.Add((byte)ParameterCode.Type, (int)currencyType);
        Parameters.Add((byte)ParameterCode.ResourceUseType, (int)resourceUseType);
        Parameters.Add((byte)ParameterCode.Gems, gems);

        Parameters.Add((byte)ParameterCode.SocketId, socketId);
    }

    public override MessageSubCode MessageSubCode { get { return MessageSubCode.ContributeToStationUpgrade; } }
}
