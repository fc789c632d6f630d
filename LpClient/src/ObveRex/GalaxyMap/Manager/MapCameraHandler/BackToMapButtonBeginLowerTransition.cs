/*
 * Performed as a transition, it turns off MapTouchHandler's overview camera handler when that
 * handler exists and destroys the BackToMapButton UI object if one is present, finishing in a
 * single step.
 */
using System.Collections;
using LpClient.UIRevamped.UiSpawner;
using LpClient.Utility.Generic;
using UnityEngine;


namespace LpClient.GalaxyMap.Manager.MapCameraHandler
{
    public class BackToMapButtonBeginLowerTransition : Transition
    {
        #region Protected Methods
        protected override IEnumerator PerformSpecialTransitionRoutine()
        {
            if (MapTouchHandler.Instance != null)
            {
                MapTouchHandler.Instance.ToggleOverviewCameraHandler(false);
            }

            var backToMapButtonGo = SingletonMonoBehaviourSimple<UiSpawner>.Instance.GetUiGameObject("BackToMapButton");
            if (backToMapButtonGo != null)
            {
                SingletonMonoBehaviourSimple<UiSpawner>.Instance.DestroyUiGameObject(backToMapButtonGo);
            }
            // Nothing else happens; the routine ends without yielding a frame.
            yield break;
        }
        #endregion
    }
}
