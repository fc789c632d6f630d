/*
 * Shows a toast when the player starts dragging the selected station building while moving it is
 * not allowed. It listens to pan gestures from the assigned GestureProcessingWrapper. _panStarted
 * limits the check to the first recognition of each pan and is reset when the pan finishes.
 */
using LpClient.GameEvents;
using LpClient.GUI.Toast;
using LpClient.NewInputSystem;
using LpClient.NewInputSystem.InputProcessingWrapper;
using LpClient.Utility.Generic;
using UnityEngine;
using Common.Enum;
using CommonData.TypeEnums;

namespace LpClient.AllianceStation
{
	public class StationBuildingMoveNotifier : MonoBehaviour
	{
		public BuildingManagementHandler BuildingManagementHandler;
		public GestureProcessingWrapper ProcessingWrapper;
		private bool _panStarted;

		private void Awake()
		{
			ProcessingWrapper.OnPanRecognized += HandleOnPanRecognized;
			ProcessingWrapper.OnPanFinished += HandleOnPanFinished;
		}

		private void HandleOnPanRecognized(GestureInfo gesture)
		{
			// Only the first recognition before the matching finish is checked, so one drag
			// produces at most one toast.
			if (!_panStarted)
			{
				//show toast if pan starts on an active station
				if (ClientCache.CurrentSelectedNewGalaxyObjectCommon.Type == (int) GalaxyObjectType.LocalArea || ClientCache.CurrentSelectedNewGalaxyObjectCommon.Type == (int) GalaxyObjectType.LocalAreaFriend)
				{
					// All four must hold: a building is selected, moving is not allowed, the move
					// arrow is shown, and the touch lands on that same building.
					if (BuildingManagementHandler.CurrentSelectedBuilding != null
						&& !BuildingManagementHandler.AllowMove
						&& BuildingManagementHandler.ShowMovableArrow
						&& BuildingManagementHandler.BuildingTouched(gesture.touchLocation) == BuildingManagementHandler.CurrentSelectedBuilding)
					{
						SingletonMonoBehaviourSimple<Toaster>.Instance.CreateNotificationToast(ToastType.StationMoveNeedDeactivate);
					}
				}
				_panStarted = true;
			}
		}

		private void HandleOnPanFinished(GestureInfo gesture)
		{
			_panStarted = false;
		}
	}
}
