using System.Collections.Generic;
using IxneBex.Logging.Common;
using LpClient.Tutorial.TutorialChecker;
using UnityEngine;
using UnityEngine.UI;

namespace LpClient.Tutorial
{
    /// <summary>
    /// Runs one tutorial: its steps are TutorialConstraintSteps below this object, chained through
    /// NextStep, and its modules are the TutorialModules on this object. Starting enables the
    /// modules and the first step; stopping hides every step, disables the modules and gives the
    /// buttons the tutorial took over back their handlers and state.
    /// </summary>
    public class GenericTutorialManager : MonoBehaviour
    {
        private static readonly ILogger Log = LogManager.GetCurrentClassLogger();

        public string MetricCategoryName;
        public TutorialArrow TutorialArrowPrefab;

        public AbstractTutorialChecker TutorialChecker { get; private set; }
        public TutorialButtonStorage TutorialButtonStorage { get; private set; }
        public bool IsRunning { get; private set; }

        private readonly Dictionary<Button, bool> _worldSpaceButtonStates = new Dictionary<Button, bool>();

        private void Awake()
        {
            TutorialButtonStorage = new TutorialButtonStorage();
        }

        public void StartTutorial(AbstractTutorialChecker tutorialChecker)
        {
            TutorialChecker = tutorialChecker;
            IsRunning = true;
            gameObject.SetActive(true);

            foreach (TutorialModule module in GetComponents<TutorialModule>())
            {
                module.EnableModule();
            }

            TutorialConstraintStep firstStep = GetFirstStep();
            if (firstStep != null)
            {
                firstStep.gameObject.SetActive(true);
            }
        }

        public void AbortTutorial(string reason)
        {
            Log.Warn("Tutorial " + name + " aborted: " + reason);
            StopTutorial();
        }

        public void StopTutorial()
        {
            if (!IsRunning)
            {
                return;
            }

            IsRunning = false;

            foreach (TutorialConstraintStep step in GetComponentsInChildren<TutorialConstraintStep>(true))
            {
                step.gameObject.SetActive(false);
            }

            foreach (TutorialModule module in GetComponents<TutorialModule>())
            {
                module.DisableModule();
            }

            TutorialButtonStorage.RestoreAllNguiButtons();

            foreach (KeyValuePair<Button, bool> buttonState in _worldSpaceButtonStates)
            {
                if (buttonState.Key != null)
                {
                    buttonState.Key.interactable = buttonState.Value;
                }
            }
            _worldSpaceButtonStates.Clear();

            if (TutorialArrowPrefab != null)
            {
                TutorialArrowPrefab.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Makes a world-space UI button the tutorial points at usable, remembering whether it was.
        /// </summary>
        public void WorldSpaceUIButtonsEnable(Button button)
        {
            if (button == null)
            {
                return;
            }

            if (!_worldSpaceButtonStates.ContainsKey(button))
            {
                _worldSpaceButtonStates.Add(button, button.interactable);
            }
            button.interactable = true;
        }

        /// <summary>
        /// Gives the button back the state it had before WorldSpaceUIButtonsEnable.
        /// </summary>
        public void WorldSpaceUIButtonsDisable(Button button)
        {
            bool previousState;
            if (button != null && _worldSpaceButtonStates.TryGetValue(button, out previousState))
            {
                button.interactable = previousState;
                _worldSpaceButtonStates.Remove(button);
            }
        }

        /// <summary>
        /// The first step is the one no other step names as its NextStep.
        /// </summary>
        private TutorialConstraintStep GetFirstStep()
        {
            TutorialConstraintStep[] steps = GetComponentsInChildren<TutorialConstraintStep>(true);
            var followers = new HashSet<Transform>();
            foreach (TutorialConstraintStep step in steps)
            {
                if (step.NextStep != null)
                {
                    followers.Add(step.NextStep);
                }
            }

            foreach (TutorialConstraintStep step in steps)
            {
                if (!followers.Contains(step.transform))
                {
                    return step;
                }
            }

            return steps.Length > 0 ? steps[0] : null;
        }
    }
}
