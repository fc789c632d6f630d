/*
 * Makes a bar's length follow CurrentHealth as a fraction of MaxHealth by scaling it on x and
 * sliding it along the line from ZeroTransform toward its starting position. Initialize hides the
 * container and records the starting position and distance, so it must run before ModifyBar, which
 * reveals the container on its first call.
 */
using UnityEngine;

namespace LpClient.Combat.Health
{
    public class HealthBarBase : MonoBehaviour
    {
        public GameObject BarContainer;
        public GameObject BarObject;
        public Transform ZeroTransform;

        protected float CurrentHealth;
        public float MaxHealth { get; set; }

        private bool _isFirstHit = true;
        private float _originalDistanceX;
        private Vector3 _originalPosition;

        /// <summary>
        /// The recorded distance is the length of ZeroTransform's local position, not the gap
        /// between ZeroTransform and the bar.
        /// </summary>
        protected void Initialize()
        {
            _originalPosition = BarObject.transform.localPosition;
            BarContainer.SetActive(false);
            _originalDistanceX = ZeroTransform.localPosition.magnitude;
        }

        protected void ModifyBar()
        {
            //Show bar only after the first hit.
            if (_isFirstHit) {
                if (BarContainer != null) {
                    BarContainer.SetActive(true);
                }
                _isFirstHit = false;
            }
            
            if (BarObject != null)
            {
                // Zero or negative health collapses the bar to zero scale and leaves its position
                // as it was.
                if (CurrentHealth <= 0)
                {
                    BarObject.transform.localScale = Vector3.zero;
                }
                else
                {
                    // With MaxHealth of zero or less both updates are skipped, which avoids a
                    // division by zero and keeps the previous scale.
                    if (MaxHealth > 0)
                    {
                       BarObject.transform.localScale = new Vector3(CurrentHealth / MaxHealth, 1, 1);
                       // Example: CurrentHealth 50 and MaxHealth 100 give x-scale 0.5, with the
                       // bar placed half of _originalDistanceX from ZeroTransform toward its
                       // starting position.
                       BarObject.transform.localPosition = ZeroTransform.localPosition + ((_originalPosition - ZeroTransform.localPosition).normalized * _originalDistanceX * CurrentHealth / MaxHealth);
                    }
                }
            }
        }

    }
}
