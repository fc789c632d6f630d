/*
 * Step that runs the base step's ProceedOnceCharactersAreDone coroutine. Under autoplay it also
 * destroys both Sini's and the Overseer's popups after 2 seconds.
 */
using System.Collections;
using LpClient.Tutorial.PopupSystem;
using UnityEngine;

namespace LpClient.Tutorial.TUT_Extensions
{
    public class MessageStep : TutorialConstraintStep
    {
        protected override void OnEnable()
        {
            base.OnEnable();
            StartCoroutine(ProceedOnceCharactersAreDone());
        }

        protected override void HandleAutoplay()
        {
            base.HandleAutoplay();
            StartCoroutine(DestroyCharacters());
        }

        private IEnumerator DestroyCharacters()
        {
            yield return new WaitForSeconds(2f);
            // Both static instances must exist by this point.
            Sini.Instance.DestroyCurrentCharacter();
            Overseer.Instance.DestroyCurrentCharacter();
        }
    }
}
