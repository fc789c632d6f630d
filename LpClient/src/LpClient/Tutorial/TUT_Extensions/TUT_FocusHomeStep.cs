/*
 * Moves the galaxy camera to the player's own home slot, taken from the cached own player's
 * cluster, area and slot number, and advances the tutorial only when the camera lerp finishes. The
 * dynamic map loader stays off from OnEnable until OnDisable.
 */
using Common.Constants;
using CommonData;
using LpClient.GalaxyMap.Manager;
using LpClient.GalaxyMap.Manager.MapSystem;
using LpClient.GalaxyMap.Objects.GalaxyObject;
using LpClient.GameEvents;
using LpClient.Utility.Generic;
using UnityEngine;

namespace LpClient.Tutorial.TUT_Extensions
{
    public class TUT_FocusHomeStep : TutorialConstraintStep
    {
        public float FocusingSpeed = 10.0f;

        /// <summary>
        /// A fresh position is built on each read, so OnEnable's three reads each take the cache
        /// values at that moment.
        /// </summary>
        private GalaxyPositionData TargetPosition
        {
            get
            {
                return new GalaxyPositionData
                {
                    ClusterId = ClientCache.OwnPlayer.ClusterId,
                    AreaId = ClientCache.OwnPlayer.AreaId,
                    Slot = ClientCache.OwnPlayer.GalaxySlotNumber
                };
            }
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            // The dynamic loader is paused during the camera move and turned back on in OnDisable.
            SingletonMonoBehaviourSimple<GalaxyMapDynamicLoader>.Instance.IsDynamicLoaderEnabled = false;
            // The home object must already be in the repository, since its transform position is
            // the lerp target.
            GalaxyObject target = MapManager.Instance.ObjectRepository.GetMapObject(TargetPosition.ClusterId,
                TargetPosition.AreaId, TargetPosition.Slot);
            // The target zoom is 1.3 times the search focuser zoom. The step advances only when
            // the lerp completes.
            SingletonMonoBehaviourSimple<CameraWrapper>.Instance.LerpToTargetWithSpeed(target.transform.position, FocusingSpeed,
                Conf.Instance.ZoomConstant.MapObjectSearchFocuserTargetZoom * 1.3f, true, GoToNextStep);
        }

        protected override void OnDisable()
        {
            base.OnDisable();
            // Doing this in OnDisable restores loading whichever way the step ends.
            SingletonMonoBehaviourSimple<GalaxyMapDynamicLoader>.Instance.IsDynamicLoaderEnabled = true;
        }
    }
}
