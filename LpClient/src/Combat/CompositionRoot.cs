/*
 * Builds and wires the whole combat object graph for one attack inside a single constructor.
 * Views, listeners and other outside parts come from the IAttackComponentInitializer, and the
 * logic objects are created here. Instances such as GridManager, ArmyData, the random generator,
 * ArmyActionsManager, MineManager and CombatBuildingManager are created once and handed to every
 * consumer, so all systems share their state. The game mode decides how deployments and actions
 * are fed in. The finished objects are exposed through properties with private setters.
 */
using Assets.UnityPackages.Common.Attack.Initialization;
using Combat.Army;
using Combat.Units;
using Common.MathUtils.FixedPointMath;
using Common.Utilities;

namespace Combat 
{
    public class CompositionRoot
    {
        #region Constructors

        public CompositionRoot( IAttackComponentInitializer attackComponentInitializer, GameMode mode )
        {
            // The VCR loads through the initializer's resource loader. This one instance goes to
            // the spawner, the social attack manager, the action listener and the simulator.
            VCR vcr = new VCR( attackComponentInitializer.GetResourceLoader() );
            GridManager gridManager = new GridManager();
            ArmyData armyData = new ArmyData();
            // A single generator is passed to the building projectile factory, building factory,
            // unit factory and modifier manager, and it is exposed as RandomGenerator.
            IRandomGenerator randomGenerator = new RandomGenerator();

            ArmyActionsManager armyActionsManager = new ArmyActionsManager( armyData );
            BuildingProjectileFactory buildingProjectileFactory = new BuildingProjectileFactory( randomGenerator );
            // ProjectileManager needs the CombatBuildingManager, which is built later from a
            // factory that itself takes this ProjectileManager. The later
            // projectileManager.Initialize call closes that loop.
            ProjectileManager projectileManager = new ProjectileManager( armyActionsManager );

            IAttackBuildingManagerView attackBuildingManagerView = attackComponentInitializer.GetAttackBuildingManagerView();

            MineManager mineManager = new MineManager( attackBuildingManagerView, armyActionsManager );

            BuildingFactory buildingFactory = new BuildingFactory( projectileManager, armyActionsManager, buildingProjectileFactory, mineManager, gridManager, randomGenerator );
            OutpostManager outpostManager = new OutpostManager();

            CombatBuildingManager combatBuildingManager = new CombatBuildingManager( attackBuildingManagerView, buildingFactory, gridManager, mineManager, outpostManager );

            IDeploymentCircleView deploymentDeploymentCircleView = attackComponentInitializer.GetAttackDeploymentCircleView();
            AttackAreaDeploymentCircle circleAreaCircle = new AttackAreaDeploymentCircle( deploymentDeploymentCircleView );

            UnitFactory unitFactory = new UnitFactory( projectileManager, gridManager, combatBuildingManager, armyActionsManager, mineManager, randomGenerator );
            // SquadFactory is created before the deployment handler exists and receives the
            // handler through SetArmyDeploymentHandler near the end of the constructor.
            SquadFactory squadFactory = new SquadFactory( armyData, combatBuildingManager );

            IArmySpawnerView armySpawnerView = attackComponentInitializer.GetArmySpawnerView();
            ArmySpawner armySpawner = new ArmySpawner( armySpawnerView, circleAreaCircle, gridManager, outpostManager, vcr, armyData, unitFactory, squadFactory );

            // ArmyControl is assigned to its property right away because ProgressCounter,
            // RetreatManager, WaypointManager and other objects below read it from the property.
            ArmyControl = new ArmyControl( armySpawner, armyData );

            projectileManager.Initialize( combatBuildingManager );

            AttackMediator attackMediator = new AttackMediator( armySpawner, armyActionsManager, combatBuildingManager, projectileManager );

            ProgressCounter progressCounter = new ProgressCounter( ArmyControl, armySpawner, combatBuildingManager );

            // InitializeCommandPool also loads CombatSettings from the constant file. That happens
            // before the power system, the modifier manager and everything after them are built.
            CommandPool commandPool = InitializeCommandPool( attackComponentInitializer );

            IPowerSystemView powerSystemView = attackComponentInitializer.GetPowerSystemView();
            PowerSystem powerSystem = new PowerSystem( powerSystemView, armyActionsManager, progressCounter );

            // This call also sets the ModifierFactory property as a side effect.
            ModifierManager modifierManager = InitializeModifierManager( attackComponentInitializer, combatBuildingManager, outpostManager, armyActionsManager, mineManager, randomGenerator, powerSystem, progressCounter );

            IArmySpawner armyDeploymentHandler;
            IActionListener actionListener;
            SocialAttackManager socialAttackManager = attackComponentInitializer.GetSocialAttackManager( mode, combatBuildingManager, armySpawner, vcr );

            // Replay, Validation and the two replay debug modes deploy straight through
            // ArmySpawner and read actions with a VcrActionListener. Every other mode wraps the
            // spawner in ArmySpawnerWithSquadButtons and asks the initializer for the listener.
            if( mode == GameMode.Replay ||
                mode == GameMode.Validation ||
                mode == GameMode.ReplayLocalDebug ||
                mode == GameMode.ReplayRemoteDebug )
            {
                armyDeploymentHandler = armySpawner;
                actionListener = new VcrActionListener();
            }
            else
            {
                armyDeploymentHandler = new ArmySpawnerWithSquadButtons( armySpawnerView, armySpawner );
                actionListener = attackComponentInitializer.GetActionListener();
            }

            // Only the listener supplied by the initializer can be null here. A null listener
            // stops construction with an InvalidOperationException that names the mode.
            if( actionListener != null )
            {
                actionListener.Initialize( vcr, socialAttackManager );
            }
            else
            {
                throw new System.InvalidOperationException( "Not supported mode: " + mode );
            }


            IErrorMessageDisplayer errorMessageDisplayer = attackComponentInitializer.GetErrorMessageDisplayer( mode );

            IHealDroneManager healDroneManager = attackComponentInitializer.GetHealDroneManager();

            Timers.ICombatTimerView replayTimerView = attackComponentInitializer.GetReplayTimerView();
            // The replay and attack timers are plain CombatTimers over different views, while the
            // deployment timer also reads the ArmySpawner.
            var replayTimer = new CombatTimer( replayTimerView );

            Timers.ICombatTimerView attackTimerView = attackComponentInitializer.GetAttackTimerView();
            var attackTimer = new CombatTimer( attackTimerView );

            Timers.ICombatTimerView deploymentTimerView = attackComponentInitializer.GetDeploymentTimerView();
            var deploymentTimer = new DeploymentTimer( armySpawner, deploymentTimerView );

            Timers.IFastForwardTimerView fastForwardTimerView = attackComponentInitializer.GetFastForwardTimerView();
            var fastForwardTimer = new FastForwardTimer( fastForwardTimerView );
            
            // CombatTimerManager is set as a property here because FastForwardManager and
            // RetreatManager take it from that property.
            CombatTimerManager = new CombatTimerManager( attackTimer, deploymentTimer, replayTimer, fastForwardTimer );
            FastForwardManager fastForwardManager = new FastForwardManager( CombatTimerManager, combatBuildingManager );
            IRetreatView retreatView = attackComponentInitializer.GetRetreatView();
            RetreatManager retreatManager = new RetreatManager( retreatView, ArmyControl, actionListener, CombatTimerManager );

            IWaypointManagerView waypointManagerView = attackComponentInitializer.GetWaypointManagerView( mode );
            WaypointManager waypointManager = new WaypointManager( waypointManagerView, ArmyControl, combatBuildingManager, retreatManager );

            // The action processor gets armyDeploymentHandler rather than the raw spawner, so in
            // live modes deployments go through the squad-button wrapper.
            var combatActionProcessor = new CombatActionProcessor( commandPool, modifierManager, circleAreaCircle,
                    armyDeploymentHandler, ArmyControl, combatBuildingManager, errorMessageDisplayer,
                    healDroneManager, fastForwardManager, retreatManager );


            Simulator = new Simulator();
            // The simulator receives both the raw armySpawner and the deployment handler chosen by
            // mode.
            Simulator.Initialize( projectileManager, commandPool, vcr, combatActionProcessor, combatBuildingManager,
                    armySpawner, armyDeploymentHandler, waypointManager, CombatTimerManager, modifierManager, actionListener, socialAttackManager );

                        IUpdatePump updatePump = attackComponentInitializer.GetUpdatePump();
                        // The pump gets the simulator here and is handed to the action processor
                        // later through SetUpdatePump.
                        updatePump.Simulator = Simulator;

                        CombatDailyTaskListener attackDailyTaskListener = new CombatDailyTaskListener( ArmyControl, armySpawner, modifierManager );

            // External systems are initialized only after the simulator exists, since the
            // simulator is one of the objects passed in.
            attackComponentInitializer.InitializeExternalSystems( combatBuildingManager, armySpawner, ArmyControl,
                    modifierManager, Simulator, combatActionProcessor, commandPool, replayTimer, mode, socialAttackManager );

            IAttackTutorialView tutorialAttackView = attackComponentInitializer.GetTutorialAttackView();


            // This call comes after the handler has been chosen by mode. Squads created before it
            // would receive a null handler.
            squadFactory.SetArmyDeploymentHandler( armyDeploymentHandler );
            combatActionProcessor.SetUpdatePump( updatePump );

            // The remaining properties are assigned only after every object has been built and
            // wired.
            GridManager = gridManager;
            ProgressCounter = progressCounter;
            ProjectileManager = projectileManager;
            CombatBuildingManager = combatBuildingManager;
            ArmySpawner = armySpawner;
            AttackAreaDeploymentCircle = circleAreaCircle;
            ArmyDeploymentHandler = armyDeploymentHandler;
            Vcr = vcr;
            AttackMediator = attackMediator;
            UpdatePump = updatePump;
            WaypointManager = waypointManager;
            ModifierManager = modifierManager;
            RandomGenerator = randomGenerator;
            AttackDailyTaskListener = attackDailyTaskListener;
            SocialAttackManager = socialAttackManager;
            FastForwardManager = fastForwardManager;
            RetreatManager = retreatManager;
            AttackTutorial = tutorialAttackView;
        }

