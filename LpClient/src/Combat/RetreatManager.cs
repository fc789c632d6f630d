/*
 * Runs the retreat button as a small state machine. Before the deploy timer finishes, a press
 * cancels the attack: it reports a retreat, resets the deploy timer and raises OnAttackCancelled.
 * After that point, the first press only switches the view to a confirm state. A second press
 * orders the army to retreat, reports it, sets RetreatConfirmed and raises OnRetreat.
 * OnRetreatCompleted follows when the army reports that its units have retreated.
 */
using Common.MathUtils.FixedPointMath;

namespace Combat
{
    public class RetreatManager
    {
        public delegate void RetreatEvent();
        public event RetreatEvent OnAttackCancelled = delegate { };
        public event RetreatEvent OnRetreat = delegate { };
        public event RetreatEvent OnRetreatCompleted = delegate { };

        private readonly IRetreatView _retreatView;
        private readonly ArmyControl _armyControl;
        private readonly IActionListener _actionListener;
        private readonly CombatTimerManager _combatTimerManager;
        private bool _confirmed;
        private bool _retreatPressed;
        private bool _attackStarted;

        public RetreatManager(IRetreatView retreatView, ArmyControl armyControl, IActionListener actionListener, CombatTimerManager combatTimerManager)
        {
            _retreatView = retreatView;
            _armyControl = armyControl;
            _actionListener = actionListener;
            _combatTimerManager = combatTimerManager;

            // The end of the deploy timer is what marks the attack as started.
            _combatTimerManager.DeployTimer.OnTimerFinished += OnAttactStart;
            _armyControl.OnUnitsRetreated += OnUnitsRetreated;
        }

        public bool RetreatConfirmed
        {
            get { return _confirmed; }
        }

        private void OnAttactStart()
        {
            _retreatView.SetRetreat();
            _attackStarted = true;
        }

        private void OnUnitsRetreated()
        {
            OnRetreatCompleted();
        }

        public void HandleRetreatPressed()
        {
            // _retreatPressed is never cleared, so every press after the confirming one repeats
            // the full retreat.
            if (_retreatPressed)
            {
                _retreatView.SetRetreat();
                _armyControl.Retreat();
                _actionListener.OnRetreat();
                _confirmed = true;
                OnRetreat();
            }
            else if (!_attackStarted)
            {
                _actionListener.OnRetreat();
                // Resetting the deploy timer returns the fight to the pre-attack phase.
                _combatTimerManager.DeployTimer.Reset();
                OnAttackCancelled();
            }
            else
            {
                _retreatView.SetConfirm();
                // RetreatConfirmed stays false while the view waits for the second press.
                _confirmed = false;
                _retreatPressed = true;
            }
        }
    }
}
