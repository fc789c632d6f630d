/*
 * Constraint step for an Overseer message. On enable it shows the configured message with voice,
 * offset and overlay settings. When the message is None, it removes the current character instead.
 * A coroutine then polls until the Overseer is no longer showing and advances. Autoplay runs the
 * base autoplay and removes the character one frame later.
 */
using System.Collections;
using Common.Enum;
using LpClient.Audio;
using LpClient.Tutorial.PopupSystem;
using UnityEngine;

namespace LpClient.Tutorial.TUT_Extensions
{
    public class TUT_OverseerMessage : TutorialConstraintStep
    {
        [Header("Overseer Settings")]
        public OverseerMessage OverseerMessage;

        public Vector2 OverseerOffset;
        public SoundName OverseerVoice;

        public bool PlayOverseerVoice;
        public bool DisableOverseerBackgroundOverlay;
        public bool DisableOverseerNextMessageOverlay;

        protected override void HandleAutoplay()
        {
            // Base autoplay runs first; the character is removed on the following frame.
            base.HandleAutoplay();
            StartCoroutine(DestroyOverseer());
        }

        private IEnumerator DestroyOverseer()
        {
            yield return null;
            Overseer.Instance.DestroyCurrentCharacter();
        }

        /// <summary>
        /// base.OnEnable is not called; the step relies entirely on the Overseer state.
        /// </summary>
        protected override void OnEnable()
        {
            if (OverseerMessage != OverseerMessage.None)
            {
                Overseer.Instance.ShowMessage(OverseerMessage, OverseerVoice);
                Overseer.Instance.SetCharacterOffset(OverseerOffset);
                // The settings are stored as "disable" flags, so they are negated to get the
                // toggle value.
                Overseer.Instance.ToggleBackgroundOverlay(!DisableOverseerBackgroundOverlay);
                Overseer.Instance.ToggleNextMessageOverlay(!DisableOverseerNextMessageOverlay);
            }
            else
            {
                // With no message, any current character is removed before the wait starts.
                Overseer.Instance.DestroyCurrentCharacter();
            }

            StartCoroutine(ProceedOnceOverseerIsDone());
        }

        private IEnumerator ProceedOnceOverseerIsDone()
        {
            // Polled once per frame until IsShowing turns false.
            while (Overseer.Instance.IsShowing)
            {
                yield return null;
            }

            GoToNextStep();
        }
    }
}
