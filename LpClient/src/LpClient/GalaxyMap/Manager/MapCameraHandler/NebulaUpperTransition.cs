using LpClient.GalaxyMap.Manager;
using LpClient.GalaxyMap.Manager.MapCameraHandler;
using UnityEngine;
using System.Collections;

namespace LpClient.GalaxyMap.Manager.MapCameraHandler
{
    public class NebulaUpperTransition : NebulaTransition
    {
        protected override IEnumerator PerformSpecialTransitionRoutine()
        {
            //Switch the active camera touch handler before the transition to prevent freezing
            if (MapTouchHandler.Instance != null)
            {
                MapTouchHandler.Instance.ToggleOverviewCameraHandler(true);
            }

            Instantiate(NebulaEffect);
            yield break;
        }
    }
}
