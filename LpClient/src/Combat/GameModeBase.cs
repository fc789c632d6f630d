/*
 * Base class for combat game modes. Initialize builds the CompositionRoot, copies its managers
 * into fields and subscribes to the events that end an attack. DoCommonAttackStartOperations then
 * seeds the random generator from the attack id and sets up the deployment circle, buildings,
 * modifiers, units and planet level. Each end event goes through DoEnd, whose IsFinished flag lets
 * it act once. DoEnd tears down, stops the simulation, and then sends the end request before
 * DoEndInternal.
 */
using System;
using CommonData.EntityCommons;
using CommonData.TypeEnums;
using Common.MathUtils;
using Common.MathUtils.FixedPointMath;

namespace Combat
{
    public abstract class GameModeBase
    {
        public abstract GameMode GameMode { get; }

        protected abstract void InitializeInternal();
        public abstract void StartGame();

        protected CompositionRoot CompositionRoot;
        protected ArmyControl ArmyControl;
        protected ArmySpawner ArmySpawner;
        protected CombatBuildingManager CombatBuildingManager;
        protected CombatTimerManager CombatTimerManager;
        protected IUpdatePump UpdatePump;
        protected SocialAttackManager SocialAttackManager;
        protected IAttackTutorialView AttackTutorial;
        protected bool IsFinished;

        private IArmySpawner _armySpawner;
        private ModifierManager _modifierManager;
        private AttackAreaDeploymentCircle _attackAreaDeploymentCircle;
        private ModifierFactory _modifierFactory;
        private WaypointManager _waypointManager;
        private RetreatManager _retreatManager;

        public ProgressCounter ProgressCounter { get; private set; }
        public VCR Vcr { get; private set; }
        public CombatDailyTaskListener AttackDailyTaskListener { get; private set; }

        public abstract void DisplayUi();
        public abstract void DoEndInternal(bool won, AttackResultCause attackResultCause);

        public event GameModeEvent OnGameModeDone = (a, b) => { };

        /// <summary>
        /// The default load runs the callback immediately.
        /// </summary>
        public virtual void Load(Action action)
        {
            action();
        }

        /// <summary>
        /// InitializeInternal runs before the CompositionRoot exists, so it cannot use the fields
        /// set here. The fields are assigned before SubscribeToEvents, which dereferences them.
        /// </summary>
        public void Initialize(IAttackComponentInitializer componentInitializer)
        {
            InitializeInternal();
            CompositionRoot = new CompositionRoot(componentInitializer, GameMode);
            Vcr = CompositionRoot.Vcr;
            UpdatePump = CompositionRoot.UpdatePump;
            ArmyControl = CompositionRoot.ArmyControl;
            ArmySpawner = CompositionRoot.ArmySpawner;
            CombatBuildingManager = CompositionRoot.CombatBuildingManager;
            CombatTimerManager = CompositionRoot.CombatTimerManager;
            _attackAreaDeploymentCircle = CompositionRoot.AttackAreaDeploymentCircle;
            _modifierFactory = CompositionRoot.ModifierFactory;
            _armySpawner = CompositionRoot.ArmyDeploymentHandler;
            ProgressCounter = CompositionRoot.ProgressCounter;
            _waypointManager = CompositionRoot.WaypointManager;
            AttackDailyTaskListener = CompositionRoot.AttackDailyTaskListener;
            SocialAttackManager = CompositionRoot.SocialAttackManager;
            _modifierManager = CompositionRoot.ModifierManager;
            _retreatManager = CompositionRoot.RetreatManager;
            AttackTutorial = CompositionRoot.AttackTutorial;
            SubscribeToEvents(true);
            IsFinished = false;
        }

        /// <summary>
        /// Passing false removes exactly the handlers that true added. The teardown paths call it
        /// so that no later end event reaches DoEnd.
        /// </summary>
        protected void SubscribeToEvents(bool doSubscribe)
        {
            if (doSubscribe)
            {
                ArmySpawner.OnUnitsDead += HandleUnitsDead;
                _retreatManager.OnRetreatCompleted += HandleUnitsRetreated;
                ProgressCounter.OnMainDestroyed += HandleMainDestroyed;
                Vcr.OnReplayDone += HandleAttackStopped;
                _retreatManager.OnAttackCancelled += HandleAttackCancelled;
            }
            else
            {
                ArmySpawner.OnUnitsDead -= HandleUnitsDead;
                _retreatManager.OnRetreatCompleted -= HandleUnitsRetreated;
                ProgressCounter.OnMainDestroyed -= HandleMainDestroyed;
                Vcr.OnReplayDone -= HandleAttackStopped;
                _retreatManager.OnAttackCancelled -= HandleAttackCancelled;
            }
        }

