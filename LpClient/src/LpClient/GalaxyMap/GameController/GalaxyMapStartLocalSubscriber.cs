/*
 * Answers galaxy map events from a local ClusterMap filled with test clusters, with timed waits in
 * place of server round trips. MapStartEvent starts a coroutine that waits _loadingDelay, logs the
 * home cluster ids, then reports success through the stored event. Area and cluster fetch events
 * first mark their targets as requested in the MapManager cache and then run delay coroutines. A
 * cluster fetch answers with the adjacent clusters from the local map. Alliance move events are
 * the exception and are sent to the real MessageHandler.
 */
using CommonData.EntityCommons;
using Common.NetworkCodes;
using LpClient.GalaxyMap.GameEvent;
using LpClient.GalaxyMap.Manager;
using LpClient.GalaxyMap.Manager.MapSystem;
using LpClient.GameEvents;
using LpClient.Network.PhotonEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using CommonData.TypeEnums;

namespace LpClient.GalaxyMap.GameController
{
    public class GalaxyMapStartLocalSubscriber : MonoBehaviour
    {
        private bool IsLoadGalaxyObjectComplete;
        private bool IsLoadAllianceComplete;
        private bool isLoadRaidComplete;
        /// <summary>
        /// Being static, the map is shared by all instances and replaced whenever any instance's
        /// Start runs.
        /// </summary>
        private static ClusterMap _galaxyClusters;
        private MapStartEvent _galaxyStartEvent;

        private AreaCommon _area;
        private AllianceCommon _alliance;
        private AllianceMemberCommon[] _members;
        private AllianceStationCommon[] _stationCommons;
        private AllianceRaidCommon[] _raids;

        private Dictionary<byte, Dictionary<byte, NewGalaxyObjectCommon>> _areas;

        /// <summary>
        /// Even with a zero delay, WaitForSeconds suspends the coroutine, so the start callback
        /// does not fire inside the event's own dispatch.
        /// </summary>
        private const float _loadingDelay = 0f;
        /// <summary>
        /// Public so the simulated fetch delay, in seconds, can be tuned in the inspector.
        /// </summary>
        public float serverFetchDelay = 4f;

        private void Awake()
        {
            // Unity calls Awake on an active object even when this component is disabled, so the
            // check keeps a disabled component from subscribing.
            if (enabled)
            {
                subscribeEvents();
            }
        }

        private void Start()
        {
            _galaxyClusters = new ClusterMap();
            _galaxyClusters.InsertTestClusters();
        }

        private void subscribeEvents()
        {
            Events.AddListener<MapStartEvent>(HandleGalaxySceneStartEvent);
            Events.AddListener<AllianceMoveObjectEvent>(HandleGalaxyObjectMoveEvent);
            Events.AddListener<MapFetchAreasEvent>(HandleGalaxyMapFetchNewAreasEvent);
            Events.AddListener<MapFetchClusterEvent>(HandleGalaxyMapFetchNewClusterEvent);
        }

        /// <summary>
        /// Listeners are added only in Awake, so after one disable the component stays unsubscribed
        /// even if it is enabled again.
        /// </summary>
        private void OnDisable()
        {
            Events.RemoveListener<MapStartEvent>(HandleGalaxySceneStartEvent);
            Events.RemoveListener<AllianceMoveObjectEvent>(HandleGalaxyObjectMoveEvent);
            Events.RemoveListener<MapFetchAreasEvent>(HandleGalaxyMapFetchNewAreasEvent);
            Events.RemoveListener<MapFetchClusterEvent>(HandleGalaxyMapFetchNewClusterEvent);
        }

        private void HandleGalaxySceneStartEvent(MapStartEvent e)
        {
            print("GalaxyMap HandleGalaxySceneStartEventNew");
            // Storing the event after StartCoroutine is fine: the coroutine runs only up to its
            // first yield here and reads _galaxyStartEvent after the wait.
            StartCoroutine(waitToFetchDataFromServer());

            _galaxyStartEvent = e;
        }

        private IEnumerator waitToFetchDataFromServer()
        {
            print("GalaxyMap start waitToFetchDataFromServer");
            yield return new WaitForSeconds(_loadingDelay);
            print("GalaxyMap finished waitToFetchDataFromServer");

            Guid[] homeClusters = _galaxyClusters.GetHomeClusters();
            foreach (var homeCluster in homeClusters)
            {
                print(homeCluster);
            }

            _galaxyStartEvent.CallBack.Invoke(true);
        }

        private void HandleGalaxyMapFetchNewAreasEvent(MapFetchAreasEvent e)
        {
            foreach (var item in e.AreasToRequest)
            {
                // Each key of AreasToRequest is a cluster id and each value its area ids; the
                // areas are marked requested at once, before any simulated delay starts.
                var cache = MapManager.Instance.CacheRepository.GetClusterCacheById(item.Key);

                foreach (var t in item.Value) 
                {
                    cache.SetAreaRequestedState(t, true);
                }
            }

            StartCoroutine(SimulateFetchNewAreas(e));
        }

        private IEnumerator SimulateFetchNewAreas(MapFetchAreasEvent e)
        {
            yield return new WaitForSeconds(serverFetchDelay);
            foreach (var item in e.AreasToRequest)
            {
                Dictionary<byte, Dictionary<byte, NewGalaxyObjectCommon>> areaDictionary =
                    _galaxyClusters.GetAreas(item.Key, item.Value);
            }
        }

        private void HandleGalaxyMapFetchNewClusterEvent(MapFetchClusterEvent e)
        {
            // The cluster is marked requested immediately, before the simulated server delay.
            MapManager.Instance.CacheRepository.SetClusterRequestedState(e.ClusterId, true);

            StartCoroutine(SimulateFetchNewCluster(e));
        }

        private IEnumerator SimulateFetchNewCluster(MapFetchClusterEvent e)
        {
            print("Fetching cluster " + e.ClusterId + " from server");
            yield return new WaitForSeconds(serverFetchDelay);
            print("Finished fetching cluster " + e.ClusterId + " from server");

            Guid[] adjacentClusters = _galaxyClusters.GetClusters(e.ClusterId);

            // Success is always reported, with the clusters adjacent to the requested id taken
            // from the local map.
            e.CallBack.Invoke(true, adjacentClusters);
        }

        private void HandleGalaxyObjectMoveEvent(AllianceMoveObjectEvent e)
        {
            // Unlike the other handlers here, moves go to the real MessageHandler rather than the
            // local test map.
            MessageHandler.Instance.SendOperation(new MoveInAllianceRequest(e.TargetId, e.DestinationSlotIndex,
                delegate (short s)
                {
                    if (s == (int)ErrorCode.Ok)
                    {
                    }
                }));
        }
    }
}
