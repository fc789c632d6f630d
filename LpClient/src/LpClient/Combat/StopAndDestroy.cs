/*
 * Halts a moving 2D rigidbody once it strays beyond a radius from where it started, then destroys
 * the object after StopTimeSeconds. The check is off until AreaRadius is assigned, because the
 * setter arms it.
 */
using System.Collections;
using UnityEngine;

namespace LpClient.Combat
{
    public class StopAndDestroy : MonoBehaviour
    {
        public float StopTimeSeconds = 1f;
        
        bool _isOn;
        Vector2 _originalPos;
        float _areaRadius;
        
        public float AreaRadius 
        {
            get
            {
                return _areaRadius;
            }
            set 
            {
                _areaRadius = value;
                // Assigning the radius is the only thing that turns on the distance check in
                // Update.
                _isOn = true;
            }
        }
        
        void Start () 
        {
            // The origin is taken in Start, so the radius is measured from the position at the
            // first frame.
            _originalPos = transform.position;
        }

        void Update () 
        {
            if (_isOn)
            {
                // Measured in the XY plane only, since both points are treated as Vector2.
                if (Vector2.Distance(transform.position, _originalPos) > _areaRadius)
                {
                   GetComponent<Rigidbody2D>().velocity = Vector2.zero;
                    StartCoroutine(WaitAndDestroy());
                }
            }
        }
        
        IEnumerator WaitAndDestroy()
        {
            yield return new WaitForSeconds(StopTimeSeconds);
            Destroy(gameObject);
        }
    }
}
