using System;
using System.Linq;
using CommonData.EntityCommons;
using CommonData.TypeEnums;
using Example;
using GameServer;
using LpClient.GalaxyMap.GameEvent;
using LpClient.GameEvents;
using LpClient.GameState;
using Xunit;
using static LpClient.Tests.AllianceJobTests;

namespace LpClient.Tests
{
    [Collection("Start")]
    public class AllianceStationJobTests
    {
        readonly GalaxyMapStart _start;

        public AllianceStationJobTests(GalaxyMapStart start)
        {
            _start = start;
        }

        // The leader of a new alliance founds a booster station (then, in another, a warp gate),
        // selects it on the map, presses its donate button and, in the donation panel, presses a
        // resource's contribute button for one that he lacks (gems top it up) and the popup's OK,
        // then alloy's and plastic's gem buttons (at once for gems) and OK, which build it: the
        // server takes the resource and the gems and holds the station's build and contributions
        // as the panel counts them, and the client's cached station is the server's after each
        // donation (built and active), and the donation achievements as the client counts them.
        // Once resources are donated, the panel's resource buttons wait for their cooldown.
        [Fact]
        public void DonatingToStationsThroughTheDonationPanel()
        {
            _start.AtGalaxyMap();
            var exceptions = _start.Exceptions.Count;
            foreach (var type in new[] { AllianceStationType.BoosterStation, AllianceStationType.Warpgate })
            {
                var allianceId = OwnAlliance();
                AllianceStationCommon station = null;
                Events.Fire(new AllianceCreateStationEvent { AllianceStationType = type, SlotIndex = ExampleStart.Server.State.Player.GalaxySlotNumber + 1, CallBack = (ok, galaxyObject, created) => station = created });
                Assert.True(ExampleStart.TickUntil(() => station != null, 150));
                var panel = DonationPanel(station.Id);
                var player = ExampleStart.Server.State.Player;
                var logic = UIRevamped.StationUpgrade.DonationController.Instance.GetCurrentDonationLogic();

                // A resource short of a donation: gems top it up.
                var lacking = new[] { CurrencyType.Exo, CurrencyType.Alloy, CurrencyType.Plastic }.First(t => Held(player, t) < logic.GetSingleContributionCostForType(t));
                var resource = lacking == CurrencyType.Exo ? panel.ExoResource : lacking == CurrencyType.Alloy ? panel.AlloyResource : panel.PlasticResource;
                var gems = player.Gems;
                Assert.Equal("Build " + (type == AllianceStationType.Warpgate ? "Warp gate" : "Booster station"), panel.HeaderLabel.text);
                EventDelegate.Execute(resource.ContributeResourceButton.onClick);
                Assert.True(panel.ConfirmPopup.SpendGemOkButton.gameObject.activeSelf, "no gem top-up offered");
                Assert.Equal("You lack resources for this. Buy them with gems and contribute?", panel.ConfirmPopup.Message.text);
                EventDelegate.Execute(panel.ConfirmPopup.SpendGemOkButton.GetComponent<UIButton>().onClick);
                Assert.True(ExampleStart.TickUntil(() => player.Gems < gems && Held(player, lacking) == 0, 150), "the server took no gems");
                SameStation(allianceId, station.Id);
                // On its cooldown: the resource buttons stand hidden.
                Assert.False(panel.AlloyResource.ContributeResourceButton.gameObject.activeSelf);

                // Alloy, then plastic at once for gems: the plastic builds the station.
                foreach (var instant in new[] { panel.AlloyResource, panel.PlasticResource })
                {
                    gems = player.Gems;
                    EventDelegate.Execute(instant.ContributeGemButton.onClick);
                    EventDelegate.Execute(panel.ConfirmPopup.SpendGemOkButton.GetComponent<UIButton>().onClick);
                    Assert.True(ExampleStart.TickUntil(() => player.Gems < gems, 150), "the server took no gems for the instant donation");
                    SameStation(allianceId, station.Id);
                }
                Assert.Equal(player.Gems, ClientCache.OwnPlayer.Gems);
                Assert.Equal(Held(player, lacking), ClientCache.OwnPlayer.GetResources().GetResource(lacking));
                var server = SameStation(allianceId, station.Id);
                Assert.Equal(1, server.Level);
                Assert.Equal((int)StationState.Active, server.State);
                var bars = new Common.Logic.StationContributionLogic(server).GetResourcesConvertedToBarValues();
                var panelBars = UIRevamped.StationUpgrade.DonationController.Instance.GetCurrentDonationLogic().GetResourcesConvertedToBarValues();
                Assert.Equal(new[] { bars.Plastic, bars.Alloy, bars.Exo }, new[] { panelBars.Plastic, panelBars.Alloy, panelBars.Exo });
                foreach (var donated in new[] { AchievementType.DonatePlastic, AchievementType.DonateAlloy, AchievementType.DonateExo })
                {
                    RewardWindowJobTests.SameAchievement(donated);
                }
                panel.gameObject.SetActive(false);
                GalaxyMap.Manager.MapCameraHandler.MapTouchHandler.Instance.CancelSelecting();
                LeaveAlliance();
            }
            Assert.True(exceptions == _start.Exceptions.Count, string.Join(" | ", _start.Exceptions.Skip(exceptions).Select(x => x.ToString().Substring(0, Math.Min(900, x.ToString().Length)))));
        }

