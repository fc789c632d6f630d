/*
 * Holds the attack tutorial's on-screen pieces: SiniContainer with its message label, a pointer
 * arrow, a background overlay and a loading container. It reaches callers through a static
 * Instance. ShowSini sets the message, shows the container and plays the given voice sound.
 */
using LpClient.Audio;
using LpClient.Utility.Generic;
using UnityEngine;

namespace LpClient.Combat.Tutorial
{
    public class AttackTutorialArrow : MonoBehaviour
    {
        public GameObject SiniContainer;
        public GameObject TutorialArrow;
        public UILabel TutorialMessage;
        public GameObject BackgroundOverlay;
        public GameObject LoadingContainer;

        /// <summary>
        /// Set in Awake, so the last instance to wake replaces any earlier one.
        /// </summary>
        public static AttackTutorialArrow Instance { get; private set; }

        private void Awake()
        {
            Instance = this;
        }

        /// <summary>
        /// The offset becomes the container's local position, so ResetPositionOffset puts it back
        /// at its parent's origin.
        /// </summary>
        public void SetPositionOffset(Vector2 offset)
        {
            SiniContainer.transform.localPosition = offset;
        }

        public void ResetPositionOffset()
        {
            SetPositionOffset(Vector2.zero);
        }

        public void ShowSini(string message, SoundName siniVoice)
        {
            TutorialMessage.text = message;
            SiniContainer.SetActive(true);
            
            // The voice plays each time ShowSini is called, even if the container was already
            // showing.
            SingletonMonoBehaviourSimple<AudioManager>.Instance.PlaySound(siniVoice);
        }

        public void HideSini()
        {
            SiniContainer.SetActive(false);
        }

        public void ShowTutorialArrow()
        {
            TutorialArrow.SetActive(true);
        }

        public void HideTutorialArrow()
        {
            TutorialArrow.SetActive(false);
        }

        public void ToggleBackgroundOverlay(bool isActive)
        {
            BackgroundOverlay.SetActive(isActive);
        }

        public void ToggleLoadingContainer(bool isActive)
        {
            LoadingContainer.SetActive(isActive);
        }
    }
}
