/*
 * Base for the per-scene checkers: a subclass picks in ExecuteTutorial the tutorial that fits
 * NextCheckpoint, and ActivateTutorial starts it and remembers it so TryStopActiveTutorial can
 * abort it later.
 */
using Common.Tutorial;
using UnityEngine;

namespace LpClient.Tutorial.TutorialChecker
{
    public abstract class AbstractTutorialChecker : MonoBehaviour
    {
        /// <summary>
        /// Debug switch that makes TryStartTutorial do nothing; ExecuteDebugTutorial ignores it.
        /// </summary>
        [Header("Debug")]
        public bool Disable = false;
        public GenericTutorialManager TutorialToExecute;

        private GenericTutorialManager _currentActiveTutorialManager;

        protected CheckpointManager CheckpointManager
        {
            get { return LpClient.GameEvents.ClientCache.CheckpointManager; }
        }

        /// <summary>
        /// Asks the shared manager afresh on each read, so two reads can differ if progress changes
        /// in between.
        /// </summary>
        public TutorialCheckpoint? NextCheckpoint
        {
            get
            {
                var nextCheckpoint = CheckpointManager.GetNextCheckPoint();
                return nextCheckpoint;
            }
        }

        public void TryStartTutorial()
        {
            if(!Disable)
                ExecuteTutorial();
        }

        protected abstract void ExecuteTutorial();

        /// <summary>
        /// Null managers are ignored; the remembered manager is replaced without aborting it, and
        /// only ExecuteDebugTutorial stops the old one first.
        /// </summary>
        protected virtual void ActivateTutorial(GenericTutorialManager tutorialManager)
        {
            if (tutorialManager != null)
            {
                _currentActiveTutorialManager = tutorialManager;
                tutorialManager.StartTutorial(this);
            }
        }

        public void ExecuteDebugTutorial()
        {
            if (TutorialToExecute != null)
            {
                TryStopActiveTutorial();
                ActivateTutorial(TutorialToExecute);
            }
        }

        public void TryStopActiveTutorial()
        {
            if (_currentActiveTutorialManager != null)
            {
                _currentActiveTutorialManager.AbortTutorial("Switching scene. Aborting active tutorial");
                _currentActiveTutorialManager = null;
            }
        }
    }
}
