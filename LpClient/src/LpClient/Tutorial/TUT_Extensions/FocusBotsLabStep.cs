/*
 * Step that pans and zooms the camera to the object at slot 253 in the player's own cluster and
 * area. It advances when the camera move completes.
 */
using CommonData;
using Common.Constants;
using LpClient.GalaxyMap.Manager.MapSystem;
using LpClient.GameEvents;
using LpClient.Utility;
using LpClient.Utility.Generic;
using UnityEngine;

namespace LpClient.Tutorial.TUT_Extensions
{
    public class FocusBotsLabStep : TutorialConstraintStep
    {
        private GalaxyPositionData TargetPosition
        {
            get
            {
                // Built fresh from the cached own player on each read.
                return new GalaxyPositionData
                {
                    ClusterId = ClientCache.OwnPlayer.ClusterId,
                    AreaId = ClientCache.OwnPlayer.AreaId,
                    Slot = 253
                };
            }
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            var targetObject = MapManager.Instance.ObjectRepository.GetMapObject(TargetPosition.ClusterId,
                TargetPosition.AreaId, TargetPosition.Slot);

            // The target zoom is twice the configured search zoom, and GoToNextStep runs as the
            // completion callback.
            SingletonMonoBehaviourSimple<CameraWrapper>.Instance.LerpToTargetWithSpeed((Vector2)targetObject.transform.position,
                Conf.Instance.ZoomConstant.MapObjectSearchFocuserSpeed,
                Conf.Instance.ZoomConstant.MapObjectSearchFocuserTargetZoom*2f, true, GoToNextStep);
        }
    }
}
