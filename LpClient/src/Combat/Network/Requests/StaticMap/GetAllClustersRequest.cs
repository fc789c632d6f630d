/*
 * Sends the GetAllClusters sub-operation without parameters; the callback gets ClusterCommon[], or
 * null when the payload has another type.
 */
using System;
using Common.NetworkCodes;
using CommonData.EntityCommons;

namespace Combat.Network.Requests.StaticMap
{
	public class GetAllClustersRequest : GameNetworkRequest<ClusterCommon[]>
	{
		public GetAllClustersRequest(Action<short, ClusterCommon[]> callBack) : base(callBack)
		{
		}

		public override MessageSubCode MessageSubCode => MessageSubCode.GetAllClusters;
	}
}
