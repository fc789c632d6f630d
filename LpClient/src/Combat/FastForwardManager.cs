/*
 * Starts the fast-forward timer the first time the main building or its shield takes damage. It
 * also exposes activate and disable calls that drive the timer's button and raise matching events.
 * Initialize must run before buildings are added, since only buildings reported after it
 * subscribes get the damage handlers. A float conversion for fixed-point values sits alongside.
 */
using Common.Constants;
using Common.Constants.Event;
using Common.Logic;
using Common.MathUtils.FixedPointMath;
using CommonData.TypeEnums;

namespace Combat
{
    public static class FIntConversions
    {
        /// <summary>
        /// Converts through double, so precision is whatever double-to-float allows.
        /// </summary>
        public static float ToFloat(this FInt p)
        {
            return (float)p.ToDouble();
        }
    }

    public class FastForwardManager
    {
        /// <summary>
        /// Both events start with an empty handler, so raising them never needs a null check.
        /// </summary>
        public event FastForwardEvent OnFastForwardActivated = () => { };
        public event FastForwardEvent OnFastForwardDisabled = () => { };

        private readonly CombatTimerManager _combatTimerManager;
        private readonly CombatBuildingManager _combatBuildingManager;

        public FastForwardManager(CombatTimerManager combatTimerManager, CombatBuildingManager combatBuildingManager)
        {
            _combatTimerManager = combatTimerManager;
            _combatBuildingManager = combatBuildingManager;
        }

        public void Initialize()
        {
            _combatBuildingManager.OnBuildingInitiallyAdded += BuildingAdded;
        }

        public void ActivateFastForward()
        {
            _combatTimerManager.FFTimer.ShowButton();
            _combatTimerManager.FFTimer.ButtonPressed();
            OnFastForwardActivated();
        }

        public void DisableFastForward()
        {
            _combatTimerManager.FFTimer.ButtonNotPressed();
            OnFastForwardDisabled();
        }

        /// <summary>
        /// Only main buildings are watched. The shield handler is attached only if the building
        /// already has a shield when it is added.
        /// </summary>
        private void BuildingAdded(BuildingType type, CombatBuilding building)
        {
            if (MainBuildingResolver.SolveIfMain(type))
            {
                building.OnHealthModified += MainBuildingDamaged;
                if (building.Shield != null)
                {
                    building.Shield.OnShieldHealthChanged += MainBuildingShieldDamaged;
                }
            }
        }

        /// <summary>
        /// The IsStarted check means repeated hits start the timer only once; body damage below
        /// uses the same check.
        /// </summary>
        private void MainBuildingShieldDamaged()
        {
            if (!_combatTimerManager.FFTimer.IsStarted)
            {
                CombatLog.Debug("Starting FFTimer from shield damage!");
                _combatTimerManager.FFTimer.StartTimer();
            }
        }

        private void MainBuildingDamaged(FInt damage, Health health)
        {
            if (!_combatTimerManager.FFTimer.IsStarted)
            {
                CombatLog.Debug("Starting FFTimer!");
                _combatTimerManager.FFTimer.StartTimer();
            }
        }

        public delegate void FastForwardEvent();
    }
}
