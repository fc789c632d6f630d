/*
 * Keeps client-side copies of one alliance's record, member list, member leaderboard, stations,
 * relics, per-station buildings and defender raids. Each of the first five sits in a CachedObject
 * with its own time-to-live from the network constants. The Get* methods build a
 * RequestAggregator, add a server request through a Check* helper only where that cache's Get()
 * yields null and no fetch is pending, and then call StartFetch. The aggregator's delegate then
 * reads the cache and hands the result to the caller. Properties return possibly stale data as
 * fresh arrays. Some methods merge or mutate station and relic entries without resetting the
 * time-to-live.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Combat.Network;
using Combat.Network.Requests;
using Combat.Network.Requests.Leaderboards;
using Combat.Network.Requests.Relic;
using Common;
using Common.Constants;
using Common.NetworkCodes;
using CommonData.EntityCommons;
using CommonData.TypeEnums;
using LpClient.GameEvents;
using LpClient.GameEvents.InheritedGameEvents;
using LpClient.Network.PhotonEngine;
using LpClient.RequestAggregator;

namespace LpClient.Alliance
{
    using LpClient.RequestAggregator;

    /// <summary>
    /// One instance serves a single alliance id, fixed at construction; every request it sends
    /// carries that id.
    /// </summary>
    public class AllianceDataCache
    {
        /// <summary>
        /// Lists are kept rather than arrays so that station replies can be merged in; the
        /// properties copy them out as arrays.
        /// </summary>
        protected readonly CachedObject<List<AllianceMemberCommon>> CachedMembers;
        protected readonly CachedObject<AllianceCommon> CachedAlliance;
        protected readonly CachedObject<List<AllianceStationCommon>> CachedStations;
        /// <summary>
        /// Read only through Get() in GetMembersAndBoard, so unlike the other caches it has no
        /// possibly-stale accessor.
        /// </summary>
        private readonly CachedObject<LeaderboardEntryCommon[]> _cachedMemberBoard;
        protected readonly CachedObject<List<RelicCommon>> CachedRelics;
        private readonly Guid _allianceId;
        /// <summary>
        /// Holds the last reply per station id with no expiry; entries change only when a
        /// GetStationBuildings reply arrives.
        /// </summary>
        private readonly Dictionary<Guid, BuildingCommon[]> _stationBuildings = new Dictionary<Guid, BuildingCommon[]>();

        /// <summary>
        /// Needs Conf.Instance to be ready, because each cache's time-to-live is read from its
        /// network constants here.
        /// </summary>
        public AllianceDataCache(Guid allianceId)
        {
            _allianceId = allianceId;
            NetworkConstant networkConstant = Conf.Instance.NetworkConstant;
            CachedAlliance = new CachedObject<AllianceCommon>(networkConstant.CachedAllianceTtl);
            CachedMembers = new CachedObject<List<AllianceMemberCommon>>(networkConstant.CachedAllianceMembersTtl);
            _cachedMemberBoard = new CachedObject<LeaderboardEntryCommon[]>(networkConstant.CachedMemberBoardTtl);
            CachedRelics = new CachedObject<List<RelicCommon>>(networkConstant.CachedRelicsTtl);
            CachedStations = new CachedObject<List<AllianceStationCommon>>(networkConstant.CachedStationsTtl);
        }

        /// <summary>
        /// Returns a new array each time, so callers cannot add or remove cached members, but the
        /// elements are the cached objects themselves. Null means the member list has never been
        /// stored or was stored as null.
        /// </summary>
        public AllianceMemberCommon[] Members
        {
            get
            {
                return CachedMembers.GetPotentiallyStale() != null
                    ? CachedMembers.GetPotentiallyStale().ToArray()
                    : null;
            }
        }

        /// <summary>
        /// Not cached with a time-to-live; it is null until the first GetDefenderRaids reply and
        /// then holds the latest reply.
        /// </summary>
        public AllianceRaidCommon[] DefenderRaids { get; private set; }

        public RelicCommon[] Relics
        {
            get
            {
                return CachedRelics.GetPotentiallyStale() != null
                    ? CachedRelics.GetPotentiallyStale().ToArray()
                    : null;
            }
        }

        public AllianceCommon Alliance
        {
            get { return CachedAlliance.GetPotentiallyStale(); }
        }

        /// <summary>
        /// Virtual, and the station methods below all read stations through this property, so an
        /// override changes what they see and merge.
        /// </summary>
        public virtual AllianceStationCommon[] Stations
        {
            get
            {
                return CachedStations.GetPotentiallyStale() != null
                    ? CachedStations.GetPotentiallyStale().ToArray()
                    : null;
            }
        }

        /// <summary>
        /// Gives the first station whose SubType equals the Warpgate value, or null when there are
        /// no stations or none matches.
        /// </summary>
        public AllianceStationCommon Warpgate
        {
            get
            {
                return Stations != null ? Stations.FirstOrDefault(s => s.SubType == (byte) AllianceStationType.Warpgate) : null;
            }
        }

        /// <summary>
        /// Adds stations found in galaxy data that the cache lacks, keyed by TargetId. Stations
        /// already cached keep their fields, because matched entries are not updated. For example,
        /// with A cached and galaxyObjects {3: station B, 5: station A, 7: non-station}, the list
        /// becomes A, B, and B gets GalaxySlotNumber 3.
        /// </summary>
        public void UpdateStationData(Dictionary<byte, NewGalaxyObjectCommon> galaxyObjects)
        {
            // A new list is built from a copy so that the cached list is replaced as a whole in
            // one Set call.
            List<AllianceStationCommon> newStationList = new List<AllianceStationCommon>();
            if (Stations != null)
            {
                newStationList.AddRange(Stations);
            }

            IEnumerable<KeyValuePair<byte, NewGalaxyObjectCommon>> allStations =
                galaxyObjects.Where(g => g.Value.Type == (byte) GalaxyObjectType.Station);
            foreach (KeyValuePair<byte, NewGalaxyObjectCommon> galaxyObject in allStations)
            {
                AllianceStationCommon foundStation =
                    newStationList.FirstOrDefault(s => s.Id == galaxyObject.Value.TargetId);
                if (foundStation == null)
                {
                    foundStation = new AllianceStationCommon()
                    {
                        AllianceId = _allianceId, Level = galaxyObject.Value.Level, Id = galaxyObject.Value.TargetId,
                        SubType = galaxyObject.Value.SubType, GalaxySlotNumber = galaxyObject.Key
                    };
                    newStationList.Add(foundStation);
                }
            }

            // The expiry time is kept, so merged galaxy data does not make the cache count as
            // freshly fetched.
            CachedStations.SetWithoutTouchingTTL(newStationList);
        }

        /// <summary>
        /// Changes the cached station object in place; this works because the Stations array holds
        /// the same references as the cache. Unknown ids and an empty cache are ignored.
        /// </summary>
        public void SetStationState(Guid stationId, StationState state)
        {
            if (Stations != null)
            {
                AllianceStationCommon station = Stations.FirstOrDefault(s => s.Id == stationId);
                if (station != null)
                {
                    station.State = (int) state;
                }
            }
        }

        /// <summary>
        /// Like SetStationState, this edits the cached relic object directly and does nothing if
        /// the relic is absent.
        /// </summary>
        public void SetRelicState(Guid relicId, RelicState state)
        {
            if (Relics != null)
            {
                RelicCommon relic = Relics.FirstOrDefault(r => r.RelicId == relicId);
                if (relic != null)
                {
                    relic.State = (int) state;
                }
            }
        }

        /// <summary>
        /// Looks in stations first, then falls back to relics and wraps a matching relic as a
        /// station-shaped object. That object is built fresh on each call and is not cached, so
        /// changing it does not affect the relic.
        /// </summary>
        public AllianceStationCommon GetStationById(Guid stationId)
        {
            AllianceStationCommon allianceStationCommon;

            if (Stations != null)
            {
                allianceStationCommon = Stations.FirstOrDefault(s => s.Id == stationId);
                if (allianceStationCommon != null)
                {
                    return allianceStationCommon;
                }
            }

            RelicCommon relicCommon = GetRelicById(stationId);
            if (relicCommon != null)
            {
                allianceStationCommon = new AllianceStationCommon()
                {
                    Id = relicCommon.RelicId,
                    AllianceId = _allianceId,
                    Level = relicCommon.Level,
                    DeactivationTime = relicCommon.DeactivationTime,
                    SubType = relicCommon.RelicType
                };

                // Maps four relic states onto the station states with the same names. Any other
                // relic state leaves State at the int default of 0.
                switch ((RelicState) relicCommon.State)
                {
                    case RelicState.Absent:
                        allianceStationCommon.State = (int) StationState.Absent;
                        break;
                    case RelicState.Undefended:
                        allianceStationCommon.State = (int) StationState.Undefended;
                        break;
                    case RelicState.Constructing:
                        allianceStationCommon.State = (int) StationState.Constructing;
                        break;
                    case RelicState.Paused:
                        allianceStationCommon.State = (int) StationState.Paused;
                        break;
                }

                return allianceStationCommon;
            }

            return null;
        }

        public RelicCommon GetRelicById(Guid relicId)
        {
            return Relics != null ? Relics.FirstOrDefault(r => r.RelicId == relicId) : null;
        }

        /// <summary>
        /// Never sends a request; it returns the last GetStationBuildings reply or an empty array
        /// when none has arrived.
        /// </summary>
        public BuildingCommon[] GetStationBuildingsById(Guid stationId)
        {
            if (_stationBuildings.ContainsKey(stationId))
            {
                return _stationBuildings[stationId];
            }
            
            return new BuildingCommon[0];
        }

        /// <summary>
        /// Both checks share one aggregator, so a single callback delivers the alliance and the
        /// members together.
        /// </summary>
        public void GetAllianceAndMembers(Action<AllianceCommon, AllianceMemberCommon[]> callBack)
        {
            RequestAggregator requestAggregator = new RequestAggregator(delegate
            {
                // The alliance comes through Get() here, while GetAlliance passes the
                // possibly-stale Alliance property.
                callBack(CachedAlliance.Get(),
                         Members != null ? Members.ToArray() : null);
            });

            CheckCachedAlliance(requestAggregator);
            CheckCachedMembers(requestAggregator);

            requestAggregator.StartFetch();
        }

        /// <summary>
        /// Always sends a request and ignores the reply code; whatever array arrives, including
        /// null, replaces DefenderRaids before the callback runs.
        /// </summary>
        public virtual void GetDefenderRaids(Action<AllianceRaidCommon[]> callBack)
        {
            MessageHandler.Instance.SendOperation(new GetRaidsDefenderRequest(_allianceId,
                                                                              delegate(
                                                                                  short s,
                                                                                  AllianceRaidCommon[] defenderRaids)
                                                                                  {
                                                                                      DefenderRaids = defenderRaids;
                                                                                      callBack(DefenderRaids);
                                                                                  }));
        }

        /// <summary>
        /// Passes the Stations property to the caller, so a stale or null list can reach the
        /// callback.
        /// </summary>
        public void GetStations(Action<AllianceStationCommon[]> callBack)
        {
            RequestAggregator requestAggregator = new RequestAggregator(delegate
            {
                callBack(Stations);
            });

            CheckCachedStations(requestAggregator);

            requestAggregator.StartFetch();
        }
        
        /// <summary>
        /// The ids only decide whether to drop the cache; the callback still receives all cached
        /// stations, not just the requested ones. Comparison is skipped when no stations are
        /// cached, and a null stationIds then causes no error.
        /// </summary>
        public void GetStations(Guid[] stationIds, Action<AllianceStationCommon[]> callBack)
        {
            if (Stations != null)
            {
                Guid[] cachedStationIds = Stations.Select(station => station.Id).ToArray();
                // A mismatch between the requested ids and the cached ids resets the cache, so the
                // check below requests a fresh list.
                if (CacheIsOudated(stationIds, cachedStationIds))
                {
                    CachedStations.ResetCache();
                }
            }
            
            RequestAggregator requestAggregator = new RequestAggregator(delegate
            {
                callBack(Stations != null ? Stations.ToArray() : null);
            });

            CheckCachedStations(requestAggregator);

            requestAggregator.StartFetch();
        }

        /// <summary>
        /// Always asks the server, with no cache check. The reply replaces any stored array even
        /// when the error code reports failure, and a null reply makes GetStationBuildingsById
        /// return null afterwards.
        /// </summary>
        public void GetStationBuildings(Guid stationId, Action<BuildingCommon[]> callBack)
        {
            MessageHandler.Instance.SendOperation(new GetStationBuildingsRequest(_allianceId, stationId, false,
                                                                                 delegate(short errorCode,
                                                                                          BuildingCommon[]
                                                                                              refreshedStationBuildings)
                                             {
                                                 // The old entry is removed first because
                                                 // Dictionary.Add throws on a key that is already
                                                 // present.
                                                 if (_stationBuildings.ContainsKey(stationId))
                                                 {
                                                     _stationBuildings.Remove(stationId);
                                                 }

                                                 _stationBuildings.Add(stationId, refreshedStationBuildings);
                                                 callBack(refreshedStationBuildings);
                                             }));
        }

        /// <summary>
        /// Fetches one station and merges it into the cached list by id, so a single station can be
        /// refreshed without dropping the whole list.
        /// </summary>
        public void GetStation(Guid stationId, Action<AllianceStationCommon> callBack)
        {
            MessageHandler.Instance.SendOperation(new GetAllianceStationRequest(_allianceId, stationId,
                                                                                delegate(short errorCode,
                                                                                         AllianceStationCommon
                                                                                             refreshedStation)
                                                  {
                                                      // A failed reply with no station leaves the cached list
                                                      // as it is and passes null on.
                                                      if (refreshedStation == null)
                                                      {
                                                          callBack(null);
                                                          return;
                                                      }

                                                      // The rebuilt list replaces an existing entry with
                                                      // the same id and appends otherwise. For example,
                                                      // with [A, B] cached and B refreshed, the result is
                                                      // [A, B'].
                                                      List<AllianceStationCommon> newStationList = new List<AllianceStationCommon>();
                                                      if (Stations != null)
                                                      {
                                                          newStationList.AddRange(Stations);
                                                      }

                                                      AllianceStationCommon oldStation = newStationList
                                                          .FirstOrDefault(s => s.Id == refreshedStation.Id);
                                                      if (oldStation != null)
                                                      {
                                                          newStationList.Remove(oldStation);
                                                      }

                                                      newStationList.Add(refreshedStation);
                                                      // The cache keeps its expiry time, so a one-station
                                                      // refresh does not extend the life of the rest of
                                                      // the list.
                                                      CachedStations.SetWithoutTouchingTTL(newStationList);

                                                      callBack(refreshedStation);
                                                  }));
        }

        /// <summary>
        /// Delivers the Relics property, which is null if the reply stored null.
        /// </summary>
        public void GetRelics(Action<RelicCommon[]> callBack)
        {
            RequestAggregator requestAggregator = new RequestAggregator(delegate { callBack(Relics); });

            CheckCachedRelics(requestAggregator);

            requestAggregator.StartFetch();
        }

        /// <summary>
        /// Fetches or reuses the full relic list, then picks one by RelicId; the callback gets null
        /// when the relic is absent.
        /// </summary>
        public void GetRelics(Guid relicId, Action<RelicCommon> callBack)
        {
            RequestAggregator requestAggregator = new RequestAggregator(delegate
            {
                RelicCommon relic = null;
                if (Relics != null)
                {
                    relic = Relics.FirstOrDefault(s => s.RelicId == relicId);
                }

                callBack(relic);
            });

            CheckCachedRelics(requestAggregator);

            requestAggregator.StartFetch();
        }
        
        /// <summary>
        /// Works like the id-checked GetStations: any difference in count or ids resets the relic
        /// cache before the fetch.
        /// </summary>
        public void GetRelics(Guid[] relicIds, Action<RelicCommon[]> callBack)
        {
            if (Relics != null)
            {
                Guid[] cachedRelicIds = Relics.Select(relicCommon => relicCommon.RelicId).ToArray();
                if (CacheIsOudated(relicIds, cachedRelicIds))
                {
                    CachedRelics.ResetCache();
                }
            }
            
            RequestAggregator requestAggregator = new RequestAggregator(delegate { callBack(Relics); });

            CheckCachedRelics(requestAggregator);

            requestAggregator.StartFetch();
        }

        /// <summary>
        /// Protected so that subclasses can request the member list without the id check done by
        /// the public overload.
        /// </summary>
        protected void GetMembers(Action<AllianceMemberCommon[]> callBack)
        {
            RequestAggregator requestAggregator = new RequestAggregator(delegate { callBack(Members); });

            CheckCachedMembers(requestAggregator);

            requestAggregator.StartFetch();
        }
        
        /// <summary>
        /// A member list whose player ids differ from playerIds is dropped and requested again; the
        /// callback receives all members.
        /// </summary>
        public void GetMembers(Guid[] playerIds, Action<AllianceMemberCommon[]> callBack)
        {
            if (Members != null)
            {
                Guid[] cachedMemberIds = Members.Select(playerCommon => playerCommon.PlayerId).ToArray();
                if (CacheIsOudated(playerIds, cachedMemberIds))
                {
                    CachedMembers.ResetCache();
                }
            }
            
            RequestAggregator requestAggregator = new RequestAggregator(delegate { callBack(Members); });

            CheckCachedMembers(requestAggregator);

            requestAggregator.StartFetch();
        }

        /// <summary>
        /// Reads the Alliance property, which allows stale data, in the aggregator's delegate.
        /// </summary>
        public void GetAlliance(Action<AllianceCommon> callBack)
        {
            RequestAggregator requestAggregator = new RequestAggregator(delegate { callBack(Alliance); });

            CheckCachedAlliance(requestAggregator);

            requestAggregator.StartFetch();
        }

        /// <summary>
        /// Members and the leaderboard are checked on one aggregator, so both arrive in a single
        /// callback.
        /// </summary>
        public void GetMembersAndBoard(Action<LeaderboardEntryCommon[], AllianceMemberCommon[]> callBack)
        {
            RequestAggregator requestAggregator = new RequestAggregator(delegate
            {
                callBack(_cachedMemberBoard.Get(),
                         Members != null ? Members.ToArray() : null);
            });

            CheckCachedMembers(requestAggregator);
            CheckCachedMemberBoard(requestAggregator);


            requestAggregator.StartFetch();
        }

        /// <summary>
        /// After this reset, the next relic Get* call sends a new request if Get() yields null.
        /// </summary>
        public void InvalidateRelics()
        {
            CachedRelics.ResetCache();
        }

        public void InvalidateStations()
        {
            CachedStations.ResetCache();
        }

        /// <summary>
        /// NoteFetching is called before the request is added, so a second aggregator arriving
        /// while this reply is pending adds no duplicate request for the alliance.
        /// </summary>
        protected void CheckCachedAlliance(RequestAggregator requestAggregator)
        {
            if (CachedAlliance.Get() == null && !CachedAlliance.IsFetching)
            {
                CachedAlliance.NoteFetching();
                requestAggregator.Add(new GetAllianceRequest(_allianceId, delegate(short s, AllianceCommon alliance)
                {
                    // The reply's status code is ignored; the value is stored as it arrives.
                    CachedAlliance.Set(alliance);
                    // The subcode given to Completed matches the request type, letting the
                    // aggregator tell which of its requests has finished.
                    requestAggregator.Completed(MessageSubCode.GetAlliance);
                }));
            }
        }

        /// <summary>
        /// Private, since only GetMembersAndBoard uses the leaderboard cache.
        /// </summary>
        private void CheckCachedMemberBoard(RequestAggregator requestAggregator)
        {
            if (_cachedMemberBoard.Get() == null && !_cachedMemberBoard.IsFetching)
            {
                _cachedMemberBoard.NoteFetching();
                requestAggregator.Add(new GetAllianceMemberBoardRequest(_allianceId,
                                                                        delegate(short result,
                                                                                 LeaderboardEntryCommon[]
                                                                                     leaderboardEntryCommons)
                                                                        {
                                                                            _cachedMemberBoard.Set(
                                                                                leaderboardEntryCommons);
                                                                            requestAggregator.Completed(
                                                                                MessageSubCode.GetAllianceMemberBoard);
                                                                        }));
            }
        }

        /// <summary>
        /// Follows the same pattern as the alliance check, but converts the array to a list for
        /// storage.
        /// </summary>
        protected void CheckCachedRelics(RequestAggregator requestAggregator)
        {
            if (CachedRelics.Get() == null && !CachedRelics.IsFetching)
            {
                CachedRelics.NoteFetching();
                requestAggregator.Add(new GetRelicsRequest(_allianceId, delegate(short errorCode, RelicCommon[] relics)
                {
                    // A null array is stored as null, so the next Get will request again.
                    CachedRelics.Set(relics != null ? relics.ToList() : null);
                    requestAggregator.Completed(MessageSubCode.GetRelics);
                }));
            }
        }

        /// <summary>
        /// The reply replaces the whole station list, so stations merged earlier by
        /// UpdateStationData or GetStation are lost unless the server returns them.
        /// </summary>
        protected void CheckCachedStations(RequestAggregator requestAggregator)
        {
            if (CachedStations.Get() == null && !CachedStations.IsFetching)
            {
                CachedStations.NoteFetching();
                requestAggregator.Add(new GetAllianceStationsRequest(_allianceId,
                                                                     delegate(short errorCode,
                                                                              AllianceStationCommon[] stations)
                                                                     {
                                                                         CachedStations.Set(stations != null ? stations.ToList() : null);
                                                                         requestAggregator.Completed(
                                                                             MessageSubCode.GetAllianceStations);
                                                                     }));
            }
        }

        /// <summary>
        /// Besides filling the cache, this fires AllianceMembersReceivedEvent.
        /// </summary>
        protected void CheckCachedMembers(RequestAggregator requestAggregator)
        {
            if (CachedMembers.Get() == null && !CachedMembers.IsFetching)
            {
                CachedMembers.NoteFetching();
                requestAggregator.Add(new GetAllianceMembersRequest(_allianceId,
                                                                    delegate(short s, AllianceMemberCommon[] members)
                                                                    {
                                                                        CachedMembers.Set(members != null ? members.ToList() : null);
                                                                        // The event fires after the list is stored and
                                                                        // before Completed, so listeners already see the new
                                                                        // members when they run.
                                                                        Events.Fire(new AllianceMembersReceivedEvent());
                                                                        requestAggregator
                                                                            .Completed(MessageSubCode.GetAllianceMembers
                                                                            );
                                                                    }));
            }
        }

        /// <summary>
        /// Returns true when the counts differ or any requested id is missing from the cache; order
        /// is ignored. For example, [A, B] against [A, C] is true, while [A, A] against [A, B] is
        /// false because duplicates pass both tests.
        /// </summary>
        private bool CacheIsOudated(Guid[] targetIds, Guid[] cachedTargetIds)
        {
            return targetIds.Length != cachedTargetIds.Length || targetIds.Any(targetId =>
                    !cachedTargetIds.Any(cachedTargetId => cachedTargetId == targetId));
        }
    }
}
