/*
 * Serializable settings for two effects: a float with a radius and a curve, and a shake with an
 * angle, a curve and a duration.
 */
using System;
using UnityEngine;

namespace LpClient.BuildingSystem
{
    [Serializable]
    public class FloatingEffectConstant
    {
        [Header("Float Effect")]
        public float Radius = 0.15f;

        public AnimationCurve FloatCurve;

        [Header("Shake Effect")]
        public float Angle = 0.2f;

        public AnimationCurve ShakeCurve;
        public float Duration = 15;
    }
}
