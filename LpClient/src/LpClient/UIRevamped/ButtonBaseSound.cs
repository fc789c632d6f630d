/*
 * Plays the general button sound through the AudioManager singleton when the object receives an
 * OnClick message.
 */
using LpClient.Audio;
using LpClient.Utility.Generic;
using UnityEngine;

namespace LpClient.UIRevamped
{
    public class ButtonBaseSound : MonoBehaviour
    {
        void OnClick()
        {
            SingletonMonoBehaviourSimple<AudioManager>.Instance.PlaySound(SoundName.GeneraButton);
        }
    }
}
