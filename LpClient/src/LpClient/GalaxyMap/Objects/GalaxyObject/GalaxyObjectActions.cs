/*
 * Shows the action buttons, loot popup and drone icon for the map object selected in the touch
 * handler, and answers taps on orbit slots of the player's own alliance with a short popup. Update
 * polls the selection every frame. When the selection differs from the last one handled, it
 * retargets the follower, hides every button and popup, moves the camera to the object, and passes
 * this component to a handler chosen by the object's type. Build mode hides the whole button
 * container, whatever is selected. The slot tap listener is added in OnEnable and removed in
 * OnDisable.
 */
using CommonData.TypeEnums;
using LpClient.GalaxyMap.GameEvent;
using LpClient.GalaxyMap.Manager;
using LpClient.GalaxyMap.Manager.MapCameraHandler;
using LpClient.GalaxyMap.Manager.MapSystem;
using LpClient.GalaxyMap.Objects.Alliance;
using LpClient.GalaxyMap.SearchSystem;
using LpClient.GalaxyMap.UI;
using LpClient.GalaxyMap.Objects.GalaxyObject.ShapeShiftingSystem;
using LpClient.GameEvents;
using LpClient.GUI.Generic;
using LpClient.Localization;
using LpClient.NewInputSystem.InputProcessingWrapper.UI;
using LpClient.UIRevamped.EventInfo;
using LpClient.UIRevamped.UiSpawner;
using LpClient.Utility;
using LpClient.Utility.Generic;
using LpClient.WorldSpaceUI;
using UnityEngine;
using Common.Configurations;
using Common.Constants;
using Common.Logic;

namespace LpClient.GalaxyMap.Objects.GalaxyObject
{
	public class GalaxyObjectActions : MonoBehaviour
	{
		/// <summary>
		/// Its children are switched off on enable and on each selection change, while the
		/// container itself is switched on and off by build mode.
		/// </summary>
		public GameObject ButtonContainer;
		[Header("Follower")]
		public TransformFollowing Follower;
		[Header("Follower")]
		public Transform LootInfoPopup;
		[Header("Button")]
		public Transform ViewButton;
		public Transform ManageButton;
		public Transform CreateAllianceButton;
		public Transform InfoButton;
		public Transform InitRepairButton;
		public Transform InitUpgradeButton;
		public Transform DonateRepairButton;
		public Transform DonateUpgradeButton;
		public Transform FindNewTargetButton;
		[Header("Other transforms")]
		public Transform DroneIcon;
		public GameObject ExtraInfoPopupPrefab;
		/// <summary>
		/// Selection that Update last handled; it starts null, so having nothing selected at
		/// startup triggers no work.
		/// </summary>
		Transform _lastSelected;

		/// <summary>
		/// Read from the touch handler on every access rather than cached.
		/// </summary>
		Transform _currentSelected
		{
			get { return MapTouchHandler.Instance.CurrentSelected; }
		}

		void OnEnable()
		{
			GameObjectUtils.SetStateAllChild(ButtonContainer, false);

			Events.AddListener<MapAllianceSlotTappedEvent>(HandleMapEmptyRelicSlotTappedEvent);
		}

		void OnDisable()
		{
			Events.RemoveListener<MapAllianceSlotTappedEvent>(HandleMapEmptyRelicSlotTappedEvent);
		}

		void HandleMapEmptyRelicSlotTappedEvent(MapAllianceSlotTappedEvent e)
		{
			// Assumes the slot sits three levels below the GalaxyObject in the hierarchy; another
			// nesting makes this null and the next line throws.
			var currentObject = e.TargetSlot.transform.parent.parent.parent.GetComponent<GalaxyMap.Objects.GalaxyObject.GalaxyObject>();
			// Taps on slots of objects outside the player's own alliance get no popup.
			if (!currentObject.Data.IsPartOfOwnAlliance)
			{
				return;
			}

			if (IsRelicSlot(e.TargetSlot))
			{
				HandleOwnRelicSlotTapped(e);
			}
			else
			{
				HandleOwnAllianceSlotTapped(e);
			}
			return;
		}

		void HandleOwnAllianceSlotTapped(MapAllianceSlotTappedEvent e)
		{
			SpawnPopupMessageOnSlot(e.TargetSlot.transform,
			LocalizationManager.Instance.UITexts.BubbleTexts.GetMoreAllianceSlot);
		}

		void HandleOwnRelicSlotTapped(MapAllianceSlotTappedEvent e)
		{
			SpawnPopupMessageOnSlot(e.TargetSlot.transform,
				LocalizationManager.Instance.UITexts.BubbleTexts.GetRelic);
		}

