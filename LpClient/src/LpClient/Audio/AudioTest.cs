/*
 * At Awake, plays every configured sound together through the AudioManager singleton, each with
 * its own start offset and volume, so overlapping sounds can be heard side by side.
 */
using UnityEngine;
using LpClient;
using LpClient.Utility.Generic;
using System;

namespace LpClient.Audio
{
    public class AudioTest : MonoBehaviour
    {
        public SoundConfig[] Sounds;

        /// <summary>
        /// Serializable so the Sounds array can be filled in the Unity inspector.
        /// </summary>
        [Serializable]
        public class SoundConfig
        {
            public SoundName SoundName;
            public float Offset;
            public float Volume;
        }

        void Awake()
        {
            PlayAllSoundAtTheSameTime();
        }

        public void PlayAllSoundAtTheSameTime()
        {
            foreach (var soundConfig in Sounds)
            {
                SingletonMonoBehaviourSimple<AudioManager>.Instance.PlaySoundOverride(soundConfig.SoundName, soundConfig.Offset, soundConfig.Volume);
            }
        }
    }
}
