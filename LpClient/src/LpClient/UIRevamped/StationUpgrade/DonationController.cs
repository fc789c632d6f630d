/*
 * Tracks contribution state for the alliance's stations in two maps keyed by station id: a
 * StationContributionLogic for progress and costs, and a ContributionCommon for the last
 * contribution time. Initialize fills both from the alliance's stations and subscribes to the
 * alliance push channel, while InitializeMockup injects them directly. The Current* methods all
 * read CurrentSelected.TargetId, so a selection present in both maps must be set first. Own
 * contributions go through ConfirmDonate, which updates state locally and fires a server event.
 * Other members' push messages go through HandleDonation and ExternalDonate. Both paths end in
 * CheckDonationCompleted, which levels the station up locally once IsUpgradeDone is true.
 */
using Common.Constants;
using Common.Enum;
using Common.Logic;
using Common.Logic.GemConversion;
using Common.SharedDataInterfaces;
using CommonData.EntityCommons;
using CommonData.TypeEnums;
using LpClient.Alliance;
using LpClient.GalaxyMap.Manager.MapSystem;
using LpClient.GalaxyMap.Objects.GalaxyObject;
using LpClient.GameEvents;
using LpClient.GameEvents.InheritedGameEvents.AllianceStationEvents;
using LpClient.Metrics;
using LpClient.Network;
using LpClient.PusherChannelWrapper;
using LpClient.PusherChannelWrapper.PushChannel;
using LpClient.Utility.Generic;
using System;
using System.Collections.Generic;
using static LpClient.GameEvents.ClientCache;

namespace LpClient.UIRevamped.StationUpgrade
{
    public class DonationController : Singleton<DonationController>
    {
        //Contains all donationlogics according to the mapObject with television
        private Dictionary<Guid, StationContributionLogic> _donationLogics;
        private Dictionary<Guid, ContributionCommon> _donations;

        private AlliancePushChannel _alliancePushChannel;
        private IGalaxyObjectData _currentSelected;


        /// <summary>
        /// Starts with an empty handler, so Invoke never meets a null event even with no
        /// subscribers.
        /// </summary>
        public event DonationDelegate OnExternalDonation = (type, msg) => { };
        private GemConversionLogic _gemConversionLogic = new GemConversionLogic();

        public IGalaxyObjectData CurrentSelected
        {
            get { return _currentSelected; }
            // The field keeps what MakeDeepCopy returns for the value cast with `as` to
            // NewGalaxyObjectCommon, not the passed reference.
            set { _currentSelected = (value as NewGalaxyObjectCommon).MakeDeepCopy(); }
        }

        public delegate void DonationDelegate(CurrencyType type, string msg);

        public delegate void DonationCompleteDelegate();

        /// <summary>
        /// Raised from CheckDonationCompleted once the selected station's upgrade is done, before
        /// the cached station data is updated.
        /// </summary>
        public event DonationCompleteDelegate OnDonationCompleted = () => { };
        /// <summary>
        /// Must run before the Current* methods: it creates both maps and starts loading them.
        /// Loading finishes inside an asynchronous stations callback.
        /// </summary>
        public void Initialize()
        {
            _donations = new Dictionary<Guid, ContributionCommon>();
            _donationLogics = new Dictionary<Guid, StationContributionLogic>();
            LoadData();
        }



        /// <summary>
        /// Replaces the selection and both maps with the caller's objects. It does not load
        /// stations or subscribe to the push channel.
        /// </summary>
        public void InitializeMockup(Common.SharedDataInterfaces.IGalaxyObjectData currentSelected,
            Dictionary<Guid, ContributionCommon> donations, Dictionary<Guid, StationContributionLogic> donationLogics)
        {
            CurrentSelected = currentSelected;
            _donations = donations;
            _donationLogics = donationLogics;
        }
        public StationContributionLogic GetCurrentDonationLogic()
        {
            // The indexer throws KeyNotFoundException if the selected station has no logic, for
            // example before LoadData's callback has run.
            return _donationLogics[CurrentSelected.TargetId];
        }

        public ContributionCommon GetCurrentDonation()
        {
           
            // Station ids that are still upgrading are only added when the fetch callback runs.
            // Until then this lookup returns null.
            ContributionCommon donation;
            _donations.TryGetValue(CurrentSelected.TargetId, out donation);
            return donation;
        }

