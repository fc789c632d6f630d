/*
 * Base for one tutorial step component. A manager first calls Initialize to hand over arrow
 * prefabs, combat services and a metrics category, then runs DoStep as a coroutine. DoStep calls
 * the InitializeStep hook, moves the camera if CameraPosition has a value, places a world arrow if
 * TutorialArrowPosition has a value, shows the Sini message, runs the subclass body, and ends by
 * waiting StepEndDelay, clearing Sini, raising OnStepDone and logging a metric. Protected helpers
 * wait for a given building to be tapped and destroyed, and add and remove their own event
 * handlers. Initialize must come before DoStep, because step bodies use the services it stores.
 */
using System.Collections;
using Common;
using Common.Constants;
using Common.Constants.CombatModifiers;
using Common.MathUtils.FixedPointMath;
using LpClient.Audio;
using LpClient.GameEvents;
using LpClient.GameEvents.InheritedGameEvents;
using Common.Enum;
using LpClient.Tutorial.PopupSystem;
using LpClient.UIRevamped.UiSpawner;
using Combat;
using LpClient.Utility.Generic;
using LpClient.Metrics;
using UnityEngine;

namespace LpClient.Combat.Tutorial
{
    public abstract class CombatTutorialStepBase :MonoBehaviour
    {
        /// <summary>
        /// Last segment of the logged metric key. For example, category "Cat" and MetricName "Step"
        /// give "tutorial:Cat:Step".
        /// </summary>
        public string MetricName;
        /// <summary>
        /// Scene instance created from _tutorialArrowPrefab by ShowTutorialArrow; DestroyArrow
        /// removes it.
        /// </summary>
        private GameObject _tutorialArrow;
        /// <summary>
        /// UI instance created by SpawnTutorialArrowNgui; DestroyArrowNgui removes it.
        /// </summary>
        private GameObject _tutorialArrowNgui;
        private GameObject _tutorialArrowPrefab;
        private GameObject _tutorialArrowNguiPrefab;

        protected CommandPool CommandPool;
        protected ModifierManager ModifierManager;
        protected ISimulator Simulator;
        protected CombatActionProcessor ActionProcessor;
        protected ArmyControl ArmyControl;
        protected ArmySpawner ArmySpawner;
        protected CombatBuildingManager CombatBuildingManager;

        private string _metricsCategoryName;

        #region StepDone

        public delegate void CombatTutorialStepEvent();

        /// <summary>
        /// Starts with an empty delegate, so EndStep can raise it without a null check even when
        /// nothing subscribed.
        /// </summary>
        public event CombatTutorialStepEvent OnStepDone = () => { };

        #endregion

        /// <summary>
        /// Seconds EndStep waits after the body finishes and before Sini is cleared and OnStepDone
        /// is raised.
        /// </summary>
        protected abstract float StepEndDelay { get; }
        public abstract SoundName TutorialSiniVoice { get; }
        public abstract SiniHelp TutorialMessage { get; }

        protected abstract IEnumerator DoStepInternal();

        /// <summary>
        /// Null skips the camera move; likewise, a null TutorialArrowPosition means no world arrow
        /// is spawned.
        /// </summary>
        public virtual Vector2? CameraPosition => null;
        public virtual Vector2? TutorialArrowPosition => null;

        /// <summary>
        /// Only stores its arguments. The first two are prefabs, and instances are created later
        /// from them.
        /// </summary>
        public void Initialize(GameObject tutorialArrow,
            GameObject tutorialArrowNgui,
            CommandPool commandPool,
            ModifierManager modifierManager,
            ISimulator simulator,
            ArmyControl armyControl,
            ArmySpawner armySpawner,
            CombatActionProcessor actionProcessor,
            CombatBuildingManager combatBuildingManager,
            string metricsCategoryName)
        {
            _tutorialArrowPrefab = tutorialArrow;
            _tutorialArrowNguiPrefab = tutorialArrowNgui;
            CommandPool = commandPool;
            ModifierManager = modifierManager;
            Simulator = simulator;
            ArmyControl = armyControl;
            ArmySpawner = armySpawner;
            ActionProcessor = actionProcessor;
            CombatBuildingManager = combatBuildingManager;
            _metricsCategoryName = metricsCategoryName;
        }

        public IEnumerator DoStep()
        {
            // Runs before the camera and arrow read their positions, so subclasses that compute
            // those positions do it in InitializeStep.
            InitializeStep();
            yield return StartCoroutine(MoveCamera());

            ShowTutorialArrow();

            Sini.Instance.ShowMessage(TutorialMessage, TutorialSiniVoice);

            yield return StartCoroutine(DoStepInternal());

            yield return StartCoroutine(EndStep());
        }

        public virtual void InitializeStep()
        {
        }

        IEnumerator EndStep()
        {
            yield return new WaitForSeconds(StepEndDelay);

            Sini.Instance.DestroyCurrentCharacter();

            // OnStepDone is raised before the metric is logged, once the delay has passed and the
            // Sini character is destroyed.
            OnStepDone();
            MetricsWrapper.LogMetrics($"tutorial:{_metricsCategoryName}:{MetricName}");
        }

