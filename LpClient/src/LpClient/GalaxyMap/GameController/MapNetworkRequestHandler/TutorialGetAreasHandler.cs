/*
 * Answers a get-areas request on the client during the tutorial by building each area's contents
 * from client caches, tutorial checkpoints and configuration. HandleGetAreas reads the cluster
 * Guid and the area id array from the request parameters and asks the cluster cache for each
 * area's type. It then hands a fresh slot-to-object dictionary to HandleNormal, HandleAlliance or
 * HandleEvent, which fill it in place. The outer dictionary, keyed by area id, goes to the
 * request's callback with an Ok code. Stations, layout objects, events and most alliance objects
 * get a new Guid on every call, so their ids are not stable between requests.
 */
using System;
using System.Collections.Generic;
using Combat.Network.Requests;
using Common.Tutorial;
using CommonData.EntityCommons;
using CommonData.TypeEnums;
using CommonData.TypeEnums.Events;
using LpClient;
using LpClient.Event;
using LpClient.GameEvents;
using LpClient.GalaxyMap.Manager.MapSystem;
using LpClient.Localization;
using LpClient.Tutorial;

namespace LpClient.GalaxyMap.GameController.MapNetworkRequestHandler
{
    public class TutorialGetAreasHandler
    {
        /// <summary>
        /// Request parameter keys: the cluster Guid is read under this key and the area id byte
        /// array under AreaIndecesKey.
        /// </summary>
        private const byte ClusterIdKey = 146;
        private const byte AreaIndecesKey = (byte) Common.NetworkCodes.ParameterCode.AreaIds;
        /// <summary>
        /// Fixed slots for the alliance object and its station within an alliance area. They are
        /// filled first, so layout entries on these slots are skipped.
        /// </summary>
        private const byte AllianceMainSlot = 255;
        private const byte StationSlot = 253;

        public void HandleGetAreas(NetworkRequestBase dataRequest)
        {
            var clusterId = (Guid) dataRequest.Parameters[ClusterIdKey];
            var areaIds = (byte[]) dataRequest.Parameters[AreaIndecesKey];
            var clusterCache = MapManager.Instance.CacheRepository.GetClusterCacheById(clusterId);
            var areasData = new Dictionary<byte, Dictionary<byte, NewGalaxyObjectCommon>>();
            // A repeated area id in the array makes Dictionary.Add throw, so each request must
            // carry distinct ids.
            foreach (var areaId in areaIds)
            {
                areasData.Add(areaId, new Dictionary<byte, NewGalaxyObjectCommon>());
                // Tutorial area types and any other value leave the area's dictionary empty, but
                // the area still appears in the result.
                switch (clusterCache.GetAreaType(areaId))
                {
                    case AreaType.Normal:
                        HandleNormal(clusterId, areaId, areasData[areaId]);
                        break;
                    case AreaType.Alliance:
                        HandleAlliance(clusterId, areaId, areasData[areaId]);
                        break;
                    case AreaType.Event:
                        HandleEvent(clusterId, areaId, areasData[areaId]);
                        break;
                    case AreaType.TutorialSingleArea:
                    case AreaType.TutorialGalaxyArea:
                    default:
                        break;
                }
            }
            dataRequest.CallTheCallBack((short)Common.NetworkCodes.ErrorCode.Ok, areasData);
        }

        /// <summary>
        /// Adds only the own player, at their galaxy slot number. This happens only once
        /// BotsTookOver is reached and the area is the player's own; every other normal area stays
        /// empty.
        /// </summary>
        private void HandleNormal(Guid clusterId, byte areaId, Dictionary<byte, NewGalaxyObjectCommon> areasData)
        {
            if (ClientCache.CheckpointManager.CheckpointIsReached(TutorialCheckpoint.BotsTookOver) &&
                clusterId == ClientCache.OwnPlayer.ClusterId && areaId == ClientCache.OwnPlayer.AreaId)
            {
                areasData.Add((byte)ClientCache.OwnPlayer.GalaxySlotNumber,
                              new NewGalaxyObjectCommon
                              {
                                  TargetId = ClientCache.OwnPlayer.Id,
                                  Type = (byte)GalaxyObjectType.Person,
                                  Level = (byte)ClientCache.OwnPlayer.Level,
                                  Name = ClientCache.OwnPlayer.Name,
                              });
            }
        }

