/*
 * Plays the sound chosen in the inspector through the AudioManager singleton, either when
 * TriggerPlaySound is called directly or when an OnClick message reaches this object.
 */
using UnityEngine;
using LpClient;
using LpClient.Utility.Generic;

namespace LpClient.Audio
{
    public class SoundTriggerUIButton : MonoBehaviour
    {
        public SoundName Sound;

        public void TriggerPlaySound()
        {
            SingletonMonoBehaviourSimple<AudioManager>.Instance.PlaySound(Sound);
        }

        void OnClick()
        {
            TriggerPlaySound();
        }
    }
}