        // The leader of a new alliance founds a booster station and opens its donation panel;
        // another member's contribution of exo to the alliance's warp gate arrives on the
        // alliance's channel, then one to the booster station: the panel's station keeps the
        // server's progress through the first and gains a single donation of exo from the second.
        [Fact]
        public void AnotherMembersDonationsReachTheirOwnStation()
        {
            _start.AtGalaxyMap();
            var exceptions = _start.Exceptions.Count;
            LeaveAlliance();
            var allianceId = OwnAlliance();
            AllianceStationCommon station = null;
            Events.Fire(new AllianceCreateStationEvent { AllianceStationType = AllianceStationType.BoosterStation, SlotIndex = ExampleStart.Server.State.Player.GalaxySlotNumber + 1, CallBack = (ok, galaxyObject, created) => station = created });
            Assert.True(ExampleStart.TickUntil(() => station != null, 150));
            var panel = DonationPanel(station.Id);
            Action<AllianceStationCommon> contributed = to => PusherClient.PusherBroker.Publish(Common.Logic.PusherChannelResolver.GetAllianceChatChannelName(allianceId), "alliance:station_contributed",
                MiniJSON.Json.Serialize(new System.Collections.Generic.Dictionary<string, object> { { "PlayerId", PlayerStateBuilder.LyraId.ToString() }, { "Name", "Lyra" }, { "StationType", to.SubType }, { "StationId", to.Id.ToString() }, { "Value", (int)CurrencyType.Exo } }));
            contributed(Stations(allianceId).Single(s => s.SubType == (int)AllianceStationType.Warpgate));
            SameStation(allianceId, station.Id);
            contributed(station);
            ExampleStart.Tick(5);
            var client = ClientCache.AllianceCache.OwnAllianceData.GetStationById(station.Id);
            Assert.Equal((0, 0, UIRevamped.StationUpgrade.DonationController.Instance.GetCurrentDonationLogic().GetSingleContributionCostForType(CurrencyType.Exo), 0), (client.PlasticContributed, client.AlloyContributed, client.ExoContributed, client.Level));
            panel.gameObject.SetActive(false);
            GalaxyMap.Manager.MapCameraHandler.MapTouchHandler.Instance.CancelSelecting();
            Assert.True(exceptions == _start.Exceptions.Count, string.Join(" | ", _start.Exceptions.Skip(exceptions).Select(x => x.ToString().Substring(0, Math.Min(900, x.ToString().Length)))));
            LeaveAlliance();
        }

