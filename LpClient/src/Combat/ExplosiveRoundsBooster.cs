/*
 * Holds a timed bonus to damage. StartBoost sets ExtraDamage and starts the timer. OnUpdate counts
 * elapsed time, and once the duration is reached it resets ExtraDamage to 0 and stops the color
 * effect.
 */
using Common.MathUtils.FixedPointMath;

namespace Combat
{
    public class ExplosiveRoundsBooster
    {
        private FInt _totalDuration;
        private FInt _currentDuration;
        
        private readonly IUnitColorEffect _view;
        private bool _isOn;

        public ExplosiveRoundsBooster(IUnitColorEffect view)
        {
            _view = view;
        }

        public int ExtraDamage { get; private set; }

        /// <summary>
        /// A restart replaces the duration and damage but does not reset the elapsed time. The
        /// elapsed time is cleared only when the boost expires, so a restart during a boost keeps
        /// counting from where it was.
        /// </summary>
        public void StartBoost(FInt duration, int damage)
        {
            _totalDuration = duration;
            ExtraDamage = damage;
            _isOn = true;

            _view.AddToColorController();
        }

        public void OnUpdate(FInt deltaTime)
        {
            if (!_isOn)
                return;

            _currentDuration += deltaTime;
            if (_currentDuration >= _totalDuration)
            {
                _currentDuration = new FInt(0);
                StopBoost();
            }
        }

        private void StopBoost()
        {
            _view.StopCompletely();
            ExtraDamage = 0;
            _isOn = false;
        }
    }
}
