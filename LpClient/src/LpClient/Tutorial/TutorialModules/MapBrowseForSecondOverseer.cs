/*
 * On enable, zooms the main camera in, sets up the tutorial drone and bounds the camera around the
 * own player's object. It then starts a coroutine that waits for the player's area to load and
 * asks the normal-area handler's overseer finder for the target position. The result is published
 * through BotsGalaxyPositionData, which CreatePlayerTutorialAllowOnlyOverseerTarget reads.
 * Disabling only removes the camera bound.
 */
using CommonData;
using CommonData.TypeEnums;
using LpClient.Drone;
using LpClient.GalaxyMap.Manager;
using LpClient.GalaxyMap.Manager.MapSystem;
using LpClient.GalaxyMap.Manager.MapSystem.Handler.AreaType;
using LpClient.GalaxyMap.Objects.GalaxyObject;
using LpClient.GameEvents;
using LpClient.Utility.Generic;
using System.Collections;
using System.Collections.Generic;
using Common.Constants;

namespace LpClient.Tutorial.TutorialModules
{
	public class MapBrowseForSecondOverseer : TutorialModule
	{
		public GalaxyPositionData BotsGalaxyPositionData { get; private set; }

		public override void EnableModule()
		{
			base.EnableModule();

			// Sets the orthographic size directly, three units below the default map zoom, with no
			// animation.
			UnityEngine.Camera.main.orthographicSize = Conf.Instance.ZoomConstant.DefaultMapSceneZoom -3;
			
			Singleton<DroneController>.Instance.InitializeTutorialDrone();

			EnableRestrictPanning();
			StartCoroutine(SetTutorialBotsPositionData());
		}

		public override void DisableModule()
		{
			base.DisableModule();
			DisableRestrictPanning();
		}

		public void EnableRestrictPanning()
		{
			var ownObject = MapManager.Instance.ObjectRepositoryExtensionOwn.OwnPlayerGalaxyObject;
			// Uses a fixed bound width of 200 around the own player's object, instead of a
			// configured value.
			SingletonMonoBehaviourSimple<CameraWrapper>.Instance.BoundCamera(ownObject.transform.position,
				Conf.Instance.ZoomConstant.MaxMapZoom,
				Conf.Instance.ZoomConstant.MaxMapZoomSpring,
				200f);
		}

		public void DisableRestrictPanning()
		{
			SingletonMonoBehaviourSimple<CameraWrapper>.Instance.UnboundCamera();
		}

		private IEnumerator SetTutorialBotsPositionData()
		{
			Dictionary<byte, GalaxyObject> objectsInArea = null;
			// Polls once per frame until the own area returns a non-empty object set, so the
			// finder only runs once map objects exist; until then BotsGalaxyPositionData keeps its
			// earlier value.
			while (objectsInArea == null || objectsInArea.Count == 0)
			{
				objectsInArea = MapManager.Instance.ObjectRepository.GetArea(ClientCache.OwnPlayer.ClusterId,
					ClientCache.OwnPlayer.AreaId);
				yield return null;
			}

			// The cast assumes the handler registered for Normal areas is a NormalAreaHandler.
			var normalAreaHandler =
				(NormalAreaHandler) MapManager.Instance.AreaHandler.GetAreaTypeHandler(
					AreaType.Normal);

			GalaxyPositionData overseerBotsPositionData =
				normalAreaHandler.CampaignOverseerFinder.GetTargetLocation(ClientCache.OwnPlayer
					.GalaxyPositionData);

			BotsGalaxyPositionData = overseerBotsPositionData;
		}
	}
}