        // A station of the own alliance as the server holds it, which the client's cache holds the
        // same.
        static AllianceStationCommon SameStation(Guid allianceId, Guid stationId)
        {
            ExampleStart.Tick(5);
            var server = Stations(allianceId).Single(s => s.Id == stationId);
            var client = ClientCache.AllianceCache.OwnAllianceData.GetStationById(stationId);
            Func<AllianceStationCommon, string> held = s => $"level {s.Level}, state {(StationState)s.State}, upgrading {s.IsUpgrading}, contributed {s.PlasticContributed}/{s.AlloyContributed}/{s.ExoContributed}";
            Assert.Equal(held(server), held(client));
            return server;
        }

        // The leader of an alliance with the warp gate that his state brings raids a station of
        // Nova's from its view and wins: the raids achievement, counted alike on both sides, reaches
        // its first tier, which the achievement window's claim button claims on both sides; then he
        // raids a second station: its view offers the raid attack, which he presses and deploys,
        // then retreats; the end screen's attack again brings him back to the view, where the
        // attack waits for its cooldown and, pressed, starts none.
        // The alliance's raids as the server holds them: the first won, the second running, which
        // Nova's defender raids hold. Once he has handed the lead to a member that he invited, the
        // station's view offers him, an officer now, the raid attack too, waiting for its cooldown
        // (the member leaves after).
        [Fact]
        public void ASecondRaidAfterAWonRaid()
        {
            _start.AtGalaxyMap();
            var exceptions = _start.Exceptions.Count;
            LeaveAlliance();
            var allianceId = OwnAlliance();
            VisitStation(_start);
            AllianceRaidCommon first;
            EventDelegate.Execute(WonRaidAttack(GameServerStandIn.NovaThirdStationId, out first).HomeButton.onClick);
            Assert.True(ExampleStart.TickUntil(() => GameStateManager.Instance.CurrentState() == GameState.GameState.Build, 600), "the station did not show");
            Assert.True(ExampleStart.TickUntil(() => !GameStateManager.Instance.LoadingManager.IsShowingLoading(), 300));
            RewardWindowJobTests.SameAchievement(AchievementType.Raids);
            ExampleStart.AchievementButton.Display();
            var window = UnityEngine.Object.FindObjectOfType<Achievement.AchievementDisplayer>();
            var entry = window.Collection.GetAllEntries().Cast<Achievement.AchievementEntry>().Single(e => e.GetData().Type == AchievementType.Raids);
            Assert.True(entry.ClaimButton.gameObject.activeSelf, "the reached tier offers no claim");
            var (reward, gems, serverGems) = (entry.GetData().RewardAmount, ClientCache.OwnPlayer.Gems, ExampleStart.Server.State.Player.Gems);
            EventDelegate.Execute(entry.ClaimButton.onClick);
            Assert.True(ExampleStart.TickUntil(() => ExampleStart.Server.State.Achievements.Single(a => a.Type == AchievementType.Raids).ClaimedTiers == AchievementClaimStatus.Tier1Claimed, 90), "the server did not grant the reached tier");
            Assert.Equal((gems + reward, serverGems + reward), (ClientCache.OwnPlayer.Gems, ExampleStart.Server.State.Player.Gems));
            RewardWindowJobTests.SameAchievement(AchievementType.Raids);
            window.gameObject.SetActive(false);
            _start.AtGalaxyMap();
            Assert.True(ExampleStart.TickUntil(() => !GameStateManager.Instance.LoadingManager.IsShowingLoading(), 300));

            AllianceRaidCommon second;
            RetreatAndAttackAgain(RaidAttack(GameServerStandIn.NovaSecondStationId, out second));

            AllianceRaidCommon[] raids = null, defending = null;
            Network.PhotonEngine.MessageHandler.Instance.SendOperation(new GetRaidsAttackerRequest(allianceId, (code, r) => raids = r));
            ClientCache.AllianceCache.GetAllianceData(GameServerStandIn.NovaAllianceId).GetDefenderRaids(r => defending = r);
            Assert.True(ExampleStart.TickUntil(() => raids != null && defending != null, 150));
            Assert.Contains(raids, r => r.AllianceRaidId == first.AllianceRaidId && r.IsCompleted);
            Assert.Contains(raids, r => r.AllianceRaidId == second.AllianceRaidId && !r.IsCompleted);
            Assert.Contains(defending, r => r.AllianceRaidId == second.AllianceRaidId && r.AttackerAllianceId == allianceId);
            Assert.Equal(second.AllianceRaidId, ClientCache.AllianceCache.OwnAllianceData.OwnAllianceRaidCache.AttackerRaid.AllianceRaidId);

            _start.AtGalaxyMap();
            Assert.True(ExampleStart.TickUntil(() => !GameStateManager.Instance.LoadingManager.IsShowingLoading(), 300));
            Invite(PlayerStateBuilder.LyraId);
            Assert.True(SetRole(PlayerStateBuilder.LyraId, AllianceRoleType.Leader));
            Assert.Equal(AllianceRoleType.Officer, ClientCache.AllianceCache.OwnAllianceData.OwnAllianceRole);
            var relation = ViewNovasStation(GameServerStandIn.NovaSecondStationId);
            Assert.True(ExampleStart.TickUntil(() => relation.AttackRaidButton.Button.gameObject.activeSelf, 150), "no raid attack offered to the officer");
            Assert.True(relation.AttackRaidButton.AttackCooldownContainer.gameObject.activeSelf);
            // The member leaves: the lead comes back to the player.
            ExampleStart.Server.LeaveAlliance(PlayerStateBuilder.LyraId);
            Assert.True(exceptions == _start.Exceptions.Count, string.Join(" | ", _start.Exceptions.Skip(exceptions).Select(x => x.ToString().Substring(0, Math.Min(900, x.ToString().Length)))));
            _start.AtGalaxyMap();
            Assert.True(ExampleStart.TickUntil(() => !GameStateManager.Instance.LoadingManager.IsShowingLoading(), 300));
            LeaveAlliance();
        }