        #endregion

        #region Properties

        public GridManager GridManager { get; private set; }
        public ISimulator Simulator { get; private set; }
        public ProjectileManager ProjectileManager { get; private set; }
        public ProgressCounter ProgressCounter { get; private set; }
        public ArmyControl ArmyControl { get; private set; }
        public ArmySpawner ArmySpawner { get; private set; }
        public CombatBuildingManager CombatBuildingManager { get; private set; }
        public CombatTimerManager CombatTimerManager { get; private set; }
        public IArmySpawner ArmyDeploymentHandler { get; private set; }
        public AttackAreaDeploymentCircle AttackAreaDeploymentCircle { get; private set; }
        public VCR Vcr { get; private set; }
        /// <summary>
        /// This property is set inside InitializeModifierManager, not with the other properties.
        /// </summary>
        public ModifierFactory ModifierFactory { get; private set; }
        public ModifierManager ModifierManager { get; private set; }
        public AttackMediator AttackMediator { get; private set; }
        public IUpdatePump UpdatePump { get; private set; }
        public WaypointManager WaypointManager { get; private set; }
        public IRandomGenerator RandomGenerator { get; private set; }
        public CombatDailyTaskListener AttackDailyTaskListener { get; private set; }
        public SocialAttackManager SocialAttackManager { get; private set; }
        public FastForwardManager FastForwardManager { get; private set; }
        public RetreatManager RetreatManager { get; private set; }
        public IAttackTutorialView AttackTutorial { get; private set; }

