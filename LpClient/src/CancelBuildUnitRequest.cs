/*
 * Builds the CancelBuildUnit request for one building. The building's Guid is kept in BuildingId
 * and is also added to the request parameters under the OtherEntityId code. The callback is handed
 * to the base request.
 */
using System;
using Combat.Network.Requests;
using Common.NetworkCodes;

/// <summary>
/// Cancel build unit request
/// </summary>
public class CancelBuildUnitRequest : GameNetworkRequest
{
    public CancelBuildUnitRequest(Guid buildingId, Action<short> callBack)
        : base(callBack)
    {
        BuildingId = buildingId;
        Parameters.Add((byte)MessageParameterCode.OtherEntityId, buildingId);
    }

    /// <summary>
    /// <see cref="GameNetworkRequest.MessageSubCode"/>
    /// </summary>
    public override MessageSubCode MessageSubCode
    {
        get { return MessageSubCode.CancelBuildUnit; }
    }
    
    public Guid BuildingId { get; private set; }
}
