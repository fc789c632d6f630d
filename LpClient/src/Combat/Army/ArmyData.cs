/*
 * Shared store of deployed squads and manual shoot targets, read and changed in place by the army
 * managers.
 */
using System.Collections.Generic;

namespace Combat.Army
{
    public class ArmyData
    {
        public readonly List<SquadManager> Deployed = new List<SquadManager>();

        public readonly List<UnitShootTarget> Targets = new List<UnitShootTarget>();
    }
}
