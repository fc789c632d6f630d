/*
 * Counts a timer up from Timer toward TotalTime using real UTC time and shows the remaining time
 * on whichever of three text targets and the bar are assigned. SetTimeLeft starts from 0, while
 * SetTimer also takes an elapsed value. Both replace the callback and refresh at once. Each update
 * first checks whether the total has been reached. If it has, the callback runs and the
 * GameObject's state is set to false. If not, the timer advances by the time since the last update
 * and the display is redrawn.
 */
using System;
using LpClient.UIRevamped._Generic;
using LpClient.Utility;
using UnityEngine;
using UnityEngine.UI;

namespace LpClient.NewInputSystem.InputProcessingWrapper.UI
{
    public class TimerDisplay : MonoBehaviour
    {
        public UILabel _timerText;
        public Text TimerText;
        public TextMesh TextMesh;
        public AbstractBar Bar;
        public bool Use5MinuteDisplay;

        /// <summary>
        /// Replaced on each SetTimer call, and may become null when no callback is passed.
        /// UpdateTimer checks it for null before calling it.
        /// </summary>
        private Action _timerFinishedCallBack = () => { };
        private DateTime _lastUpdateTime = DateTime.MinValue;
        private double _timer;
        private TimeSpan _currentTimeSpan;

        public double TotalTime { get; private set; }

        public double Timer
        {
            get { return _timer; }
            private set
            {
                _timer = value;
                // Setting the timer also resets the reference time, so the next update does not
                // add time from before the set.
                _lastUpdateTime = DateTime.UtcNow;
            }
        }

        private void Update()
        {
            UpdateTimer();
        }

        /// <summary>
        /// Use it to display the time left
        /// </summary>
        /// <param name="timeRemaining"></param>
        public void SetTimeLeft(double timeRemaining, Action callBack = null)
        {
            // Counting starts at 0. For example, SetTimeLeft(90) gives Timer 0 and TotalTime 90.
            SetTimer(0, timeRemaining, callBack);
        }

        public void SetTimeLeft(TimeSpan timeSpan, Action callBack = null)
        {
            SetTimeLeft(timeSpan.TotalSeconds, callBack);
        }

        /// <summary>
        /// Use it when you are have a sense what the status of the timer is and the total time is
        /// </summary>
        /// <param name="timer"></param>
        /// <param name="totalTime"></param>
        public void SetTimer(double timer, double totalTime, Action callBack = null)
        {
            Timer = timer;
            TotalTime = totalTime;

            // Set CallBack
            _timerFinishedCallBack = callBack;

            UpdateTimer();
        }

        private void UpdateTimer()
        {
            // The check runs before the timer advances. On the update where the timer passes the
            // total, the display shows 0 left, and the callback runs on the following update. The
            // callback runs on every update that finds the timer at or past the total.
            if (_timer >= TotalTime)
            {
                // if timer apex and exist, call callback function
                if (_timerFinishedCallBack != null)
                {
                    try
                    {
                        _timerFinishedCallBack();
                    }
                    catch (Exception e)
                    {
                        if (e.InnerException != null)
                        {
                            Debug.LogError(e.InnerException.Message);
                        }
                        Debug.LogError(e.Message);
                    }
                }
                // disable timer
                gameObject.SetState(false);

                // no time left, nothing to display, return!
                return;
            }

            try
            {
                // The elapsed time is measured with the wall clock from the last update, so time
                // that passes while Update is not being called is still counted when updates
                // resume. For example, 30 seconds after SetTimeLeft(90) the timer is about 30.
                _timer = GetMax(0, _timer + (DateTime.UtcNow - _lastUpdateTime).TotalSeconds);
                DisplayTimer();
            }
            catch (Exception e)
            {
                if (e.InnerException != null)
                {
                    Debug.LogError(e.InnerException.Message);
                }
                Debug.LogError(e.Message);
            }

            // This is updated even when the try block logs an exception, so the time already added
            // is not counted twice.
            _lastUpdateTime = DateTime.UtcNow;

            gameObject.SetState(true);
        }

        private double GetMax(double d1, double d2)
        {
            return d1 > d2 ? d1 : d2;
        }

        private void DisplayTimer()
        {
            // Remaining time is clamped at zero. For example, Timer 30 and TotalTime 90 give 60
            // seconds.
            double timeLeft = GetMax(0, TotalTime - Timer);

            _currentTimeSpan = TimeSpan.FromSeconds(timeLeft);

            string displayString = string.Empty;
            //convert timestring into a more readable string
            if (Use5MinuteDisplay)
            {
                displayString = TimeFormatter.ConvertTimeSpan5Minute((_currentTimeSpan));
            }
            else
            {
                displayString = TimeFormatter.ConvertTimeSpan((_currentTimeSpan));
            }

            if (_timerText != null)
            {
                //Display it in the overlay timer
                _timerText.text = displayString;
            }

            if (TimerText != null)
            {
                TimerText.text = displayString;
            }

            if (TextMesh != null)
            {
                TextMesh.text = displayString;
            }

            if (Bar != null)
            {
                // The bar shows the elapsed fraction, not the remaining one. For example, 30 of 90
                // gives about 0.33.
                Bar.FillRate = (float)(Timer/TotalTime);
            }
        }
    }
}
