/*
 * Switches to battle music when the CombatTimerComponent on the same GameObject reports that its
 * timer finished. The handler is attached in OnEnable. Without a timer, only an error is logged
 * and the music never changes from here.
 */
namespace LpClient.Combat
{
    #region Usings

    using global::Combat;

    using LpClient.Audio;
    using LpClient.Combat.Timers;
    using LpClient.Utility;
    using LpClient.Utility.Generic;

    using UnityEngine;

    #endregion

    public class CombatMusic : MonoBehaviour
    {
        private CombatTimerComponent _timer;

        #region Behaviour

        private void OnEnable()
        {
            this._timer = this.GetComponent<CombatTimerComponent>();
            if (this._timer != null)
            {
                // The lambda is not stored, so this handler cannot be removed later.
                this._timer.OnTimerFinished += () =>
                    {
                        SingletonMonoBehaviourSimple<AudioManager>.Instance.PlayMusic(MusicName.Battle);
                    };
            }
            else
            {
                CombatLog.Error("No deployment timer found");
            }
        }

        #endregion
    }
}
