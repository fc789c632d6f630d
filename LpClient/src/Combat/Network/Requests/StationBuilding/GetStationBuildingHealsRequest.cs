/*
 * Asks under GetStationBuildingHeals for the heal data of one station, which comes back as a
 * StationBuildingHealDataCommon array.
 */
using Combat.Network.Requests;
using CommonData.EntityCommons;
using Common.NetworkCodes;
using System;

namespace Combat.Network.Requests.StationBuilding
{
	public class GetStationBuildingHealsRequest : GameNetworkRequest<StationBuildingHealDataCommon[]>
	{
        public override MessageSubCode MessageSubCode
        {
            get { return MessageSubCode.GetStationBuildingHeals; }
        }
        
        public GetStationBuildingHealsRequest(Guid allianceId, Guid stationId, Action<short, StationBuildingHealDataCommon[]> callBack)
            : base(callBack)
		{
			// Both ids are sent. The alliance goes under AllianceId here, while
			// GetStationBuildingsRequest uses TargetAllianceId.
			Parameters.Add((byte)ParameterCode.AllianceId, allianceId);
			Parameters.Add((byte)ParameterCode.TargetStationId, stationId);
		}
	}
}
