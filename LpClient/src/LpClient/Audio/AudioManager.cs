using System.Collections.Generic;
using LpClient.Utility.Generic;
using UnityEngine;
using System.Collections;

namespace LpClient.Audio
{
    public class AudioManager : SingletonMonoBehaviourSimple<AudioManager>
    {
        public const string MusicMasterVolumeKey = "MusicMasterVolume";
        public const string SoundMasterVolumeKey = "SoundMasterVolume";
        public const string MusicIsMutedKey = "MusicIsMuted";
        public const string SoundIsMutedKey = "SoundIsMuted";

        private const float DefaultMusicVolume = 0.7f;
        private const float DefaultSoundVolume = 0.3f;

        private readonly Dictionary<SoundName, SoundPlayer> _soundPlayers = new Dictionary<SoundName, SoundPlayer>();
        private readonly Dictionary<MusicName, MusicPlayer> _musicPlayers = new Dictionary<MusicName, MusicPlayer>();

        private readonly SoundCapper _soundCapper = new SoundCapper();

        private float _musicMasterVolume;

        public float MusicMasterVolume
        {
            get { return _musicMasterVolume; }
            set
            {
                _musicMasterVolume = value;
                PersistentData.SaveData(MusicMasterVolumeKey, _musicMasterVolume);
            }
        }

        private float _soundMasterVolume;

        public float SoundMasterVolume
        {
            get { return _soundMasterVolume; }
            set
            {
                _soundMasterVolume = value;
                PersistentData.SaveData(SoundMasterVolumeKey, _soundMasterVolume);
            }
        }

        /// <summary>
        /// Muting or unmuting resets the master volume to 0 or to the default, which replaces any
        /// custom volume.
        /// </summary>
        public bool IsMusicMuted
        {
            get { return PersistentData.LoadData<bool>(MusicIsMutedKey); }
            set
            {
                InitMusicVolume(value);
                PersistentData.SaveData(MusicIsMutedKey, value);
            }
        }

        public bool IsSoundMuted
        {
            get { return PersistentData.LoadData<bool>(SoundIsMutedKey); }
            set
            {
                InitSoundVolume(value);
                PersistentData.SaveData(SoundIsMutedKey, value);
            }
        }

        private MusicName _currentPlayingMusic;
        public MusicName CurrentPlayingMusic
        {
            get { return _currentPlayingMusic; }
            private set { _currentPlayingMusic = value; }
        }

        /// <summary>
        /// The minimum volume for each soundgroup must be at 0.01f, for preventing channel stealing
        /// </summary>
        [Header("Audio Data:")]
        public SoundPlayer[] Sounds;
        public MusicPlayer[] Musics;

        /// <summary>
        /// When a music play and handle the audio fading, this class with copy the volume setting
        /// of this source to the targeting source.
        /// 
        ///     1) This audio source volume setting will overwrite the music audio source on awake.
        ///     2) Music Audio Source isn't necessary to set to inactive on the beginning.
        /// 
        /// Purpose:
        /// 
        ///     If a music should replay on loop after n sec, it should be 'MusicAudioSource.loop',
        ///     neither it is loop, then play by this class, and it could be played on start up
        ///     for eliminating music playing task nerly the entering of a scenne, as the 
        ///     AudioManager is instantiate on LoginScene.
        /// </summary>
        [Header("Music Audio Source")]
        public AudioSource MusicAudioSource;

        protected override void Awake()
        {
            base.Awake();

            // On a duplicate Type only the first entry is kept.
            foreach (var sound in Sounds)
            {
                if (!_soundPlayers.ContainsKey(sound.Type))
                {
                    _soundPlayers.Add(sound.Type, sound);
                }
            }

            foreach (var music in Musics)
            {
                if (!_musicPlayers.ContainsKey(music.Type))
                {
                    _musicPlayers.Add(music.Type, music);
                }
            }

            InitMusicVolume(IsMusicMuted);
            InitSoundVolume(IsSoundMuted);
        }

        private void InitMusicVolume(bool isMusicMuted)
        {
            // Goes through the property setter, so the volume is also saved.
            MusicMasterVolume = isMusicMuted ? 0 : DefaultMusicVolume;
            MusicAudioSource.volume = MusicMasterVolume;
        }

        private void InitSoundVolume(bool isSoundMuted)
        {
            SoundMasterVolume = isSoundMuted ? 0 : DefaultSoundVolume;
        }

        void OnApplicationPause(bool isPaused)
        {
            if (isPaused)
            {
                PauseMusic();
            }
            else
            {
                ResumeMusic();
            }
        }

        public void PlaySound(SoundName type)
        {
            PlaySoundImmediate(type);
        }

        /// <summary>
        /// Play a sound with delay.
        /// </summary>
        /// <param name="type"></param>
        /// <param name="secondDelay">Second delay.</param>
        public void PlaySoundDelayed(SoundName type, float secondDelay)
        {
            StartCoroutine(PlaySoundDelay(type, secondDelay));
        }

        /// <summary>
        /// Overrides a sound's properties.
        /// </summary>
        /// <param name="type"></param>
        /// <param name="offset">The playing offset of the audio clip in second.</param>
        /// <param name="volume"></param>
        public void PlaySoundOverride(SoundName type, float offset, float volume)
        {
            PlaySoundImmediate(type, offset, volume);
        }

