/*
 * Contract for a unit type's upgrade level and upgrade timing; UnitUpgradeCommon implements it.
 */
using System;

namespace CommonData.EntityCommons
{
    public interface IUnitUpgradeData
    {
        int UnitType { get; set; }

        int Level { get; set; }

        DateTime StartTime { get; set; }

        bool IsUpgrading { get; set; }
    }
}
