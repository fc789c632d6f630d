/*
 * Shows a combat countdown in a label. Each start method activates the object, picks the localized
 * text and writes the starting time into its Time placeholder. DisplayTimer then rewrites the
 * label with the time remaining, which is the total minus the elapsed time and never goes below
 * zero. SetTimeOver raises OnTimerFinished for listeners.
 */
using System;
using System.Diagnostics;
using Combat;
using Combat.Timers;
using UnityEngine;
using LpClient.Combat;
using LpClient.Utility;
using FInt = Common.MathUtils.FixedPointMath.FInt;

namespace LpClient.Combat.Timers
{
    public class CombatTimerComponent : MonoBehaviour, ICombatTimerView
    {
        public event CombatTimer.CombatTimerEvent OnTimerFinished = () => { };
        
        private TimeSpan _currentTimeSpan;
        public UILabel TimerText;
        /// <summary>
        /// Template holding a Time placeholder, replaced by the formatted time span in every label
        /// update.
        /// </summary>
        public string Text = string.Empty;

        public void DisableTimer()
        {
            CombatLog.Debug("Disabling timer " + transform.name);
            
            gameObject.SetActive(false);
        }

        public void StartDeploymentTimer(FInt totalTime)
        {
            CombatLog.Debug("Enabling timer " + transform.name);
            
            gameObject.SetActive(true);

            Text = Localization.LocalizationManager.Instance.Attack.CombatBeginIn;

            // One second is taken off the total before showing it, so a total of 30 seconds first
            // shows 29.
            TimerText.text = StringLogic.Process(Text, "Time", 
                TimeFormatter.ConvertTimeSpan(TimeSpan.FromSeconds(totalTime.ToDouble() - 1d)));
        }
        
        public void StartGameTimer(FInt totalTime)
        {
            gameObject.SetActive(true);

            Text = Localization.LocalizationManager.Instance.Attack.TimeLeft;

            TimerText.text = StringLogic.Process(Text, "Time", 
                TimeFormatter.ConvertTimeSpan(TimeSpan.FromSeconds(totalTime.ToDouble() - 1d)));
        }

        public void SetTimeOver()
        {
            // Raising the event needs no null check, because the event starts with an empty
            // handler.
            OnTimerFinished();
        }
        
        public double GetMax(double d1, double d2)
        {
            return d1 > d2 ? d1 : d2;
        }
        
        public void DisplayTimer(FInt timer, FInt totalTime)
        {
            // Example: with a total of 60 and an elapsed timer of 75, 60 − 75 = −15 is floored to
            // 0, so the label shows zero rather than a negative time.
            var timeRemain = GetMax(0, totalTime.ToDouble() - timer.ToDouble());

            _currentTimeSpan = TimeSpan.FromSeconds(timeRemain);
            TimerText.text = StringLogic.Process(Text, "Time", TimeFormatter.ConvertTimeSpan(_currentTimeSpan));
        }
    }
}
