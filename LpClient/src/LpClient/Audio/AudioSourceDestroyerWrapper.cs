/*
 * Plays a clip on an AudioSource, waits for it to finish, runs an optional callback and then
 * destroys the GameObject it sits on. PlayOneShot starts playback at once, while
 * CheckAndDestroyDelayed waits first and then watches the AudioSource on the same GameObject.
 */
using System;
using System.Collections;
using UnityEngine;

namespace LpClient.Audio
{
    public class AudioSourceDestroyerWrapper : MonoBehaviour
    {
        /// <summary>
        /// Set by PlayOneShot and read only after playback has stopped.
        /// </summary>
        Action _onDestroyedCallBack;

        public void PlayOneShot(AudioSource audioSource, AudioClip audioClip, float offset = 0, float volume = 1, Action onDestroyed = null)
        {
            audioSource.clip = audioClip;
            audioSource.time = offset;
            audioSource.volume = volume;
            audioSource.Play();
            StartCoroutine(PlayAndDestroyRoutine(audioSource));

            _onDestroyedCallBack = onDestroyed;
        }

        public void CheckAndDestroyDelayed(float delay)
        {
            StartCoroutine(PlayWithDelay(delay));
        }

        IEnumerator PlayWithDelay(float delay)
        {
            yield return new WaitForSeconds(delay);
            // The wait lets a source started with PlayDelayed begin playing before isPlaying is
            // polled. Checked any earlier, it would read false and the object would be destroyed
            // at once.
            yield return StartCoroutine(PlayAndDestroyRoutine());
        }

        IEnumerator PlayAndDestroyRoutine(AudioSource audioSource = null)
        {
            if (audioSource == null)
            {
                audioSource = GetComponent<AudioSource>();
            }
            while (audioSource.isPlaying)
            {
                yield return null;
            }
            if (_onDestroyedCallBack != null)
            {
                _onDestroyedCallBack();
            }
            Destroy(gameObject);
        }
    }
}
