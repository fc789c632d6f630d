/*
 * Plays the sound chosen in the inspector through the AudioManager singleton whenever
 * TriggerPlaySound is called.
 */
using UnityEngine;
using LpClient;
using LpClient.Utility.Generic;

namespace LpClient.Audio
{
    public class SoundTrigger : MonoBehaviour
    {
        public SoundName Sound;

        public void TriggerPlaySound()
        {
            SingletonMonoBehaviourSimple<AudioManager>.Instance.PlaySound(Sound);
        }
    }
}
