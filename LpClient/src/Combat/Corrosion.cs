/*
 * Applies damage over time to a Health, with a random chance to apply and with stacking.
 * StartCorrosion rolls the chance. The first success fixes damage, interval and duration, and
 * every success adds a stack and restarts the duration timer; while the corrosion is on, the
 * parameters of later successes are ignored. OnUpdate deals damage × stacks at each interval.
 * After the duration it sheds one stack per frame and stops at zero.
 */
using Common.MathUtils.FixedPointMath;
using Common.Utilities;

namespace Combat
{
    public class Corrosion
    {
        private FInt _totalDuration;
        private FInt _currentDuration;
        private FInt _durationSinceInterval;
        private int _damagePerInterval;
        private FInt _interval;

        private readonly Health _health;
        private readonly IUnitColorEffect _view;
        private bool _isOn;
        private int _stackedCorrosions;

        private readonly IRandomGenerator _randomGenerator;
        
        public Corrosion(IUnitColorEffect corrosionView, Health health, IRandomGenerator randomGenerator)
        {
            _view = corrosionView;
            _health = health;
            _randomGenerator = randomGenerator;
        }

        public void StartCorrosion(FInt durationSeconds, FInt interval, int damage, int chancePercentage)
        {
            var success = CheckIfSuccess(chancePercentage);

            // A failed roll changes nothing. A new corrosion sets stacks to 0, and extending then
            // raises it to 1.
            if (success)
            {
                if (!_isOn)
                {
                    _damagePerInterval = damage;
                    _totalDuration = durationSeconds;
                    _interval = interval;
                    _isOn = true;
                    _view.AddToColorController();
                    _currentDuration = new FInt(0);
                    _stackedCorrosions = 0;
                }

                ExtendCorrosion();
            }
        }

        /// <summary>
        /// ExtendCorrosion adds a stack and restarts the timer even while off, but it does not turn
        /// the effect on.
        /// </summary>
        public void ExtendCorrosion()
        {
            _currentDuration = new FInt(0);
            _stackedCorrosions++;
        }

        public void OnUpdate(FInt deltaTime)
        {
            if (!_isOn)
                return;

            // The interval timer is never reset when a corrosion starts, so leftover time carries
            // over. Any overshoot is dropped: with an interval of 1 and deltas of 0.4, damage
            // lands at 1.2 and the timer restarts from 0.
            _durationSinceInterval += deltaTime;
            if (_durationSinceInterval >= _interval)
            {
                _durationSinceInterval = new FInt(0);
                TakeDamage();
            }

            _currentDuration += deltaTime;
            if (_currentDuration >= _totalDuration)
            {
                // _currentDuration is not reset here, so each later frame removes another stack.
                // Three stacks end three updates after expiry, and damage still scales with the
                // stacks that remain.
                _stackedCorrosions--;

                if (_stackedCorrosions == 0)
                {
                    EndCorrosion();
                }
            }
        }

        private bool CheckIfSuccess(int chancePercentage)
        {
            var randomValue = _randomGenerator.GetNext(0, 100);
            // A roll at or below chancePercentage counts as a success.
            if (randomValue <= chancePercentage)
            {
                return true;
            }

            return false;
        }

        private void TakeDamage()
        {
            // For 5 damage per interval with 2 stacks, each tick deals 10.
            _health.TakeDamage(new ProjectileDamageData(true, _damagePerInterval * _stackedCorrosions));
        }

        private void EndCorrosion()
        {
            CombatLog.Debug("Ending corrosion");
            _isOn = false;
            _view.StopCompletely();
        }
    }
}
