/*
 * Tutorial step that points the player at the beacon on their own galaxy object, not at a target
 * found by name. On enable it polls once per frame until the own player's galaxy object exists. It
 * then takes the beacon's button as the tap target and the beacon's notifier as an extra banner,
 * and only after that runs the inherited enable logic. A tap on either button advances the
 * tutorial. If the player object has no beacon, the step is skipped.
 */
using System.Collections;
using LpClient.GalaxyMap.Manager.MapCameraHandler;
using LpClient.GalaxyMap.Manager.MapSystem;
using LpClient.GalaxyMap.Objects.GalaxyObject;
using LpClient.GalaxyMap.Objects.GalaxyObject.Module;
using LpClient.GalaxyMap.Objects.GalaxyObject.Module.BeaconHandler;
using LpClient.GameEvents;
using LpClient.GameEvents.InheritedGameEvents;
using UnityEngine;
using UnityEngine.UI;

namespace LpClient.Tutorial.TUT_Extensions
{
	public class TUT_TapCampaignBeacon : TUT_TapNonNGUIElement
	{
		[Header("Extra Banner Target")]
		public GameObject BannerObject;
		public string BannerTargetName;
		public Button BannerButton;

		protected override void OnEnable()
		{
			StartCoroutine(FindBeaconObject());
		}

		protected override void OnDisable()
		{
			base.OnDisable();

			if (BannerObject != null)
			{
				BannerButton.onClick.RemoveListener(HandleNonNGUIOnClick);
				TutorialManager.WorldSpaceUIButtonsDisable(BannerButton);
			}
		}

		private IEnumerator FindBeaconObject()
		{
			GalaxyObject ownPlayerObject = null;

			while (ownPlayerObject == null)
			{
				ownPlayerObject = MapManager.Instance.ObjectRepositoryExtensionOwn.OwnPlayerGalaxyObject;

				yield return null;
			}

			var beaconObject = ownPlayerObject.GetComponentInChildren<BeaconObject>();

			if (beaconObject != null)
			{
				NonNGUITarget = beaconObject.BeaconButton;
				BannerObject = beaconObject.BeaconNotifier;

				// Runs only after NonNGUITarget is assigned, so the base class uses the beacon
				// button instead of searching by UnbornNonNGUITargetName.
				base.OnEnable();

				if (BannerObject != null)
				{
					// The true argument includes inactive children, so the banner's button is
					// found even while the notifier is hidden.
					BannerButton = BannerObject.GetComponentInChildren<Button>(true);

					TutorialManager.WorldSpaceUIButtonsEnable(BannerButton);
					BannerButton.onClick.AddListener(HandleNonNGUIOnClick);
				}
			}
			else
			{
				GoToNextStep();
			}
		}
	}
}