        /// <summary>
        /// Returns the seconds left before another normal contribution is allowed, never below
        /// zero. Example: a cooldown of 10 s with the last contribution 4 s ago gives 6, and after
        /// 12 s Math.Max clamps the result to 0. A LastContributed of DateTime.MinValue always
        /// yields 0.
        /// </summary>
        public float GetCurrentCooldownTimeSeconds()
        {
            if (CurrentSelected != null && GetCurrentDonation() != null)
            {
                var cooldownTimeSeconds = GetCurrentDonationLogic().GetCoolDownTimeSeconds();
                var timePassed = (float) (ServerTime.UtcNow - GetCurrentDonation().LastContributed).TotalSeconds;
                return Math.Max(0, cooldownTimeSeconds - timePassed);
            }
            return 0;
        }

        /// <summary>
        /// Applies a contribution in one of three modes. Instant pays only gems from
        /// SolveGemsForContribution and sends amount 0. Compensate pays gems for neededResource and
        /// sends the player's entire current holding of that type. Normal sends exactly one single
        /// contribution cost. Gems are subtracted locally before the server event is fired.
        /// </summary>
        public void ConfirmDonate(CurrencyType type, int neededResource, bool instantContribute, bool externalDonate, AllianceStationCommon station)
        {

            var amount = 0;
            var gemCost = 0;
            // Taken before IncreaseContributed runs, so the event carries the cost as it was
            // before this contribution changed the progress.
            var singleProcedureCost = GetCurrentDonationLogic().GetSingleContributionCostForType(type);
            var materialRescue = ResourceUseType.NONE;
        
            if (instantContribute)
            {
                gemCost = GetCurrentDonationLogic().SolveGemsForContribution(type);
                OwnPlayer.Gems -= gemCost;
                materialRescue = ResourceUseType.INSTANT;
            }
            else if (neededResource > 0)
            {
                gemCost = _gemConversionLogic.MaterialToGem(neededResource);
                OwnPlayer.Gems -= gemCost;
                materialRescue = ResourceUseType.COMPENSATE;

                amount = ResourceLogic.GetResource(OwnPlayer.GetResources(), type);
            }
            else
            {
                amount = GetCurrentDonationLogic().GetSingleContributionCostForType(type);
            }
            // An own contribution grows the progress by one full single cost, whatever was actually
            // paid. Another member's contribution was already added by ExternalDonate.
            if (externalDonate == false) GetCurrentDonationLogic().IncreaseContributed(type, GetCurrentDonationLogic().GetSingleContributionCostForType(type));


            // Contributions arriving from the push channel never fire a server event or touch this
            // player's resources.
            if (externalDonate == false)
            {

                //Update latest timestamp contributed
                if (instantContribute == false)
                {
                    GetCurrentDonation().LastContributed = ServerTime.UtcNow;
                }

                // The event's callback is empty. Local progress, gems and resources are already
                // updated whatever the server replies.
                var stationDonateEvent = new StationDonateEvent(CurrentSelected.TargetId, amount, gemCost, singleProcedureCost, type, materialRescue, (AllianceStationType) (byte) station.SubType, station.Level, (obj) =>
                {
                   
                });
                Events.Fire(stationDonateEvent);

                //Remove items from inventory
                var boughtResources = new ResourceGroupCommon();
                ResourceLogic.GainResource(boughtResources, type, amount);
                OwnPlayer.LoseResource(boughtResources);
            }

            // Runs on both paths, so an external contribution passed through here can also
            // complete the upgrade.
            CheckDonationCompleted();
        }

        /// <summary>
        /// Applies another member's contribution only when it targets the currently selected
        /// station and that station has logic. Messages for any other station are dropped without
        /// changing state.
        /// </summary>
        private void ExternalDonate(Guid stationId, int value, string msg)
        {
            if (CurrentSelected == null || CurrentSelected.TargetId != stationId || !_donationLogics.ContainsKey(CurrentSelected.TargetId))
            {
                return;
            }
            // The pushed integer is turned into a currency type, and progress grows by one single
            // cost of that type.
            CurrencyType type = GetCurrentDonationLogic().ConvertToCurrencyType(value);

            var resourceDonationValue = GetCurrentDonationLogic().GetSingleContributionCostForType(type);
            GetCurrentDonationLogic().IncreaseContributed(type, resourceDonationValue);
            OnExternalDonation.Invoke(type, msg);
            CheckDonationCompleted();
        }

