/*
 * Destroys the "OverviewButton" UI object if UiSpawner finds one, and otherwise does nothing. The
 * routine finishes in the frame it starts.
 */
using LpClient.UIRevamped.UiSpawner;
using LpClient.Utility.Generic;
using UnityEngine;
using System.Collections;

namespace LpClient.GalaxyMap.Manager.MapCameraHandler
{
    public class OverviewButtonEndUpperTransition : Transition
    {
        protected override IEnumerator PerformSpecialTransitionRoutine()
        {
            GameObject preview = SingletonMonoBehaviourSimple<UiSpawner>.Instance.GetUiGameObject("OverviewButton");

            if (preview != null)
            {
                SingletonMonoBehaviourSimple<UiSpawner>.Instance.DestroyUiGameObject(preview);
            }
            yield break;
        }
    }
}
