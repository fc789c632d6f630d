/*
 * Hands the combat setup the scene's view objects through IAttackComponentInitializer. Most
 * getters return components assigned in the inspector. Some choose an implementation by GameMode.
 * The timer, fast-forward and retreat getters fetch a component from a GameObject and throw if it
 * is missing. InitializeExternalSystems then links the UI, sound, replay UI, modifier debug and
 * tutorial objects to the combat systems that were built. For player-driven modes it also attaches
 * a metrics subscriber.
 */
using System;
using Combat;
using Combat.Army;
using Combat.Timers;
using LpClient.Audio;
using LpClient.Combat.Buildings;
using LpClient.Combat.CombatModifiers;
using LpClient.Combat.Command;
using LpClient.Combat.DebugAndTest;
using LpClient.Combat.DeploymentCircle;
using LpClient.Combat.DeterministicSimulation;
using LpClient.Combat.SocialAttack;
using LpClient.Combat.Systems;
using LpClient.Combat.Timers;
using LpClient.Combat.UI;
using LpClient.Combat.Units.Army;
using LpClient.Combat.Waypoint;
using LpClient.GameEvents.Subscribers.Scene;
using LpClient.Tutorial.TutorialChecker;
using LpClient.Utility;
using LpClient.Utility.Generic;
using UnityEngine;

namespace LpClient.Combat.Initialization
{
    public class AttackComponentInitializerComponent : MonoBehaviour, IAttackComponentInitializer
    {
        /// <summary>
        /// Each of these three timer objects must carry a CombatTimerComponent, or its getter
        /// throws.
        /// </summary>
        public GameObject AttackTimer;
        public GameObject DeploymentTimer;
        public GameObject ReplayTimer;
        public ModifierManagerComponent ModifierManagerComponent;
        public CommandPoolComponent CommandPoolComponent;
        public UpdatePumpComponent UpdatePumpComponent;
        public ArmySpawnerComponent ArmySpawnerComponent;
        public DeploymentCircleComponent DeploymentCircleComponent;
        public WaypointManagerComponent WaypointManagerComponent;
        public AttackBuildingManagerComponent AttackBuildingManagerComponent;
        public PowerSystemComponent PowerSystemComponent;
        public SquadButtonManager SquadButtonManager;
        public CombatActionListener CombatActionListener;
        /// <summary>
        /// ModifierDebug and AttackTutorial must both be assigned, because
        /// InitializeExternalSystems calls Initialize on each of them without any check.
        /// </summary>
        public ModifierDebug ModifierDebug;
        public AttackStateTutorialChecker AttackTutorial;

        /// <summary>
        /// The same AttackStateTutorialChecker serves as the tutorial view here and is initialized
        /// later in InitializeExternalSystems.
        /// </summary>
        public IAttackTutorialView GetTutorialAttackView()
        {
            return AttackTutorial;
        }

        public IModifierManagerView GetModifierManagerViewModel()
        {
            return ModifierManagerComponent;
        }

        public ICommandPoolView GetCommandPoolViewModel()
        {
            return CommandPoolComponent;
        }

        public IUpdatePump GetUpdatePump()
        {
            return UpdatePumpComponent;
        }

        public IArmySpawnerView GetArmySpawnerView()
        {
            return ArmySpawnerComponent;
        }

        public IDeploymentCircleView GetAttackDeploymentCircleView()
        {
            return DeploymentCircleComponent;
        }

        /// <summary>
        /// Replay mode gets a newly constructed ReplayWaypointManagerComponent on every call; all
        /// other modes share the one assigned in the inspector.
        /// </summary>
        public IWaypointManagerView GetWaypointManagerView(GameMode mode)
        {
            if (mode == GameMode.Replay)
            {
                return new ReplayWaypointManagerComponent();
            }

            return WaypointManagerComponent;
        }

        public IAttackBuildingManagerView GetAttackBuildingManagerView()
        {
            return AttackBuildingManagerComponent;
        }

        public IPowerSystemView GetPowerSystemView()
        {
            return PowerSystemComponent;
        }

        public ICombatTimerView GetAttackTimerView()
        {
            CombatTimerComponent attackTimerView = AttackTimer.GetComponent<CombatTimerComponent>();
            if (attackTimerView == null)
            {
                // A missing component raises ArgumentNullException with the local variable's name
                // instead of returning null; the deployment, replay, fast-forward and retreat
                // getters follow the same pattern.
                throw new ArgumentNullException("attackTimerView");
            }

            return attackTimerView;
        }

        public ICombatTimerView GetDeploymentTimerView()
        {
            CombatTimerComponent deploymentTimerView = DeploymentTimer.GetComponent<CombatTimerComponent>();
            if (deploymentTimerView == null)
            {
                throw new ArgumentNullException("deploymentTimerView");
            }

            return deploymentTimerView;
        }

