/*
 * At random intervals, flips the spin direction of the ObjectRotation on the same object. In Awake
 * it draws a delay between MinDirectionChangeTime and MaxDirectionChangeTime, registers it with
 * the Timer and starts the timer. Each timer event reverses RotateClockwise, registers a fresh
 * random delay and raises OnRotationChanged with the new direction.
 */
using LpClient.Utility.Generic;
using UnityEngine;

namespace LpClient.Effects
{
	[RequireComponent(typeof(ObjectRotation))]
	[RequireComponent(typeof(Timer))]
	public class RotationDirectionChanger : MonoBehaviour
	{
		public float MinDirectionChangeTime;
		public float MaxDirectionChangeTime;
		public event RotationEvent OnRotationChanged = (bool a) => { };
		private Timer _timer;
		private ObjectRotation _objectRotation;

		private void Awake()
		{
			_objectRotation = GetComponent<ObjectRotation>();
			_timer = GetComponent<Timer>();

			// Unity's float Random.Range includes both ends, so equal Min and Max give a fixed
			// interval.
			float randomTime = Random.Range(MinDirectionChangeTime, MaxDirectionChangeTime);

			_timer.RegisterNotification(randomTime);
			_timer.StartTimer();
			_timer.OnTimerEvent += ChangeDirection;
		}

		private void ChangeDirection()
		{
			float randomTime = Random.Range(MinDirectionChangeTime, MaxDirectionChangeTime);

			_timer.RegisterNotification(randomTime);
			_objectRotation.RotateClockwise = !_objectRotation.RotateClockwise;
			OnRotationChanged.Invoke(_objectRotation.RotateClockwise);
		}

		/// <summary>
		/// Besides flipping at once, this also registers a new random delay with the Timer.
		/// </summary>
		public void ForceChangeDirection()
		{
			ChangeDirection();
		}

		public delegate void RotationEvent(bool isRotatingClockwise);
	}
}