        // The leader of a new alliance, which holds the booster station that his state brings,
        // starts his planet's upgrade in his station; its alliance boost button shows over the
        // planet and, pressed, has the booster station's boost cut the construction's time on the
        // server as in the client. Pressed again before the boost is ready, nothing changes.
        [Fact]
        public void BoostingThePlanetsConstruction()
        {
            _start.AtGalaxyMap();
            var exceptions = _start.Exceptions.Count;
            LeaveAlliance();
            OwnAlliance();
            VisitStation(_start, false);
            var planet = ExampleStart.Server.State.Buildings.First(b => b.Type == (byte)BuildingType.Planet);
            var visual = BuildingSystem.Building.BuildingManager.instance.GetBuildingWithId(planet.Id);
            NewInputSystem.BuildingManagementHandler.Instance.CurrentSelectedBuilding = visual;
            NewInputSystem.SceneHandlers.PlayerOwnManagementHandler.instance.StartUpgradeBuilding();
            NewInputSystem.BuildingManagementHandler.Instance.CancelSelectingBuilding();
            Assert.True(ExampleStart.TickUntil(() => planet.IsUpgrading, 60), "the server did not start the upgrade");
            var speedup = UnityEngine.Object.FindObjectOfType<GameEvents.Subscribers.Scene.BuildSceneStart>().AllianceSpeedupController;
            Assert.True(ExampleStart.TickUntil(() => speedup.speedUpButtonContainer.gameObject.activeInHierarchy, 150), "no boost offered");
            Assert.Contains(ClientCache.AllianceCache.OwnAllianceData.Boosts, b => b.StationId == PlayerStateBuilder.BoosterStationId && b.Type == Common.Enum.BoostType.PlanetCultivator);
            var button = speedup.speedUpButtonContainer.GetComponent<UIButton>();
            var started = planet.UpdateTimeStamp;
            EventDelegate.Execute(button.onClick);
            Assert.True(ExampleStart.TickUntil(() => planet.UpdateTimeStamp < started, 150), "the server did not boost the construction");
            ExampleStart.Tick(5);
            var client = visual.GetComponent<BuildingSystem.Building.BuildingProperties>().BuildingCommon;
            Assert.True(Math.Abs((client.UpdateTimeStamp - planet.UpdateTimeStamp).TotalSeconds) <= 1, $"client {client.UpdateTimeStamp:O}, server {planet.UpdateTimeStamp:O}");
            // Pressed again before the boost is ready: the server refuses, the construction keeps
            // its time on both sides.
            var boosted = planet.UpdateTimeStamp;
            EventDelegate.Execute(button.onClick);
            ExampleStart.Tick(30);
            Assert.Equal(boosted, planet.UpdateTimeStamp);
            Assert.True(Math.Abs((client.UpdateTimeStamp - planet.UpdateTimeStamp).TotalSeconds) <= 1);

            Assert.True(exceptions == _start.Exceptions.Count, string.Join(" | ", _start.Exceptions.Skip(exceptions).Select(x => x.ToString().Substring(0, Math.Min(900, x.ToString().Length)))));
            _start.AtGalaxyMap();
            Assert.True(ExampleStart.TickUntil(() => !GameStateManager.Instance.LoadingManager.IsShowingLoading(), 300));
            LeaveAlliance();
        }

