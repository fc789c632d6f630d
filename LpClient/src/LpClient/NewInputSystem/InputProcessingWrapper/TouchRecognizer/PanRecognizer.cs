using System;
using UnityEngine;

namespace LpClient.NewInputSystem.InputProcessingWrapper.TouchRecognizer
{
    /// <summary>
    /// Pan on top of TouchKit: recognized once a touch has moved MinDeltaMovement pixels from
    /// PanStartingPoint; DeltaTranslation is the movement since the last report. reset forgets the
    /// pan in progress.
    /// </summary>
    public class PanRecognizer : TKAbstractGestureRecognizer
    {
        public event Action<PanRecognizer> GestureRecognizedEvent;
        public event Action<PanRecognizer> GestureCompleteEvent;

        public readonly float MinDeltaMovement;

        public Vector2 DeltaTranslation { get; private set; }
        public Vector2 PanStartingPoint { get; private set; }

        public PanRecognizer(float minDeltaMovement)
        {
            MinDeltaMovement = minDeltaMovement;
        }

        public void reset()
        {
            _trackingTouches.Clear();
            DeltaTranslation = Vector2.zero;
            PanStartingPoint = Vector2.zero;
        }
    }
}
