/*
 * Moves this object by a fraction of how far the target, the main camera by default, has moved
 * since Start. The offset is added to the pivot's position at Start.
 */
using UnityEngine;

namespace LpClient.Effects
{
	public class ParallaxEffect : MonoBehaviour
	{
		public float EffectSpeed = .2f;
		public Transform target;
		public Transform pivot;

		private Vector3 _originPos;
		private Vector3 _targetOrigin;

		private void Start()
		{
			if (pivot == null)
			{
				pivot = transform;
			}

			if (target == null)
			{
				target = Camera.main.transform;
			}

			_targetOrigin = target.position;
			_originPos = pivot.position;
		}

		private void Update()
		{
			if (target != null)
			{
				// Example: if the camera moves 10 right and EffectSpeed is 0.2, the object sits 2
				// right of the pivot's starting position.
				transform.position = new Vector3
				{
					x = ((target.transform.position.x - _targetOrigin.x) * EffectSpeed) + _originPos.x,
					y = ((target.transform.position.y - _targetOrigin.y) * EffectSpeed) + _originPos.y,
					z = ((target.transform.position.z - _targetOrigin.z) * EffectSpeed) + _originPos.z,
				};
			}
		}
	}
}
