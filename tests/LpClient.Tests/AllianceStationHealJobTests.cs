using System;
using System.Linq;
using CommonData.EntityCommons;
using CommonData.TypeEnums;
using Example;
using GameServer;
using LpClient.GalaxyMap.GameEvent;
using LpClient.GameEvents;
using LpClient.GameEvents.InheritedGameEvents.AllianceStationEvents;
using LpClient.GameState;
using Xunit;

namespace LpClient.Tests
{
    [Collection("Start")]
    public class AllianceStationHealJobTests
    {
        readonly GalaxyMapStart _start;

        public AllianceStationHealJobTests(GalaxyMapStart start)
        {
            _start = start;
        }

        // A member of Nova views its station under another alliance's raid from the map, opens the
        // raid progress, selects the core building that the raid damaged (its heal started by the
        // leader) and presses its heal button: the server takes one of his heal drones and sends it
        // to the building, as the client holds it. The button then offers no second drone of his.
        [Fact]
        public void SendingAHealDroneThroughTheHealButton()
        {
            _start.AtGalaxyMap();
            var exceptions = _start.Exceptions.Count;
            AllianceJobTests.LeaveAlliance();
            GalaxyMapStart.ReloadingTheMap(() => Events.Fire(new AllianceJoinEvent(GameServerStandIn.NovaAllianceId, false, success => { })));
            var relation = AllianceJobTests.ViewNovasStation(GameServerStandIn.NovaRaidedStationId);
            // The raid progress, opened: its raids read, the station's heals and healths refresh.
            relation.ProgressButton.SendMessage("OnClick");
            BuildingSystem.Building.BuildingProperties core = null;
            Assert.True(ExampleStart.TickUntil(() => (core = UnityEngine.Object.FindObjectsOfType<BuildingSystem.Building.BuildingProperties>()
                .FirstOrDefault(p => p.BuildingCommon != null && p.BuildingCommon.PlayerId == GameServerStandIn.NovaRaidedStationId)) != null && core.HealData != null && core.HealthState != null, 300), "no heal shown");
            var progress = relation.GetComponentInChildren<GUI.RaidProgressUI.RaidEntryDisplayer>();
            Assert.Equal(("Raids", "Your station is being raided"), (progress.HeaderLabel.text, progress.CenterStatusText.text));
            NewInputSystem.BuildingManagementHandler.Instance.CurrentSelectedBuilding = core.transform;
            ExampleStart.Tick(2);
            var heal = relation.stationBuildingActions.HealButton.GetComponent<GUI.AllianceStationUI.HealButton>();
            Assert.True(heal.Button.gameObject.activeInHierarchy && heal.Button.interactable, "no heal offered");

            var drones = Drone.DroneController.Instance.GetCount(DroneType.HealDrone);
            heal.Button.onClick.Invoke();
            Assert.True(ExampleStart.TickUntil(() => Heals(core).HealDrones.Any(d => d.PlayerId == ClientCache.OwnPlayer.Id), 150), "no drone sent");
            ExampleStart.Tick(10);
            Assert.Equal(drones - 1, Drone.DroneController.Instance.GetCount(DroneType.HealDrone));
            Assert.Equal(drones - 1, ExampleStart.Server.State.DroneBuildProcesses.Where(p => p.Type == (int)DroneType.HealDrone).Sum(p => p.Count));
            Assert.Equal(Heals(core).HealDrones.Select(d => d.PlayerId), core.HealData.HealDrones.Select(d => d.PlayerId));
            Assert.Equal(Healths(core).Single(h => h.Id == core.BuildingCommon.Id).Health, core.CurrentHealth);

            // One drone a player: the button offers no second one; the server holds one of his.
            Assert.False(heal.Button.interactable);
            Assert.Single(Heals(core).HealDrones, d => d.PlayerId == ClientCache.OwnPlayer.Id);
            Assert.True(exceptions == _start.Exceptions.Count, string.Join(" | ", _start.Exceptions.Skip(exceptions).Select(x => x.ToString().Substring(0, Math.Min(900, x.ToString().Length)))));
            _start.AtGalaxyMap();
            Assert.True(ExampleStart.TickUntil(() => !GameStateManager.Instance.LoadingManager.IsShowingLoading(), 300));
            AllianceJobTests.LeaveAlliance();
        }

        // The heal of a station building as the server holds it now.
        static StationBuildingHealDataCommon Heals(BuildingSystem.Building.BuildingProperties building)
        {
            StationBuildingHealDataCommon[] heals = null;
            Events.Fire(new StationBuildingHealRefreshEvent(ClientCache.AllianceCache.OwnAllianceData.GetStationById(GameServerStandIn.NovaRaidedStationId), h => heals = h));
            Assert.True(ExampleStart.TickUntil(() => heals != null, 150));
            return heals.Single(h => h.StationBuildingHeal.BuildingId == building.BuildingCommon.Id);
        }

        // The station's buildings' healths as the server holds them now.
        static BuildingHealthStateCommon[] Healths(BuildingSystem.Building.BuildingProperties building)
        {
            BuildingHealthStateCommon[] healths = null;
            Events.Fire(new StationBuildingHealthStateRefreshEvent(ClientCache.AllianceCache.OwnAllianceData.GetStationById(GameServerStandIn.NovaRaidedStationId), true, h => healths = h));
            Assert.True(ExampleStart.TickUntil(() => healths != null, 150));
            return healths;
        }
    }
}
