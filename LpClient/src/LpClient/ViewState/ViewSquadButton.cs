/*
 * Drives one squad button. The first Display call initialises the unit-manage button and labels
 * the squad. The second Display call takes training data. It sets the timer, animates the bar
 * through time keyframes in a coroutine, and turns the blink effect on when the squad is empty. It
 * also disables both train buttons while portal construction time remains, and a construction
 * timer turns them back on. ViewSquadButtonData carries the squad number, portal id and portal
 * level used by the first call.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using LpClient.BuildingSystem;
using LpClient.GUI.Toast;
using LpClient.Localization;
using LpClient.NewInputSystem.InputProcessingWrapper.UI;
using LpClient.Utility;
using LpClient.Utility.Generic;
using LpClient.UIRevamped._Generic;
using LpClient.GUI;
using LpClient.UIRevamped.UnitTrain;
using Common.Enum;
using UnityEngine;

namespace LpClient.ViewState {
    internal class ViewSquadButton : MonoBehaviour
    {
        public UILabel SquadNumberLabel;
        public TimerDisplay Timer;
        public AbstractBar SquadBar;
        public Transform BlinkEffect;

        [Header("Construction")]
        public TimerDisplay TimerConstruction;
        public UIButton BigTrainButton;
        public UIButton SmallTrainButton;

        private void OnDisable()
        {
        }

        public void Display(ViewSquadButtonData data)
        {
            GetComponent<UnitManageButton>().Initialize(data.PortalId, data.PortalLevel);
            // SquadNumber is zero-based, so squad 0 is labelled as 1.
            SquadNumberLabel.text = BarrackUnitPresenter.Roman(data.SquadNumber + 1);
        }

        public void Display(ViewSquadTrainingData trainingData)
        {
            // The largest key is the time at which the last fill value is reached, and the timer
            // is set to it. Last throws InvalidOperationException on an empty dictionary.
            var lastPair = trainingData.TimerBarValues.OrderBy(pair => pair.Key).Last();
            Timer.SetTimeLeft(lastPair.Key);
            // The timer is only switched on when time is left. At zero its on/off state is left
            // unchanged.
            if (lastPair.Key > 0)
            {
                Timer.SetState(true);
            }
            // Cancels any bar animation from an earlier Display, so two coroutines never write
            // FillRate at once.
            StopAllCoroutines();
            // Unity cannot start a coroutine on an inactive object. In that case the bar is not
            // animated by this call.
            if (gameObject.activeInHierarchy)
            {
                StartCoroutine(UpdateBar(Timer, SquadBar, trainingData.TimerBarValues));
            }

            BlinkEffect.SetState(trainingData.IsEmpty);

            // Train buttons are only disabled here. With no construction time left, this call does
            // not change their enabled state.
            if (trainingData.TimeTillConstructionFinished > 0)
            {
                ToggleTrainable(false);
                // The completion callback re-enables both train buttons once construction time
                // runs out.
                TimerConstruction.SetTimer(0,trainingData.TimeTillConstructionFinished, () => ToggleTrainable(true));
            }
        }

        public void ExplainDisabled()
        {
            SingletonMonoBehaviourSimple<Toaster>.Instance.CreateNotificationToast(ToastType.CannotTrainUnitPortalUnderConstruction);
        }

        /// <summary>
        /// TImerDisplay is used to getting the current time. The key indicate in how mahy seconds the bar should be filled to the value amount
        /// </summary>
        private IEnumerator UpdateBar(TimerDisplay timer, AbstractBar bar, IDictionary<float, float> values)
        {
            // Values map a time key to a fill rate and are visited in dictionary enumeration
            // order. Example with {0:0, 5:0.2, 10:0.3} at timer 7.5: the segment is 5→10, the
            // ratio is (7.5−5)/5 = 0.5, and the fill is 0.5×(0.3−0.2)+0.2 = 0.25.
            if (values.Count == 0)
            {
                throw new InvalidOperationException("values cant be emptry!");
            }
            // Starts at time 0 with fill 0, so the first segment interpolates from an empty bar.
            var lastPair = new KeyValuePair<float, float>(0, 0);

            foreach (var pair in values)
            {
                // Requiring a larger key than the previous one skips a zero-length segment, such
                // as a first key of 0. This avoids dividing by zero.
                while (timer.Timer < pair.Key && lastPair.Key < pair.Key)
                {
                    var current = (float)timer.Timer;
                    var ratio = (current - lastPair.Key) / (pair.Key - lastPair.Key);
                    bar.FillRate = ratio * (pair.Value - lastPair.Value) + lastPair.Value;
                    // Waits one frame before reading the timer again.
                    yield return null;
                }

                // Snaps to the exact keyframe value, so the bar lands on it even when a frame
                // skipped past the key.
                bar.FillRate = pair.Value;
                lastPair = pair;
            }
            yield return null;
        }

        /// <summary>
        /// The big and small train buttons always share the same enabled state.
        /// </summary>
        private void ToggleTrainable(bool trainable)
        {
            BigTrainButton.SetIsEnabled(trainable);
            SmallTrainButton.SetIsEnabled(trainable);
        }
    }

    /// <summary>
    /// Static identity for a squad button. SquadNumber is zero-based and shown plus one.
    /// </summary>
    internal class ViewSquadButtonData
    {
        public int SquadNumber;
        public Guid PortalId;
        public int PortalLevel;

        public ViewSquadButtonData(int squadNumber, Guid portalId, int portalLevel)
        {
            SquadNumber = squadNumber;
            PortalId = portalId;
            PortalLevel = portalLevel;
        }
    }
}