        // The leader of an alliance with the warp gate that his state brings taps its bank on the
        // map and presses its info button: the station's info window shows its name, health and
        // protection, as its upgrade button's panel does; the booster station's info window and
        // upgrade panel its boost's activation and construction time; then his warp gate: its info window shows the
        // gate charged (the configuration charges it at once). He deactivates the booster station
        // from its manage scene (first closing the confirmation, which leaves it active): the scene
        // shows its hourly cost, the map shows it greyed, on both sides inactive; he activates it
        // again.
        [Fact]
        public void ReadingAStationsAndAWarpGatesInfoOnTheMap()
        {
            _start.AtGalaxyMap();
            var exceptions = _start.Exceptions.Count;
            LeaveAlliance();
            var allianceId = OwnAlliance();
            var stations = Stations(allianceId);
            var bank = Info<UIRevamped.StationBuildingInfo.StationBuildingInfoDisplayer>(MapStation(stations.Single(s => s.SubType == (int)AllianceStationType.AllianceBank).Id), w => w.BuildingName.text != "");
            Assert.Equal("Bank", bank.BuildingName.text);
            Assert.Contains(bank.InfoEntries.GetComponentsInChildren<UIRevamped.InfoLineEntry>(true), e => e.PreLabel.text == "Health" && e.InfoLabel.text == "1000");
            Assert.Contains(bank.InfoEntries.GetComponentsInChildren<UIRevamped.InfoLineEntry>(true), e => e.PreLabel.text == "Protection" && e.InfoLabel.text == "50%");
            UnityEngine.Object.Destroy(bank.gameObject);
            var booster = Info<UIRevamped.StationBuildingInfo.StationBuildingInfoDisplayer>(MapStation(PlayerStateBuilder.BoosterStationId), w => w.InfoEntries.GetComponentsInChildren<UIRevamped.InfoLineEntry>(true).Any(e => e.PreLabel.text == "Boost activation time"));
            Assert.Contains(booster.InfoEntries.GetComponentsInChildren<UIRevamped.InfoLineEntry>(true), e => e.PreLabel.text == "Construction time");
            UnityEngine.Object.Destroy(booster.gameObject);
            Assert.Contains(UpgradeLines(stations.Single(s => s.SubType == (int)AllianceStationType.AllianceBank).Id), e => e.PreLabel.text == "Protection");
            var lines = UpgradeLines(PlayerStateBuilder.BoosterStationId);
            Assert.Contains(lines, e => e.PreLabel.text == "Boost activation time");
            Assert.Contains(lines, e => e.PreLabel.text == "Construction time");

            var gate = Info<UIRevamped.WarpGate.WarpGateInfoDisplayer>(MapStation(stations.Single(s => s.SubType == (int)AllianceStationType.Warpgate).Id), w => w.WarpGateChargedViewDisplayer.gameObject.activeSelf);
            Assert.Equal("Warp gate", gate.Header.text);
            Assert.Equal("Charged", gate.WarpGateChargedHeader.text);
            Assert.False(gate.WarpGateChargingViewDisplayer.gameObject.activeSelf);
            UnityEngine.Object.Destroy(gate.gameObject);
            GalaxyMap.Manager.MapCameraHandler.MapTouchHandler.Instance.CancelSelecting();

            Manage(h => StationJobTests.Press(h.UIHandler.DeactivateButton), false);
            var manage = Manage(h => StationJobTests.Press(h.UIHandler.DeactivateButton), true);
            var info = manage.GetComponent<AllianceStation.StationStateInfoView>();
            Assert.True(info.DeactivatedContainer.gameObject.activeSelf);
            Assert.Equal("Alliance points lost this hour", info.DeactivatedLabel.text);
            Assert.Equal("An inactive station costs alliance points every hour.", info.DeactivatedToolTipText.text);
            Assert.Equal(("Activate", "Deactivate"), (manage.UIHandler.ActivateButton.GetComponent<UILabel>().text, manage.UIHandler.DeactivateButton.GetComponent<UILabel>().text));
            Assert.Equal("10", info.DeactivatedCostLabel.text);
            Assert.Equal((int)StationState.Inactive, SameStation(allianceId, PlayerStateBuilder.BoosterStationId).State);
            _start.AtGalaxyMap();
            Assert.True(ExampleStart.TickUntil(() => MapStation(PlayerStateBuilder.BoosterStationId).SpriteRenderer.color == UnityEngine.Color.gray, 150), "the map shows it not greyed");
            Manage(h => StationJobTests.Press(h.UIHandler.ActivateButton), true);
            Assert.Equal((int)StationState.Active, SameStation(allianceId, PlayerStateBuilder.BoosterStationId).State);
            _start.AtGalaxyMap();
            Assert.True(ExampleStart.TickUntil(() => !GameStateManager.Instance.LoadingManager.IsShowingLoading(), 300));
            Assert.True(exceptions == _start.Exceptions.Count, string.Join(" | ", _start.Exceptions.Skip(exceptions).Select(x => x.ToString().Substring(0, Math.Min(900, x.ToString().Length)))));
            LeaveAlliance();
        }

