/*
 * Contract for one attack record. It holds the player and attacker ids, the battle id, the
 * attacker's name and whether they won, and the credit and capture loot. It also holds a
 * replicator percentage, whether revenge was used, a loss count for each of six unit kinds, and
 * the replay version.
 */
using System;

namespace CommonData.SharedDataInterfaces
{
    public interface IAttackData
    {
        Guid PlayerId { get; set; }

        Guid AttackerId { get; set; }

        Guid BattleId { get; set; }

        string AttackerName { get; set; }

        bool AttackerWon { get; set; }

        DateTime AttackEntityUpdatedTime { get; set; }

        int CreditLoot { get; set; }

        int CaptureLoot { get; set; }

        int ReplicatorPercentage { get; set; }

        bool RevengeUsed { get; set; }

        int FightersLost { get; set; }

        int TanksLost { get; set; }

        int SnipersLost { get; set; }

        int TeslaGuysLost { get; set; }

        int FixBotsLost { get; set; }

        int AntiShieldsLost { get; set; }

        string ReplayVersion { get; set; }
    }
}
