/*
 * Builds combat modifiers by type. It holds the shared combat services and a planet level, and
 * passes each modifier only the services it uses. Every modifier gets a fresh ModifierModel built
 * from its type and the planet level in effect at creation, which fixes the config row it will
 * index. SetPlanetLevel must therefore be called before Create for the level to matter; until then
 * the level is zero.
 */
using System;
using CommonData.TypeEnums;

namespace Combat
{
    public class ModifierFactory
    {
        private readonly ArmyActionsManager _armyActionsManager;
        private readonly CombatBuildingManager _combatBuildingManager;
        /// <summary>
        /// Not readonly because SetPlanetLevel can change it; modifiers already created keep the
        /// level they were built with.
        /// </summary>
        private int _planetLevel;
        private readonly MineManager _mineManager;
        private readonly PowerSystem _powerSystem;
        private readonly ProgressCounter _progressCounter;

        public ModifierFactory(ArmyActionsManager armyActionsManager, CombatBuildingManager combatBuildingManager,
            MineManager mineManager, PowerSystem powerSystem, ProgressCounter progressCounter)
        {
            _armyActionsManager = armyActionsManager;
            _combatBuildingManager = combatBuildingManager;
            _mineManager = mineManager;
            _powerSystem = powerSystem;
            _progressCounter = progressCounter;
        }

        public void SetPlanetLevel(int planetLevel)
        {
            _planetLevel = planetLevel;
            
        }

        /// <summary>
        /// Five types are handled. Any other CombatModifierType value throws
        /// ArgumentOutOfRangeException after the ModifierModel is already built.
        /// </summary>
        public CombatModifier Create(ICombatModifierView view, CombatModifierType modifierType)
        {
            var properties = new ModifierModel(modifierType, _planetLevel);
            switch (modifierType)
            {
                case CombatModifierType.Emp:
                    return new EmpModifier(view, properties, _armyActionsManager, _combatBuildingManager);
                case CombatModifierType.BattleRadar:
                    return new BattleRadarModifier(view, properties, _armyActionsManager, _combatBuildingManager, _mineManager);
                case CombatModifierType.ExplosiveRounds:
                    return new ExplosiveRoundsModifier(view, properties, _armyActionsManager, _combatBuildingManager);
                case CombatModifierType.OverCharge:
                    return new OverChargeModifier(view, properties, _armyActionsManager, _combatBuildingManager,_powerSystem, _progressCounter);
                case CombatModifierType.RepairBlast:
                    return new RepairBlastModifier(view, properties, _armyActionsManager, _combatBuildingManager);
                default:
                    throw new ArgumentOutOfRangeException("modifierType", modifierType, null);
            }
        }
    }
}
