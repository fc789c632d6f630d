/*
 * Performed as a transition, it turns on MapTouchHandler's overview camera handler when present
 * and makes sure a BackToMapButton exists, spawning it from the assigned prefab only if the UI
 * spawner does not already have one.
 */
using System.Collections;
using LpClient.UIRevamped.UiSpawner;
using LpClient.Utility.Generic;
using UnityEngine;


namespace LpClient.GalaxyMap.Manager.MapCameraHandler
{
    public class BackToMapButtonBeginUpperTransition : Transition
    {
        public GameObject BackToMapButton;

        #region Protected Methods
        protected override IEnumerator PerformSpecialTransitionRoutine()
        {
            if (MapTouchHandler.Instance != null)
            {
                MapTouchHandler.Instance.ToggleOverviewCameraHandler(true);
            }

            var backToMapButtonGo = SingletonMonoBehaviourSimple<UiSpawner>.Instance.GetUiGameObject("BackToMapButton");
            // This check keeps repeated triggers from spawning a second button.
            if (backToMapButtonGo == null)
            {
                backToMapButtonGo = SingletonMonoBehaviourSimple<UiSpawner>.Instance.SpawnUiPrefab(BackToMapButton, true);
                var uiRoot = SingletonMonoBehaviourSimple<UiSpawner>.Instance.UiRoot;
                var uiWidget = backToMapButtonGo.GetComponent<UIWidget>();
                // Anchors the new widget to the UI root with fixed offsets passed to SetAnchor.
                SingletonMonoBehaviourSimple<UiSpawner>.Instance.SetAnchor(uiWidget, uiRoot.gameObject, 0, 0, 0, 0, 30, 30, 286, 286);
            }
            yield break;
        }
        #endregion
    }
}
