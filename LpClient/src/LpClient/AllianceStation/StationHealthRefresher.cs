/*
 * Polls a station's building health states and heal data on two coroutines hosted by the wrapped
 * MonoBehaviour. Each poll fires a game event carrying the station and a callback. Health states
 * are passed on through OnStationHealthRefresh, and heal data is applied to the BuildingManager.
 * Polling does nothing until StartRefresh supplies a station, and StopRefresh ends both loops.
 */
using System;
using System.Collections;
using Common.Constants;
using CommonData.EntityCommons;
using LpClient.BuildingSystem.Building;
using LpClient.GameEvents;
using LpClient.GameEvents.InheritedGameEvents.AllianceStationEvents;
using LpClient.Utility;
using UnityEngine;

namespace LpClient.AllianceStation
{
	public class StationHealthRefresher : AbstractMonoBehaviourWrapper
	{
		/// <summary>
		/// Starts with an empty delegate, so Invoke needs no null check.
		/// </summary>
		public event Action<BuildingHealthStateCommon[]> OnStationHealthRefresh = delegate { };
		private AllianceStationCommon _stationCommon;
		private bool _isDefender;

		public StationHealthRefresher(MonoBehaviour monoBehaviour)
			: base(monoBehaviour)
		{
			IsRefreshing = false;
		} 

		public bool IsRefreshing { get; set; }

		public void StartRefresh(AllianceStationCommon stationCommon, bool isDefender)
		{
			// The station and role are replaced even while already refreshing, so the running
			// loops use them from their next tick.
			_stationCommon = stationCommon;
			_isDefender = isDefender;
			if (!IsRefreshing)
			{
				IsRefreshing = true;
				_monoBehaviour.StartCoroutine(LoopRefreshHealthStates());
				_monoBehaviour.StartCoroutine(LoopRefreshHeals());
			}
		}

		public void StopRefresh()
		{
			// Stops every coroutine on the host MonoBehaviour, not just the two loops started
			// here.
			_monoBehaviour.StopAllCoroutines();
			IsRefreshing = false;
		}

		private IEnumerator LoopRefreshHealthStates()
		{
			// Refreshes immediately, then again every AllianceAttackGetHealsRate seconds until
			// stopped.
			while (true)
			{
				RefreshHealthStates();
				yield return new WaitForSeconds(Conf.Instance.NetworkConstant.AllianceAttackGetHealsRate);
			}
		}

		private IEnumerator LoopRefreshHeals()
		{
			while (true)
			{
				RefreshHeals();
				yield return new WaitForSeconds(Conf.Instance.NetworkConstant.SocialAttackDamageUpdateRate);
			}
		}

		public void RefreshHeals()
		{
			if (_stationCommon != null)
			{
				var refreshEvent = new StationBuildingHealRefreshEvent(_stationCommon,
					healData =>
					{
						// Checked when the callback runs, not when the request is made.
						if (BuildingManager.instance != null)
                        {
                            BuildingManager.instance.ApplyHealData(healData);
                        }
					});
				Events.Fire(refreshEvent);
			}
		}

		public void RefreshHealthStates()
		{
			if (_stationCommon != null)
			{
				var refreshEvent = new StationBuildingHealthStateRefreshEvent(_stationCommon, _isDefender,
					buildingHealthStates =>
					{
						OnStationHealthRefresh.Invoke(buildingHealthStates);
					});
				Events.Fire(refreshEvent);
			}
		}
	}
}
