/*
 * Drives the member management tab. DisplayMemberManagement shows the chosen member's row and
 * enables the role and kick buttons based on the viewer's alliance permissions and the member's
 * current role. It then relabels and recolors those buttons. Each action method spawns a
 * confirmation popup. On accept, it fires an AllianceSetPlayerRoleEvent for the member. In test
 * mode, the officer, constructor and member actions change the local data instead, while
 * leadership and kick do nothing. A successful promotion or demotion re-runs
 * DisplayMemberManagement with the new role. Leadership transfer, a successful kick and every
 * reverse callback refresh the player's area and hide the alliance panel.
 */
using System;
using LpClient.GalaxyMap.Manager.MapSystem;
using LpClient.GameEvents;
using LpClient.GalaxyMap.GameEvent;
using LpClient.GUI;
using LpClient.GUI.Generic;
using LpClient.Localization;
using LpClient.Utility.Generic;
using CommonData.TypeEnums;
using Common.Enum;
using LpClient.UIRevamped._Generic;
using LpClient.ClientLogic;

namespace LpClient.UIRevamped.AllianceInfo
{
	public class AllianceMemberManageDisplayer : UnityEngine.MonoBehaviour
	{
		public AllianceMemberEntry AllianceMemberEntry;

		public UIButton SetLeaderButton;
		public UIButton SetOfficerButton;
		public UIButton SetConstructorButton;
		public UIButton SetMemberButton;

		public UIButton KickMemberButton;
		public UIButton DoneButton;

		public AllianceInfoController AllianceInfoController;

		private AllianceMemberListEntryData _data;
		private MultiTabController _multiTabController;

		private void Awake()
		{
			// Caches the multi-tab controller from this object's TabController; ReturnToMemberList
			// depends on it.
			_multiTabController = GetComponent<TabController>().multiTabController;
		}

		private void OnDisable()
		{
			// Whenever this component is disabled, selects the first tab so the panel goes back to
			// the member list.
			ReturnToMemberList();
		}

		public void DisplayMemberManagement(AllianceMemberListEntryData data)
		{
			_data = data;

			AllianceMemberEntry.DisplayData(_data);
			
			// Kick and constructor start disabled, and only the switch below can enable them. A
			// Leader, a Founder or any other unlisted role therefore keeps both off.
			KickMemberButton.SetIsEnabled(false);
			SetConstructorButton.SetIsEnabled(false);
			SetLeaderButton.SetIsEnabled(AlliancePermission.IsAllowedTo(AlliancePermission.Constant.AssignLeader));
			SetOfficerButton.SetIsEnabled(AlliancePermission.IsAllowedTo(AlliancePermission.Constant.PromoteToOfficer));
			SetMemberButton.SetIsEnabled(AlliancePermission.IsAllowedTo(AlliancePermission.Constant.DemoteToMember));

			// Each case disables the button for the role the member already holds. Example: for an
			// Officer, SetOfficer is turned off, Kick follows KickOfficer and SetConstructor
			// follows DemoteToConstructor, while SetLeader and SetMember keep their permission
			// values.
			switch (_data.Role)
			{
				case AllianceRoleType.Leader:
                    SetLeaderButton.SetIsEnabled(false);
					break;

				case AllianceRoleType.Officer:
					SetOfficerButton.SetIsEnabled(false);
					KickMemberButton.SetIsEnabled(AlliancePermission.IsAllowedTo(AlliancePermission.Constant.KickOfficer));
					SetConstructorButton.SetIsEnabled(AlliancePermission.IsAllowedTo(AlliancePermission.Constant.DemoteToConstructor));
					break;

				case AllianceRoleType.Constructor:
					SetConstructorButton.SetIsEnabled(false);
                    KickMemberButton.SetIsEnabled(AlliancePermission.IsAllowedTo(AlliancePermission.Constant.KickConstructor));
					break;

				case AllianceRoleType.Member:
					SetMemberButton.SetIsEnabled(false);
					KickMemberButton.SetIsEnabled(AlliancePermission.IsAllowedTo(AlliancePermission.Constant.KickMember));
					SetConstructorButton.SetIsEnabled(AlliancePermission.IsAllowedTo(AlliancePermission.Constant.PromoteToConstructor));
					break;
			}

			// Labels and role colors are reapplied after the enabled flags are set, and
			// UpdateColor runs after SetColor.
			UpdateButtons();
		}

