/*
 * Moves an object along a quadratic Bezier curve from a start point to an end point over a set
 * duration, while curves drive its scale and the alpha of its sprites. StartBezier sets up a run.
 * Each update then places the object, scales it, fades it and samples the position slightly ahead
 * into NextPosition. The middle control point is offset from the start along a direction turned by
 * a random angle inside the spray cone. Updates come from Unity's Update unless SetManualUpdate
 * hands them to a caller of OnUpdate.
 */
using LpClient.Utility;
using LpClient.Utility.Generic;
using UnityEngine;

namespace LpClient.Effects
{
    public class Bezier : MonoBehaviour
    {
        public bool UseInWorldSpace;

        public AnimationCurve VelocityCurve;
        public AnimationCurve AlphaCurve;
        public AnimationCurve SizeCurve;

        /// <summary>
        /// Outputs the destination position of the object in the last frame
        /// </summary>
        public Vector3 NextPosition { get; private set; }

        public float SprayConeAngle;

        public Vector2 direction;

        public UI2DSprite[] Ui2DSprites;
        public UISprite UiSprites;

        public float BezierPointDistance;

        private Vector3 _start, _end, _directionVector;
        private float _time, _duration;
        private float _randomAngle;
        private Quaternion _startingQuaternion;
        private bool _isStarted;
        private bool _handleDestroying;
        private bool _isManuallyUpdated;
        private bool _isRecyclable;

        private void Awake()
        {
            if (UseInWorldSpace)
            {
                // In world space the control point is pushed along Vector3.back; otherwise the 2D
                // direction set in the inspector is used.
                _startingQuaternion = Quaternion.Euler(UnityEngine.Camera.main.transform.position);
                _directionVector = Vector3.back;
            }
            else
            {
                _startingQuaternion = Quaternion.identity;
                _directionVector = direction;
            }
        }

        public void StartBezier(Vector3 start, Vector3 end, float duration, bool handleDestroying, bool isRecyclable = false)
        {
            _start = start;
            _end = end;
            _duration = duration;
            // One angle per run, so SprayConeAngle 40 gives a value between -20 and 20 degrees.
            _randomAngle = Random.Range(-SprayConeAngle / 2, SprayConeAngle / 2);
            _time = 0;
            _isStarted = true;
            _handleDestroying = handleDestroying;

            _isRecyclable = isRecyclable;
        }

        /// <summary>
        /// Allows manual calls to be made to OnUpdate, instead of relying on Unity's Update method
        /// </summary>
        public void OnUpdate(float deltaTime)
        {
            if (_isStarted)
            {
                _time += Time.deltaTime;
                var bezierPoint = ModifyPosition();
                ModifyScale();
                ModifyAlpha();
                FindNextPosition(bezierPoint);
                // At the end the object is removed only when the caller asked this component to
                // handle it.
                if (_time >= _duration)
                    Destroy();
            }
        }

        /// <summary>
        /// Turns off Unity's Update method call, and allows a manual call to OnUpdate to be made instead
        /// </summary>
        public void SetManualUpdate()
        {
            _isManuallyUpdated = true;
        }

        private void Update()
        {
            if (!_isManuallyUpdated)
                OnUpdate(Time.deltaTime);
        }

        private Vector3 ModifyPosition()
        {
            // The control point sits BezierPointDistance times the start-to-end distance from the
            // start, so a factor of 0.5 over a 10 unit trip places it 5 units out.
            var bezierPoint = _start + Quaternion.Euler(_startingQuaternion.eulerAngles.x, _startingQuaternion.eulerAngles.y, _startingQuaternion.eulerAngles.z + _randomAngle) * (_directionVector * Vector3.Distance(_start, _end) * BezierPointDistance);

            // VelocityCurve maps normalized time to the curve parameter, so the curve's shape sets
            // the speed profile along the path.
            transform.position = DoBezier(VelocityCurve.Evaluate(_time / _duration), _start, bezierPoint, _end);
            return bezierPoint;
        }

        private void ModifyScale()
        {
            var sizeValue = SizeCurve.Evaluate(_time / _duration);
            transform.localScale = new Vector3(sizeValue, sizeValue, sizeValue);
        }

        private void ModifyAlpha()
        {
            var alpha = AlphaCurve.Evaluate(_time / _duration);
            if (Ui2DSprites != null)
            {
                foreach (var sprite in Ui2DSprites)
                {
                    sprite.color = new Color(sprite.color.r, sprite.color.g, sprite.color.b, alpha);
                }
            }
            if (UiSprites != null)
            {
                UiSprites.color = new Color(UiSprites.color.r, UiSprites.color.g, UiSprites.color.b, alpha);
            } 
        }

        private void FindNextPosition(Vector3 bezierPoint)
        {
            // Looks 0.02 seconds ahead on the same path, so callers can tell which way the object
            // is heading.
            var nextTime = _time + 0.02f;
            NextPosition = DoBezier(VelocityCurve.Evaluate(nextTime / _duration), _start, bezierPoint, _end);
        }

        /// <summary>
        /// Nested linear interpolation: with a=(0,0), control=(2,2), c=(4,0) and t=0.5, the two
        /// midpoints are (1,1) and (3,1), and the result is (2,1).
        /// </summary>
        private Vector3 DoBezier(float t, Vector3 a, Vector3 bezierPoint, Vector3 c)
        {
            var tweenA = Vector3.Lerp(a, bezierPoint, t);
            var tweenB = Vector3.Lerp(bezierPoint, c, t);
            var target = Vector3.Lerp(tweenA, tweenB, t);
            return target;
        }

        private void Destroy()
        {
            if (_handleDestroying)
            {
                // Recyclable objects go back to their pool instead of being destroyed.
                if (_isRecyclable)
                {
                    gameObject.Recycle();
                }
                else
                {
                    Destroy(gameObject);
                }
            }
        }
    }
}
