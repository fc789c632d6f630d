/*
 * Contract for a personal boost: source station, byte type and last use time.
 */
using System;

namespace CommonData.SharedDataInterfaces
{
    public interface IPersonalAllianceBoostData
    {
        Guid StationId { get; set; }

        DateTime LastUsedTime { get; set; }

        byte Type { get; set; }
    }
}
