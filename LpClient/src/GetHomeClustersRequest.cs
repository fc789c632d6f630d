/*
 * Sends the GetHomeClusters sub-operation alone and receives a Guid array, or null if the payload
 * has another type.
 */
using System;
using Combat.Network.Requests;
using Common.NetworkCodes;

public class GetHomeClustersRequest : GameNetworkRequest<Guid[]>
{
	public GetHomeClustersRequest(Action<short, Guid[]> callBack) : base(callBack)
	{
	}

	public override MessageSubCode MessageSubCode => MessageSubCode.GetHomeClusters;
}
