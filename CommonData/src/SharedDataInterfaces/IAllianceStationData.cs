/*
 * Contract for an alliance station: ids, subtype, level and upgrade flag, amounts of alloy,
 * plastic and exo contributed, an integer state, a galaxy slot and the time its ring last changed.
 */
using System;

namespace CommonData.SharedDataInterfaces
{
    public interface IAllianceStationData
    {
        Guid Id { get; set; }

        Guid AllianceId { get; set; }

        int SubType { get; set; }

        int Level { get; set; }

        bool IsUpgrading { get; set; }

        int AlloyContributed { get; set; }

        int PlasticContributed { get; set; }

        int ExoContributed { get; set; }

        int State { get; set; }

        DateTime LastRingChangedTime { get; set; }

        int GalaxySlotNumber { get; set; }
    }
}
