/*
 * Starts the streaming music on wake unless the saved MusicIsMuted flag is true, and can store the
 * current playback position under StreamingMusicTime.
 */
using UnityEngine;
using LpClient.Utility.Generic;

namespace LpClient.AssetStreaming
{
    public class AssetStreamingMusic : MonoBehaviour
    {
        public static string AssetStreamingMusicKey = "StreamingMusicTime";

        public AudioSource MusicSource;

        void Awake () 
        {
            bool isMuted = PersistentData.LoadData<bool>("MusicIsMuted");
            if (!isMuted && MusicSource != null)
            {
                MusicSource.Play();
            }
        }

        /// <summary>
        /// Does nothing without a source; the saved value is timeSamples, a sample count rather
        /// than seconds.
        /// </summary>
        public void RecordCurrentTime()
        {
            if (MusicSource == null)
            {
                return;
            }

            PersistentData.SaveData(AssetStreamingMusicKey, MusicSource.timeSamples);
        }

    }
}
