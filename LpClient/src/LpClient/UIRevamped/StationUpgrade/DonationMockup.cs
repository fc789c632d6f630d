/*
 * Prepares the donation screen without loading station data from the alliance. When the component
 * is enabled, it installs a logger factory and a new configuration with gem conversion, Vault
 * station and building constants. It also sets a player and a selected object in ClientCache, then
 * passes a selection, logic and donation record to DonationController.InitializeMockup. Only after
 * that does it switch the displayer off and on, so the displayer's activation runs against this
 * state.
 */
using Common.Constants;
using Common.Enum;
using Common.Logic;
using CommonData.EntityCommons;
using CommonData.TypeEnums;
using LpClient.GalaxyMap.Manager.MapSystem;
using LpClient.GalaxyMap.Objects.GalaxyObject;
using LpClient.GameEvents;
using LpClient.GameSystems;
using LpClient.Logging;
using LpClient.Metrics;
using LpClient.Utility;
using LpClient.Utility.Generic;
using System;
using System.Collections.Generic;
using IxneBex.Logging.Common;

namespace LpClient.UIRevamped.StationUpgrade
{
    public class DonationMockup : UnityEngine.MonoBehaviour
    {
        public StationUpgradeDonationDisplayer Displayer;
        /// <summary>
        /// Data is loaded before the displayer is toggled. Turning it off first means
        /// SetState(true) is a real change even if the displayer was already active.
        /// </summary>
        private void OnEnable()
        {
            LoadMockupData();
            Displayer.SetState(false);
            Displayer.SetState(true);
        }

        private void LoadMockupData()
        {
            // An upgrading Vault station at level 0. Its Id links the galaxy object, the logic and
            // the donation record below.
            var allianceStation = new AllianceStationCommon()
            {
                Level = 0,
                SubType = (byte) AllianceStationType.Vault,
                Id = Guid.NewGuid(),
                IsUpgrading = true
            };
            var newGalaxObjCommon = new NewGalaxyObjectCommon()
            {
                Level = (byte) allianceStation.Level,
                TargetId = allianceStation.Id,
                Type = (byte) GalaxyObjectType.Television,
                SubType = (byte) allianceStation.SubType
            };
            // This cache entry gets its own new Guid, which differs from the station id used by
            // the controller.
            ClientCache.CurrentSelectedNewGalaxyObjectCommon = new NewGalaxyObjectCommon()
            {
                TargetId = Guid.NewGuid()
            };


            LogManager.SetLoggerFactory(new UnityLoggerFactory());
            // Setting a new Configuration comes before the Conf.Instance assignments below, so
            // those values land on the active configuration.
            Conf.SetConfiguration(new Configuration());

            Conf.Instance.GemConversionConstant = new GemConversionConstant()
            {
                TimeCostMarks = new[] { 1, 5, 25, 125, 600, 3000 },
                TimeValueMarks = new[] { 60, 420, 3600, 28800, 241200, 2044800 },
                CreditCostMarks = new[] { 1, 5, 25, 125, 600, 3000 },
                CreditValueMarks = new[] { 200, 2000, 20000, 200000, 2000000, 20000000 },
                MaterialCostMarks = new[] { 1, 5, 25, 125, 600, 3000 },
                MaterialValueMarks = new[] { 100, 1000, 10000, 100000, 1000000, 10000000 }
            };
        Conf.Instance.AllianceStations = new[]
        {
            new AllianceStationConstant()
            {
                Type = AllianceStationType.Vault,
                Capacity = new[] {0, 100, 200},
                UpgradeCost = new[]
                {
                    new ResourceGroupConstant {Credit = 0, Plastic = 100, Alloy = 100, Exo = 100},
                    new ResourceGroupConstant {Credit = 0, Plastic = 1000, Alloy = 1000, Exo = 1000},
                    new ResourceGroupConstant {Credit = 0, Plastic = 10000, Alloy = 10000, Exo = 10000}
                },
                Contributions = new StationContributionConstant
                {
                    AlloyToExoConversionPercentages = new[] {50, 50, 50},
                    PlasticToAlloyConversionPercentages = new[] {50, 50, 50},
                    CooldownTimesInSeconds = new[] {10, 10, 10},
                    SingleDonationCosts = new[]
                    {
                        new ResourceGroupConstant {Plastic = 12, Alloy = 12, Exo = 12},
                        new ResourceGroupConstant {Plastic = 120, Alloy = 120, Exo = 120},
                        new ResourceGroupConstant {Plastic = 1200, Alloy = 1200, Exo = 1200}
                    }
                },
                ProtectionPercentage = new[] { 12, 22, 33 },
                MaxUpgradeLevel = 10,
                UpgradeLevelLimit = new[] {10, 11, 12, 13}
            }
        };

        Conf.Instance.Buildings = new[]
        {
            new BuildingConstant
            {
                Type = BuildingType.AllianceStation,
                MaxHealth = new[] {10000, 10000, 111111},
                Capacity = new[] {10000, 10000, 1111111}
            }
        };
        ClientCache.OwnPlayer = (PlayerInfo) new PlayerCommon()
        {
            Plastic = 1,
            Alloy = 10000,
            Exo = 10000,
            Gems = 10000
        };

        // The logic is built from a separate station object that shares the Id and SubType and
        // carries existing contribution totals. No Level is set on this object.
        var logic = new StationContributionLogic(new AllianceStationCommon()
        {
            PlasticContributed = 76,
            AlloyContributed = 80,
            ExoContributed = 82,
            SubType = allianceStation.SubType,
            Id = newGalaxObjCommon.TargetId
        });

        var donationLogics = new Dictionary<Guid, StationContributionLogic>();
        var donations = new Dictionary<Guid, ContributionCommon>();
        donationLogics.Add(newGalaxObjCommon.TargetId, logic);
        // The last contribution is four seconds before now, so the screen opens with part of the
        // cooldown already used.
        var donation = new ContributionCommon()
        {
            LastContributed = LpClient.Network.ServerTime.UtcNow - TimeSpan.FromSeconds(4)
        };
        donations.Add(newGalaxObjCommon.TargetId, donation);
        // Injects the selection and both maps, which skips Initialize's loading and push channel
        // subscription.
        DonationController.Instance.InitializeMockup(newGalaxObjCommon, donations, donationLogics);


    }
    }
}
