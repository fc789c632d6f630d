/*
 * Abstract Unity component for scene entry points. Subclasses implement StartSceneLoading, and
 * HandleLoadingComplete runs the stored finished callback first, then hides the loading cover
 * through GameStateManager.
 */
namespace LpClient.GameEvents.InheritedGameEvents
{
    using System;

    using LpClient.GameState;

    using UnityEngine;

    public abstract class SceneStart : MonoBehaviour
    {
        public static string LoadingObjectName = "LoadingContainer";

        [Header("Tutorial")]
        public Transform TutorialSystem;

        public abstract void StartSceneLoading(Action callBackLoadingFinished);

        /// <summary>
        /// Starts as a no-op, so HandleLoadingComplete can call it even when nothing has been
        /// assigned.
        /// </summary>
        protected Action _loadingFinishedCallBack = () => { };

        protected void StopDisplayingLoadingCover()
        {
            GameStateManager.Instance.ToggleLoading(false);
        }

        protected virtual void HandleLoadingComplete()
        {
            this._loadingFinishedCallBack();
            this.StopDisplayingLoadingCover();
        }

        public virtual void StartSceneUpdating() { }
    }
}
