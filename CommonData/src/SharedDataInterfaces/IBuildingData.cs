/*
 * Contract for a player's building: ids, byte type, level and state, an upgrade flag, update and
 * last-gathered timestamps, float X and Y position, a current amount and a squad number.
 */
using System;

namespace CommonData.SharedDataInterfaces
{
    public interface IBuildingData
    {
        Guid Id { get; set; }

        Guid PlayerId { get; set; }

        DateTime UpdateTimeStamp { get; set; }

        DateTime LastGatheredTimeStamp { get; set; }

        bool IsUpgrading { get; set; }

        byte Level { get; set; }

        byte Type { get; set; }

        byte State { get; set; }

        float PositionX { get; set; }

        float PositionY { get; set; }

        int CurrentAmount { get; set; }

        int SquadNumber { get; set; }
    }
}