        public ICombatTimerView GetReplayTimerView()
        {
            CombatTimerComponent replayTimerView = ReplayTimer.GetComponent<CombatTimerComponent>();
            if (replayTimerView == null)
            {
                throw new ArgumentNullException("replayTimerView");
            }

            return replayTimerView;
        }

        public IFastForwardTimerView GetFastForwardTimerView()
        {
            // The fast-forward timer sits on CombatUiManager's FastForwardButton rather than on
            // this object, so the CombatUiManager singleton must exist when this is called.
            FastForwardTimerComponent fastForwardTimerView = SingletonMonoBehaviourSimple<CombatUiManager>.Instance.FastForwardButton.GetComponent<FastForwardTimerComponent>();
            if (fastForwardTimerView == null)
            {
                throw new ArgumentNullException("fastForwardTimerView");
            }

            return fastForwardTimerView;
        }

        /// <summary>
        /// Replay mode gets a displayer whose methods do nothing, so no error messages appear while
        /// a replay plays; other modes get a new ClientErrorMessageDisplayer on each call.
        /// </summary>
        public IErrorMessageDisplayer GetErrorMessageDisplayer(GameMode mode)
        {
            if (mode == GameMode.Replay)
            {
                return new NotShowingErrorMessageDisplayer();
            }

            return new ClientErrorMessageDisplayer();
        }

        public IActionListener GetActionListener()
        {
            return CombatActionListener;
        }

        public IHealDroneManager GetHealDroneManager()
        {
            return HealDroneManager.Instance;
        }

        /// <summary>
        /// Event and AllianceAttack modes get managers built from the building manager, spawner and
        /// VCR. Every other mode, including NormalAttack and Replay, gets a MockSocialAttackManager
        /// that is built without those arguments.
        /// </summary>
        public SocialAttackManager GetSocialAttackManager(GameMode mode, CombatBuildingManager combatBuildingManager, ArmySpawner armySpawner, VCR vcr)
        {
            SocialAttackManager socialAttackManager;

            if (mode == GameMode.Event)
            {
                socialAttackManager = new EventAttackManager(combatBuildingManager, armySpawner, vcr);
            }
            else if (mode == GameMode.AllianceAttack)
            {
                socialAttackManager = new AllianceAttackManager(combatBuildingManager, armySpawner, vcr);
            }
            else
            {
                socialAttackManager = new MockSocialAttackManager();
            }

            return socialAttackManager;
        }

        /// <summary>
        /// A new UnityResourceLoader is created on each call.
        /// </summary>
        public IResourceLoader GetResourceLoader()
        {
            return new UnityResourceLoader();
        }

        /// <summary>
        /// Call this once the combat systems have been built from the views above. Its arguments go
        /// to singletons and serialized components, and each of those must be present.
        /// </summary>
        public void InitializeExternalSystems(CombatBuildingManager combatBuildingManager, ArmySpawner armySpawner, ArmyControl armyControl, ModifierManager modifierManager, ISimulator simulator, CombatActionProcessor combatActionProcessor, CommandPool commandPool, CombatTimer replayTimer, GameMode gameMode, SocialAttackManager socialAttackManager)
        {
            SingletonMonoBehaviourSimple<CombatUiManager>.Instance.Initialize();
            AttackSoundListener.Instance.Initiailize(armyControl);
            ReplayUiManager.Instance.Initialize(replayTimer);
            ModifierDebug.Initialize(modifierManager, combatBuildingManager, socialAttackManager);
            AttackTutorial.Initialize(commandPool, modifierManager, simulator, armySpawner, armyControl, combatActionProcessor, combatBuildingManager);

            // Only NormalAttack, AllianceAttack and Event attach a metrics subscriber.
            // AddComponent adds a new one on every call, so calling this twice attaches two.
            if (gameMode == GameMode.NormalAttack || gameMode == GameMode.AllianceAttack || gameMode == GameMode.Event)
            {
                SquadButtonManager squadButtonManager = GetSquadButtonManager();
                AttackSceneMetricsSubscriber metricsSubscriber = gameObject.AddComponent<AttackSceneMetricsSubscriber>();
                metricsSubscriber.Initialize(armyControl, armySpawner, squadButtonManager);
            }
        }

        private SquadButtonManager GetSquadButtonManager()
        {
            return SquadButtonManager;
        }

        public IRetreatView GetRetreatView()
        {
            // Like the fast-forward timer, the retreat view is read from CombatUiManager and
            // throws if the button has no RetreatButton.
            RetreatButton retreatView = SingletonMonoBehaviourSimple<CombatUiManager>.Instance.RetreatButton.GetComponent<RetreatButton>();
            if (retreatView == null)
            {
                throw new ArgumentNullException("retreatView");
            }

            return retreatView;
        }
    }
}
