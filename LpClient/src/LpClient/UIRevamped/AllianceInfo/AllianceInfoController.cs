/*
 * Connects the alliance info view to the client alliance cache. The view hands itself over with
 * SetView. The controller then works out the alliance id from the view's selected map object, asks
 * the cache for alliance, member and leaderboard data, and returns the results through callbacks.
 * When Test is set, Init installs a generated data model whose setters push data back to the view
 * through ShowAllianceAbout and ShowMembers. SetView must come before any read of AllianceId,
 * because the getter dereferences the view's selected object.
 */
using System;
using CommonData.EntityCommons;
using Common;
using LpClient.GameEvents;
using LpClient.GalaxyMap.Manager.MapSystem;
using LpClient.GUI.Generic;
using UnityEngine;

namespace LpClient.UIRevamped.AllianceInfo
{
	public class AllianceInfoController : MonoBehaviour
	{
		public bool Test;
		public MultiTabController MultiTabController;

		private IAllianceDataModel _allianceData;
		private AllianceInfoView _view;

		public Guid AllianceId
		{
			get
			{
				Guid selectedClusterId = _view.SelectedObject.Data.ClusterId;
				byte selectedAreaIndex = _view.SelectedObject.Data.AreaIndex;
				// Looks up the alliance object at the selected cluster and area index and returns
				// its TargetId, not the id of the selected object itself.
				return MapManager.Instance.ObjectRepositoryExtension.GetAllianceObject(selectedClusterId, selectedAreaIndex).Data.TargetId;
			}
		}

		public void Init()
		{
			if (Test)
			{
				_allianceData = new AllianceInfoDataTest(this);
			}
			// Every Init call reopens the first tab.
			MultiTabController.SelectTab(MultiTabController.tabs[0]);
		}

		public void SetView(AllianceInfoView view)
		{
			_view = view;
		}

		public void ClearData()
		{
			// Resets the three parts of the model that Init may have installed; when no model is
			// held, nothing happens.
			if (_allianceData != null)
			{
				_allianceData.AllianceCommon = null;
				_allianceData.AllianceMemberBoardEntryCommons = null;
				_allianceData.AllianceMemberCommons = null;
			}
		}

		public void ShowAllianceAbout(AllianceCommon allianceCommon, AllianceMemberCommon[] allianceMemberCommons)
		{
			_view.ShowAllianceAbout(allianceCommon, allianceMemberCommons);
		}

		public void ShowMembers(AllianceMemberCommon[] allianceMemberCommons, LeaderboardEntryCommon[] allianceMemberBoardEntriesCommons)
		{
			_view.ShowMembers(allianceMemberCommons, allianceMemberBoardEntriesCommons);
		}

		public void GetAllianceAndMembers(Action<AllianceCommon, AllianceMemberCommon[]> callBack)
		{
			var allianceData = ClientCache.AllianceCache.GetAllianceData(AllianceId);
			allianceData.GetAllianceAndMembers(callBack);
		}

		public void GetMembersAndBoard(Action<AllianceMemberCommon[], LeaderboardEntryCommon[]> callBack)
		{
			var allianceData = ClientCache.AllianceCache.GetAllianceData(AllianceId);
			// The lambda forwards its second argument first, so the caller's callback receives
			// members and then board entries, in its declared order.
			allianceData.GetMembersAndBoard((memberBoard, members) => callBack(members, memberBoard));
		}
	}
}
