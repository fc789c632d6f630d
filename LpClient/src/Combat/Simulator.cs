/*
 * Advances combat by one tick. It optionally runs the VCR pre-update, then passes one PopAction
 * result from the action listener to the action processor. Next it either updates every combat
 * subsystem in a fixed order and calls the VCR's UpdateAt, or, when GetOnlyInputs is set, only
 * pauses the army spawner. Initialize must supply the collaborators before StartSimulation or
 * OnUpdate. An exception in a tick is logged and swallowed, which leaves that tick partly applied
 * and lets later ticks run.
 */
using System;
using Common.MathUtils.FixedPointMath;

namespace Combat
{
    public class Simulator : ISimulator
    {
        public Simulator()
        {
        }

        private IActionListener _actionListener;
        private CombatActionProcessor _actionProcessor;
        private CombatBuildingManager _buildingManager;
        private CommandPool _commandPool;
        private ProjectileManager _projectileManager;
        private WaypointManager _waypointManager;
        private VCR _vcr;
        private ArmySpawner _armySpawner;
        private CombatTimerManager _combatTimerManager;
        private IArmySpawner _armyDeploymentHandler;
        private ModifierManager _modifierManager;
        private SocialAttackManager _socialAttackManager;

        public bool GetOnlyInputs { get; set; }

        public void Initialize(ProjectileManager projectileManager, CommandPool commandPool, VCR vcr,
            CombatActionProcessor combatActionProcessor, CombatBuildingManager combatBuildingManager, ArmySpawner armySpawner, IArmySpawner armyDeploymentHandler,
            WaypointManager waypointManager, CombatTimerManager timerManager, ModifierManager modifierManager, IActionListener actionListener, SocialAttackManager socialAttackManager)
        {
            _projectileManager = projectileManager;
            _commandPool = commandPool;
            _vcr = vcr;
            _buildingManager = combatBuildingManager;
            _actionProcessor = combatActionProcessor;
            _armyDeploymentHandler = armyDeploymentHandler;
            _waypointManager = waypointManager;
            _armySpawner = armySpawner;
            _combatTimerManager = timerManager;
            _modifierManager = modifierManager;
            _actionListener = actionListener;
            _socialAttackManager = socialAttackManager;
        }

        public void StartSimulation()
        {
            _armyDeploymentHandler.StartSimulation();
        }

        public void OnUpdate(FInt deltaTime)
        {
            try
            {
                HandleUpdate(deltaTime);
            }
            catch (Exception e)
            {
                CombatLog.Error(e);
            }
        }

        private void HandleUpdate(FInt deltaTime)
        {
            // When only inputs are taken, the VCR pre-update and per-tick update are both skipped.
            if (!GetOnlyInputs)
            {
                _vcr.PreUpdate(deltaTime);
            }
            // Input is processed in both modes, so player actions still reach the action processor
            // while everything else is paused.
            ProcessPlayerInput();

            if (!GetOnlyInputs)
            {
                UpdateGameobjects(deltaTime);
                _vcr.UpdateAt();
            }
            else
            {
                UpdateObjectsTutorialPause();
            }
        }

        private void ProcessPlayerInput()
        {
            var action = _actionListener.PopAction();
            _actionProcessor.ProcessAction(action);
        }

        private void UpdateGameobjects(FInt deltaTime)
        {
            // The order is fixed; changing it changes which subsystems see one another's changes
            // from the same tick, such as projectiles moving after buildings and command pool
            // updates.
            _armySpawner.OnUpdate(deltaTime);
            _buildingManager.OnUpdate(deltaTime);
            _waypointManager.OnUpdate(deltaTime);
            _commandPool.OnUpdate(deltaTime);
            _projectileManager.OnUpdate(deltaTime);
            _combatTimerManager.OnUpdate(deltaTime);
            _modifierManager.OnUpdate(deltaTime);
            // The social attack manager is the only collaborator checked for null, so it may be
            // left out.
            if(_socialAttackManager != null)
                _socialAttackManager.OnUpdate(deltaTime);
        }

        private void UpdateObjectsTutorialPause()
        {
            _armySpawner.OnPause();
        }
    }
}
