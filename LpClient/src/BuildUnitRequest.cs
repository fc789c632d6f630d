/*
 * Builds the BuildUnit request. The unit creation array is kept in Units for the caller and is
 * also added to the request parameters under the UnitCreationCommons code. The callback is handed
 * to the base request.
 */
using System;
using CommonData.EntityCommons;
using Combat.Network.Requests;
using Common.NetworkCodes;

/// <summary>
/// Build unit request
/// </summary>
public class BuildUnitRequest : GameNetworkRequest
{
    public BuildUnitRequest(UnitCreationCommon[] units, Action<short> callBack)
        : base(callBack)
    {
        Units = units;
        Parameters.Add((byte)MessageParameterCode.UnitCreationCommons, units);
    }

    /// <summary>
    /// <see cref="GameNetworkRequest.MessageSubCode"/>
    /// </summary>
    public override MessageSubCode MessageSubCode
    {
        get { return MessageSubCode.BuildUnit; }
    }

    public UnitCreationCommon[] Units { get; private set; }
}
