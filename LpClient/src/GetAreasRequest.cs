/*
 * Batched Game request for the given area ids in one cluster; the reply is converted from an
 * object array into AreaContainerCommon[].
 */
using System;
using Combat.Network.Requests;
using Common.NetworkCodes;
using CommonData.EntityCommons;

public class GetAreasRequest : GameNetworkRequest<AreaContainerCommon[]>
{
	public GetAreasRequest(Guid clusterId, byte[] areaIds, Action<short, AreaContainerCommon[]> callBack) : base(callBack)
	{
		Parameters.Add((byte) ParameterCode.ClusterId, clusterId);
		Parameters.Add((byte) ParameterCode.AreaIds, areaIds);
	}

	public override void CallTheCallBack(short errorCode, object o)
	{
		// A null payload, or one that is not an object[], gives an empty array and never null. For
		// an object[] of 3 areas the callback gets 3 entries, and an element of another type
		// throws InvalidCastException.
		if (o != null)
		{
			var array = o as object[];
			if (array != null)
			{
				var cast = Array.ConvertAll(array, item => (AreaContainerCommon) item);
				CallBack(errorCode, cast);
			}
			else
			{
				CallBack(errorCode, new AreaContainerCommon[0]);
			}
		}
		else
		{
			CallBack(errorCode, new AreaContainerCommon[0]);
		}
	}

	public override bool Batched => true;

	public override MessageSubCode MessageSubCode => MessageSubCode.GetAreas;
}
