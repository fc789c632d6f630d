/*
 * Input for the second ViewSquadButton.Display call. It holds time-to-fill keyframes for the bar,
 * an empty-squad flag, and seconds of portal construction left, where zero or less means none.
 * TimerBarValues must not be empty.
 */
using System.Collections.Generic;

namespace LpClient.ViewState {
    public class ViewSquadTrainingData
    {
        public IDictionary<float, float> TimerBarValues;
        public bool IsEmpty;
        public float TimeTillConstructionFinished;

        public ViewSquadTrainingData(IDictionary<float, float> timerBarValues, bool isEmpty, float timeTillConstructionFinished)
        {
            TimerBarValues = timerBarValues;
            IsEmpty = isEmpty;
            TimeTillConstructionFinished = timeTillConstructionFinished;
        }
    }
}
