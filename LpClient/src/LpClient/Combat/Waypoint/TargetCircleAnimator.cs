/*
 * Plays an expanding-ring target marker. On Start it optionally adds a glow child, then spawns
 * circle children, one every CircleSpawnDelay seconds. Each circle grows and fades through
 * WaypointCircleAnimation and destroys itself at full size. The glow is destroyed when the circle
 * spawned while the list reached CircleCount grows to full size.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

namespace LpClient.Combat.Waypoint
{
    public class TargetCircleAnimator : MonoBehaviour
    {
        #region Inspector fields
        
        public int CircleCount = 5;
        public float IncreaseSpeed = 1f;
        public float CircleSpawnDelay = 0.2f;
        public float FadeSpeed = 2f;
        public float CircleMaxSize = 1.6f;
        public bool OverrideCircleColor;
        public Color CircleColor;
        public bool DontUseGlowEffect;
        
        public GameObject GlowPrefab;
        public GameObject CirclePrefab;
        #endregion
        private List<GameObject> _spawnedCircles;
        private GameObject _glow;

        private void Start()
        {
            _spawnedCircles = new List<GameObject>();
            if (!DontUseGlowEffect)
            {
                _glow = (GameObject) Instantiate(GlowPrefab);                
                _glow.transform.parent = transform;
            }            

            StartCoroutine(CreateRing());
        }

        private IEnumerator CreateRing()
        {
            Spawn();

            yield return new WaitForSeconds(CircleSpawnDelay);

            // Counts only circles still alive, since each removes itself at full size; if circles
            // finish before the ring is built, more than CircleCount are spawned.
            if (_spawnedCircles.Count < CircleCount)
            {
                yield return StartCoroutine(CreateRing());
            }
        }

        private void Spawn()
        {
            var circleObj =  (GameObject)Instantiate(CirclePrefab);
            circleObj.transform.position = transform.position;
            circleObj.transform.parent = transform;
            
            _spawnedCircles.Add(circleObj);
            var circle = circleObj.GetComponent<WaypointCircleAnimation>();

            // Overwrites the public CircleColor field with white whenever the override is off.
            if (!OverrideCircleColor)
            {
                CircleColor = Color.white;
            }

            circle.MaxSize = CircleMaxSize;
            circle.IncreaseSpeed = IncreaseSpeed;
            circle.StartFade(FadeSpeed, CircleColor);

            // Captures the list size right after this circle was added. For example, with
            // CircleCount 5, the circle that made the list hold five destroys the glow when it
            // reaches full size.
            int ringNumber = _spawnedCircles.Count;
            circle.OnCircleMaxSize += () =>
            {
                _spawnedCircles.Remove(circle.gameObject);
                Destroy(circle.gameObject);

                if (ringNumber == CircleCount)
                {
                    Destroy(_glow);
                }
            };
        }
    }
}
