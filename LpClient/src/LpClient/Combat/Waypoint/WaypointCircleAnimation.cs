/*
 * Animates one waypoint circle. From Awake it grows from MinSize toward MaxSize at IncreaseSpeed
 * per second, and once StartFade is called its alpha drops from 1 at the given rate each frame.
 * Reaching the size limit raises OnCircleMaxSize once and stops both scaling and fading, because
 * Update then returns early. The shrink branch moves toward zero and raises OnCircleMinSize
 * instead.
 */
using UnityEngine;

namespace LpClient.Combat.Waypoint
{
    public class WaypointCircleAnimation : MonoBehaviour
    {
        #region Event handlers

        public delegate void WaypointCircleAnimationEvent();

        /// <summary>
        /// Initialized with empty handlers so they can be invoked without a null check.
        /// </summary>
        public event WaypointCircleAnimationEvent OnCircleMaxSize = () => { };
        public event WaypointCircleAnimationEvent OnCircleMinSize = () => { };

        #endregion
        #region Inspector fields

        public float MaxSize;
        public float MinSize;

        #endregion
        #region Private fields

        private float _alpha = 1f;

        private float _fadeSpeed;
        private bool _isIncreasing = false;
        private bool _isFading = false;
        private Color _color;
        private float _currentScale;
        private SpriteRenderer _spriteRenderer;
        private bool _stopped;
        
        #endregion

        #region Properties

        public float IncreaseSpeed { get; set; }
        public float DecreaseSpeed { get; set; }

        private bool IsIncreasing
        {
            get { return _isIncreasing; }
            set
            {
                // Setting the direction always resumes updates.
                _stopped = false;
                _isIncreasing = value;
            }
        }

        #endregion

        private void Awake()
        {
            _spriteRenderer = GetComponent<SpriteRenderer>();

            // Awake runs during Instantiate, so this uses the prefab's MinSize; callers set
            // MaxSize and IncreaseSpeed afterwards.
            _currentScale = MinSize;

            IsIncreasing = true;
        }

        void Start()
        {
            transform.localScale = new Vector3(_currentScale, _currentScale, _currentScale);
        }

        public void StartFade(float fadeSpeed, Color color)
        {
            _isFading = true;
            _fadeSpeed = fadeSpeed;
            _color = color;

            Fade();
        }

        void Update()
        {
            if (_stopped)
            {
                return;
            }

            ChangeSizeSprite();
            Fade();
        }

        private void ChangeSizeSprite()
        {
            if (IsIncreasing)
            {
                if (_currentScale < MaxSize)
                {
                    // Example: MinSize 0, MaxSize 1.6 and speed 1 take about 1.6 s. The last step
                    // can pass MaxSize, and the event fires on the following frame.
                    _currentScale += IncreaseSpeed*Time.deltaTime;
                }
                else
                {
                    OnCircleMaxSize();
                    _stopped = true;
                }
            }
            else
            {
                if (_currentScale > 0f)
                {
                    _currentScale -= DecreaseSpeed * Time.deltaTime;
                }
                else
                {
                    OnCircleMinSize();
                    _stopped = true;
                }
            }


            transform.localScale = new Vector3(_currentScale, _currentScale, _currentScale);
        }

        private void Fade()
        {
            if (_isFading)
            {
                var tmpColor = _color;

                // Example: a fade speed of 2 reaches alpha 0 after about 0.5 s; alpha keeps
                // falling below 0 until the circle stops.
                _alpha -= _fadeSpeed*Time.deltaTime;
                tmpColor.a = _alpha;

                _spriteRenderer.color = tmpColor;
            }
        }
    }
}