        // A station tapped on the map and its info button pressed: the info window once it shows.
        static T Info<T>(GalaxyMap.Objects.GalaxyObject.GalaxyObject station, Func<T, bool> shown) where T : UnityEngine.Component
        {
            GalaxyMap.Manager.MapCameraHandler.MapTouchHandler.Instance.Select(station.transform);
            ExampleStart.Tick(2);
            var button = UnityEngine.Object.FindObjectOfType<GalaxyMap.UI.MapInfoButton>();
            Assert.True(button.gameObject.activeInHierarchy, "no info button");
            button.OnClick();
            T window = null;
            Assert.True(ExampleStart.TickUntil(() => (window = UnityEngine.Object.FindObjectsOfType<T>().FirstOrDefault(w => w.transform.parent != null && shown(w))) != null, 150), "no info window");
            return window;
        }

        // A station of the own alliance selected on the map, its upgrade button pressed: the lines
        // of the upgrade panel that it opens.
        static UIRevamped.UpgradeInfoLineStationEntry[] UpgradeLines(Guid stationId)
        {
            GalaxyMap.Manager.MapCameraHandler.MapTouchHandler.Instance.Select(MapStation(stationId).transform);
            ExampleStart.Tick(2);
            var button = UnityEngine.Object.FindObjectOfType<GalaxyMap.Objects.GalaxyObject.GalaxyObjectActions>().InitUpgradeButton.GetComponent<GalaxyMap.UI.MapInitUpgradeButton>();
            Assert.True(button.gameObject.activeInHierarchy, "no upgrade button");
            button.OnClick();
            var lines = button.AllianceStationUpgradeInfo.UpgradeInfoEntries.GetComponentsInChildren<UIRevamped.UpgradeInfoLineStationEntry>(true);
            button.AllianceStationUpgradeInfo.gameObject.SetActive(false);
            GalaxyMap.Manager.MapCameraHandler.MapTouchHandler.Instance.CancelSelecting();
            return lines;
        }

