/*
 * Runs the same spawn-if-missing logic as the begin-upper transition. The button is looked up by
 * the name "OverviewButton" and is spawned and anchored to the UI root only when it is absent, so
 * repeated runs leave one button. The spawned object needs a UIWidget component for the anchoring
 * call. Like the other transitions here, the routine completes in the frame it starts.
 */
using LpClient.GalaxyMap.Manager;
using LpClient.UIRevamped.UiSpawner;
using LpClient.Utility.Generic;
using UnityEngine;
using System.Collections;

namespace LpClient.GalaxyMap.Manager.MapCameraHandler
{
    public class OverviewButtonEndLowerTransition : Transition
    {
        public GameObject OverviewButton;

        protected override IEnumerator PerformSpecialTransitionRoutine()
        {
            GameObject preview = SingletonMonoBehaviourSimple<UiSpawner>.Instance.GetUiGameObject("OverviewButton");
            //If the overview button does not exist yet, it needs to be created and anchored
            if (preview == null)
            {
                preview = SingletonMonoBehaviourSimple<UiSpawner>.Instance.SpawnUiPrefab(OverviewButton, true);
                UIRoot uiRoot = SingletonMonoBehaviourSimple<UiSpawner>.Instance.UiRoot;
                UIWidget overviewWidget = preview.GetComponent<UIWidget>();
                SingletonMonoBehaviourSimple<UiSpawner>.Instance.SetAnchor(overviewWidget, uiRoot.gameObject, 0, 0, 0, 0, 30, 30, 286, 286);
            }
            yield break;
        }
    }
}
