/*
 * Contract for a player's profile and economy: ids, a name with a numeric suffix, area, four
 * resource amounts plus gems, color, boon level, XP, level, score and galaxy slot placement.
 */
using CommonData.EntityCommons;
using System;

namespace CommonData.SharedDataInterfaces
{
    public interface IPlayerData
    {
        Guid Id { get; set; }

        Guid AllianceId { get; set; }

        string Name { get; set; }

        int NameSuffix { get; set; }

        int AreaId { get; set; }

        int Credit { get; set; }

        int Plastic { get; set; }

        int Alloy { get; set; }

        int Exo { get; set; }

        int Gems { get; set; }

        byte Color { get; set; }

        int CurrentBoonLevel { get; set; }

        int TotalXP { get; set; }

        int Level { get; set; }

        int Score { get; set; }

        int GalaxySlotNumber { get; set; }

        DateTime LastRingChangedTime { get; set; }

        /// <summary>
        /// Returns a ResourceGroupCommon, which has no gem field, so Gems stays outside its + and -
        /// and AnyNegativeIfReduced arithmetic.
        /// </summary>
        ResourceGroupCommon GetResources();
    }
}
