/*
 * Periodically requests raid data for the station set in StartRefresh and forwards each answer to
 * the caller's callback. The loop runs as a coroutine on the wrapped MonoBehaviour and waits a
 * full interval before its first request.
 */
using System;
using CommonData.EntityCommons;
using LpClient.GameEvents;
using System.Collections;
using Common.Constants;
using LpClient.GameEvents.InheritedGameEvents.AllianceStationEvents;
using LpClient.Utility;
using UnityEngine;

namespace LpClient.AllianceStation
{
	public class StationRaidRefresher : AbstractMonoBehaviourWrapper
	{
		private AllianceStationCommon _stationCommon;

		public StationRaidRefresher(MonoBehaviour monoBehaviour) : base(monoBehaviour)
		{

		}

		public bool IsRefreshing { get; private set; }

		private Action<AllianceRaidCommon[]> OnRefreshed { get; set; }

		public void StartRefresh(AllianceStationCommon stationCommon, Action<AllianceRaidCommon[]> onRefreshed)
		{
			_stationCommon = stationCommon;
			// A repeated call replaces the station and callback without starting a second loop.
			OnRefreshed = onRefreshed;
			if (!IsRefreshing)
			{
				// Unity runs the coroutine up to its first yield here, so IsRefreshing is already
				// true when StartCoroutine returns.
				_monoBehaviour.StartCoroutine(LoopRefreshRaids());
			}
		}

		public void StopRefresh()
		{
			if (_monoBehaviour != null)
			{
				// Stops every coroutine on the host, including ones not started by this class.
				_monoBehaviour.StopAllCoroutines();
			} 
		    IsRefreshing = false;
		}

		private IEnumerator LoopRefreshRaids()
		{
			IsRefreshing = true;
			while (true)
			{
				yield return new WaitForSeconds(Conf.Instance.NetworkConstant.RefreshStationRaidIntervalSeconds);
				RefreshRaids();
			}
		}

		private void RefreshRaids()
		{
			if (_stationCommon != null)
			{
				var refreshEvent = new StationRaidRefreshEvent(_stationCommon,
					raids =>
					{
						if (OnRefreshed != null)
						{
							OnRefreshed.Invoke(raids);
						}
					});
				Events.Fire(refreshEvent);
			}
		}
	}
}
