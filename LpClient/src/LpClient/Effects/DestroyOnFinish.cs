/*
 * Destroys its object once the Animator's base layer is no longer in the named state, including
 * when the layer never entered it.
 */
using UnityEngine;

namespace LpClient.Effects
{
	public class DestroyOnFinish : MonoBehaviour
	{
        public string animationName = "ExplosionAnimation";

        Animator _animator;
		
		void Start()
		{
            _animator = GetComponent<Animator>();
		}

	    void Update()
	    {
	        if (!_animator.GetCurrentAnimatorStateInfo(0).IsName(animationName))
	        {
	            Destroy(gameObject);
	        }
	    }
	}
}
