/*
 * Collects resources from one building under GatherResources and returns a
 * GatherResourcesResultCommon.
 */
using System;
using Combat.Network.Requests;
using CommonData.EntityCommons;
using Common.NetworkCodes;

public class GatherResourcesRequest : GameNetworkRequest<GatherResourcesResultCommon>
{
    public override MessageSubCode MessageSubCode { get { return MessageSubCode.GatherResources; } }

    public GatherResourcesRequest(Guid buildingId, int resourceAmount, Action<short, GatherResourcesResultCommon> callBack) 
        : base(callBack)
    {
        Parameters.Add((byte)ParameterCode.TargetBuildingId, buildingId);
        // The amount is sent as an int exactly as the caller passes it; nothing here checks its
        // range.
        Parameters.Add((byte)ParameterCode.ResourceAmount, resourceAmount);
    }
}
