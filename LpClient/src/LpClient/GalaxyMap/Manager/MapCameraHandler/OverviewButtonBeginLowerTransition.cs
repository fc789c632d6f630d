/*
 * Destroys the UI object that UiSpawner finds under the name "OverviewButton". When none exists it
 * does nothing. The routine finishes in the frame it starts.
 */
using LpClient.GalaxyMap.Manager;
using LpClient.UIRevamped.UiSpawner;
using LpClient.Utility.Generic;
using UnityEngine;
using System.Collections;

namespace LpClient.GalaxyMap.Manager.MapCameraHandler
{
    public class OverviewButtonBeginLowerTransition : Transition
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