        #endregion

        #region Methods

        private ModifierManager InitializeModifierManager( IAttackComponentInitializer attackComponentInitializer, CombatBuildingManager combatBuildingManager, OutpostManager outpostManager, ArmyActionsManager armyActionsManager, MineManager mineManager, IRandomGenerator randomGenerator, PowerSystem powerSystem, ProgressCounter progressCounter )
        {
            ModifierFactory = new ModifierFactory( armyActionsManager, combatBuildingManager, mineManager, powerSystem, progressCounter );
            IModifierManagerView modifierManagerViewModel = attackComponentInitializer.GetModifierManagerViewModel();
            var modifierManager = new ModifierManager( modifierManagerViewModel, combatBuildingManager, outpostManager, ModifierFactory, randomGenerator );
            return modifierManager;
        }

        private CommandPool InitializeCommandPool( IAttackComponentInitializer attackComponentInitializer )
        {
            ICommandPoolView commandPoolViewModel = attackComponentInitializer.GetCommandPoolViewModel();
            CommandPool commandPool = new CommandPool( commandPoolViewModel );

            // CombatSettings is filled from the constant file between constructing the pool and
            // calling its Initialize.
            CombatSettings.InitializeFromConstantFile();

            commandPool.Initialize();
            return commandPool;
        }

        #endregion
    }
}
