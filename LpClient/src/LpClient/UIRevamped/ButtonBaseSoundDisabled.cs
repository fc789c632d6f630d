/*
 * Plays the invalid-button sound through the AudioManager singleton when the object receives an
 * OnClick message.
 */
using LpClient.Audio;
using LpClient.Utility.Generic;
using UnityEngine;

namespace LpClient.UIRevamped
{
    public class ButtonBaseSoundDisabled : MonoBehaviour
    {
        void OnClick()
        {
            SingletonMonoBehaviourSimple<AudioManager>.Instance.PlaySound(SoundName.InvalidButton);
        }
    }
}