        private void HandleAlliance(Guid clusterId, byte areaId, Dictionary<byte, NewGalaxyObjectCommon> areasData)
        {
            // botsType becomes the level of the alliance and station objects and is the index into
            // AllianceConstant.Orbits, so it sets the outermost orbit the layout may fill.
            var botsType = 10;

            // Area ids change the level only outside the tutorial's initial cluster: there area 69
            // gives 5, 136 gives 7, 148 gives 3 and other ids keep 10. In the initial cluster
            // every alliance area uses 10.
            if (TutorialLogic.InitialClusterId != clusterId)
            {
                if (areaId == 115)
                {
                    // Do not add bots alliance, station and people into distant cluster
                    return;
                }
                else if (areaId == 69)
                {
                    botsType = 5;
                }
                else if (areaId == 136)
                {
                    botsType = 7;
                }
                else if (areaId == 148)
                {
                    botsType = 3;
                }
            }

            areasData.Add(AllianceMainSlot,
                          new NewGalaxyObjectCommon
                          {
                              TargetId = Guid.NewGuid(),
                              Type = (byte)GalaxyObjectType.Alliance,
                              Level = (byte)botsType,
                              Name = LocalizationManager.Instance.GetBots(Common.Enum.BotsObjectType.Normal).Name,
                          });

            // In the player's own area the alliance object takes the player's real alliance id
            // instead of the random one, and the station keeps the regular Station type.
            if (clusterId == ClientCache.OwnPlayer.ClusterId && areaId == ClientCache.OwnPlayer.AreaId)
            {
                areasData[AllianceMainSlot].TargetId = ClientCache.OwnPlayer.AllianceId;

                areasData.Add(StationSlot,
                              new NewGalaxyObjectCommon
                              {
                                  TargetId = Guid.NewGuid(),
                                  Type = (byte)GalaxyObjectType.Station,
                                  Level = (byte)botsType,
                                  SubType = (byte)AllianceStationType.AoE,
                              });

                // The person at InitialSlotId depends on tutorial progress. Before BotsTookOver it
                // is the player; between BotsTookOver and ShowedGalaxy it is an entry with an
                // empty id; once ShowedGalaxy is reached nothing is added, which leaves that slot
                // open to the layout loop below.
                if (ClientCache.CheckpointManager.CheckPointIsNotReachedYet(TutorialCheckpoint.BotsTookOver))
                {
                    areasData.Add(TutorialLogic.InitialSlotId, // Bots have not took over - so its own player
                                  new NewGalaxyObjectCommon
                                  {
                                      TargetId = ClientCache.OwnPlayer.Id,
                                      Type = (byte)GalaxyObjectType.Person,
                                      Level = (byte)ClientCache.OwnPlayer.Level,
                                      Name = ClientCache.OwnPlayer.Name,
                                  });
                }
                else if (ClientCache.CheckpointManager.CheckpointIsReached(TutorialCheckpoint.BotsTookOver) &&
                         ClientCache.CheckpointManager.CheckPointIsNotReachedYet(TutorialCheckpoint.ShowedGalaxy))
                {
                    areasData.Add(TutorialLogic.InitialSlotId, // Bots have took over - so its Bots
                                  new NewGalaxyObjectCommon
                                  {
                                      TargetId = Guid.Empty,
                                      Type = (byte)GalaxyObjectType.Person,
                                  });
                }
            }
            else
            {
                // Alliance areas other than the player's get a SecondClusterStation at the station
                // slot and no person.
                areasData.Add(StationSlot,
                              new NewGalaxyObjectCommon
                              {
                                  TargetId = Guid.NewGuid(),
                                  Type = (byte)GalaxyObjectType.SecondClusterStation,
                                  Level = (byte)botsType,
                                  SubType = (byte)AllianceStationType.AoE,
                              });
            }
            //Generating Alliance Objects
            var layout = Common.Constants.Conf.Instance.TutorialConstant.BotsAllianceLayout;
            var maxOrbitIndex = Common.Constants.Conf.Instance.AllianceConstant.Orbits[botsType];
            // True only between reaching BotsTookOver and reaching BrowsedMapForSecondOverseer.
            var overseer2SlotMayReactivated = ClientCache.CheckpointManager.CheckpointIsReached(TutorialCheckpoint.BotsTookOver) &&
                                              ClientCache.CheckpointManager.CheckPointIsNotReachedYet(TutorialCheckpoint.BrowsedMapForSecondOverseer);
            foreach (var data in layout)
            {
                // Layout entries on orbits past the limit for this level are dropped.
                var orbitIndex = Common.Logic.AllianceOrbitCalculator.GetOrbitIndex(data.Slot);
                if (orbitIndex > maxOrbitIndex)
                {
                    continue;
                }
                var slot = (byte)data.Slot;
                // Slots already taken by the alliance, station or person keep those objects, and a
                // layout listing one slot twice adds it only once.
                if (!areasData.ContainsKey(slot))
                {
					var type = (byte) data.Type;
                    var subtype = (byte)data.SubType;
                    // During that checkpoint window a layout station with subtype 1 is sent with
                    // subtype 0 instead; every other entry keeps its configured subtype.
                    if (data.Type == GalaxyObjectType.Station && data.SubType == 1 && overseer2SlotMayReactivated)
                    {
						subtype = 0;
                    }

                    areasData.Add(slot,new NewGalaxyObjectCommon
                    {
						Type = type,
						SubType = subtype,
                        Name = data.Name,
                        Level = (byte)data.Level,
                        TargetId = Guid.NewGuid(),
                    });
                }
            }
        }

        /// <summary>
        /// Ignores the cluster and area ids: every event area gets one LootGoblin event object at
        /// slot 0.
        /// </summary>
        private void HandleEvent(Guid clusterId, byte areaId, Dictionary<byte, NewGalaxyObjectCommon> areasData)
        {
            var eventTargetId = Guid.NewGuid();
            var eventSubType = EventSubType.LootGoblin;
            areasData.Add(0, new NewGalaxyObjectCommon
            {
                TargetId = eventTargetId,
                Type = (byte)GalaxyObjectType.Event,
                SubType = (byte)eventSubType
            });

            // The cache entry is keyed by the same new Guid as the slot object, so a later look-up
            // by the object's TargetId finds it. The event counts as started two hours before the
            // request and ending 48 hours after it, with no participants.
            var eventCache = ClientCache.EventCache.GetEventDataCache(eventTargetId);
            eventCache.SetEvent(new EventCommon
            {
                EventType = (int)EventType.Alliance,
                EventSubType = (int)eventSubType,
                EndTime = DateTime.UtcNow.AddHours(48),
                EventId = eventTargetId,
                StartTime = DateTime.UtcNow.AddHours(-2)
            }, new SharedEventParticipantCommon[0], new EventStatusCommon());
        }
    }
}