        private IEnumerator MoveCamera()
        {
            if (CameraPosition.HasValue)
            {
                var isDone = false;
                // The completion callback is the only thing that sets isDone, so the step waits
                // until the lerp reports finished.
                SingletonMonoBehaviourSimple<CameraWrapper>.Instance.LerpToTargetWithSpeed(
                    CameraPosition,
                    Conf.Instance.ZoomConstant.AttackFocuserSpeed,
                    Conf.Instance.ZoomConstant.DefaultAttackSceneZoom, true,
                    () => { isDone = true; });

                // The loop runs while isDone is false, so the camera lerp is awaited here.
                while (!isDone)
                {
                    yield return null;
                }
            }
        }

        /// <summary>
        /// Only the most recent spawned instance is tracked, so DestroyArrowNgui removes just that
        /// one.
        /// </summary>
        protected GameObject SpawnTutorialArrowNgui()
        {
            _tutorialArrowNgui = SingletonMonoBehaviourSimple<UiSpawner>.Instance.SpawnUiPrefab(_tutorialArrowNguiPrefab);
            return _tutorialArrowNgui;
        }

        protected void DestroyArrowNgui()
        {
            if (_tutorialArrowNgui != null)
            {
                NGUITools.Destroy(_tutorialArrowNgui);
            }
        }

        private void ShowTutorialArrow()
        {
            if (TutorialArrowPosition.HasValue)
            {
                // The Vector2 becomes a world position with z = 0 and no rotation.
                _tutorialArrow = Instantiate(_tutorialArrowPrefab, TutorialArrowPosition.Value, Quaternion.identity);
            }
        }

        /// <summary>
        /// Does nothing when no world arrow was spawned for this step.
        /// </summary>
        protected void DestroyArrow()
        {
            if (_tutorialArrow != null)
            {
                Destroy(_tutorialArrow);
            }
        }

        /// <summary>
        /// Buildings are matched by BuildingCommon.Id, not by reference. A tap on the target only
        /// removes the arrow; the wait ends when a building with that Id is destroyed, and both
        /// handlers are then removed. Input is not restricted here.
        /// </summary>
        protected IEnumerator WaitTillTargetIsDestroyed(CombatBuilding targetBuilding)
        {
            var isDone = false;
            CombatActionProcessor.CombatActionProcessorEvent onTargetTapped = ((UnitShootTarget target) =>
            {
                if (target.BuildingModel.BuildingCommon.Id == targetBuilding.BuildingModel.BuildingCommon.Id)
                {
                    DestroyArrow();
                }
            });

            ActionProcessor.OnTargetTapped += onTargetTapped;

            CombatBuildingManager.BuildingManagerEvent onBuildingDestroyed = ((type, building) =>
            {
                if (building.BuildingModel.BuildingCommon.Id == targetBuilding.BuildingModel.BuildingCommon.Id)
                {
                    isDone = true;
                }
            });

            CombatBuildingManager.OnBuildingDestroyed += onBuildingDestroyed;

            while (!isDone)
            {
                yield return null;
            }

            DestroyArrow();

            ActionProcessor.OnTargetTapped -= onTargetTapped;
            CombatBuildingManager.OnBuildingDestroyed -= onBuildingDestroyed;
        }

        /// <summary>
        /// Limits the player to one command with the simulator taking inputs only, and target-only
        /// tapping.
        /// </summary>
        protected IEnumerator TapAndDestroyBuilding(CombatBuilding actualTarget)
        {
            CommandPool.InitializeWithCustomCommandAmount(1);
            Simulator.GetOnlyInputs = true;
            var isDone = false;
            ActionProcessor.TutorialTargetOnlyMode = true;

            CombatActionProcessor.CombatActionProcessorEvent onTargetTapped = (target) =>
            {
                // Here the match is by reference. Tapping the target restores normal simulation
                // and target mode, sets the command amount to 0, aims the army at it and removes
                // the arrow; taps on anything else change nothing.
                if (target.Building == actualTarget)
                {
                    Simulator.GetOnlyInputs = false;
                    CommandPool.InitializeWithCustomCommandAmount(
                        0);
                    ActionProcessor.TutorialTargetOnlyMode = false;
                    ArmyControl.SetTarget(target);
                    DestroyArrow();
                }
            };

            ActionProcessor.OnTargetTapped += onTargetTapped;

            CombatBuildingManager.BuildingManagerEvent onBuildingDestroyed = (type, building) =>
            {
                if (building == actualTarget)
                {
                    isDone = true;
                }
            };

            CombatBuildingManager.OnBuildingDestroyed += onBuildingDestroyed;

            // The wait ends only when that exact building object is destroyed; both handlers are
            // then removed.
            while (!isDone)
            {
                yield return null;
            }

            ActionProcessor.OnTargetTapped -= onTargetTapped;
            CombatBuildingManager.OnBuildingDestroyed -= onBuildingDestroyed;
        }
    }
}
