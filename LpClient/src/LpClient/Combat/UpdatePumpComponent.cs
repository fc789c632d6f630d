/*
 * Drives the combat simulator on a timer. StartSimulation schedules OnUpdate with InvokeRepeating
 * and then starts the Simulator, which must be set first. Every tick passes the same deltaTime, so
 * speed changes only shorten the real interval between ticks. Replay and play speed are stored
 * separately, and whichever setter ran last decides the interval.
 */
using System;
using System.Collections;
using Combat;
using UnityEngine;
using Common.MathUtils.FixedPointMath;

namespace LpClient.Combat
{
	public class UpdatePumpComponent : MonoBehaviour, IUpdatePump
	{
		#region Inspector fields

		public float deltaTime = 0.02f;
		
		#endregion

		#region Private fields

		private ReplaySpeed _replaySpeed;
		private PlaySpeed _playSpeed;
		private bool _stopped;

		private const float Delay = 1f;
		
		#endregion

		#region Methods
		
		public void StartSimulation()
		{
            CombatLog.Debug("Starting simulation");
			 InvokeRepeating("OnUpdate", 0f, deltaTime);
			Simulator.StartSimulation();
			// StartSimulation always uses the normal interval, whatever speed was stored.
			_stopped = false;
		}

		public void StopSimulation(Action callBack)
		{
			// Only the first call after a start takes effect; later calls and their callbacks are
			// dropped until StartSimulation clears the flag.
			if (!_stopped)
			{
				StartCoroutine(Stop(callBack));
				_stopped = true;
			}
		}

		private IEnumerator Stop(Action callBack)
		{
            CombatLog.Debug("Stopping simulation after " + Delay + " seconds");

			// Ticking continues during this one-second wait; only then is it cancelled and the
			// callback run.
			yield return new WaitForSeconds(Delay);

			CancelInvoke("OnUpdate");

			callBack.Invoke();
		}

		public ReplaySpeed GetCurrentReplaySpeed()
		{
			return _replaySpeed;
		}

		public ReplaySpeed ChangeReplaySpeed()
		{
			CancelInvoke("OnUpdate");
			// Cycles the underlying value 0, 1, 2 and back to 0; a value with no case below leaves
			// nothing scheduled.
			int speedNumber = ((int)_replaySpeed) + 1;
			if (speedNumber > 2)
				speedNumber = 0;
			
			_replaySpeed = (ReplaySpeed) speedNumber;

            CombatLog.Debug("Speed: " + _replaySpeed);
			switch (_replaySpeed)
			{
				case ReplaySpeed.X1:
					InvokeRepeating("OnUpdate", 0f, deltaTime);
					break;
				case ReplaySpeed.X2:
					InvokeRepeating("OnUpdate", 0f, deltaTime/2);
					break;
				case ReplaySpeed.X4:
					// Example: deltaTime 0.02 gives a tick every 0.005 s, each still advancing the
					// simulation by 0.02, which is four times the normal rate.
					InvokeRepeating("OnUpdate", 0f, deltaTime/4);
					break;
			}

			return _replaySpeed;
		}

		public PlaySpeed GetCurrentPlaySpeed()
		{
			return _playSpeed;
		}

		public PlaySpeed TogglePlaySpeed()
		{
			CancelInvoke("OnUpdate");

			if (_playSpeed == PlaySpeed.X2)
			{
				_playSpeed = PlaySpeed.X1;
				InvokeRepeating("OnUpdate", 0f, deltaTime);
			}
			else
			{
				_playSpeed = PlaySpeed.X2;
				InvokeRepeating("OnUpdate", 0f, deltaTime/2);
			}

			return _playSpeed;
		}

		public void SetPlaySpeed(PlaySpeed speed)
		{
			// Returning early keeps the running schedule from being reset when the speed is
			// unchanged.
			if(speed == _playSpeed)
				return;

			CancelInvoke("OnUpdate");

			_playSpeed = speed;

			switch (speed)
			{
				case PlaySpeed.X2:
					InvokeRepeating("OnUpdate", 0f, deltaTime/2);
					break;
				case PlaySpeed.X1:
				default:
					InvokeRepeating("OnUpdate", 0f, deltaTime);
					break;
			}
		}

		#endregion

		#region Properties

		public ISimulator Simulator { get; set; }

		#endregion

		#region Event handlers

		private void OnUpdate()
		{
			Simulator.OnUpdate (new FInt (deltaTime));
		}

		#endregion 
	}
}
