/*
 * Batched request that uses the same GetAreas sub-operation as GetAreasRequest but types the reply
 * as nested byte-keyed dictionaries of NewGalaxyObjectCommon.
 */
using System;
using System.Collections.Generic;
using Combat.Network.Requests;
using Common.NetworkCodes;
using CommonData.EntityCommons;

public class GetTutorialAreasRequest : GameNetworkRequest<Dictionary<byte, Dictionary<byte, NewGalaxyObjectCommon>>>
{
	/// <summary>
	/// There is no custom conversion, so a payload that is not this exact dictionary type reaches
	/// the callback as null.
	/// </summary>
	public GetTutorialAreasRequest(Guid clusterId, byte[] areaIds, Action<short, Dictionary<byte, Dictionary<byte, NewGalaxyObjectCommon>>> callBack) : base(callBack)
	{
		Parameters.Add((byte) ParameterCode.ClusterId, clusterId);
		Parameters.Add((byte) ParameterCode.AreaIds, areaIds);
	}

	public override bool Batched => true;

	public override MessageSubCode MessageSubCode => MessageSubCode.GetAreas;
}
