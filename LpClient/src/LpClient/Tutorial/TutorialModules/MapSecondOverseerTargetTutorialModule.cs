/*
 * Once the own player's area has objects on the map, finds the overseer target for the player
 * through the normal-area handler and exposes it as BotsGalaxyPositionData, which
 * SecondOverseerTutorialAllowOnlyOverseer reads. It makes the same lookup as
 * MapBrowseForSecondOverseer but changes no camera or drone state.
 */
using CommonData;
using CommonData.TypeEnums;
using LpClient.GalaxyMap.Manager;
using LpClient.GalaxyMap.Manager.MapSystem;
using LpClient.GalaxyMap.Manager.MapSystem.Handler.AreaType;
using LpClient.GalaxyMap.Objects.GalaxyObject;
using LpClient.GameEvents;
using System.Collections;
using System.Collections.Generic;

namespace LpClient.Tutorial.TutorialModules
{
	public class MapSecondOverseerTargetTutorialModule : TutorialModule
	{
		public GalaxyPositionData BotsGalaxyPositionData { get; private set; }

		public override void EnableModule()
		{
			base.EnableModule();

			StartCoroutine(SetOverseerPositionData());
		}

		private IEnumerator SetOverseerPositionData()
		{
			Dictionary<byte, GalaxyObject> objectsInArea = null;
			// Polls every frame; the property stays unset until the area yields at least one
			// object.
			while (objectsInArea == null || objectsInArea.Count == 0)
			{
				objectsInArea = MapManager.Instance.ObjectRepository.GetArea(ClientCache.OwnPlayer.ClusterId,
					ClientCache.OwnPlayer.AreaId);
				yield return null;
			}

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
