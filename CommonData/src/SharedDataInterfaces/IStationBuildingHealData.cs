/*
 * Contract for a building heal: the building's id and the time the heal started.
 */
using System;

namespace CommonData.SharedDataInterfaces
{
    public interface IStationBuildingHealData
    {
        Guid BuildingId { get; set; }

        DateTime TimeStarted { get; set; }
    }
}
