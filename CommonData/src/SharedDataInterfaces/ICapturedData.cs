/*
 * Base capture contract (player, battle, time, loot amount and loot type), which the bots and
 * player variants extend.
 */
using System;

namespace CommonData.SharedDataInterfaces
{
    public interface ICapturedData
    {
        Guid PlayerId { get; set; }

        Guid BattleId { get; set; }

        DateTime CaptureTime { get; set; }

        int CaptureLoot { get; set; }

        int CaptureLootType { get; set; }
    }
}
