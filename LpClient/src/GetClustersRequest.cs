/*
 * Sends one cluster id and receives a Guid array, or null if the payload has another type.
 */
using System;
using Combat.Network.Requests;
using Common.NetworkCodes;

public class GetClustersRequest : GameNetworkRequest<Guid[]>
{
	public GetClustersRequest(Guid clusterId, Action<short, Guid[]> callBack) : base(callBack)
	{
		Parameters.Add((byte) ParameterCode.ClusterId, clusterId);
	}

	public override MessageSubCode MessageSubCode => MessageSubCode.GetClusters;
}
