/*
 * Builds the InstantCompleteUnits request for one building. The building's Guid goes under
 * OtherEntityId, the timestamp under Date as the string DateTimeToStringConverter makes, and the
 * Guids of the units to complete under EntityIds as one array.
 */
using System;
using Combat.Network.Requests;
using Common.Logic;
using Common.NetworkCodes;

/// <summary>
/// Request for instant completing units
/// </summary>
public class InstantCompleteUnits : GameNetworkRequest
{
    public InstantCompleteUnits(Guid buildingId, DateTime timeStamp, Guid[] unitsToInstantComplete, Action<short> callBack)
        : base(callBack)
    {
        Parameters.Add((byte)MessageParameterCode.OtherEntityId, buildingId);
        Parameters.Add((byte)MessageParameterCode.Date, DateTimeToStringConverter.GetString(timeStamp));
        Parameters.Add((byte)MessageParameterCode.EntityIds, unitsToInstantComplete);
    }

    /// <summary>
    /// <see cref="GameNetworkRequest.MessageSubCode"/>
    /// </summary>
    public override MessageSubCode MessageSubCode
    {
        get { return MessageSubCode.InstantCompleteUnits; }
    }
}
