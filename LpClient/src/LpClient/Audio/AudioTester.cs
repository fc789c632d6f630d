/*
 * Keyboard and inspector controls for trying out sounds and music at runtime.
 */
using UnityEngine;
using LpClient;
using LpClient.Utility.Generic;

namespace LpClient.Audio
{
    public class AudioTester : MonoBehaviour
    {
        public SoundName Sound;

        [Header("Music test:")]
        public bool AllowMusicPlay;
        public MusicName Music;
        bool _lastAllowMusicPlay;

        void Update()
        {
            if (Input.GetKeyDown(KeyCode.A))
            {
                SingletonMonoBehaviourSimple<AudioManager>.Instance.PlaySound(Sound);
            }

            // Unlike the A key, holding D requests the sound every frame, so the sound's play
            // style decides how often it is actually heard.
            if (Input.GetKey(KeyCode.D))
            {
                SingletonMonoBehaviourSimple<AudioManager>.Instance.PlaySound(Sound);
            }

            // Music calls happen only when the inspector toggle changes. The stored last value
            // starts false, so a toggle that is already on at start begins playback on the first
            // Update.
            if (AllowMusicPlay != _lastAllowMusicPlay)
            {
                if (AllowMusicPlay)
                {
                    SingletonMonoBehaviourSimple<AudioManager>.Instance.PlayMusic(Music);
                }
                else
                {
                    SingletonMonoBehaviourSimple<AudioManager>.Instance.StopMusic();
                }

                _lastAllowMusicPlay = AllowMusicPlay;
            }
        }
    }
}