        /// <summary>
        /// Seeding from a hash of the attack id gives the same random sequence for the same attack.
        /// Setup order is deployment circle, buildings, modifiers, units (skipped when null),
        /// planet level, then the OnBeforeLoadingTurnedOff hook. lockedModifiers defaults to null.
        /// </summary>
        protected void DoCommonAttackStartOperations(BuildingCommon[] buildings, UnitCommon[] units, Guid attackId,
            InitialBoostCalculator boostCalculator, int planetLevel, FInt deploymentMinDistance,
            CombatModifierType[] lockedModifiers = null)
        {
            CombatLog.Debug("AttackId is " + attackId);

            int hash = CommonMathUtils.GetHashInt(attackId);

            CompositionRoot.RandomGenerator.Initialize(hash);

            _attackAreaDeploymentCircle.Initialize(deploymentMinDistance);

            CombatBuildingManager.AddBuildings(buildings, boostCalculator);

            _modifierManager.Initialize(lockedModifiers);

            if (units != null)
            {
                _armySpawner.AddUnits(units, boostCalculator, GameMode);
            }

            _modifierFactory.SetPlanetLevel(planetLevel);

            OnBeforeLoadingTurnedOff();
        }

        /// <summary>
        /// Hook called last in the common setup; empty by default.
        /// </summary>
        protected virtual void OnBeforeLoadingTurnedOff()
        {
        }

        /// <summary>
        /// IsFinished blocks a second end from another event. The flag, the grid reset and
        /// OnGameModeDone happen right after the stop request is made. The end event waits for the
        /// stop callback, and DoEndInternal waits further for the end request's callback.
        /// </summary>
        protected void DoEnd(bool won, AttackResultCause attackResultCause)
        {
            if (!IsFinished)
            {
                CombatLog.Debug("Attack ended in " + attackResultCause);

                CompositionRoot.ProjectileManager.DestroyProjectiles();
                SubscribeToEvents(false);
                StopGameActions();

                CombatLog.Debug("Stopping simulation");
                UpdatePump.StopSimulation(() =>
                {
                    DoAttackEndEvent(attackResultCause, won);
                    CombatLog.Debug("Simulation is stopped");

                    SendEndAttackRequest(won, () =>
                    {
                        CombatLog.Debug("Attack end response received");
                        DoEndInternal(won, attackResultCause);
                    });
                });
                IsFinished = true;
                CompositionRoot.GridManager.ResetGrid();
                OnGameModeDone(won, attackResultCause);
            }
        }

        /// <summary>
        /// Runs inside the stop callback, before the end request; empty by default.
        /// </summary>
        protected virtual void DoAttackEndEvent(AttackResultCause attackResultCause, bool won)
        {

        }

        /// <summary>
        /// Shared teardown for DoEnd and the social-attack loss path: it stops squads, cleans up
        /// buildings and removes waypoints.
        /// </summary>
        protected void StopGameActions()
        {
            ArmyControl.StopSquads();
            CombatBuildingManager.CleanUp();
            _waypointManager.RemoveAllWaypoints();
        }

        /// <summary>
        /// The default sends nothing and calls back at once, so DoEndInternal runs directly.
        /// </summary>
        protected virtual void SendEndAttackRequest(bool won, Action action)
        {
            action();
        }

        /// <summary>
        /// Each handler maps one end event to a result, and only a destroyed main building counts
        /// as a win.
        /// </summary>
        private void HandleUnitsDead()
        {
            DoEnd(false, AttackResultCause.UnitsDestroyed);
        }

        private void HandleUnitsRetreated()
        {
            DoEnd(false, AttackResultCause.Retreated);
        }

        public void HandleMainDestroyed()
        {
            DoEnd(true, AttackResultCause.MainDestroyed);
        }

        protected void HandleTimeOver()
        {
            DoEnd(false, AttackResultCause.TimeOver);
        }

        protected void HandleAttackStopped()
        {
            DoEnd(false, AttackResultCause.AttackStopped);
        }

        protected void HandleAttackCancelled()
        {
            DoEnd(false, AttackResultCause.Cancelled);
        }

        public delegate void GameModeEvent(bool won, AttackResultCause attackResultCause);
    }
}
