/*
 * Base for timed visual effects, holding the duration, the curve that shapes progress and a
 * completion callback that defaults to an empty action.
 */
using UnityEngine;

namespace LpClient.UIRevamped._Generic
{
    public abstract class ChangeEffect : MonoBehaviour
    {
        public float Duration = 1f;
        public AnimationCurve ChangeCurve;
        public System.Action OnEffectEnded = () => {};

        protected virtual void OnDisable()
        {
        }
    }
}
