/*
 * Starts the theme music when this object starts, unless the saved mute flag is set. It resumes
 * from the sample position saved under the asset streaming music key.
 */
using LpClient;
using LpClient.AssetStreaming;
using LpClient.Utility.Generic;
using UnityEngine;

namespace LpClient.Audio
{
    public class GameStartMusic : MonoBehaviour
    {
        void Start()
        {
            var musicMute = PersistentData.LoadData<bool>("MusicIsMuted");
            if (!musicMute)
            {
                int savedSamplePosition = PersistentData.LoadData<int>(AssetStreamingMusic.AssetStreamingMusicKey);
                SingletonMonoBehaviourSimple<AudioManager>.Instance.PlayMusic(MusicName.Theme, 0f, savedSamplePosition);
            }
        }

        void OnDisable()
        {
            // The singleton may already be gone when this object is disabled, so the stop call is
            // guarded.
            if (SingletonMonoBehaviourSimple<AudioManager>.Instance != null)
            {
                SingletonMonoBehaviourSimple<AudioManager>.Instance.StopMusic();
            }
        }
    }
}
