using System;

namespace LpClient.NewInputSystem.InputProcessingWrapper.TouchRecognizer
{
    /// <summary>
    /// Tap on top of TouchKit: a touch that ends within MaxDurationInSeconds and moves less than
    /// MaxDeltaMovement pixels. reset drops the touch being tracked, so it can no longer finish as
    /// a tap.
    /// </summary>
    public class TapRecognizer : TKAbstractGestureRecognizer
    {
        public event Action<TapRecognizer> GestureRecognizedEvent;

        public readonly float MaxDurationInSeconds;
        public readonly float MaxDeltaMovement;

        public TapRecognizer(float maxDurationInSeconds, float maxDeltaMovement)
        {
            MaxDurationInSeconds = maxDurationInSeconds;
            MaxDeltaMovement = maxDeltaMovement;
        }

        public void reset()
        {
            _trackingTouches.Clear();
        }
    }
}