        /// <summary>
        /// When the upgrade is done, the matching cached station is reset to not upgrading with
        /// zero contributions and raised one level. Its logic is rebuilt from the updated station
        /// so later costs use the new level, and the map object is refreshed.
        /// </summary>
        private void CheckDonationCompleted()
        {
            if (GetCurrentDonationLogic().IsUpgradeDone)
            {
                OnDonationCompleted.Invoke();
                var ownData = ClientCache.AllianceCache.OwnAllianceData;
                if (ownData.Stations != null)
                {
                    foreach (var station in ownData.Stations)
                    {
                        if (station.Id == CurrentSelected.TargetId)
                        {
                            station.IsUpgrading = false;
                            station.AlloyContributed = 0;
                            station.PlasticContributed = 0;
                            station.ExoContributed = 0;
                            station.Level = station.Level + 1;

                            _donationLogics[CurrentSelected.TargetId] = new StationContributionLogic(station);
                            //Update the station level on the MapObject
                            MapManager.Instance.ObjectRepositoryExtensionOwn.UpdateOwnStation(station);

                            if (station.SubType == (int)AllianceStationType.Headquarter && ownData.Alliance != null)
                            {
                                // A Headquarter upgrade also raises the alliance level. The byte
                                // cast wraps 255 + 1 to 0.
                                ownData.Alliance.Level = (byte) (ownData.Alliance.Level + 1);
                            }
                        }
                    }
                }
                // A fresh record with DateTime.MinValue means no cooldown applies on the new
                // level.
                _donations[CurrentSelected.TargetId] = new ContributionCommon() {LastContributed = DateTime.MinValue};
            }
        }

        /// <summary>
        /// Builds one logic and one donation record per alliance station. Stations that are
        /// upgrading get their record from FetchOwnDonationEvent's callback, and all others get an
        /// empty record at once. Dictionary.Add throws on a station id that is already present.
        /// Leaving the alliance unsubscribes and drops the push channel.
        /// </summary>
        private void LoadData()
        {
            if (ClientCache.AllianceCache.OwnAllianceData.IsInAlliance)
            {
                _donationLogics = new Dictionary<Guid, StationContributionLogic>();
                ClientCache.AllianceCache.OwnAllianceData.GetStations(stations =>
                {
                    
                    if (stations != null)
                    {
                        foreach (var station in stations)
                        {
                            var logic = new StationContributionLogic(station);
                            _donationLogics.Add(station.Id, logic);
                            if (station.IsUpgrading)
                            {
                                var fetchDonationsEvent = new FetchOwnDonationEvent(station.Id, contributionCommon =>
                                {
                                    // A missing server record is treated as never contributed, so
                                    // no cooldown applies.
                                    if (contributionCommon == null)
                                    {
                                        contributionCommon = new ContributionCommon()
                                        {
                                            LastContributed = DateTime.MinValue
                                        };
                                    }
                                    _donations.Add(station.Id, contributionCommon);
                                });
                                Events.Fire(fetchDonationsEvent);
                            }
                            else
                            {
                                _donations.Add(station.Id, new ContributionCommon()
                                {
                                    LastContributed = DateTime.MinValue
                                });
                            }
                        }
                    }
                    
                    // The null check keeps HandleDonation from being attached twice when loading
                    // runs again, which would apply each push message twice.
                    if (_alliancePushChannel == null)
                    {
                        _alliancePushChannel =
                            PushChannelContainer.Instance.GetAlliancePushChannel(ClientCache.OwnPlayer.AllianceId, "");
                        ToggleSubscribe(true);
                    }

                });
            }
            else if (_alliancePushChannel != null)
            {
                ToggleSubscribe(false);
                _alliancePushChannel = null;
            }
        }
        private void ToggleSubscribe(bool state)
        {
            if (state)
            {
           
                _alliancePushChannel.OnStationContributed += HandleDonation;
            }
            else
            {
                _alliancePushChannel.OnStationContributed -= HandleDonation;
            }
        }
        private void HandleDonation(PusherChannelWrapper.PushMessageModels.Alliance.Base.AllianceStationPushMessageAdapter pushMessage)
        {
            // The player's own contributions were already applied locally by ConfirmDonate, so
            // only other players' messages are forwarded.
            if (pushMessage.PlayerId != ClientCache.OwnPlayer.Id)
            {
                ExternalDonate(pushMessage.StationId, pushMessage.Value, pushMessage.Message);
            }
        }
    }
}