		private void UpdateButtons()
		{
			SetText(SetLeaderButton, AllianceRoleType.Leader);
			SetText(SetOfficerButton, AllianceRoleType.Officer);
			SetText(SetConstructorButton, AllianceRoleType.Constructor);
			SetText(SetMemberButton, AllianceRoleType.Member);

			KickMemberButton.SetText(LocalizationManager.Instance.UITexts.AllianceMemberKick);
			DoneButton.SetText(LocalizationManager.Instance.UITexts.AllianceMemberDone);

			SetLeaderButton.SetColor(ClientConstants.LeaderColor);
			SetOfficerButton.SetColor(ClientConstants.OfficerColor);
			SetConstructorButton.SetColor(ClientConstants.ConstructorColor);
			SetMemberButton.SetColor(ClientConstants.MemberColor);

			SetLeaderButton.GetComponent<ButtonDisabledColor>().UpdateColor();
			SetOfficerButton.GetComponent<ButtonDisabledColor>().UpdateColor();
			SetConstructorButton.GetComponent<ButtonDisabledColor>().UpdateColor();
			SetMemberButton.GetComponent<ButtonDisabledColor>().UpdateColor();
		}

		public void SetLeader()
		{
			var popup = SingletonMonoBehaviourSimple<PopupSpawner>.Instance.SpawnTwoButtonPopup(PopupType.GiveLeadership);

			// The handler is attached to this popup's accept button, so it runs only when the
			// player confirms.
			popup.AcceptButton.onClick.Add(new EventDelegate(() =>
			{
				if(AllianceInfoController.Test) return;

				// Success and failure both end in ReturnToMap; unlike the other role actions, the
				// success flag is not checked here.
				Events.Fire(new AllianceSetPlayerRoleEvent
				{
					PlayerId = _data.PlayerId,
					NewRole = AllianceRoleType.Leader,
                    callBack = success => ReturnToMap(),
					ReverseCallBack = new Action<Common.NetworkCodes.ErrorCode, byte>(ReturnToMap)
				});
			}));
		}

		public void SetOfficer()
		{
			var popup = SingletonMonoBehaviourSimple<PopupSpawner>.Instance.SpawnTwoButtonPopup(PopupType.PromoteOfficer);

			popup.AcceptButton.onClick.Add(new EventDelegate(() =>
			{
				if(AllianceInfoController.Test)
				{
					UpdateMemberData(AllianceRoleType.Officer);
					return;
				}

				// Only a true success updates the shown role; the reverse callback closes the
				// panel instead.
				Events.Fire(new AllianceSetPlayerRoleEvent
				{
					PlayerId = _data.PlayerId,
					NewRole = AllianceRoleType.Officer,
                    callBack = success => { if (success) UpdateMemberData(AllianceRoleType.Officer); },
					ReverseCallBack = new Action<Common.NetworkCodes.ErrorCode, byte>(ReturnToMap)
				});
			}));
		}

		public void SetConstructor()
		{
			var popup = SingletonMonoBehaviourSimple<PopupSpawner>.Instance.SpawnTwoButtonPopup(PopupType.PromoteConstructor);

			popup.AcceptButton.onClick.Add(new EventDelegate(() =>
			{
				if(AllianceInfoController.Test)
				{
					UpdateMemberData(AllianceRoleType.Constructor);
					return;
				}

				// IsPromotion is sent true only when the member currently holds Member. From any
				// other role, such as Officer, it is sent false.
				if(_data.Role == AllianceRoleType.Member)
				{
					Events.Fire(new AllianceSetPlayerRoleEvent
					{
						PlayerId = _data.PlayerId,
						NewRole = AllianceRoleType.Constructor,
						IsPromotion = true,
						callBack = success =>
						{
							if(success) UpdateMemberData(AllianceRoleType.Constructor);
						},
						ReverseCallBack = new Action<Common.NetworkCodes.ErrorCode, byte>(ReturnToMap)
					});
				}
				else
				{
					Events.Fire(new AllianceSetPlayerRoleEvent
					{
						PlayerId = _data.PlayerId,
						NewRole = AllianceRoleType.Constructor,
						IsPromotion = false,
						callBack = success =>
						{
							if(success) UpdateMemberData(AllianceRoleType.Constructor);
						},
						ReverseCallBack = new Action<Common.NetworkCodes.ErrorCode, byte>(ReturnToMap)
					});
				}
			}));
		}

