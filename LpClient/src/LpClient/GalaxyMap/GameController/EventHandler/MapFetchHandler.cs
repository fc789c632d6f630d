/*
 * Loads galaxy map data for the client: area contents, clusters, event areas and participants, and
 * the own alliance's members, stations and relics, and it drives the map start sequence. Area
 * responses arrive as network callbacks, are queued for a background thread that deserializes
 * their object bytes, and are then queued again as actions. A coroutine runs those actions one per
 * frame, so cache and scene updates happen in coroutine context rather than on the worker thread.
 * Two lock objects guard the two queues, and every Enqueue, Dequeue and Count on them is done
 * while holding the matching lock. Map start fires a synchronous area fetch for the home region
 * and then waits until the own player's galaxy object exists before enabling dynamic loading and
 * reporting completion.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Combat.Network.Requests;
using CommonData.EntityCommons;
using GalaxyObjectType = CommonData.TypeEnums.GalaxyObjectType;
using Common.ClientRequests.Player;
using Common.Enum;
using Common.Logic;
using Common.NetworkCodes;
using LpClient.Alliance;
using LpClient.Event;
using LpClient.GalaxyMap.GameController.MapNetworkRequestHandler;
using LpClient.GalaxyMap.GameEvent;
using LpClient.GalaxyMap.Manager;
using LpClient.GalaxyMap.Manager.MapSystem;
using LpClient.GalaxyMap.Objects.GalaxyObject;
using LpClient.GalaxyMap.Objects.GalaxyObject.Module.RelicIntroduction;
using LpClient.GameEvents;
using static LpClient.GameEvents.ClientCache;
using LpClient.Tutorial.PopupSystem;
using LpClient.UIRevamped.AllianceInfo;
using LpClient.Utility.Generic;
using Common;
using UnityEngine;

namespace LpClient.GalaxyMap.GameController.EventHandler
{
    /// <summary>
    /// Subscribe must run before any fetch event is handled, because it starts the coroutine that
    /// drains the callback queue; without it, deserialized results pile up and are never applied.
    /// </summary>
    public class MapFetchHandler : BaseEventHandler
    {
        /// <summary>
        /// Guards _areasToDeserializeQueue, which is filled from network response callbacks and
        /// drained by the background thread.
        /// </summary>
        protected readonly object AreasToDeserializeLock = new object();
        /// <summary>
        /// Each entry pairs the originating fetch event with the raw area containers, so the
        /// event's CallBack and IsAsynchronous flag survive the trip through the worker thread.
        /// </summary>
        readonly Queue<KeyValuePair<MapFetchAreasEvent, AreaContainerCommon[]>> _areasToDeserializeQueue = new Queue<KeyValuePair<MapFetchAreasEvent, AreaContainerCommon[]>>();

        /// <summary>
        /// Guards _deserializedAreasCallBackQueue, which is filled by the worker thread and by
        /// failed responses and drained by ProcessReceivedData.
        /// </summary>
        protected readonly object DeserializedAreasCallBackLock = new object();
        /// <summary>
        /// Holds ready-to-run actions that apply area results; each action already captures its own
        /// event, cluster id and area dictionary.
        /// </summary>
        readonly Queue<Action> _deserializedAreasCallBackQueue = new Queue<Action>();

        /// <summary>
        /// Created once, on the first successful area response, and then reused while it is alive.
        /// </summary>
        protected Thread BackgroundSerializer;

        /// <summary>
        /// Non-null only between the first relic initialization and the end of the relic
        /// introduction, which resets it to null.
        /// </summary>
        protected RelicIntroductionManager RelicIntroductionManager;

        /// <summary>
        /// Kept so Unsubscribe can stop exactly the coroutine that Subscribe started.
        /// </summary>
        Coroutine _processReceivedDataCoroutine;

        public MapFetchHandler(MonoBehaviour unityObject, IPendingNetworkRequestHandler pendingNetworkRequestHandler) : base(unityObject, pendingNetworkRequestHandler)
        { }

        protected virtual Queue<KeyValuePair<MapFetchAreasEvent, AreaContainerCommon[]>> AreasToDeserializeQueue
        {
            // The lock covers only fetching the queue reference; callers hold it around Enqueue,
            // Dequeue and Count.
            get { lock (AreasToDeserializeLock) { return _areasToDeserializeQueue; } }
        }

        protected virtual Queue<Action> DeserializedAreasCallBackQueue
        {
            get { lock (DeserializedAreasCallBackLock) { return _deserializedAreasCallBackQueue; } }
        }

        public override void Subscribe()
        {
            _processReceivedDataCoroutine = UnityObject.StartCoroutine(ProcessReceivedData());

            Events.AddListener<MapStartEvent>(HandleMapStartEvent);
            Events.AddListener<MapFetchAreasEvent>(HandleMapFetchAreasEvent);
            Events.AddListener<MapFetchClusterEvent>(HandleMapFetchClusterEvent);
            Events.AddListener<MapFetchHomeAllianceEvent>(HandleMapFetchHomeAllianceEvent);
            Events.AddListener<MapFetchEventAreaEvent>(HandleMapFetchEventAreaEvent);
            Events.AddListener<MapFetchEventParticipantsEvent>(HandleMapFetchEventParticipantsEvent);
        }

        /// <summary>
        /// Stopping the coroutine leaves any queued callbacks in place; they run only after a later
        /// Subscribe starts the loop again.
        /// </summary>
        public override void Unsubscribe()
        {
            if(_processReceivedDataCoroutine != null)
            {
                UnityObject.StopCoroutine(_processReceivedDataCoroutine);
                _processReceivedDataCoroutine = null;
            }

            Events.RemoveListener<MapStartEvent>(HandleMapStartEvent);
            Events.RemoveListener<MapFetchAreasEvent>(HandleMapFetchAreasEvent);
            Events.RemoveListener<MapFetchClusterEvent>(HandleMapFetchClusterEvent);
            Events.RemoveListener<MapFetchHomeAllianceEvent>(HandleMapFetchHomeAllianceEvent);
            Events.RemoveListener<MapFetchEventAreaEvent>(HandleMapFetchEventAreaEvent);
            Events.RemoveListener<MapFetchEventParticipantsEvent>(HandleMapFetchEventParticipantsEvent);
        }

        /// <summary>
        /// Runs forever and processes at most one queued callback per frame, so five queued area
        /// responses take five frames to apply. The callback is dequeued under the lock but invoked
        /// after the lock is released, so a long callback never blocks the worker thread's Enqueue.
        /// </summary>
        private IEnumerator ProcessReceivedData()
        {
            while(true)
            {
                Action currentCallBack = null;
                lock(DeserializedAreasCallBackLock)
                {
                    if(DeserializedAreasCallBackQueue.Count > 0)
                        currentCallBack = DeserializedAreasCallBackQueue.Dequeue();
                }

                if(currentCallBack != null)
                    currentCallBack();

                yield return null;
            }
        }

        /// <summary>
        /// Handles each cluster separately: its areas are marked as requested before the request
        /// goes out, which lets the dynamic loader skip them while the response is pending.
        /// Asynchronous fetches go through SendDataRequest; synchronous ones (such as the home area
        /// fetch) use SendRequiredDataRequest and are acknowledged later in OnAreasDataReceived.
        /// </summary>
        protected virtual void HandleMapFetchAreasEvent(MapFetchAreasEvent e)
        {
            foreach(var clusterId in e.AreasToRequest.Keys)
            {
                var areaIds = e.AreasToRequest[clusterId];
                MapManager.Instance.CacheRepository.GetClusterCacheById(clusterId).SetAreaRequestedState(areaIds, true);

                var getAreasRequest = CreateGetAreasRequest(e, clusterId, areaIds);

                if(e.IsAsynchronous)
                    PendingNetworkRequestHandler.SendDataRequest(getAreasRequest);
                else
                    PendingNetworkRequestHandler.SendRequiredDataRequest(getAreasRequest);
            }
        }

        /// <summary>
        /// A nonzero result code skips the worker thread and queues a failure callback directly.
        /// For area ids {3, 3, 7} it builds {3: empty, 7: empty}; Distinct is needed because
        /// ToDictionary throws on a repeated key. On success the raw containers are queued for
        /// deserialization and the worker thread is started if it is not running.
        /// </summary>
        protected virtual NetworkRequestBase CreateGetAreasRequest(MapFetchAreasEvent e, Guid clusterId, byte[] areaIds)
        {
            return new GetAreasRequest(clusterId, areaIds, (resultCode, areasData) =>
            {
                if(resultCode != 0)
                {
                    lock(DeserializedAreasCallBackLock)
                        DeserializedAreasCallBackQueue.Enqueue(() => OnAreasDataReceived(e, false, clusterId, areaIds.Distinct().ToDictionary(id => id, id => new Dictionary<byte, NewGalaxyObjectCommon>())));
                    return;
                }

                lock(AreasToDeserializeLock)
                    AreasToDeserializeQueue.Enqueue(new KeyValuePair<MapFetchAreasEvent, AreaContainerCommon[]>(e, areasData));
                HandleBackgroundSerializer();
            });
        }

        /// <summary>
        /// The worker loop has no exit, so once started the thread stays alive unless an exception
        /// ends it, and later calls return at the first check. IsBackground lets the process shut
        /// down without waiting for the thread.
        /// </summary>
        protected virtual void HandleBackgroundSerializer()
        {
            if(BackgroundSerializer != null && BackgroundSerializer.IsAlive)
            {
                return;
            }

            BackgroundSerializer = new Thread(() =>
                                              {
                                                  while(true)
                                                  {
                                                      // Drains the queue completely, releasing the lock
                                                      // before deserializing each entry so that network
                                                      // callbacks can keep enqueuing meanwhile; once it is
                                                      // empty it breaks out and sleeps 50 ms before
                                                      // polling again.
                                                      while(true)
                                                      {
                                                          KeyValuePair<MapFetchAreasEvent, AreaContainerCommon[]> currentAreasData;
                                                          lock(AreasToDeserializeLock)
                                                          {
                                                              if(AreasToDeserializeQueue.Count == 0)
                                                                  break;
                                                              currentAreasData = AreasToDeserializeQueue.Dequeue();
                                                          }
                                                          var areasRequestEvent = currentAreasData.Key;
                                                          var areasData = currentAreasData.Value;

                                                          // Maps area id to slot to object. Dictionary.Add
                                                          // throws if the same area id appears twice in one
                                                          // response, or the same slot twice in one area.
                                                          var callBackDictionary = new Dictionary<byte, Dictionary<byte, NewGalaxyObjectCommon>>();
                                                          foreach(var areaContainerCommon in areasData)
                                                          {
                                                              // An area with null GalaxyObjectBytes still gets an
                                                              // empty entry, so the receiver replaces that area's
                                                              // cached objects with nothing instead of keeping
                                                              // stale ones.
                                                              if(areaContainerCommon.AreaCommons != null)
                                                              {
                                                                  foreach(var areaCommon in areaContainerCommon.AreaCommons)
                                                                  {
                                                                      var galaxyObjectsCommon = new Dictionary<byte, NewGalaxyObjectCommon>();
                                                                      callBackDictionary.Add(areaCommon.AreaId, galaxyObjectsCommon);

                                                                      if(areaCommon.GalaxyObjectBytes != null)
                                                                      {
                                                                          var galaxyObjectCommonItems = (NewGalaxyObjectContainerCommon[])SerializationMethods.Deserialize(areaCommon.GalaxyObjectBytes, typeof(NewGalaxyObjectContainerCommon[]));
                                                                          foreach(var galaxyObjectCommonItem in galaxyObjectCommonItems)
                                                                          {
                                                                              galaxyObjectsCommon.Add(galaxyObjectCommonItem.Slot, galaxyObjectCommonItem.GalaxyObjectCommon);
                                                                          }
                                                                      }
                                                                  }
                                                              }
                                                          }

                                                          // The cluster is resolved from the first container
                                                          // alone, so areasData must be non-empty, and every
                                                          // other container in the response is treated as part
                                                          // of that cluster.
                                                          var receivedClusterId = MapManager.Instance.CacheRepository.GetClusterIdFromHash(areasData[0].ClusterHash);
                                                          lock(DeserializedAreasCallBackLock)
                                                              DeserializedAreasCallBackQueue.Enqueue(() => OnAreasDataReceived(areasRequestEvent, true, receivedClusterId, callBackDictionary));
                                                      }

                                                      Thread.Sleep(50);
                                                  }
                                              });
            BackgroundSerializer.IsBackground = true;
            BackgroundSerializer.Start();
        }

        /// <summary>
        /// The cluster is marked as requested up front. The callback fires only on result 0 and is
        /// passed the adjacent cluster ids; on any other result it is not called, and the requested
        /// state stays set.
        /// </summary>
        protected virtual void HandleMapFetchClusterEvent(MapFetchClusterEvent e)
        {
            MapManager.Instance.CacheRepository.SetClusterRequestedState(e.ClusterId, true);
            PendingNetworkRequestHandler.SendDataRequest(new GetClustersRequest(e.ClusterId, delegate(short clusterResult, Guid[] adjacentClusters)
                                                                                             {
                                                                                                 if(clusterResult == 0)
                                                                                                     e.CallBack(true, adjacentClusters);
                                                                                             }));
        }

        /// <summary>
        /// The event's coordinate is stored before the event data is read. The callback always
        /// reports true, together with whatever event common the cache delivers.
        /// </summary>
        protected virtual void HandleMapFetchEventAreaEvent(MapFetchEventAreaEvent e)
        {
            ClientCache.EventCache.StoreEventCoordinate(e.EventId, e.ClusterId, e.AreaIndex);
            var eventDataCache = ClientCache.EventCache.GetEventDataCache(e.EventId);
            eventDataCache.GetEventCommon(eventCommon => e.CallBack(true, eventCommon));
        }

        /// <summary>
        /// When details are wanted, the callback waits for the shared participants but passes only
        /// the cache's EventId and InstanceId, not the participant result. Otherwise it reports
        /// false immediately with Guid.Empty as the instance id.
        /// </summary>
        protected virtual void HandleMapFetchEventParticipantsEvent(MapFetchEventParticipantsEvent e)
        {
            var eventDataCache = ClientCache.EventCache.GetEventDataCache(e.EventId);

            if(eventDataCache.ShouldGetDetails)
            {
                eventDataCache.GetSharedParticipants(s => e.CallBack(true, eventDataCache.EventId, eventDataCache.InstanceId));
            }
            else
            {
                e.CallBack(false, eventDataCache.EventId, Guid.Empty);
            }
        }

        /// <summary>
        /// Collects the own alliance's child galaxy objects, keyed by slot, and splits their
        /// TargetIds by object type into relic, station and member id arrays.
        /// </summary>
        protected virtual void HandleMapFetchHomeAllianceEvent(MapFetchHomeAllianceEvent e)
        {
            InitOwnPlayer();

            // InitOwnPlayer runs first so that the own galaxy object exists before its alliance
            // children are looked up.
            var childrenOfAlliance = MapManager.Instance.ObjectRepositoryExtensionOwn.GetChildrenOfOwnAllianceObject();

            var relicIds = childrenOfAlliance.Where(galaxyObject => galaxyObject.Value.Data.Type == (byte)GalaxyObjectType.Relic)
                                             .Select(galaxyObject => galaxyObject.Value.Data.TargetId)
                                             .ToArray();

            var stationIds = childrenOfAlliance.Where(galaxyObject => galaxyObject.Value.Data.Type == (byte)GalaxyObjectType.AllianceStation)
                                               .Select(galaxyObject => galaxyObject.Value.Data.TargetId)
                                               .ToArray();

            var memberIds = childrenOfAlliance.Where(galaxyObject => galaxyObject.Value.Data.Type == (byte)GalaxyObjectType.Player)
                                              .Select(galaxyObject => galaxyObject.Value.Data.TargetId)
                                              .ToArray();

            var ownAllianceData = ClientCache.AllianceCache.OwnAllianceData;
            // The alliance request's result is not used here, so its callback is empty.
            ownAllianceData.GetAlliance(delegate(AllianceCommon alliance) { });
            ownAllianceData.GetMembers(memberIds, delegate(AllianceMemberCommon[] members)
                                                  {
                                                      InitializeMembers(members, childrenOfAlliance);
                                                      MapAllianceBuildModeManager.Instance.InitBuildButton();
                                                  });
            // Stations and relics are first applied from the data already cached on the alliance.
            // They are applied again with freshly requested data once the defender raids have
            // arrived, so each object may be initialized twice.
            InitializeStations(ownAllianceData.Stations, childrenOfAlliance);
            InitializeRelics(ownAllianceData.Relics, childrenOfAlliance);

            ownAllianceData.GetDefenderRaids(raids =>
                                             {
                                                 ownAllianceData.GetStations(stationIds, stations => InitializeStations(stations, childrenOfAlliance));
                                                 ownAllianceData.GetRelics(relicIds, relics => InitializeRelics(relics, childrenOfAlliance));
                                             });

            // The attacker raid is requested with an empty callback; its result is not used here.
            ownAllianceData.OwnAllianceRaidCache.GetAttackerRaid(() => { });
        }

        protected virtual void InitOwnPlayer()
        {
            MapManager.Instance.ObjectRepositoryExtensionOwn.SetOwnGalaxyObject();
        }

        /// <summary>
        /// Members are matched to galaxy objects by comparing PlayerId with TargetId in a linear
        /// search, so the cost is members times children. The dictionary must contain the Alliance
        /// slot whenever members is non-null, or the indexer throws.
        /// </summary>
        protected virtual void InitializeMembers(AllianceMemberCommon[] members, Dictionary<byte, GalaxyObject> childrenOfAlliance)
        {
            if(members != null)
            {
                childrenOfAlliance[(byte)GalaxyObjectSlot.Alliance].SetOwnColor();
                foreach(var member in members)
                {
                    var memberGalaxyObject = childrenOfAlliance.Values.FirstOrDefault(galaxyObject => galaxyObject.Data.TargetId == member.PlayerId);
                    if(memberGalaxyObject != null)
                    {
                        memberGalaxyObject.Data.AllianceMemberCommon = member;
                        memberGalaxyObject.ToggleLeaderSign(true);
                    }
                }
            }
        }

        /// <summary>
        /// Stations with no matching galaxy object among the alliance children are skipped. For
        /// matched stations the warp gate message check runs after the data is attached.
        /// </summary>
        protected virtual void InitializeStations(AllianceStationCommon[] stations, Dictionary<byte, GalaxyObject> childrenOfAlliance)
        {
            if(stations != null)
            {
                foreach(var station in stations)
                {
                    var stationGalaxyObj = childrenOfAlliance.Values.FirstOrDefault(galaxyObject => galaxyObject.Data.TargetId == station.Id);
                    if(stationGalaxyObj != null)
                    {
                        stationGalaxyObj.Data.StationCommon = station;
                        CheckWarpGateStationCompleted(station);
                    }
                }
            }
        }

        void CheckWarpGateStationCompleted(AllianceStationCommon stationCommon)
        {
            // The message is shown only for warp gate stations that have reached at least
            // level 1, and only when the own member is known and has manager permission.
            if(stationCommon.SubType == (byte)CommonData.TypeEnums.AllianceStationType.WarpGateStation && stationCommon.Level > 0 && ClientCache.AllianceCache.OwnAllianceData.OwnAllianceMember != null && AlliancePermission.IsAllianceManager())
            {
                Sini.Instance.ShowFirstTimeMessage(SiniHelp.WarpGateBuilt);
            }
        }

        /// <summary>
        /// Only the call that creates RelicIntroductionManager enqueues relics and adds the
        /// bookmark. For example, if cached relics create the manager, the later refetch in
        /// HandleMapFetchHomeAllianceEvent finds it non-null and only updates RelicCommon.
        /// </summary>
        protected virtual void InitializeRelics(RelicCommon[] relicCommons, Dictionary<byte, GalaxyObject> childrenOfAlliance)
        {
            if(relicCommons != null && relicCommons.Length > 0)
            {
                var isFirstTimeInitRelicSystem = false;

                if(RelicIntroductionManager == null)
                {
                    RelicIntroductionManager = new RelicIntroductionManager();
                    isFirstTimeInitRelicSystem = true;
                }

                foreach(var relic in relicCommons)
                {
                    var relicGalaxyObj = childrenOfAlliance.Values.FirstOrDefault(galaxyObject => galaxyObject.Data.TargetId == relic.RelicId);

                    if(relicGalaxyObj != null)
                    {
                        relicGalaxyObj.Data.RelicCommon = relic;

                        if(isFirstTimeInitRelicSystem)
                            RelicIntroductionManager.TryEnqueueRelic(relicGalaxyObj);
                    }
                }

                if(isFirstTimeInitRelicSystem)
                {
                    // Any bookmark already keyed by the alliance id is removed before a new one is
                    // added at the own player's cluster and area, so repeated introductions do not
                    // stack bookmarks.
                    SingletonMonoBehaviourSimple<GalaxyBookmarkManager>.Instance.RemoveGalaxyBookmark(ClientCache.OwnPlayer.AllianceId);
                    SingletonMonoBehaviourSimple<GalaxyBookmarkManager>.Instance.AddGalaxyBookmark(GalaxyBookmarkType.None, ClientCache.OwnPlayer.ClusterId, (byte)ClientCache.OwnPlayer.AreaId, ClientCache.OwnPlayer.AllianceId, false,
                                                                                               (targetId, targetPosition) =>
                                                                                               {
                                                                                                   SingletonMonoBehaviourSimple<GalaxyBookmarkManager>.Instance.RemoveGalaxyBookmark(targetId);
                                                                                                   RelicIntroductionManager.TryStartRelicIntroduction(() => RelicIntroductionManager = null);
                                                                                               });
                }
            }
        }

        /// <summary>
        /// The own galaxy object is cleared and dynamic loading is turned off before the home
        /// fetch, and both are restored by WaitTillHomeObjectIsReady. The scout request is a
        /// required one; its handler caches the scout data and signals GetScouts so the pending
        /// handler can count it as received.
        /// </summary>
        protected virtual void HandleMapStartEvent(MapStartEvent e)
        {
            MapManager.Instance.ObjectRepositoryExtensionOwn.NullifyOwnGalaxyObject();
            SingletonMonoBehaviourSimple<GalaxyMapDynamicLoader>.Instance.IsDynamicLoaderEnabled = false;

            FetchHomeArea();

            PendingNetworkRequestHandler.SendRequiredDataRequest(new GetScoutRequest((status, common) =>
                                                                                     {
                                                                                         ClientCache.OwnScoutedObjects.AddScoutDataCommon(common);
                                                                                         PendingNetworkRequestHandler.SignalDataReceived(MessageSubCode.GetScouts);
                                                                                     }));

            // Players without an alliance also wait for all required data fetching to complete
            // before looking for the home object. Players in an alliance go straight to the home
            // object wait.
            if(ClientCache.OwnPlayer.AllianceId != Guid.Empty)
                UnityObject.StartCoroutine(HandleMapStartEventFetchAlliance(e.CallBack));
            else
                UnityObject.StartCoroutine(HandleMapStartFetchHomeCompleted(e.CallBack));
        }

        protected virtual IEnumerator HandleMapStartEventFetchAlliance(Action<bool> callBack)
        {
            yield return WaitTillHomeObjectIsReady(callBack);
        }

        protected virtual IEnumerator HandleMapStartFetchHomeCompleted(Action<bool> callBack)
        {
            while(!PendingNetworkRequestHandler.IsDataFetchingCompleted)
                yield return null;

            yield return WaitTillHomeObjectIsReady(callBack);
        }

        /// <summary>
        /// Retries InitOwnPlayer once per frame until the own object appears, then clears focus,
        /// re-enables dynamic loading and reports true. There is no timeout and no false result.
        /// </summary>
        protected virtual IEnumerator WaitTillHomeObjectIsReady(Action<bool> callBack)
        {
            while(MapManager.Instance.ObjectRepositoryExtensionOwn.OwnPlayerGalaxyObject == null)
            {
                InitOwnPlayer();
                yield return null;
            }

            MapManager.Instance.ObjectHandler.Focus(null);
            SingletonMonoBehaviourSimple<GalaxyMapDynamicLoader>.Instance.IsDynamicLoaderEnabled = true;
            callBack(true);
        }

        /// <summary>
        /// Virtual, so a subclass can fetch a different initial area radius around home than the
        /// loader's setting.
        /// </summary>
        protected virtual int InitialInboundAreaRadius
        {
            get { return SingletonMonoBehaviourSimple<GalaxyMapDynamicLoader>.Instance.InitialInboundAreaRadius; }
        }

        /// <summary>
        /// Computes the ids of the areas within InitialInboundAreaRadius of the own player's area,
        /// creates nebula objects for the home cluster and area objects for every area in range,
        /// and then requests only the areas the loader reports as still needed. The fired event is
        /// synchronous and has no CallBack, so its responses are acknowledged through
        /// SignalDataReceived(GetAreas).
        /// </summary>
        protected virtual void FetchHomeArea()
        {
            var cacheRepository = MapManager.Instance.CacheRepository;
            var areasToFetch = ClusterLogic.GetIdsForInboundAreas(cacheRepository, ClientCache.OwnPlayer.ClusterId, (byte)ClientCache.OwnPlayer.AreaId, InitialInboundAreaRadius);

            NebulaManager.Instance.InstantiateNebulaObjects(MapManager.Instance.CacheRepository.GetClusterCachesById(ClientCache.OwnPlayer.ClusterId));

            foreach(var areaToFetch in areasToFetch)
                MapManager.Instance.AreaHandler.InstantiateAreas(areaToFetch.Key, areaToFetch.Value);

            var needToRequestAreas = SingletonMonoBehaviourSimple<GalaxyMapDynamicLoader>.Instance.GetNeedToRequestAreas_Indices(areasToFetch);
            Events.Fire(new MapFetchAreasEvent {IsAsynchronous = false, AreasToRequest = needToRequestAreas});
        }

        /// <summary>
        /// Runs in coroutine context through the callback queue. On success each received area
        /// replaces or adds its cache entry, the scene is updated, the subclass hook runs, and then
        /// the event callback is invoked.
        /// </summary>
        protected virtual void OnAreasDataReceived(MapFetchAreasEvent e, bool fetchSuccess, Guid clusterId, Dictionary<byte, Dictionary<byte, NewGalaxyObjectCommon>> areas)
        {
            if(fetchSuccess)
            {
                var currentClusterCache = MapManager.Instance.CacheRepository.GetClusterCacheById(clusterId);
                foreach(var areaData in areas)
                {
                    if(!currentClusterCache.GalaxyObjectsDictionary.ContainsKey(areaData.Key))
                        currentClusterCache.GalaxyObjectsDictionary.Add(areaData.Key, areaData.Value);
                    else
                        currentClusterCache.GalaxyObjectsDictionary[areaData.Key] = areaData.Value;
                }

                MapManager.Instance.AreaHandler.UpdateAreas(clusterId, areas);

                OverrideAreasUpdate(clusterId, areas);

                if(e.CallBack != null)
                    e.CallBack(true, clusterId, areas);

                // Synchronous fetches signal GetAreas in both branches, so the required request is
                // acknowledged whether it succeeded or failed.
                if(!e.IsAsynchronous)
                    PendingNetworkRequestHandler.SignalDataReceived(MessageSubCode.GetAreas);
            }
            else
            {
                // On failure the areas are marked as not requested, so they can be requested
                // again. The callback receives the same ids mapped to empty dictionaries.
                MapManager.Instance.CacheRepository.GetClusterCacheById(clusterId).SetAreaRequestedState(areas.Keys.ToArray(), false);

                if(e.CallBack != null)
                    e.CallBack(false, clusterId, areas);

                if(!e.IsAsynchronous)
                    PendingNetworkRequestHandler.SignalDataReceived(MessageSubCode.GetAreas);
            }
        }

        /// <summary>
        /// Hook for subclasses. It runs after AreaHandler.UpdateAreas and before the event
        /// callback, and it is called only for successful fetches.
        /// </summary>
        protected virtual void OverrideAreasUpdate(Guid clusterId, Dictionary<byte, Dictionary<byte, NewGalaxyObjectCommon>> areas)
        {
        }
    }
}
