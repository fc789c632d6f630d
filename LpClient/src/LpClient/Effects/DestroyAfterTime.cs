/*
 * Removes its object a set time after Start, either at once or, with ScaleDown, by shrinking it
 * each frame until its x scale reaches zero.
 */
using UnityEngine;

namespace LpClient.Effects
{
	public class DestroyAfterTime : MonoBehaviour
	{
        public float timeTillDestroy = 2f;
        public float ScaleDownSpeed = 5;
        public bool ScaleDown;

        bool _isScaling;
		
		void Start()
		{
			// Called by name, so renaming selfDestruct stops the timer without any compile error.
			Invoke("selfDestruct", timeTillDestroy);
		}

		void selfDestruct()
        {
            if (!ScaleDown)
            {
                Destroy(gameObject);
            }
            else
            {
                _isScaling = true;
            }
		}

	    void Update()
	    {
	        if (_isScaling)
	        {
                var scale = transform.localScale;
	            // All axes shrink equally, so at scale 1 and speed 5 the object is gone after
	            // about 0.2 seconds.
	            var decrements = Time.deltaTime * ScaleDownSpeed;
                transform.localScale = new Vector3(scale.x - decrements, scale.y - decrements, scale.z - decrements);
	            if (scale.x <= 0)
	            {
	                Destroy(gameObject);
	            }
	        }
	    }
	}
}
