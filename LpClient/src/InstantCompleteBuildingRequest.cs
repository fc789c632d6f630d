/*
 * Finishes a building instantly under the InstantCompleteBuilding subcode. The callback gets only
 * a short.
 */
using System;
using Combat.Network.Requests;
using Common.Logic;
using Common.NetworkCodes;

public class InstantCompleteBuildingRequest : GameNetworkRequest
{
    public InstantCompleteBuildingRequest(Guid buildingId, DateTime timeStamp, Action<short> callBack)
        : base(callBack)
    {
        Parameters.Add((byte)ParameterCode.BuildingId, buildingId);
        // The timestamp is sent as the string that DateTimeToStringConverter.GetString produces,
        // not as a DateTime.
        Parameters.Add((byte)ParameterCode.TimeStamp, DateTimeToStringConverter.GetString(timeStamp));
    }

    public override MessageSubCode MessageSubCode { get { return MessageSubCode.InstantCompleteBuilding; } }
}
