/*
 * Describes one sound effect and plays it according to its play style, creating a throwaway
 * AudioSource for each play that destroys itself once finished. A stopwatch started at
 * construction measures time since the last accepted play and gates the throttled styles. Play
 * returns the clip length when OnceAtATime or MultipleAtATime actually plays, and 0 otherwise. The
 * overload that takes a volume replaces Volume for one call only.
 */
using System;
using UnityEngine;
using LpClient;
using System.Diagnostics;
using LpClient.Utility.Generic;

namespace LpClient.Audio
{
    [Serializable]
    public class SoundPlayer
    {
        public AudioClip Audio;
        public SoundName Type;
        public float Volume = 1;
        public AudioPlayStyle PlayStyle;

        public float AudioPitch;
        public float DelayBetween;
        public float[] BurstDelays;
        public float[] BurstPitches;
        public int MultipleCount;
        public bool PitchShifting = false;
        public float PitchRangeMin;
        public float PitchRangeMax;

        /// <summary>
        /// The per-sound volume scaled by the master sound volume from the AudioManager singleton.
        /// </summary>
        private float _actualVolume
        {
            get
            {
                return Volume * SingletonMonoBehaviourSimple<AudioManager>.Instance.SoundMasterVolume;
            }
        }

        /// <summary>
        /// DelayBetween is in seconds while the stopwatch reports milliseconds, e.g. 0.2 becomes
        /// 200.
        /// </summary>
        double DelayBetweenMs
        {
            get
            {
                return DelayBetween * 1000f;
            }
        }

        readonly Stopwatch _stopwatch = new Stopwatch();

        public SoundPlayer()
        {
            _stopwatch.Start();
        }

        /// <summary>
        /// The number of plays started in the current MultipleAtATime window.
        /// </summary>
        int _playingCount = 0;
        public float Play(float offset = 0)
        {
            var finalVolume = _actualVolume;
            var timeToStop = 0f;

            switch (PlayStyle)
            {
                case AudioPlayStyle.Once:
                    {
                        // Plays on every call with no throttling. Its length is not returned, so
                        // the result stays 0.
                        PlaySound(offset, finalVolume);
                        break;
                    }

                case AudioPlayStyle.OnceAtATime:
                    {
                        // Calls made within DelayBetween of the last accepted play are dropped,
                        // and only an accepted play restarts the timer.
                        if (_stopwatch.ElapsedMilliseconds >= DelayBetweenMs)
                        {
                            if (PitchShifting)
                            {
                                timeToStop = PlaySound(offset, finalVolume, UnityEngine.Random.Range(PitchRangeMin, PitchRangeMax));
                            }
                            else
                            {
                                timeToStop = PlaySound(offset, finalVolume);
                            }

                            _stopwatch.Reset();
                            _stopwatch.Start();
                        }

                        break;
                    }

                case AudioPlayStyle.MultipleAtATime:
                    {
                        // Each DelayBetween window allows up to MultipleCount plays. With 0.1 and
                        // 2, a third call within 100 ms is dropped, and the first call after the
                        // window resets the count.
                        if (_stopwatch.ElapsedMilliseconds >= DelayBetweenMs)
                        {
                            _stopwatch.Reset();
                            _stopwatch.Start();
                            _playingCount = 0;
                        }

                        if (Audio != null)
                        {
                            if (_playingCount < MultipleCount)
                            {
                                timeToStop = PlaySound(offset, finalVolume);
                                _playingCount++;
                            }
                        }

                        break;
                    }

                case AudioPlayStyle.Multiple:
                    {
                        // A new burst starts only after more than one clip length has passed since
                        // the last burst.
                        if (_stopwatch.Elapsed > TimeSpan.FromSeconds(Audio.length))
                        {
                            for (int i = 0; i < BurstDelays.Length; i++)
                            {
                                var tempAudioSource = CreateNewAudioSource();
                                // The pitch index is clamped to the last entry, so with pitches
                                // {1, 1.2} and three delays the third burst reuses 1.2.
                                tempAudioSource.pitch = BurstPitches[Mathf.Min(BurstPitches.Length - 1, i)];
                                // Delays are scaled by 5: a burst delay of 0.1 starts playing
                                // after 0.5 seconds. The destroyer waits the same time before
                                // checking whether the source is playing.
                                tempAudioSource.PlayDelayed(BurstDelays[i] * 5);

                                var destroyerWrapper = tempAudioSource.gameObject.AddComponent<AudioSourceDestroyerWrapper>();
                                destroyerWrapper.CheckAndDestroyDelayed(BurstDelays[i] * 5);
                            }

                            _stopwatch.Reset();
                            _stopwatch.Start();
                        }

                        break;
                    }
            }

            return timeToStop;
        }

        public float Play(float offset, float volume)
        {
            // Volume is swapped for the call and restored afterwards, so _actualVolume uses the
            // override: a volume of 0.5 with a master of 0.8 plays at 0.4.
            var tempVolume = Volume;
            Volume = volume;
            var timeToStop = Play(offset);
            Volume = tempVolume;
            return timeToStop;
        }

        float PlaySound(float offset, float volume, float pitch = 1)
        {
            if (Audio != null)
            {
                var tempAudioSource = CreateNewAudioSource();
                tempAudioSource.pitch = pitch;
                var destroyerWrapper = tempAudioSource.gameObject.AddComponent<AudioSourceDestroyerWrapper>();
                // The wrapper starts playback and destroys this temporary GameObject when the clip
                // ends. The callback does nothing.
                destroyerWrapper.PlayOneShot(tempAudioSource, Audio, offset, volume, () => { });
                return Audio.length;
            }

            return 0f;
        }

        AudioSource CreateNewAudioSource()
        {
            var newAudioPlayerGO = new GameObject("AudioPlayer");
            var audioSource = newAudioPlayerGO.AddComponent<AudioSource>();
            // A spatial blend of 0 makes the sound fully 2D, independent of listener position.
            audioSource.spatialBlend = 0;
            audioSource.clip = Audio;
            audioSource.volume = _actualVolume;

            return audioSource;
        }
    }
}
