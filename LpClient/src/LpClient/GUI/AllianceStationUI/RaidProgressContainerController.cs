/*
 * On each enable, requests the defender raids of the selected galaxy object's alliance and shows a
 * loading indicator until they arrive. It then lists the raids that target the selected station
 * and are not completed, and fires a refresh event carrying the full unfiltered list.
 */
using System;
using System.Collections.Generic;
using CommonData.EntityCommons;
using LpClient.Alliance;
using LpClient.GameEvents;
using static LpClient.GameEvents.ClientCache;
using LpClient.GameEvents.InheritedGameEvents.AllianceStationEvents;
using LpClient.GUI.RaidProgressUI;
using LpClient.LoadScene;
using LpClient.UIRevamped.UiSpawner;
using LpClient.Utility;
using LpClient.Utility.Generic;
using UnityEngine;

namespace LpClient.GUI.AllianceStationUI
{
    public class RaidProgressContainerController : MonoBehaviour
    {
        public RaidEntryDisplayer RaidEntryDisplayer;

        private SynchronousLoadingDisplayer _loading;
        /// <summary>
        /// Spawned on first access and reused on later enables.
        /// </summary>
        private SynchronousLoadingDisplayer Loading
        {
            get
            {
                if (_loading == null)
                {
                    _loading = SingletonMonoBehaviourSimple<UiSpawner>.Instance.Spawn<SynchronousLoadingDisplayer>(true);
                }
                return _loading;
            }
        }

        private void OnEnable()
        {
            // Ids are read at enable time; the callback filters and displays with these captured
            // values even if the selection changes before the raids arrive.
            Guid stationId = ClientCache.CurrentSelectedNewGalaxyObjectCommon.TargetId;
            Guid allianceId = ClientCache.CurrentSelectedGalaxyObjectAllianceId;

            Loading.gameObject.SetState(true);
            AllianceDataCache cache = ClientCache.AllianceCache.GetAllianceData(allianceId);
            cache.GetDefenderRaids(defenderRaids =>
            {
                Loading.gameObject.SetState(false);
                List<AllianceRaidCommon> raids = new();
                foreach (AllianceRaidCommon raid in defenderRaids)
                {
                    if (raid.TargetId == stationId && !raid.IsCompleted)
                        raids.Add(raid);
                }

                RaidEntryDisplayer.DisplayRaidEntries(raids.ToArray(), allianceId);
                // The event carries every defender raid, including completed ones and those aimed
                // at other targets.
                Events.Fire(new StationRaidRefreshedEvent(defenderRaids));
            });
        }
    }
}