		/// <summary>
		/// The popup is spawned inactive and attached to the current UI root. It is then set to be
		/// destroyed by its TouchClose, to follow the slot 0.2 units above it, and to show the
		/// message at 0.75 transparency.
		/// </summary>
		private void SpawnPopupMessageOnSlot(Transform target, string message)
		{
			GameObject extraInfoPopup =
				UiSpawner.Instance.SpawnUiPrefabWithoutRoot(ExtraInfoPopupPrefab, spawnAsActive: false);
			UiSpawner.Instance.AttachUiToCurrentUiRoot(extraInfoPopup, true);
			
			extraInfoPopup.GetComponent<TouchClose>().DestroyInstead = true;
			extraInfoPopup.GetComponent<UIBuildingFollowing>().Offset = new Vector3(0f, 0.2f, 0f);
			extraInfoPopup.GetComponent<UIBuildingFollowing>().SetTarget(target);
			extraInfoPopup.GetComponent<UIBuildingFollowing>().enabled = true;
			extraInfoPopup.GetComponent<PopupExtraInfo>().SetMessage(message);
			extraInfoPopup.GetComponent<PopupExtraInfo>().SetTransparency(0.75f);
		}

		/// <summary>
		/// Slot numbers below MaxRelic are relic slots, and the rest are ordinary alliance slots.
		/// </summary>
		private static bool IsRelicSlot(OrbitSlot targetSlot)
		{
			return targetSlot.GalaxySlotNumber < Conf.Instance.AllianceConstant.MaxRelic;
		}

		void Update()
		{
			CheckAllianceBuildModeState();

			// use only last selected, we don't care when no UI is selected/ deselected; deselection is handled by UI/touch layer
			if (_currentSelected == _lastSelected)
			{
				return;
			}

			// The follower is retargeted even when the selection becomes null.
			Follower.Target = _currentSelected;

			// All buttons and popups are hidden before the shape shifter enables the ones that fit
			// the new selection.
			ResetUiStates();

			if (_currentSelected != null)
			{
				// Moves the camera to the selection at the focuser speed and sets the default map
				// scene zoom.
				CameraWrapper.Instance.LerpToTargetWithSpeed(_currentSelected.transform.position, 
					Conf.Instance.ZoomConstant.GalaxyMapFocuserSpeed, Conf.Instance.ZoomConstant.DefaultMapSceneZoom);

				var current = MapTouchHandler.Instance.CurrentSelectedObject;
				// The object's numeric Data.Type is cast to GalaxyObjectType to pick the handler
				// that decides which buttons appear.
				var shape = GalaxyObjectShapeShifter.Instance.GetShapeShifter((GalaxyObjectType)current.Data.Type);
				shape.HandleInteraction(current, this);
			}
			// Also recorded when the selection is null, so a deselection is handled once and not
			// every frame.
			_lastSelected = _currentSelected;
		}

		void CheckAllianceBuildModeState()
		{
			// The manager may not exist in this scene, so its absence leaves the container as it
			// is.
			if (MapAllianceBuildModeManager.Instance != null)
			{
				if (MapAllianceBuildModeManager.Instance.IsInBuildMode)
				{
					ButtonContainer.SetActive(false);
				}
				else if (!ButtonContainer.activeSelf)
				{
					ButtonContainer.SetActive(true);
				}
			}
		}

		void ResetUiStates()
		{
			GameObjectUtils.SetStateAllChild(ButtonContainer, false);

			LootInfoPopup.gameObject.SetActive(false);
			DroneIcon.SetState(false);
		}

		/// <summary>
		/// The target object is assigned before the popup is activated, so the popup already holds
		/// it when it turns on.
		/// </summary>
		public void EnableLootInfoPopup(GalaxyMap.Objects.GalaxyObject.GalaxyObject current)
		{
			LootInfoPopup.GetComponent<MapLootInfoPopup>().TargetGalaxyObject = current;
			LootInfoPopup.gameObject.SetActive(true);
		}

		/// <summary>
		/// Takes the target from the current selection, not from a parameter. The view button is
		/// always shown, and the drone icon only for scouted targets. The find-new-target button is
		/// switched on or off according to whether the target player is undefeated.
		/// </summary>
		public void EnableScoutInteraction()
		{
			ViewButton.gameObject.SetActive(true);
			var target = MapTouchHandler.Instance.CurrentSelectedObject;

			if (ClientCache.OwnScoutedObjects.IsScouted(target))
			{
				DroneIcon.gameObject.SetActive(true);
			}
			var showFindANewTargetButton = PlayerSuggestionManager.IsPlayerUndefeated(target.Data.TargetId);
			FindNewTargetButton.gameObject.SetActive(showFindANewTargetButton);
		}
	}
}
