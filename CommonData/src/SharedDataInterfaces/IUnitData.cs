/*
 * Contract for one unit: its id, owner and dropship, byte type and level, and a build-time level,
 * timestamp and flag; UnitCommon implements it.
 */
using System;

namespace CommonData.SharedDataInterfaces
{
    public interface IUnitData
    {
        Guid Id { get; set; }

        Guid PlayerId { get; set; }

        Guid DropshipId { get; set; }

        byte Type { get; set; }

        byte Level { get; set; }

        int BuildTimeLevel { get; set; }

        DateTime BuildTimeStamp { get; set; }

        bool IsBuilding { get; set; }
    }
}
