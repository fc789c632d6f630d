/*
 * Keeps the client's alliance data: one cache for the player's own alliance and a dictionary of
 * caches for other alliances keyed by id. The own cache is created lazily from the player's
 * current AllianceId, taking over a matching other-alliance entry if there is one. On leaving, it
 * moves back into the other-alliance dictionary. GetCapabilities gathers own and target alliance
 * data through asynchronous callbacks into one CapabilityCollectionData, stores it as the latest
 * result and hands it to the caller.
 */
namespace LpClient.Alliance
{

    using AllianceStation.Access;
    using global::Combat.Network.Requests.AllianceStation;
    using CommonData.TypeEnums;
    using GameEvents;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using RequestAggregator;
    using Network;
    using Network.PhotonEngine;
    using CommonData.EntityCommons;
    using Common.NetworkCodes;

    public class AllianceCache
    {
        /// <summary>
        /// May be null; read it through OwnAllianceData, which rebuilds it on demand.
        /// </summary>
        OwnAllianceDataCache _ownAllianceData;

        /// <summary>
        /// Caches for alliances other than the own one, keyed by alliance id; GetAllianceData adds
        /// entries on demand.
        /// </summary>
        readonly Dictionary<Guid, AllianceDataCache> _otherAlliances = new Dictionary<Guid, AllianceDataCache>();

        public CapabilityCollectionData LatestCapabilityCollectionData { get; private set; }

        public void InitializeTutorialAlliance()
        {
            // The tutorial cache uses an empty id and auth and is filled with a fixed alliance
            // whose only member is the player as leader.
            _ownAllianceData = new OwnAllianceDataCache(Guid.Empty, string.Empty);

            AllianceMemberCommon ownMember = new AllianceMemberCommon()
            {
                MemberJoinedTime = ServerTime.UtcNow,
                PlayerId = ClientCache.OwnPlayer.Id,
                RoleType = (byte)AllianceRoleType.Leader
            };

            OwnAllianceData.Initialize(new AllianceCommon()
            {
                Name = "B.O.T.S",
                Level = 10,
                Id = ClientCache.OwnPlayer.AllianceId
            }, new[] { ownMember }, new AllianceStationCommon[0], new RelicCommon[0], null);

            OwnAllianceData.AddOwnAllianceMember(ownMember, () => { });
        }

        public void Initialize (Guid allianceId, string auth)
        {

            // If we have old data from previous alliance ID, clear it
            if (_ownAllianceData != null) {
                _ownAllianceData.Clear();
            }


            _ownAllianceData = new OwnAllianceDataCache(allianceId, auth);
        }

        public void ReinitializeOwnAllianceData(AllianceRoleType role, Action onDone)
        {
            // Dropping the cache first makes the OwnAllianceData accesses below build a new one,
            // from an other-alliance entry if one exists for the player's AllianceId.
            _ownAllianceData = null;

            var ownMember = new AllianceMemberCommon()
            {
                MemberJoinedTime = ServerTime.UtcNow,
                PlayerId = ClientCache.OwnPlayer.Id,
                RoleType = (byte)role,
            };

            // Reinitialization starts only after the member is added, and onDone runs only after
            // reinitialization.
            OwnAllianceData.AddOwnAllianceMember(ownMember, () => {
                OwnAllianceData.Reinitiliaze(onDone);
            });
        }

        public void LeaveAlliance()
        {
            if (_ownAllianceData != null)
            {
                // Clear own member (after this, we are no longer allowed to access anything from Own Alliance Data)
                _ownAllianceData.Clear();

                // The push channel is told of the leave only after the cache is cleared, and only
                // if a channel exists.
                if (_ownAllianceData.AlliancePushChannel != null) {
                    _ownAllianceData.AlliancePushChannel.HandleLeaveAlliance();
                }

                // The old cache is kept as an other-alliance entry, overwriting any entry with the
                // same id, so later lookups of that alliance reuse its data.
                if (!_otherAlliances.ContainsKey(_ownAllianceData.AllianceId))
                {
                    _otherAlliances.Add(_ownAllianceData.AllianceId, _ownAllianceData);
                }
                else
                {
                    _otherAlliances[_ownAllianceData.AllianceId] = _ownAllianceData;
                }
                _ownAllianceData = null;
            }
        }

        public OwnAllianceDataCache OwnAllianceData
        {
            get
            {
                // The id is read from the player on each access, but a changed AllianceId takes
                // effect only while the own cache is null.
                var ownAllianceId = ClientCache.OwnPlayer.AllianceId;

                // If we have no own alliance data, yet we do have data for the current alliance
                // in our cache, copy it into own alliance data
                if (_ownAllianceData == null)
                {
                    if (_otherAlliances.ContainsKey(ownAllianceId))
                    {
                        var existingOtherAllianceData = _otherAlliances[ownAllianceId];
                        // A promoted cache gets an empty auth string, unlike one made through
                        // Initialize.
                        _ownAllianceData = new OwnAllianceDataCache(ownAllianceId, string.Empty);
                        _ownAllianceData.Initialize(
                            existingOtherAllianceData.Alliance,
                            existingOtherAllianceData.Members,
                            existingOtherAllianceData.Stations,
                            existingOtherAllianceData.Relics,
                            null);

                        // Remove other alliance, we no longer need this
                        _otherAlliances.Remove(ownAllianceId);
                    }
                    else
                    {
                        // Creates new empty own alliance data class, that contains no data, and is awaiting fill-up request responses
                        _ownAllianceData = new OwnAllianceDataCache(ownAllianceId, string.Empty);
                    }
                }
                return _ownAllianceData;
            }
        }

