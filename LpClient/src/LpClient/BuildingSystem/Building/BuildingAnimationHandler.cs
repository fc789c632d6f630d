/*
 * Fires the Animator trigger StartIdle again and again while enabled, with a randomized wait
 * between triggers. The wait is drawn once in Start as interval plus a value within
 * ±intervalRandomRange. With the defaults 3 and 1 it lies between 2 and 4 seconds, and it stays
 * the same for later repeats.
 */
using UnityEngine;

namespace LpClient.BuildingSystem.Building
{
    public class BuildingAnimationHandler : MonoBehaviour
    {
        public float interval = 3f;
        public float intervalRandomRange = 1f;

        private float _timer = 0;
        private float _nextInterval;
        private Animator _animator;

        /// <summary>
        /// While false, the timer stops accumulating and no trigger fires; it later resumes from
        /// where it stopped.
        /// </summary>
        private bool _isEnabled = true;

        public bool IsEnabled
        {
            get { return _isEnabled; }
            set { _isEnabled = value; }
        }

        private void Start()
        {
            _animator = GetComponent<Animator>();
            _nextInterval = interval + Random.Range(-intervalRandomRange, intervalRandomRange);
        }

        private void Update()
        {
            if (_isEnabled)
            {
                // Compared before this frame's time is added, so the trigger fires on the first
                // frame after the interval is exceeded, and the timer restarts from zero.
                if (_timer > _nextInterval)
                {
                    _timer = 0;
                    playAnimation();
                }
                _timer += Time.deltaTime;
            }
        }

        private void playAnimation()
        {
            _animator.SetTrigger("StartIdle");
        }
    }
}