		public void SetMember()
		{
			var popup = SingletonMonoBehaviourSimple<PopupSpawner>.Instance.SpawnTwoButtonPopup(PopupType.DemotePlayer);

			popup.AcceptButton.onClick.Add(new EventDelegate(() =>
			{
				if(AllianceInfoController.Test)
				{
					UpdateMemberData(AllianceRoleType.Member);
					return;
				}

				Events.Fire(new AllianceSetPlayerRoleEvent
				{
					PlayerId = _data.PlayerId,
					NewRole = AllianceRoleType.Member,
					callBack = success =>
					{
						if(success) UpdateMemberData(AllianceRoleType.Member);
					},
					ReverseCallBack = new Action<Common.NetworkCodes.ErrorCode, byte>(ReturnToMap)
				});
			}));
		}

		public void KickMember()
		{
			var popup = SingletonMonoBehaviourSimple<PopupSpawner>.Instance.SpawnTwoButtonPopup(PopupType.KickPlayer);

			popup.AcceptButton.onClick.Add(new EventDelegate(() =>
			{
				if(AllianceInfoController.Test) return;

                // The slot index is captured before the event fires, so the success callback uses
                // the index found at click time. It stays null when no object is found for the
                // player.
                int? targetSlotIndex = null;
			    var playerGO = MapManager.Instance.ObjectRepositoryExtensionOwn.GetGalaxyObjectFromAllianceArea(_data.PlayerId);
			    if (playerGO != null)
			    {
			        targetSlotIndex = playerGO.Data.SlotIndex;
			    }

				Events.Fire(new AllianceSetPlayerRoleEvent
				{
					PlayerId = _data.PlayerId,
					NewRole = AllianceRoleType.KickMember,
					callBack = success =>
					{
					    if (success)
					    {
					        // On a successful kick, the slot is cleared first; then the area is
					        // refreshed and the panel hidden.
					        HandleKickedPlayerSlot(targetSlotIndex);

					        ReturnToMap();
					    }
					},
					ReverseCallBack = new Action<Common.NetworkCodes.ErrorCode, byte>(ReturnToMap)
				});
			}));
		}

        /// <summary>
        /// Does nothing when no index was captured or when the slot manager returns no slot at that
        /// index.
        /// </summary>
        void HandleKickedPlayerSlot(int? targetSlotIndex)
        {
            if (targetSlotIndex != null)
            {
                var targetSlot =
                    MapManager.Instance.ObjectRepositoryExtensionOwn.OwnAllianceSlotManager.GetSlotAt(
                        targetSlotIndex.Value);

                if (targetSlot != null)
                {
                    //clear any alliance area object in the slot
                    targetSlot.OccupyingObject = null;
                }
            }
        }

		public void ReturnToMemberList()
		{
			// Relies on _multiTabController, which Awake caches.
			_multiTabController.SelectTab(_multiTabController.tabs[0]);
		}

		public void ReturnToMap()
		{
			// Overload for callbacks that carry no error information; it passes Success and 0,
			// which the other overload ignores.
			ReturnToMap(Common.NetworkCodes.ErrorCode.Success, 0);
		}

		/// <summary>
		/// Matches the ReverseCallBack signature and ignores both arguments. It forces an update of
		/// the viewer's own cluster and area, then deactivates the controller's game object.
		/// </summary>
		public void ReturnToMap(Common.NetworkCodes.ErrorCode e, byte s)
		{
			MapManager.Instance.AreaHandler.ForceAreaUpdate(ClientCache.OwnPlayer.ClusterId, ClientCache.OwnPlayer.AreaId);
			AllianceInfoController.gameObject.SetActive(false);
		}

		private void UpdateMemberData(AllianceRoleType newRole)
		{
			// This is the same object the list row passed in through ManageMember, so that row's
			// data also carries the new role. The redisplay then recomputes the buttons for it.
			_data.Role = newRole;
			DisplayMemberManagement(_data);
		}

		private void SetText(UIButton button, AllianceRoleType role)
		{
			// Labels a button with the localized name of the role it assigns.
			var role_ = LocalizationManager.Instance.GetAllianceRoleLocalizationData(role);
			button.SetText(role_.RoleName);
		}
	}
}