        /// <summary>
        /// For sounds, which loop forever and needs to be stopped by (ex. shooting)
        /// Generally not used!
        /// </summary>
        /// <param name="type"></param>
        public void ReduceSoundCount(SoundName type)
        {
            _soundCapper.UnregisterStopPlaying(type);
        }

        /// <summary>
        /// The current music name is recorded even when no player exists for that name.
        /// </summary>
        public void PlayMusic(MusicName type)
        {
            if (_musicPlayers.ContainsKey(type))
            {
                if(_currentPlayingMusic != type)
                {
                    StopMusic();

                    _musicPlayers[type].Play();
                }
            }
            _currentPlayingMusic = type;
        }

        /// <summary>
        /// Plays the music delay.
        /// </summary>
        /// <param name="type">Type.</param>
        /// <param name="secondDelay">Second delay.</param>
        public void PlayMusic(MusicName type, float secondDelay)
        {
            // A delayed request for music that is already current does nothing. A second pending
            // request replaces _musicDelay, and the earlier coroutine is stopped.
            if (_currentPlayingMusic != type)
            {
                if (_musicDelay != null)
                    StopCoroutine(_musicDelay);
                _musicDelay = StartCoroutine(PlayMusicDelay(type, secondDelay, 0f));
            }
            _currentPlayingMusic = type;
        }

        /// <summary>
        /// Plays the music delay and skip some audio at the beginning.
        /// </summary>
        /// <param name="type">Type.</param>
        /// <param name="secondDelay">Second delay.</param>
        /// <param name="secondOffset">Second offset.</param>
        public void PlayMusic(MusicName type, float secondDelay, float secondOffset)
        {
            if (_currentPlayingMusic != type)
            {
                if (_musicDelay != null)
                    StopCoroutine(_musicDelay);
                _musicDelay = StartCoroutine(PlayMusicDelay(type, secondDelay, secondOffset));
            }
            _currentPlayingMusic = type;
        }

        public void PlayMusic(MusicName type, float secondDelay, int offsetSamples)
        {
            if (_currentPlayingMusic != type)
            {
                if (_musicDelay != null)
                    StopCoroutine(_musicDelay);
                _musicDelay = StartCoroutine(PlayMusicDelay(type, secondDelay, offsetSamples));
            }
            _currentPlayingMusic = type;
        }

        public void PauseMusic()
        {
            MusicAudioSource.Pause();
        }

        public void ResumeMusic()
        {
            MusicAudioSource.Play();
        }

        public void StopMusic()
        {
            StopCurrentPlayingMusic();

            _currentPlayingMusic = MusicName.None;
        }

        /// <summary>
        /// Stops a music after n sec.
        /// </summary>
        /// <param name="delayInSeconds">Delay in seconds.</param>
        public void StopMusicDelay(float delayInSeconds)
        {
            // Invoke looks the method up by name, so renaming StopMusic breaks this call silently.
            Invoke("StopMusic", delayInSeconds);
        }

        private void PlaySoundImmediate(SoundName type, float offset = 0, float volume = 0)
        {
            if (_soundCapper.CanPlay(type))
            {
                if (_soundPlayers.ContainsKey(type))
                {
                    float length = 0;

                    // The override is used only when offset or volume is positive; passing 0 for
                    // both plays the defaults.
                    if (volume <= 0 && offset <= 0)
                    {
                        length = _soundPlayers[type].Play();
                    }
                    else
                    {
                        length = _soundPlayers[type].Play(offset, volume);
                    }

                    StartCoroutine(UnregisterSound(length, type));
                }
                // A play is registered even without a player for the type, and then nothing
                // unregisters it.
                _soundCapper.RegisterNewPlaying(type);
            }
        }

        private IEnumerator UnregisterSound(float length, SoundName soundName)
        {
            yield return new WaitForSeconds(length);
            _soundCapper.UnregisterStopPlaying(soundName);
        }

        private IEnumerator PlaySoundDelay(SoundName type, float delayInSeconds)
        {
            yield return new WaitForSeconds(delayInSeconds);

            PlaySoundImmediate(type);

            yield return null;
        }

        private void StopCurrentPlayingMusic()
        {
            MusicAudioSource.Stop();
            if (_musicDelay != null)
                StopCoroutine(_musicDelay);
        }

        private Coroutine _musicDelay;

        /// <summary>
        /// Plays the music delay.
        /// </summary>
        /// <returns>The music delay.</returns>
        /// <param name="type">Type.</param>
        /// <param name="delayInSeconds">Delay in seconds.</param>
        /// <param name="offsetInSeconds">Offset in seconds.</param>
        private IEnumerator PlayMusicDelay(MusicName type, float delayInSeconds, float offsetInSeconds)
        {
            yield return new WaitForSeconds(delayInSeconds);

            StopCurrentPlayingMusic();

            _musicPlayers[type].Play(offsetInSeconds);

            yield return null;
        }

        private IEnumerator PlayMusicDelay(MusicName type, float delayInSeconds, int offsetSamples)
        {
            yield return new WaitForSeconds(delayInSeconds);

            StopCurrentPlayingMusic();

            _musicPlayers[type].Play(offsetSamples);

            yield return null;
        }
    }
}
