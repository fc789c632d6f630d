/*
 * Holds one music clip with its volume and plays it on the single music AudioSource owned by
 * AudioManager, so starting any MusicPlayer replaces whatever music was playing. The three Play
 * overloads differ only in where playback starts: from the beginning, at a time in seconds, or at
 * a sample index.
 */
using System;
using LpClient;
using LpClient.Utility.Generic;
using UnityEngine;

namespace LpClient.Audio
{
    [Serializable]
    public class MusicPlayer
    {
        public AudioSource LoopAudioSource
        {
            get
            {
                return SingletonMonoBehaviourSimple<AudioManager>.Instance.MusicAudioSource;
            }
        }
        public AudioClip Audio;
        public MusicName Type;

        public void Play()
        {
            LoopAudioSource.Stop();
            LoopAudioSource.clip = this.Audio;
            // The effective volume is this clip's Volume scaled by the master music volume, e.g.
            // 0.5 × 0.8 = 0.4.
            LoopAudioSource.volume = Volume * SingletonMonoBehaviourSimple<AudioManager>.Instance.MusicMasterVolume;
            LoopAudioSource.Play();
        }

        public void Play(float offset)
        {
            LoopAudioSource.Stop();
            LoopAudioSource.clip = this.Audio;
            LoopAudioSource.volume = Volume * SingletonMonoBehaviourSimple<AudioManager>.Instance.MusicMasterVolume;

            LoopAudioSource.time = offset;
            LoopAudioSource.Play();
        }

        public void Play(int offsetSamples)
        {
            LoopAudioSource.Stop();
            LoopAudioSource.clip = this.Audio;
            LoopAudioSource.volume = Volume * SingletonMonoBehaviourSimple<AudioManager>.Instance.MusicMasterVolume;

            LoopAudioSource.timeSamples = offsetSamples;
            LoopAudioSource.Play();
        }

        public float Volume = 1;
    }
}
