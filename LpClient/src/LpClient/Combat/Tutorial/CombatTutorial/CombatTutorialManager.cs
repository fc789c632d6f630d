/*
 * Base for combat tutorials. It holds inspector references plus the combat systems passed to
 * Initialize, which subclasses hand on to their step components. Subclasses provide StartTutorial,
 * and Initialize has to run first if they use these fields. CleanUpRedundantTutorialArrow removes
 * a left-over arrow clone by its name.
 */
using Combat;
using UnityEngine;

namespace LpClient.Combat.Tutorial.CombatTutorial
{
    public abstract class CombatTutorialManager : MonoBehaviour
    {
        public string MetricCategoryName;

        public NewInputSystem.CameraGestureInputHandler CameraGestureInputHandler;
        public GameObject TutorialArrowPrefab;
        public GameObject TutorialArrowNguiPrefab;
        public GameObject LoadingContainerPrefab;
        public UI.EndUi AttackEndingPanel;
        public GameObject UserCreationPopup;
        public GameObject SkipTutorialButton;

        protected ModifierManager ModifierManager;
        protected CommandPool CommandPool;
        protected ISimulator Simulator;
        protected ArmySpawner ArmySpawner;
        protected ArmyControl ArmyControl;
        /// <summary>
        /// The global:: prefix is needed because, inside the LpClient.Combat namespace, a plain
        /// Combat resolves to LpClient.Combat instead of the root Combat namespace.
        /// </summary>
        protected global::Combat.CombatActionProcessor CombatActionProcessor;
        protected CombatBuildingManager CombatBuildingManager;
        protected GameObject RedeemButtonTutorialArrow;
         
        /// <summary>
        /// Only stores the references; no tutorial work starts until StartTutorial.
        /// </summary>
        public void Initialize(CommandPool commandPool, ModifierManager modifierManager, ISimulator simulator,
            ArmySpawner armySpawner, ArmyControl armyControl, global::Combat.CombatActionProcessor combatActionProcessor,
            CombatBuildingManager combatBuildingManager)
        {
            CommandPool = commandPool;
            ModifierManager = modifierManager;
            Simulator = simulator;
            ArmySpawner = armySpawner;
            ArmyControl = armyControl;
            CombatActionProcessor = combatActionProcessor;
            CombatBuildingManager = combatBuildingManager;
        }

        public abstract void StartTutorial();

        protected void CleanUpRedundantTutorialArrow()
        {
            // Matches Unity's default name for an instantiated prefab. Only the first match is
            // destroyed, and a renamed instance is not found.
            var tutorialArrow = GameObject.Find(TutorialArrowPrefab.name + "(Clone)");
            
            if (tutorialArrow != null)
                Destroy(tutorialArrow);
        }
    }
}
