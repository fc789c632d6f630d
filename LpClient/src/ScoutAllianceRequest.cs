/*
 * Builds a request to scout a target alliance's station, sending the station id, the alliance id
 * and whether a drone is used; the callback takes a BuildingCommon array.
 */
using System;

using CommonData.EntityCommons;

using Combat.Network.Requests;

using Common.NetworkCodes;

public class ScoutAllianceRequest : GameNetworkRequest<BuildingCommon[]>
{
	public ScoutAllianceRequest(Guid targetStationId, Guid targetAllianceId, bool useDrone, Action<short, BuildingCommon[]> callBack)
	: base(callBack)
	{
		Parameters.Add((byte)ClientParameterCode.StationId, targetStationId);
		Parameters.Add((byte)ClientParameterCode.TargetAllianceId, targetAllianceId);
		Parameters.Add((byte)ClientParameterCode.UseDrone, useDrone);
	}
	
	public override Common.NetworkCodes.MessageSubCode MessageSubCode {
		get {
			return Common.NetworkCodes.MessageSubCode.ScoutAlliance;
		}
	}
}
