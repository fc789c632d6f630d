/*
 * Makes sure an overview button exists. When UiSpawner finds no "OverviewButton" object, it spawns
 * the OverviewButton prefab and anchors its UIWidget to the UI root. An existing button is left
 * untouched, so running this again does not create a second one.
 */
using LpClient.UIRevamped.UiSpawner;
using LpClient.Utility.Generic;
using UnityEngine;
using System.Collections;

namespace LpClient.GalaxyMap.Manager.MapCameraHandler
{
    public class OverviewButtonBeginUpperTransition : Transition
    {
        public GameObject OverviewButton;

        protected override IEnumerator PerformSpecialTransitionRoutine()
        {
            GameObject preview = SingletonMonoBehaviourSimple<UiSpawner>.Instance.GetUiGameObject("OverviewButton");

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
