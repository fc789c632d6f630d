/*
 * Fires a GameSessionTimerEvent about every TimerEventIntervalSeconds of wall-clock UTC time since
 * this component awoke. Each event carries the total session seconds and the seconds since the
 * previous event.
 */
using System;
using LpClient.GameEvents;
using LpClient.Utility.Generic;
using UnityEngine;

namespace LpClient.GameSystems.GameSessionTimer
{
    public class GameSessionTimer : SingletonMonoBehaviourSimple<GameSessionTimer>
    {
        #region Interval Config
        /// <summary>
        /// This field is static, so it is shared by every instance; changing it mid-session
        /// rescales the interval count on the next frame.
        /// </summary>
        public static float TimerEventIntervalSeconds = 5f;
        #endregion
        #region Private Fields

        private DateTime _timeStartSession;

        private int _lastCount;

        private DateTime _lastTimeStamp;

        private float _secondsFromStartSession;

        #endregion

        #region Lifecycle
        protected override void Awake()
        {
            base.Awake();

            _timeStartSession = DateTime.UtcNow;
            _lastTimeStamp = DateTime.UtcNow;
        }

        private void Update()
        {
            _secondsFromStartSession = (float)(DateTime.UtcNow - _timeStartSession).TotalSeconds;

            var diffCount = _secondsFromStartSession / TimerEventIntervalSeconds;
            
            // Trace with an interval of 5: _lastCount starts at 0, so the first frame with any
            // elapsed time fires and sets it to 1. The next event comes once elapsed time passes
            // 5s, setting it to 2, then past 10s, and so on.
            if (diffCount > _lastCount)
            {
                _lastCount = Mathf.FloorToInt(diffCount) + 1;
                
                var diffFromLastTimeStamp = (float)(DateTime.UtcNow - _lastTimeStamp).TotalSeconds;
                _lastTimeStamp = DateTime.UtcNow;

                var gameEvent = new GameSessionTimerEvent(_secondsFromStartSession, diffFromLastTimeStamp);
                
                Events.Fire(gameEvent);
            }
        }
        #endregion
    }
}
