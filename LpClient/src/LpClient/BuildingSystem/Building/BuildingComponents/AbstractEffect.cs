/*
 * Base for looping visual effects switched by one flag: assigning IsEffectActive stores the value
 * and calls StartEffect or StopEffect.
 */
using UnityEngine;

namespace LpClient.BuildingSystem.Building.BuildingComponents
{
    public abstract class AbstractEffect : MonoBehaviour
    {
        private bool _isEffectActive;

        public bool IsEffectActive
        {
            get { return _isEffectActive; }

            // Start or stop runs on every assignment, even when the value does not change, so
            // subclasses must tolerate repeated calls.
            set
            {
                _isEffectActive = value;
                if (_isEffectActive)
                {
                    StartEffect();
                }
                else
                {
                    StopEffect();
                }
            }
        }

        protected abstract void StartEffect();
        protected abstract void StopEffect();
    }
}
