/*
 * Renders one row of the alliance member list from an AllianceMemberListEntryData: name, level,
 * achievement points, credits, localized role, and a background tinted by role. The manage button
 * is enabled only when the viewer is in the same alliance, is an alliance manager, is not viewing
 * their own row, and passes IsHigherRankedThan for the row's role. When it is disabled, its sprite
 * is greyed. ManageMember walks up the transform hierarchy to the nearest MultiTabController,
 * switches to its second tab, and hands this row's data to the management displayer there.
 */
using LpClient.GUI.Generic.CollectionEntries;
using System;
using System.Linq;
using Common.Localization;
using CommonData.TypeEnums;
using LpClient.GalaxyMap.Manager.MapSystem;
using LpClient.GameEvents;
using LpClient.GUI;
using LpClient.GUI.Generic;
using LpClient.Localization;
using UnityEngine;
using LpClient.ClientLogic;
using LpClient.Metrics;

namespace LpClient.UIRevamped.AllianceInfo
{
	public class AllianceMemberEntry : MonoBehaviour, ICollectionEntry
	{
		[Serializable]
		public class AllianceRoleColor
		{
			public AllianceRoleType Role;
			public Color Color;
		}

		public UILabel NameLabel;
		public UILabel LevelLabel;
		public UILabel RoleLabel;
		public UILabel AchievementPointsLabel;
		public UILabel AllianceCreditsLabel;
		public UIButton ManageButton;
		public UI2DSprite Background;

		private AllianceMemberListEntryData _data;

		/// <summary>
		/// Leader and Founder share the leader color. A role with no entry here leaves the
		/// background as it was.
		/// </summary>
		private readonly AllianceRoleColor[] _roleColors = new[]
		                                          {
		                                               new AllianceRoleColor
		                                               {
		                                                   Color = ClientConstants.LeaderColor, 
		                                                   Role = AllianceRoleType.Leader
		                                               }, 
		                                               new AllianceRoleColor
		                                               {
		                                                   Color = ClientConstants.LeaderColor, 
		                                                   Role = AllianceRoleType.Founder
		                                               },
		                                               new AllianceRoleColor
		                                               {
		                                                   Color = ClientConstants.OfficerColor, 
		                                                   Role = AllianceRoleType.Officer
		                                               },
		                                               new AllianceRoleColor
		                                               {
		                                                   Color = ClientConstants.ConstructorColor, 
		                                                   Role = AllianceRoleType.Constructor
		                                               },
		                                               new AllianceRoleColor
		                                               {
		                                                   Color = ClientConstants.MemberColor, 
		                                                   Role = AllianceRoleType.Member
		                                               }
		                                              };

		public void DisplayData(object o)
		{
			// Any other object type is ignored, and the row keeps its previous content.
			if (o is AllianceMemberListEntryData)
			{
				_data = (AllianceMemberListEntryData)o;

				var isSelfOwnAlliance = _data.IsInSameAlliance;
				var isSelfAllianceMgr = AlliancePermission.IsAllianceManager();
				var isSelfHigherOrSameRankThan = AlliancePermission.IsHigherRankedThan(_data.Role);
				var isSelfSelected = _data.PlayerId == ClientCache.OwnPlayer.Id;
				

				NameLabel.text = _data.Name;
				// Format "0" prints an integer without grouping or decimals, e.g. 1234 as "1234".
				LevelLabel.text = _data.Level.ToString("0");

				AchievementPointsLabel.text = _data.AchievementPoints.ToString("0");
				AllianceCreditsLabel.text = _data.AllianceCredits.ToString("0");

				RoleLabel.text = LocalizationManager.Instance.GetAllianceRoleLocalizationData(_data.Role).RoleName;

				//manage button enabled state
				ManageButton.SetIsEnabled(isSelfOwnAlliance && isSelfAllianceMgr && !isSelfSelected && isSelfHigherOrSameRankThan);
				
				//manage button sprite color
				if (!ManageButton.isEnabled)
				{
					// Only the disabled case sets a color here; the enabled case leaves the
					// sprite's current color unchanged.
					ManageButton.GetComponentInChildren<UI2DSprite>().color = new Color(0.5f, 0.5f, 0.5f);
				}

				//background color
				var roleColor = _roleColors.FirstOrDefault(color => color.Role == _data.Role);
				// FirstOrDefault returns null for a role with no table entry, such as KickMember,
				// so this guard skips recoloring.
				if(roleColor != null)
				Background.color = roleColor.Color;
			}
		}

		public void ManageMember()
		{
			var searchup = transform;
			MultiTabController multiTabController = null;

			// Climbs one parent at a time until a MultiTabController is found. One must exist
			// above this row, because reaching the root makes searchup null and the next
			// GetComponent call throws.
			while (multiTabController == null)
			{
				searchup = searchup.parent;
				multiTabController = searchup.GetComponent<MultiTabController>();
			}

			// Tab index 1 must carry an AllianceMemberManageDisplayer. The tab is selected first,
			// and then DisplayMemberManagement fills it.
			multiTabController.SelectTab(multiTabController.tabs[1]);
			multiTabController.tabs[1].GetComponent<AllianceMemberManageDisplayer>().DisplayMemberManagement(_data);
		}
	}
}
