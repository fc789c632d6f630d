/*
 * Hosts the alliance info panel. Start sets localized headers on whichever tab controllers are
 * assigned. Display records the selected map object, resets and initializes the controller, and
 * asks it for alliance, member and leaderboard data. The controller's callbacks land in
 * ShowAllianceAbout and ShowMembers, which forward the data together with the selected object to
 * the about and members displayers.
 */
using CommonData.EntityCommons;
using LpClient.GalaxyMap.Objects.GalaxyObject;
using LpClient.GUI.Generic;
using LpClient.Localization;
using LpClient.Metrics;
using UnityEngine;

namespace LpClient.UIRevamped.AllianceInfo
{
	public class AllianceInfoView : DisplayerCallee
	{
		public AllianceInfoController AllianceInfoController;

		public AllianceAboutDisplayer AllianceAboutDisplayer;
		public AllianceMembersDisplayer AllianceMembersDisplayer;
		public AllianceMemberManageDisplayer AllianceMemberManageDisplayer;

		[Header("headers")]
		public TabController AboutTab;
		public TabController MembersTab;
		public TabController RankTab;

		public GalaxyObject SelectedObject { get; private set; }

		private void Start()
		{
			if (AboutTab != null)
			{
				AboutTab.SetTabHeader(LocalizationManager.Instance.UITexts.AllianceAboutTab);
			}

			if (MembersTab != null)
			{
				MembersTab.SetTabHeader(LocalizationManager.Instance.UITexts.AllianceMembersTab);
			}

			if (RankTab != null)
			{
				RankTab.SetTabHeader(LocalizationManager.Instance.UITexts.AllianceRankTab);
			}
		}

		public void Display(GalaxyObject selectedObject)
		{
			MetricsWrapper.LogUiMetrics("info:alliance");
			SelectedObject = selectedObject;

			// SetView must run before the two Get calls, because the controller derives the
			// alliance id from this view's SelectedObject, which is set just above.
			AllianceInfoController.SetView(this);
			// ClearData runs before Init, so any model from an earlier display is reset before
			// Init may create a new one.
			AllianceInfoController.ClearData();
			AllianceInfoController.Init();

			AllianceAboutDisplayer.Initialize();

			AllianceInfoController.GetAllianceAndMembers(ShowAllianceAbout);
			AllianceInfoController.GetMembersAndBoard(ShowMembers);
		}

		public void ShowAllianceAbout(AllianceCommon allianceCommon, AllianceMemberCommon[] allianceMemberCommons)
		{
			AllianceAboutDisplayer.DisplayAllianceAbout(allianceCommon, allianceMemberCommons, SelectedObject);
		}

		public void ShowMembers(AllianceMemberCommon[] allianceMemberCommons, LeaderboardEntryCommon[] allianceMemberBoardEntriesCommons)
		{
			AllianceMembersDisplayer.DisplayAllianceMembers(allianceMemberCommons, allianceMemberBoardEntriesCommons, SelectedObject);
		}
	}
}