        // The booster station selected on the map and its manage button pressed; once its scene
        // has loaded, the scene's station handler pressed as given and its confirmation accepted
        // (the scene loads again) or closed: the handler.
        NewInputSystem.SceneHandlers.AllianceStationInteractionHandler Manage(Action<NewInputSystem.SceneHandlers.AllianceStationInteractionHandler> press, bool accept)
        {
            _start.AtGalaxyMap();
            GalaxyMap.Manager.MapCameraHandler.MapTouchHandler.Instance.Select(MapStation(PlayerStateBuilder.BoosterStationId).transform);
            ExampleStart.Tick(2);
            UnityEngine.Object.FindObjectOfType<GalaxyMap.Objects.GalaxyObject.GalaxyObjectActions>().ManageButton.GetComponent<GalaxyMap.UI.MapViewButton>().OnClick();
            Assert.True(ExampleStart.TickUntilLoaded(GameState.GameState.Build, 600), "the station's scene did not load");
            Assert.True(ExampleStart.TickUntil(() => !GameStateManager.Instance.LoadingManager.IsShowingLoading(), 300));
            var handler = UnityEngine.Object.FindObjectOfType<NewInputSystem.SceneHandlers.AllianceStationInteractionHandler>();
            Assert.Equal(PlayerStateBuilder.BoosterStationId, handler.StationCommon.Id);
            press(handler);
            ExampleStart.Tick(1);
            var popup = UnityEngine.Object.FindObjectOfType<UIRevamped.GenericPopupTwoButton>();
            if (!accept)
            {
                EventDelegate.Execute(popup.CancelButton.onClick);
                ExampleStart.Tick(30);
                Assert.Equal((int)StationState.Active, SameStation(ClientCache.OwnPlayer.AllianceId, PlayerStateBuilder.BoosterStationId).State);
                return handler;
            }
            EventDelegate.Execute(popup.AcceptButton.onClick);
            Assert.True(ExampleStart.TickUntilLoaded(GameState.GameState.Build, 600), "the station's scene did not load again");
            Assert.True(ExampleStart.TickUntil(() => !GameStateManager.Instance.LoadingManager.IsShowingLoading(), 300));
            return handler;
        }

        // The player's plastic, alloy or exo as the server holds it.
        static int Held(PlayerCommon player, CurrencyType type)
        {
            return new ResourceGroupCommon { Plastic = player.Plastic, Alloy = player.Alloy, Exo = player.Exo }.GetResource(type);
        }

        // A station of the own alliance selected on the map, its donate button pressed: the
        // donation panel.
        internal static UIRevamped.StationUpgrade.StationUpgradeDonationDisplayer DonationPanel(Guid stationId)
        {
            var mapStation = MapStation(stationId);
            GalaxyMap.Manager.MapCameraHandler.MapTouchHandler.Instance.Select(mapStation.transform);
            ExampleStart.Tick(2);
            var button = UnityEngine.Object.FindObjectOfType<GalaxyMap.Objects.GalaxyObject.GalaxyObjectActions>().DonateUpgradeButton.GetComponent<GalaxyMap.UI.MapDonateUpgradeButton>();
            Assert.True(button.gameObject.activeInHierarchy, "no donate button");
            button.OnClick();
            Assert.True(button.DonationDisplayer.gameObject.activeInHierarchy);
            return button.DonationDisplayer;
        }

        // A station of the own alliance as the map shows it (its area read again).
        static GalaxyMap.Objects.GalaxyObject.GalaxyObject MapStation(Guid stationId)
        {
            GalaxyMap.Manager.MapSystem.MapManager.Instance.AreaHandler.RecycleArea(ClientCache.OwnPlayer.ClusterId, ClientCache.OwnPlayer.AreaId);
            GalaxyMap.Objects.GalaxyObject.GalaxyObject station = null;
            Assert.True(ExampleStart.TickUntil(() =>
            {
                station = ShowArea((byte)ClientCache.OwnPlayer.AreaId).FirstOrDefault(o => o.Data.TargetId == stationId);
                return station != null && station.Data.StationCommon != null;
            }, 300), "the map shows no station");
            return station;
        }
    }
}