        public AllianceDataCache GetAllianceData(Guid allianceId)
        {
            // Checked through the property first, so asking for the player's alliance returns the
            // own cache and may create it.
            if (allianceId == OwnAllianceData.AllianceId)
            {
                return OwnAllianceData;
            }

            if (_otherAlliances.ContainsKey(allianceId))
            {
                return _otherAlliances[allianceId];
            }

            // An unknown id gets an empty cache that is stored right away, so repeated calls for
            // the same id share one instance.
            var newAllianceData = new AllianceDataCache(allianceId);
            _otherAlliances.Add(allianceId, newAllianceData);
            return newAllianceData;
        }

        public void GetCapabilities (Guid targetAllianceId, Guid targetId, Action<CapabilityCollectionData> callBack)
        {
            CapabilityCollectionData newCapabilityCollectionData = new CapabilityCollectionData();

            // Also request own alliance
            if (OwnAllianceData.AllianceId != targetAllianceId) {
                HandleNotOwnAlliance(targetAllianceId, targetId, callBack, newCapabilityCollectionData);
            }
            else {
                // We already have own alliance data cached
                _ownAllianceData.GetAlliance(alliance => {
                    newCapabilityCollectionData.OwnAlliance = alliance;
                    _ownAllianceData.GetStations(ownStations => {
                        newCapabilityCollectionData.OwnStations = ownStations;
                        _ownAllianceData.GetRelics(ownRelics => {
                            newCapabilityCollectionData.OwnRelics = ownRelics;
                            _ownAllianceData.GetDefenderRaids(defenderRaids => {
                                newCapabilityCollectionData.StationDefRaids = defenderRaids;
                                LatestCapabilityCollectionData = newCapabilityCollectionData;
                                callBack(newCapabilityCollectionData);
                            });
                        });
                    });
                });
            }
        }

        void HandleNotOwnAlliance(Guid targetAllianceId, Guid targetId, Action<CapabilityCollectionData> callBack, CapabilityCollectionData newCapabilityCollectionData)
        {
            // Each subcode added below is marked completed in its response callback. The
            // completion action copies relics from the own cache instead of fetching them, then
            // publishes the result.
            RequestAggregator agg = new RequestAggregator(() => {
                newCapabilityCollectionData.OwnRelics = _ownAllianceData.Relics;
                LatestCapabilityCollectionData = newCapabilityCollectionData;
                callBack(newCapabilityCollectionData);
            });

            if (_ownAllianceData.IsInAlliance) {
                //We are not part of the same alliance than the alliance being attacked
                agg.Add(MessageSubCode.GetAllianceStations);

                _ownAllianceData.GetStations(stations => {
                    newCapabilityCollectionData.OwnStations = stations;

                    if (_ownAllianceData.Warpgate != null) {
                        // Own alliance has a Wargate
                        agg.Add(MessageSubCode.GetWarpGateCharge);

                        MessageHandler.Instance.SendOperation(
                            new GetWarpGateChargeRequest(_ownAllianceData.Warpgate.Id, (errorCode, common) => {

                                newCapabilityCollectionData.WarpGateCharge = common;
                                agg.Completed(MessageSubCode.GetWarpGateCharge);
                            }));
                    }

                    agg.Completed(MessageSubCode.GetAllianceStations);
                });

                agg.Add(MessageSubCode.GetAlliance);

                _ownAllianceData.GetAlliance(alliance => {
                    newCapabilityCollectionData.OwnAlliance = alliance;

                    agg.Completed(MessageSubCode.GetAlliance);
                });
            }

            // Fetch station / raid specific data
            var allianceData = GetAllianceData(targetAllianceId);

            // The target's stations decide whether raid data is fetched; a target id that is not a
            // station of that alliance adds no raid request.
            var station = allianceData.GetStationById(targetId);
            if (station != null) {
                agg.Add(MessageSubCode.GetRaidsDefender);

                allianceData.GetDefenderRaids(defenderRaids => {
                    newCapabilityCollectionData.StationDefRaids = defenderRaids;

                    if (_ownAllianceData.IsInAlliance) {
                        // And since we're part of an alliance, find out if we are raiding them

                        var ourRaid = defenderRaids.FirstOrDefault(r => r.AttackerAllianceId == OwnAllianceData.AllianceId);
                        if (ourRaid != null) {
                            OwnAllianceData.OwnAllianceRaidCache.Initialize(new[] { ourRaid });

                            if (ourRaid.IsCompleted) {
                                OwnAllianceData.OwnAllianceRaidCache.MarkAttackerRaidCompleted(ourRaid.TargetId);
                            }
                        }

                        //Add oursRaids
                        if (OwnAllianceData.OwnAllianceRaidCache.AttackerRaid != null) {
                            newCapabilityCollectionData.OwnAttackRaids = new[] { OwnAllianceData.OwnAllianceRaidCache.AttackerRaid };
                            newCapabilityCollectionData.OwnParticipantCommon = OwnAllianceData.OwnAllianceRaidCache.GetRaidParticipant(OwnAllianceData.OwnAllianceRaidCache.AttackerRaid.AllianceRaidId);
                        }

                        newCapabilityCollectionData.LastRaidAttack = OwnAllianceData.OwnAllianceRaidCache.RaidAttack;
                    }

                    agg.Completed(MessageSubCode.GetRaidsDefender);
                });
            }

            // Fetching starts only after the first subcodes are added; the warp gate subcode is
            // added later from a response callback.
            agg.StartFetch();
        }
    }
}
