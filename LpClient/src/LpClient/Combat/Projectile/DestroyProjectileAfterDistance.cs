/*
 * Stops a projectile once it has moved farther than AreaRadius from where it started, then
 * destroys it delayTime seconds later. The check starts only after AreaRadius is set; until then
 * Update does nothing.
 */
using UnityEngine;

namespace LpClient.Combat.Projectile
{
    public class DestroyProjectileAfterDistance : MonoBehaviour
    {
        private bool _isOn;
        private Vector2 _originalPos;
        private float _areaRadius;
        public float delayTime;

        public float AreaRadius
        {
            get { return _areaRadius; }
            set
            {
                _areaRadius = value;
                // Setting the radius, even to its current value, is what turns the check on.
                _isOn = true;
            }
        }

        void Start()
        {
            // Distance is measured from the position at the time Start runs.
            _originalPos = transform.position;
        }

        // Update is called once per frame
        void Update()
        {
            if (_isOn)
            {
                if (Vector2.Distance(transform.position, _originalPos) > _areaRadius)
                {
                    // Needs a Rigidbody2D on the same object; zeroing its velocity stops the
                    // projectile while it waits for the delay.
                    GetComponent<Rigidbody2D>().velocity = Vector2.zero;

                    Invoke("SelfDestruct", delayTime);
                }
            }
        }

        void SelfDestruct()
        {
            Destroy(gameObject); // Suicide, arg!
        }
    }
}
