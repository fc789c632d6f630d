/*
 * Builds the relation panel for the selected station from a CapabilityCollection. DisplayUI first
 * hides every child, then turns parts back on: it hands the collection to the attack and
 * start-raid buttons and to the building-action panel, sets the activate and deactivate buttons,
 * the progress button and the raid count. When the station is deactivating outside an alliance, it
 * shows a countdown to the latest end of the matching defender raids. When that countdown expires,
 * the current game state is reloaded.
 */
using System;
using Common.Constants;
using Common.Enum;
using CommonData;
using CommonData.EntityCommons;
using CommonData.TypeEnums;
using LpClient.Alliance;
using LpClient.AllianceStation.Access;
using LpClient.Audio;
using LpClient.GameEvents;
using LpClient.GameState;
using LpClient.Localization;
using LpClient.Network;
using LpClient.NewInputSystem;
using LpClient.NewInputSystem.InputProcessingWrapper.UI;
using LpClient.Tutorial.PopupSystem;
using LpClient.Utility;
using LpClient.Utility.Generic;
using UnityEngine;

namespace LpClient.GUI.AllianceStationUI
{
	public class UIPlayerStationRelationManager : MonoBehaviour
	{

		public Transform ActivateButton;
		public Transform DeactivateButton;
		public Transform ProgressButton;

		public UILabel RaidCountLabel;

		public StartRaidButton StartRaidButton;
		public AttackRaidButton AttackRaidButton;

		[Header("Becoming Inactive")]
		public Transform BecomingInactiveContainer;
		public UILabel BecomingInactiveText;
		public TimerDisplay BecomingInactiveTimer;

		[Header("")]
		public UIStationBuildingActions stationBuildingActions;

		private CapabilityCollection _collection;

		public void DisplayUI(CapabilityCollection collection)
		{
			// Hiding all children first means any part not switched on below stays hidden, such as
			// the becoming-inactive container when its condition fails.
			GameObjectUtils.SetStateAllChild(transform, false);
			_collection = collection;
			CheckSiniHelpersStationActivation(collection.PermissionData);
			AttackRaidButton.UpdateAttackButtonUi(_collection);
			StartRaidButton.UpdateRaidButtonUI(_collection);

			// Activate visibility uses the final permission. Deactivate is shown by the plain
			// permission and enabled only by the final one, so it can appear greyed out.
			ActivateButton.SetState(_collection.GetFinalPermission(Permission.Activate));
			DeactivateButton.SetState(_collection.PermissionData.GetAllowed(Permission.Deactivate));

			DeactivateButton.GetComponent<UIButton>().SetIsEnabled(_collection.GetFinalPermission(Permission.Deactivate));
			
			stationBuildingActions.ApplyPermissions(_collection);

			if (_collection.PermissionData.StationStateStatus == StationState.Deactivating && _collection.PermissionData.AllianceStatus == AllianceStation.AllianceState.NonAlliance)
			{
				DisplayBecomingInactive();
			}

			ProgressButton.SetState(true);

			// Raids are counted only for an Active station with a non-null array. For example,
			// Active with 3 own attack raids shows "3", while any other state gives 0 and hides
			// the label.
			int raidCount = _collection.PermissionData.StationStateStatus == StationState.Active && _collection.Data.OwnAttackRaids != null ? _collection.Data.OwnAttackRaids.Length : 0;
			RaidCountLabel.text = $"{raidCount}";
			RaidCountLabel.SetState(raidCount > 0);

			ActivateButton.SetInnerText(LocalizationManager.Instance.UITexts.StationActivate);
			DeactivateButton.SetInnerText(LocalizationManager.Instance.UITexts.StationDeactivate);
		}

		private void CheckSiniHelpersStationActivation(PermissionCollection permissionCollection)
		{
			// The first-time helper message is shown only when the player may activate or
			// deactivate the station.
			if (permissionCollection.GetAllowed(Permission.Activate) ||
				permissionCollection.GetAllowed(Permission.Deactivate))
			{
				Sini.Instance.ShowFirstTimeMessage(SiniHelp.ScoutOwnStation, SoundName.CharacterVoice_Random, false);
			}
		}

		private void DisplayBecomingInactive()
		{
			// Starting from now means a station with no later-ending matching raid gets a zero
			// countdown rather than a negative one.
			DateTime time = ServerTime.UtcNow;
			var consts = Conf.Instance.AllianceRaidConstant;
			Guid id = ClientCache.CurrentSelectedGalaxyObjectAllianceId;
			AllianceDataCache data = ClientCache.AllianceCache.GetAllianceData(id);

			// Keeps the latest completion time among defender raids aimed at the currently
			// selected object.
			foreach (var raid in data.DefenderRaids)
			{

				if (raid.TargetId == ClientCache.CurrentSelectedNewGalaxyObjectCommon.TargetId)
				{
					DateTime completeTime = DateTime.MaxValue;
					//completed, so stop time is end time.
					if (raid.IsCompleted)
					{
						completeTime = raid.EndTime;
					}
					else
					{
						// An unfinished raid is taken to end RaidLengthSeconds after it started;
						// for example, a start plus 600 seconds gives an end ten minutes later.
						completeTime = raid.StartTime + TimeSpan.FromSeconds(consts.RaidLengthSeconds);
					}

					if (completeTime > time)
					{
						time = completeTime;
					}
				}
			}

			// On expiry, the current state is reloaded so the panel is rebuilt with fresh status.
			BecomingInactiveTimer.SetTimeLeft(time - ServerTime.UtcNow, () =>
			{
				GameStateManager.Instance.ReloadState( GameStateManager.Instance.CurrentState());
			});

			BecomingInactiveTimer.SetState(true);

			// Text is chosen by object type; any other type leaves the label text unchanged.
			if(ClientCache.CurrentSelectedNewGalaxyObjectCommon.Type == (byte) GalaxyObjectType.AllianceStation)
			{
				BecomingInactiveText.text = LocalizationManager.Instance.UITexts.StationBecomingInactive;
			}
			else if(ClientCache.CurrentSelectedNewGalaxyObjectCommon.Type == (byte) GalaxyObjectType.Relic)
			{
				BecomingInactiveText.text = LocalizationManager.Instance.UITexts.RelicBecomingInactive;
			}
			
			BecomingInactiveContainer.SetState(true);
		}
	}
}
