/*
 * Contract for a count of drones of one type built at a building, with the build start time.
 */
using System;

namespace CommonData.SharedDataInterfaces
{
    public interface IDroneBuildProcess
    {
        Guid BuildingId { get; set; }

        int Type { get; set; }

        int Count { get; set; }

        DateTime BuildStarted { get; set; }
    }
}
