/*
 * Holds the local player's own alliance data on top of AllianceDataCache and adds personal boosts,
 * an attacker raid cache and the alliance push channel. When the player is in an alliance, the
 * constructor gets that alliance's push channel. It then makes the channel refetch attacker raids
 * whenever a raid starts, and builds a RaidEndingHandler that uses the alarm service and the
 * galaxy bookmarks. Initialize fills the caches from data the caller already has, and Reinitiliaze
 * refetches them through one request aggregator. GetDefenderRaids passes each result to the
 * handler before the caller sees it, and Clear removes raid bookmarks and unsubscribes the
 * handler.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CommonData.EntityCommons;
using CommonData.TypeEnums;
using LpClient.GalaxyMap.Manager;
using LpClient.GameEvents;
using LpClient.GameEvents.InheritedGameEvents;
using AllianceStationEvents = LpClient.GameEvents.InheritedGameEvents.AllianceStationEvents;
using LpClient.GameSystems;
using LpClient.Network.PhotonEngine;
using LpClient.PusherChannelWrapper;
using LpClient.PusherChannelWrapper.PushChannel;
using LpClient.RequestAggregator;
using LpClient.Utility.Generic;

namespace LpClient.Alliance
{
    public class OwnAllianceDataCache : AllianceDataCache
    {
        /// <summary>
        /// Null until Initialize or a server fetch assigns it; readers go through Boosts, which
        /// turns null into an empty array.
        /// </summary>
        private PersonalAllianceBoostCommon[] _boosts;
        /// <summary>
        /// Set only when the constructor finds the player in an alliance with a non-empty id, so
        /// every use below checks it for null.
        /// </summary>
        private readonly RaidEndingHandler _raidEndingHandler;

        public OwnAllianceDataCache(Guid allianceId, string auth = "") : base(allianceId)
        {
            OwnAllianceRaidCache = new OwnAllianceRaidCache(allianceId);
            // IsInAlliance reads ClientCache rather than the allianceId argument, so the two must
            // agree; otherwise AlliancePushChannel stays null.
            if(IsInAlliance && allianceId != Guid.Empty)
            {
               AlliancePushChannel = PushChannelContainer.Instance.GetAlliancePushChannel(allianceId, auth);
               AlliancePushChannel.OnRaidStarted += pushMessage =>
               {
                   // The empty callback means the refetch only refreshes OwnAllianceRaidCache;
                   // nothing else reacts here.
                   OwnAllianceRaidCache.GetAttackerRaid(() => { });
               };

               var manager = SingletonMonoBehaviourSimple<AlarmService>.Instance;
               var bookMarkManager = SingletonMonoBehaviourSimple<GalaxyBookmarkManager>.Instance;
               var bookmarkService = new RaidBookmarkService(bookMarkManager);
               _raidEndingHandler = new RaidEndingHandler(manager, bookmarkService, AlliancePushChannel);
            }         
        }

        public OwnAllianceRaidCache OwnAllianceRaidCache { get; private set; }
        public AlliancePushChannel AlliancePushChannel { get; private set; }

        public PersonalAllianceBoostCommon[] Boosts
        {
            // Callers never get null, even after Initialize was passed null boosts.
            get { return _boosts ?? new PersonalAllianceBoostCommon[0]; }
            private set { _boosts = value; }
        }

        /// <summary>
        /// Comes from the own player in ClientCache, not from the id given to the constructor.
        /// </summary>
        public Guid AllianceId => ClientCache.OwnPlayer.AllianceId;

        public bool IsInAlliance => ClientCache.IsInAlliance;

        public void AddAllianceCredit(int amount)
        {
            // The change is dropped when no alliance is cached yet.
            if (Alliance != null)
                Alliance.AllianceCredit += amount;
        }

        public void AddAlliancePoints(int amount)
        {
            if (Alliance != null)
                Alliance.AlliancePoints += amount;
        }

        public void AddOwnAllianceMember(AllianceMemberCommon member, Action done)
        {
            // Copies the members into a new list so the cached collection is only replaced, never
            // changed in place. A member whose PlayerId is already present is not added again, and
            // done runs in both cases.
            GetMembers(members =>
            {
                var memberList = new List<AllianceMemberCommon>();
                memberList.AddRange(members);
                if (!memberList.Any(m => m.PlayerId == member.PlayerId))
                {
                    memberList.Add(member);
                    CachedMembers.SetWithoutTouchingTTL(memberList);
                }
                done();
            });
        }

        public AllianceMemberCommon OwnAllianceMember
        {
            get { return Members?.FirstOrDefault(m => m.PlayerId == ClientCache.OwnPlayer.Id); }
        }

        public AllianceRoleType OwnAllianceRole
        {
            get
            {
                if (Members == null || OwnAllianceMember == null)
                    return AllianceRoleType.NotSet;
                // Converts through int, so the two role enums must keep matching numeric values.
                return (AllianceRoleType) (int) OwnAllianceMember.RoleType;
            }
        }

        /// <summary>
        /// A null alliance, stations, relics or members argument leaves that cache as it was, but
        /// Boosts is always overwritten. The members event fires even if nothing was set.
        /// </summary>
        public void Initialize(AllianceCommon alliance, AllianceMemberCommon[] members, AllianceStationCommon[] stations, RelicCommon[] relics, PersonalAllianceBoostCommon[] boosts = null)
        {       
            if(alliance != null)
                CachedAlliance.Set(alliance);

            if (stations != null)
                CachedStations.Set(stations.ToList());

            if (relics != null)
                CachedRelics.Set(relics.ToList());

            if (members != null)
                CachedMembers.Set(members.ToList());

            Boosts = boosts;            
            Events.Fire(new AllianceMembersReceivedEvent());
        }

        public void Reinitiliaze(Action onDone)
        {
            // All four checks get the same aggregator, which holds onDone, before StartFetch is
            // called.
            var raq = new LpClient.RequestAggregator.RequestAggregator(onDone);
            CheckCachedAlliance(raq);
            CheckCachedMembers(raq);
            CheckCachedStations(raq);
            CheckCachedRelics(raq);
            raq.StartFetch();
        }

        public void GetBoosts(Action<PersonalAllianceBoostCommon[]> callBack)
        {
            // The server is asked only when a booster station can be used; otherwise the cached
            // boosts, or an empty array, are returned at once.
            var getFromServer = NeedsToGetBoosts();
            if (!getFromServer)
            {
                if (Boosts != null)
                    callBack(Boosts);
                else
                    callBack(new PersonalAllianceBoostCommon[0]);
            }
            else
            {
                var request = new GetPersonalAllianceBoostsRequest((s, boosts) =>
                {  
                    // The server result replaces the cache; the request's first callback argument
                    // is not used.
                    Boosts = boosts;
                    callBack(boosts);
                });
                MessageHandler.Instance.SendOperation(request);
            }
        }

        private bool NeedsToGetBoosts()
        {
            if (IsInAlliance && Stations != null)
            {
                // For example, with two booster stations where only the second passes
                // StationLogic.CanBeUsed, the loop returns true on the second.
                var boosterStations =  Stations.Where(s => s.SubType == (byte)AllianceStationType.BoosterStation);
                foreach (var allianceStationCommon in boosterStations)
                {
                    if (Assets.UnityPackages.Common.Logic.StationLogic.CanBeUsed(allianceStationCommon))
                        return true;
                }
            }
            return false;
        }

        public void CreateStation(AllianceStationType stationType, int slot,
            Action<AllianceStationCommon, NewGalaxyObjectCommon> callBack)
        {
           // Creation goes through an event. Its callback appends a local station that uses the
           // new object's TargetId as its Id, is marked upgrading, and is added to a copy of the
           // station list.
           Events.Fire(new AllianceStationEvents.StationCreateEvent(stationType, slot, newGalaxyObjectCommon =>
            {
                var stations = new List<AllianceStationCommon>();
                if (Stations != null)
                    stations.AddRange(Stations);

                var station = new AllianceStationCommon
                {
                    AllianceId = AllianceId,
                    SubType = (byte) stationType,
                    GalaxySlotNumber = slot,
                    Id = newGalaxyObjectCommon.TargetId,
                    IsUpgrading = true
                };
                stations.Add(station);
                CachedStations.SetWithoutTouchingTTL(stations);         
                callBack(station, newGalaxyObjectCommon);
            }));
        }

        public void Clear() {
            // Bookmarks are removed for every cached defender raid, then the handler is disposed
            // to drop its push subscriptions, then the raid cache is cleared.
            foreach (var raid in DefenderRaids)
            {
                SingletonMonoBehaviourSimple<GalaxyBookmarkManager>.Instance.RemoveGalaxyBookmark(raid.TargetId);
            }
            if (_raidEndingHandler != null)
                _raidEndingHandler.Dispose();
            OwnAllianceRaidCache.Clear();
        }

        /// <summary>
        /// Wraps the base fetch so that alarms and bookmarks are refreshed before the caller gets
        /// the raids.
        /// </summary>
        public override void GetDefenderRaids(Action<AllianceRaidCommon[]> callBack) {
            base.GetDefenderRaids(defenderRaids => {
                if(_raidEndingHandler != null) {
                   _raidEndingHandler.UpdateDefenderRaids(defenderRaids);
                }                   
               callBack(defenderRaids);
            });
        }
    }
}
