/*
 * Message step that, on autoplay, runs the base autoplay and then moves the camera toward the
 * bots' planet. The planet's position comes from the MapBrowseForSecondOverseer component on the
 * tutorial manager's object.
 */
using Common.Constants;
using Common.Enum;
using LpClient.GalaxyMap.Manager.MapSystem;
using LpClient.GalaxyMap.Objects.GalaxyObject;
using LpClient.Tutorial.TutorialModules;
using LpClient.Utility.Generic;
using UnityEngine;

namespace LpClient.Tutorial.TUT_Extensions
{
    public class TUT_GoToOverseer : MessageStep
    {
        protected override void HandleAutoplay()
        {
            base.HandleAutoplay();
            LerpTowardsOverseerPlanet();
        }

        private void LerpTowardsOverseerPlanet()
        {
            // The bots' position is read from this module, so it must have been set before
            // autoplay runs.
            MapBrowseForSecondOverseer mapBrowseForOverseer = TutorialManager.GetComponent<MapBrowseForSecondOverseer>();
            CommonData.GalaxyPositionData botGalaxyPositionDatas = mapBrowseForOverseer.BotsGalaxyPositionData;
            GalaxyObject target = MapManager.Instance.ObjectRepository.GetMapObject(botGalaxyPositionDatas.ClusterId,
                botGalaxyPositionDatas.AreaId, botGalaxyPositionDatas.Slot);
            // Uses the search focuser speed and zoom with the flag set to true; the empty callback
            // means nothing runs after arrival.
            SingletonMonoBehaviourSimple<CameraWrapper>.Instance.LerpToTargetWithSpeed(target.transform.position, Conf.Instance.ZoomConstant.MapObjectSearchFocuserSpeed,
                Conf.Instance.ZoomConstant.MapObjectSearchFocuserTargetZoom, true, () =>
                {
                });
        }
    }
}
