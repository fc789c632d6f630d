/*
 * Gives the ObjectRotation on the same object a random Speed between MinRotationSpeed and
 * MaxRotationSpeed. It does this once in Awake and again on every Timer event. It does not
 * register or start the timer itself.
 */
using LpClient.Utility.Generic;
using UnityEngine;

namespace LpClient.Effects
{
	[RequireComponent(typeof(ObjectRotation))]
	[RequireComponent(typeof(Timer))]
	public class RotationSpeedChanger : MonoBehaviour
	{
		public float MinRotationSpeed;
		public float MaxRotationSpeed;
		private Timer _timer;
		private ObjectRotation _objectRotation;

		private void Awake()
		{
			_objectRotation = GetComponent<ObjectRotation>();
			_timer = GetComponent<Timer>();

			_timer.OnTimerEvent += ChangeSpeed;
			ChangeSpeed();
		}

		private void ChangeSpeed()
		{
			float speed = Random.Range(MinRotationSpeed, MaxRotationSpeed);
			_objectRotation.Speed = speed;
		}
	}
}
