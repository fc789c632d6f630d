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
        // selects it on the map, presses its donate button and, in the donation panel, contributes
        // plastic and confirms: the server takes the plastic and holds the station's build as the
        // panel shows it. Once contributed, the panel's resource buttons wait for their cooldown.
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
                var mapStation = MapStation(station.Id);
                GalaxyMap.Manager.MapCameraHandler.MapTouchHandler.Instance.Select(mapStation.transform);
                ExampleStart.Tick(2);
                var button = UnityEngine.Object.FindObjectOfType<GalaxyMap.Objects.GalaxyObject.GalaxyObjectActions>().DonateUpgradeButton.GetComponent<GalaxyMap.UI.MapDonateUpgradeButton>();
                Assert.True(button.gameObject.activeInHierarchy, string.Join(" | ", _start.Exceptions.Skip(exceptions).Select(x => x.ToString().Substring(0, Math.Min(700, x.ToString().Length)))));
                button.OnClick();
                var panel = button.DonationDisplayer;
                Assert.True(panel.gameObject.activeInHierarchy);

                var plastic = ExampleStart.Server.State.Player.Plastic;
                var cost = UIRevamped.StationUpgrade.DonationController.Instance.GetCurrentDonationLogic().GetSingleContributionCostForType(CurrencyType.Plastic);
                panel.PlasticResource.Contribute();
                panel.ConfirmPopup.Confirm();
                Assert.True(ExampleStart.TickUntil(() => ExampleStart.Server.State.Player.Plastic == plastic - cost, 150), "the server took no plastic");
                ExampleStart.Tick(5);
                Assert.Equal(ExampleStart.Server.State.Player.Plastic, ClientCache.OwnPlayer.Plastic);
                var server = Stations(allianceId).Single(s => s.Id == station.Id);
                var client = ClientCache.AllianceCache.OwnAllianceData.GetStationById(station.Id);
                Assert.Equal(server.Level, client.Level);
                Assert.Equal(server.IsUpgrading, client.IsUpgrading);
                Assert.Equal(cost, server.PlasticContributed);
                // On its cooldown: the resource buttons stand hidden.
                Assert.False(panel.AlloyResource.ContributeResourceButton.gameObject.activeSelf);
                panel.gameObject.SetActive(false);
                GalaxyMap.Manager.MapCameraHandler.MapTouchHandler.Instance.CancelSelecting();
                LeaveAlliance();
            }
            Assert.True(exceptions == _start.Exceptions.Count, string.Join(" | ", _start.Exceptions.Skip(exceptions).Select(x => x.ToString().Substring(0, Math.Min(900, x.ToString().Length)))));
        }

        // The leader of an alliance with its warp gate raids a station of Nova's from its view and
        // wins; then he raids a second station: its view offers the raid attack, which he presses
        // and deploys, then retreats; the end screen's attack again brings him back to the view,
        // where the attack waits for its cooldown and, pressed, starts none. The alliance's raids
        // as the server holds them: the first won, the second running.
        [Fact]
        public void ASecondRaidAfterAWonRaid()
        {
            _start.AtGalaxyMap();
            var exceptions = _start.Exceptions.Count;
            LeaveAlliance();
            var allianceId = OwnAlliance();
            BuildWarpGate();
            VisitStation();
            var first = RaidAttack(GameServerStandIn.NovaThirdStationId);
            Combat.UI.EndUi end = null;
            Assert.True(ExampleStart.TickUntil(() => !Combat.UI.CombatUiManager.Instance.CombatUi.activeSelf && (end = UnityEngine.Object.FindObjectOfType<Combat.UI.EndUi>()) != null, 1800), "the attack did not end");
            Assert.True(end.WinEffect.gameObject.activeSelf);
            EventDelegate.Execute(end.HomeButton.onClick);
            Assert.True(ExampleStart.TickUntil(() => GameStateManager.Instance.CurrentState() == GameState.GameState.Build, 600), "the station did not show");
            Assert.True(ExampleStart.TickUntil(() => !GameStateManager.Instance.LoadingManager.IsShowingLoading(), 300));
            _start.AtGalaxyMap();
            Assert.True(ExampleStart.TickUntil(() => !GameStateManager.Instance.LoadingManager.IsShowingLoading(), 300));

            var second = RaidAttack(GameServerStandIn.NovaSecondStationId);
            var relation = UnityEngine.Object.FindObjectOfType<GUI.AllianceStationUI.UIPlayerStationRelationManager>();
            ExampleStart.Tick(30);
            var retreat = Combat.UI.CombatUiManager.Instance.RetreatButton.GetComponent<Combat.UI.GenericButton>();
            retreat.OnButtonPress();
            ExampleStart.Tick(5);
            retreat.OnButtonPress();
            Assert.True(ExampleStart.TickUntil(() => !Combat.UI.CombatUiManager.Instance.CombatUi.activeSelf && (end = UnityEngine.Object.FindObjectOfType<Combat.UI.EndUi>()) != null, 1800), "the attack did not end");
            var attackId = ClientCache.AllianceAttackStartCommon.AttackId;
            EventDelegate.Execute(end.AttackAgainButton.onClick);
            Assert.True(ExampleStart.TickUntilLoaded(GameState.GameState.View, 600), "the view did not show again");
            relation = UnityEngine.Object.FindObjectOfType<GUI.AllianceStationUI.UIPlayerStationRelationManager>();
            Assert.True(ExampleStart.TickUntil(() => relation.AttackRaidButton.AttackCooldownContainer.gameObject.activeSelf, 150), "no cooldown shown");
            Assert.False(relation.AttackRaidButton.Button.isEnabled);
            relation.AttackRaidButton.Button.SendMessage("OnClick");
            ExampleStart.Tick(30);
            Assert.Equal(GameState.GameState.View, GameStateManager.Instance.CurrentState());
            Assert.Equal(attackId, ClientCache.AllianceAttackStartCommon.AttackId);

            AllianceRaidCommon[] raids = null;
            Network.PhotonEngine.MessageHandler.Instance.SendOperation(new GetRaidsAttackerRequest(allianceId, (code, r) => raids = r));
            Assert.True(ExampleStart.TickUntil(() => raids != null, 150));
            Assert.Contains(raids, r => r.AllianceRaidId == first.AllianceRaidId && r.IsCompleted);
            Assert.Contains(raids, r => r.AllianceRaidId == second.AllianceRaidId && !r.IsCompleted);
            Assert.Equal(second.AllianceRaidId, ClientCache.AllianceCache.OwnAllianceData.OwnAllianceRaidCache.AttackerRaid.AllianceRaidId);
            Assert.True(exceptions == _start.Exceptions.Count, string.Join(" | ", _start.Exceptions.Skip(exceptions).Select(x => x.ToString().Substring(0, Math.Min(900, x.ToString().Length)))));
            _start.AtGalaxyMap();
            Assert.True(ExampleStart.TickUntil(() => !GameStateManager.Instance.LoadingManager.IsShowingLoading(), 300));
            LeaveAlliance();
        }

        // The leader of an alliance with a built booster station starts his planet's upgrade in
        // his station; its alliance boost button, pressed, has the booster station's
        // boost cut the construction's time on the server as in the client. Pressed again before
        // the boost is ready, nothing changes.
        [Fact]
        public void BoostingThePlanetsConstruction()
        {
            _start.AtGalaxyMap();
            var exceptions = _start.Exceptions.Count;
            LeaveAlliance();
            OwnAlliance();
            AllianceStationCommon booster = null;
            Events.Fire(new AllianceCreateStationEvent { AllianceStationType = AllianceStationType.BoosterStation, SlotIndex = ExampleStart.Server.State.Player.GalaxySlotNumber + 1, CallBack = (ok, galaxyObject, created) => booster = created });
            Assert.True(ExampleStart.TickUntil(() => booster != null, 150));
            Contribute(booster.Id);

            VisitStation(false);
            var planet = ExampleStart.Server.State.Buildings.First(b => b.Type == (byte)BuildingType.Planet);
            var visual = BuildingSystem.Building.BuildingManager.instance.GetBuildingWithId(planet.Id);
            NewInputSystem.BuildingManagementHandler.Instance.CurrentSelectedBuilding = visual;
            NewInputSystem.SceneHandlers.PlayerOwnManagementHandler.instance.StartUpgradeBuilding();
            NewInputSystem.BuildingManagementHandler.Instance.CancelSelectingBuilding();
            Assert.True(ExampleStart.TickUntil(() => planet.IsUpgrading, 60), "the server did not start the upgrade");
            // The boost looked for over the planet under construction, as the station's start has
            // its speed up controller do once the station's buildings are loaded (the start's build
            // UI stands inactive, so the controller's own listener never runs).
            var start = UnityEngine.Object.FindObjectOfType<GameEvents.Subscribers.Scene.BuildSceneStart>();
            start.AllianceSpeedupController.TryShowBoost();
            Assert.True(ExampleStart.TickUntil(() => ClientCache.AllianceCache.OwnAllianceData.Boosts != null && ClientCache.AllianceCache.OwnAllianceData.Boosts.Any(b => b.StationId == booster.Id && b.Type == Common.Enum.BoostType.PlanetCultivator), 150), "no boost offered");
            var button = start.AllianceSpeedupController.speedUpButtonContainer.GetComponent<UIButton>();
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

        // A station of the own alliance built up to its first level (a contribution as the
        // donation panel sends it), the alliance's stations read again.
        static void Contribute(Guid stationId)
        {
            short? code = null;
            Network.PhotonEngine.MessageHandler.Instance.SendOperation(new ContributeToStationUpgradeRequest(stationId, 100, CurrencyType.Plastic, ResourceUseType.BuyWithResources, 0, PusherChannelWrapper.PusherWrapper.Instance.SocketId, c => code = c));
            Assert.True(ExampleStart.TickUntil(() => code != null, 150));
            ClientCache.AllianceCache.OwnAllianceData.InvalidateStations();
            AllianceStationCommon[] stations = null;
            ClientCache.AllianceCache.OwnAllianceData.GetStations(s => stations = s);
            Assert.True(ExampleStart.TickUntil(() => stations != null, 150));
        }

        // A station of Nova's viewed from the map: a raid started there with the view's button, then
        // its raid attack pressed once the view shows it and a squad deployed on the deployment
        // ring. The raid.
        AllianceRaidCommon RaidAttack(Guid stationId)
        {
            var areaId = (byte)Common.Logic.ClusterLogic.GetReservedAreaIds(ClientCache.OwnPlayer.ClusterId, AreaType.Alliance).Last();
            var station = ShowArea(areaId).First(o => o.Data.TargetId == stationId);
            GalaxyMap.Manager.MapCameraHandler.MapTouchHandler.Instance.Select(station.transform);
            ExampleStart.Tick(2);
            UnityEngine.Object.FindObjectOfType<GalaxyMap.UI.MapViewButton>().OnClick();
            Assert.True(ExampleStart.TickUntilLoaded(GameState.GameState.View, 600), "the view did not load");
            GUI.AllianceStationUI.UIPlayerStationRelationManager relation = null;
            Assert.True(ExampleStart.TickUntil(() => (relation = UnityEngine.Object.FindObjectOfType<GUI.AllianceStationUI.UIPlayerStationRelationManager>()) != null, 150));
            Assert.True(ExampleStart.TickUntil(() => relation.StartRaidButton.Button.isEnabled, 150), "no raid offered");
            relation.StartRaidButton.Button.SendMessage("OnClick");
            AllianceRaidCommon raid = null;
            Assert.True(ExampleStart.TickUntil(() => (raid = ClientCache.AllianceCache.OwnAllianceData.OwnAllianceRaidCache.AttackerRaid) != null && raid.TargetId == stationId && relation.AttackRaidButton.Button.isEnabled, 450), "no raid attack offered");
            relation.AttackRaidButton.Button.SendMessage("OnClick");
            Combat.AttackScene scene = null;
            Assert.True(ExampleStart.TickUntil(() => (scene = UnityEngine.Object.FindObjectOfType<Combat.AttackScene>()) != null && scene.AttackComponentInitializerComponent.SquadButtonManager.SquadButtons.Count > 0, 600), "the attack did not load");
            ExampleStart.Tick(5);
            var ring = Common.Constants.Conf.Instance.GetStationConstant(AllianceStationType.AllianceBoost).Radius[1] * 1.04f;
            var tap = new NewInputSystem.InputProcessingWrapper.GestureInfo { touchLocation = UnityEngine.Camera.main.WorldToScreenPoint(new UnityEngine.Vector3(ring, 0f, 0f)) };
            typeof(Combat.DeterministicSimulation.CombatActionListener).GetMethod("HandleTap", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                .Invoke(UnityEngine.Object.FindObjectOfType<Combat.DeterministicSimulation.CombatActionListener>(), new object[] { tap });
            return raid;
        }

        // The own alliance's warp gate, founded and built by a contribution.
        static void BuildWarpGate()
        {
            AllianceStationCommon gate = null;
            Events.Fire(new AllianceCreateStationEvent { AllianceStationType = AllianceStationType.Warpgate, SlotIndex = ExampleStart.Server.State.Player.GalaxySlotNumber + 1, CallBack = (ok, galaxyObject, created) => gate = created });
            Assert.True(ExampleStart.TickUntil(() => gate != null, 150));
            Contribute(gate.Id);
        }

        // The player's station entered from the map (its scene start hands his squads on), then
        // back at the map unless asked to stay.
        void VisitStation(bool back = true)
        {
            ExampleStart.StationHomeButton.GetComponent<GUI.SceneFlow.HomeButton>().SetHomeGalaxyObject();
            ExampleStart.StationHomeButton.GetComponent<GUI.SceneFlow.LoadSceneOnClickGUI>().OnClick();
            Assert.True(GameStateManager.Instance.CurrentState() == GameState.GameState.Build || ExampleStart.TickUntilLoaded(GameState.GameState.Build, 600), "the station did not load");
            Assert.True(ExampleStart.TickUntil(() => !GameStateManager.Instance.LoadingManager.IsShowingLoading(), 300));
            if (back)
            {
                _start.AtGalaxyMap();
                Assert.True(ExampleStart.TickUntil(() => !GameStateManager.Instance.LoadingManager.IsShowingLoading(), 300));
            }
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

        // An alliance's stations as the server holds them now.
        static AllianceStationCommon[] Stations(Guid allianceId)
        {
            AllianceStationCommon[] stations = null;
            Network.PhotonEngine.MessageHandler.Instance.SendOperation(new GetAllianceStationsRequest(allianceId, (code, s) => stations = s));
            Assert.True(ExampleStart.TickUntil(() => stations != null, 150));
            return stations;
        }

        // The leader of an own alliance (founded through the popup on a free alliance area's seed).
        static Guid OwnAlliance()
        {
            if (ClientCache.OwnPlayer.AllianceId == Guid.Empty || ClientCache.AllianceCache.OwnAllianceData.OwnAllianceRole != AllianceRoleType.Leader)
            {
                LeaveAlliance();
                var seed = Common.Logic.ClusterLogic.GetReservedAreaIds(ClientCache.OwnPlayer.ClusterId, AreaType.Alliance)
                    .Select(areaId => ShowArea(areaId).FirstOrDefault(o => o.Data.Type == (int)GalaxyObjectType.AllianceFreeSlot))
                    .First(o => o != null);
                GalaxyMap.Manager.MapCameraHandler.MapTouchHandler.Instance.Select(seed.transform);
                ExampleStart.Tick(2);
                UnityEngine.Object.FindObjectOfType<GalaxyMap.UI.MapCreateAllianceButton>().OnClick();
                var popup = UnityEngine.Object.FindObjectOfType<UIRevamped.CreateAlliancePopupDisplayer>();
                popup.AllianceNameInput.value = "stations";
                GalaxyMapStart.ReloadingTheMap(popup.CreateAllianceConfirm);
            }
            return ClientCache.OwnPlayer.AllianceId;
        }

        // The camera panned to an area of the player's cluster until the map shows its objects.
        static GalaxyMap.Objects.GalaxyObject.GalaxyObject[] ShowArea(byte areaId)
        {
            var clusterId = ClientCache.OwnPlayer.ClusterId;
            var centre = GalaxyMap.Manager.MapSystem.MapManager.Instance.AreaHandler.GetCoordinatePosition(clusterId, areaId, 253).Value;
            var camera = UnityEngine.Camera.main.transform;
            camera.position = new UnityEngine.Vector3(centre.x, centre.y, camera.position.z);
            GalaxyMap.Objects.GalaxyObject.GalaxyObject[] objects = null;
            ExampleStart.TickUntil(() =>
            {
                objects = UnityEngine.Object.FindObjectsOfType<GalaxyMap.Objects.GalaxyObject.GalaxyObject>()
                    .Where(o => o.Data.ClusterId == clusterId && o.Data.AreaIndex == areaId && o.Data.Type != (int)GalaxyObjectType.Loading).ToArray();
                return objects.Length > 0;
            }, 300);
            return objects;
        }

        // Out of any alliance, back at the map.
        static void LeaveAlliance()
        {
            if (ClientCache.OwnPlayer.AllianceId == Guid.Empty)
            {
                return;
            }
            GalaxyMapStart.ReloadingTheMap(() => Events.Fire(new AllianceLeaveEvent { CallBack = success => { } }));
            Assert.Equal(Guid.Empty, ClientCache.OwnPlayer.AllianceId);
        }
    }
}
