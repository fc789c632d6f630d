/*
 * Constraint step that finds the own player's home object on the map by cluster, area and galaxy
 * slot. It bounds the camera around that object's position and then advances immediately.
 */
using Common.Constants;
using LpClient.GalaxyMap.Manager.MapSystem;
using LpClient.GalaxyMap.Objects.GalaxyObject;
using LpClient.GameEvents;
using LpClient.Utility.Generic;
using UnityEngine;

namespace LpClient.Tutorial.TUT_Extensions
{
    public class TUT_BoundCameraToNewHome : TutorialConstraintStep
    {
        protected override void OnEnable()
        {
            base.OnEnable();
            GalaxyObject selectedPlayerHomeLogic = MapManager.Instance.ObjectRepository.GetMapObject(ClientCache.OwnPlayer.ClusterId, ClientCache.OwnPlayer.AreaId, ClientCache.OwnPlayer.GalaxySlotNumber);
            // The zoom limit is five times MapBuildModeMaxZoom, and the spring value is
            // MapBuildModeMaxSpring.
            SingletonMonoBehaviourSimple<CameraWrapper>.Instance
                .BoundCamera(selectedPlayerHomeLogic.transform.position, Conf.Instance.ZoomConstant.MapBuildModeMaxZoom * 5f, Conf.Instance.ZoomConstant.MapBuildModeMaxSpring, 80);
            GoToNextStep();
        }
    }
}
