/*
 * Builds a request to activate a planet cultivator station by its id; the base request is typed
 * with BuildingCommon, which matches the callback's second argument.
 */
using System;

using Combat.Network.Requests;

using Common.NetworkCodes;

using CommonData.EntityCommons;

// Sets the planet cultivator station to the active one

public class ActivatePlanetCultivatorRequest : GameNetworkRequest<BuildingCommon>
{
	public ActivatePlanetCultivatorRequest(Guid stationId, Action<short, BuildingCommon> callBack)
		: base(callBack)
	{
		Parameters.Add((byte)ClientParameterCode.StationId, stationId);
	}

	public override MessageSubCode MessageSubCode {
		get { 
			return MessageSubCode.ActivatePlanetCultivator;
		}
	}
}
