/*
 * Contract for an alliance raid: attacking alliance id and name, raid id, target alliance and
 * target ids, start time, and cluster and area.
 */
using System;

namespace CommonData.SharedDataInterfaces
{
    public interface IAllianceRaidData
    {
        Guid AttackerAllianceId { get; set; }

        string AttackerAllianceName { get; set; }

        Guid AllianceRaidId { get; set; }

        Guid TargetAllianceId { get; set; }

        Guid TargetId { get; set; }

        DateTime StartTime { get; set; }

        Guid ClusterId { get; set; }

        int AreaId { get; set; }
    }
}
