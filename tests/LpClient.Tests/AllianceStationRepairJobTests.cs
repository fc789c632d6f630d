using System;
using System.Linq;
using CommonData.TypeEnums;
using Example;
using GameServer;
using LpClient.GalaxyMap.GameEvent;
using LpClient.GameEvents;
using Xunit;

namespace LpClient.Tests
{
    [Collection("Start")]
    public class AllianceStationRepairJobTests
    {
        readonly GalaxyMapStart _start;

        public AllianceStationRepairJobTests(GalaxyMapStart start)
        {
            _start = start;
        }

        // A member of Nova selects its station under repair (its leader started the repair after a
        // lost raid), presses its donate repair button and, in the repair panel, contributes
        // credits: the server takes them and moves the repair on by the time they buy, as the
        // client holds it. Opened again, the panel offers no second contribution to the repair.
        // Viewed from the map, the station shows the time left of its repair.
        [Fact]
        public void ContributingToARepairThroughTheRepairPanel()
        {
            _start.AtGalaxyMap();
            var exceptions = _start.Exceptions.Count;
            AllianceJobTests.LeaveAlliance();
            GalaxyMapStart.ReloadingTheMap(() => Events.Fire(new AllianceJoinEvent(GameServerStandIn.NovaAllianceId, false, success => { })));
            var station = AllianceJobTests.DestroyedStation(GameServerStandIn.NovaRepairingStationId);
            var panel = DonateRepair(station);
            Assert.True(ExampleStart.TickUntil(() => panel.ContributionUi.activeSelf, 150), "no contribution offered");
            Assert.Equal(("Repair Alliance boost", "Alliance boost is broken. Contribute to repair it sooner."), (panel.PanelHeader.text, panel.ExplanationText.text));
            Assert.Matches("^Cuts .+ off the repair$", panel.RepairAmount.text);
            Assert.Matches("^.+ left$", panel.Timeleft.text);

            var credit = ExampleStart.Server.State.Player.Credit;
            var started = Station().RepairStartedTime;
            var amount = panel.AmountBox.Amount;
            panel.Contribute();
            Assert.True(ExampleStart.TickUntil(() => ExampleStart.Server.State.Player.Credit == credit - amount, 150), "the server took no credits");
            ExampleStart.Tick(5);
            Assert.Equal(ExampleStart.Server.State.Player.Credit, ClientCache.OwnPlayer.Credit);
            var server = Station();
            var bought = Assets.UnityPackages.Common.Logic.StationRepairLogic.ConvertToSeconds(AllianceStationType.AllianceBoost, server.Level, amount);
            Assert.Equal(started.AddSeconds(-bought), server.RepairStartedTime);
            Assert.Equal(server.RepairStartedTime, ClientCache.AllianceCache.OwnAllianceData.GetStationById(server.Id).RepairStartedTime);
            Assert.Equal((int)StationState.Repairing, server.State);
            panel.gameObject.SetActive(false);

            // Opened again: the player's repairs hold this one; the panel says so and offers no
            // contribution.
            panel = DonateRepair(station);
            ExampleStart.Tick(60);
            Assert.False(panel.ContributionUi.activeSelf, "the contribution was offered again");
            Assert.Equal("You have contributed to this repair.", panel.ExplanationText.text);
            panel.gameObject.SetActive(false);
            GalaxyMap.Manager.MapCameraHandler.MapTouchHandler.Instance.CancelSelecting();
            Assert.Equal(credit - amount, ExampleStart.Server.State.Player.Credit);
            Assert.Equal(started.AddSeconds(-bought), Station().RepairStartedTime);
            AllianceJobTests.ViewNovasStation(GameServerStandIn.NovaRepairingStationId);
            Assert.True(ExampleStart.TickUntil(() => UnityEngine.Object.FindObjectOfType<AllianceStation.AllianceStationStateDisplay>().Timer.gameObject.activeSelf, 150), "no repair time shown");
            _start.AtGalaxyMap();
            Assert.True(ExampleStart.TickUntil(() => !GameState.GameStateManager.Instance.LoadingManager.IsShowingLoading(), 300));
            Assert.True(exceptions == _start.Exceptions.Count, string.Join(" | ", _start.Exceptions.Skip(exceptions).Select(x => x.ToString().Substring(0, Math.Min(900, x.ToString().Length)))));
            AllianceJobTests.LeaveAlliance();
        }

        // A member of Nova has the repair panel of its station under repair open when another
        // member contributes to the repair of another of Nova's stations: the panel's repair keeps
        // its progress.
        [Fact]
        public void AContributionToAnotherStationLeavesThePanelsRepair()
        {
            _start.AtGalaxyMap();
            var exceptions = _start.Exceptions.Count;
            AllianceJobTests.LeaveAlliance();
            GalaxyMapStart.ReloadingTheMap(() => Events.Fire(new AllianceJoinEvent(GameServerStandIn.NovaAllianceId, false, success => { })));
            var panel = DonateRepair(AllianceJobTests.DestroyedStation(GameServerStandIn.NovaRepairingStationId));
            ExampleStart.Tick(60);
            var fillRate = panel.Bar.FillRate;

            // 10 credits buy a tenth of the hour that the repair takes.
            PusherClient.PusherBroker.Publish(Common.Logic.PusherChannelResolver.GetAllianceChatChannelName(GameServerStandIn.NovaAllianceId), "alliance:station_repair_contributed",
                MiniJSON.Json.Serialize(new System.Collections.Generic.Dictionary<string, object> { { "Name", "rigel" }, { "StationType", (int)AllianceStationType.AllianceBoost }, { "StationId", GameServerStandIn.NovaDestroyedStationId.ToString() }, { "Value", 10 } }));
            ExampleStart.Tick(10);
            Assert.InRange(panel.Bar.FillRate, fillRate, fillRate + 0.05f);
            panel.gameObject.SetActive(false);
            GalaxyMap.Manager.MapCameraHandler.MapTouchHandler.Instance.CancelSelecting();
            Assert.True(exceptions == _start.Exceptions.Count, string.Join(" | ", _start.Exceptions.Skip(exceptions).Select(x => x.ToString().Substring(0, Math.Min(900, x.ToString().Length)))));
            AllianceJobTests.LeaveAlliance();
        }

        // Nova's station under repair viewed from the map: its main building stands under the
        // repair's construction, beside the time left.
        [Fact]
        public void AStationUnderRepairShowsItsConstructionInTheView()
        {
            _start.AtGalaxyMap();
            var exceptions = _start.Exceptions.Count;
            AllianceJobTests.ViewNovasStation(GameServerStandIn.NovaRepairingStationId);
            Assert.True(ExampleStart.TickUntil(() => UnityEngine.Object.FindObjectOfType<AllianceStation.AllianceStationStateDisplay>().Timer.gameObject.activeSelf, 150), "no repair time shown");
            var buildings = BuildingSystem.Building.BuildingManager.instance;
            var main = buildings.Buildings.Single(b => Common.Logic.MainBuildingResolver.SolveIfMain((BuildingType)b.Type));
            Assert.True(buildings.BuildingVisualMap[main].GetComponent<BuildingSystem.Building.BuildingProperties>().ConstructionGraphic.gameObject.activeSelf, "no construction shown");
            _start.AtGalaxyMap();
            Assert.True(ExampleStart.TickUntil(() => !GameState.GameStateManager.Instance.LoadingManager.IsShowingLoading(), 300));
            Assert.Equal(exceptions, _start.Exceptions.Count);
        }

        // Nova's station under repair as the server holds it now.
        static CommonData.EntityCommons.AllianceStationCommon Station()
        {
            return AllianceJobTests.Stations(GameServerStandIn.NovaAllianceId).Single(s => s.Id == GameServerStandIn.NovaRepairingStationId);
        }

        // A station under repair selected on the map, its donate repair button pressed: the
        // repair panel.
        static GUI.StationRepairUI.StationRepairDisplayer DonateRepair(GalaxyMap.Objects.GalaxyObject.GalaxyObject station)
        {
            GalaxyMap.Manager.MapCameraHandler.MapTouchHandler.Instance.Select(station.transform);
            ExampleStart.Tick(2);
            var button = UnityEngine.Object.FindObjectOfType<GalaxyMap.Objects.GalaxyObject.GalaxyObjectActions>().DonateRepairButton.GetComponent<GalaxyMap.UI.MapDonateRepairButton>();
            Assert.True(button.gameObject.activeInHierarchy, "no donate repair button");
            button.OnClick();
            Assert.True(button.AllianceStationRepairPanel.gameObject.activeInHierarchy);
            return button.AllianceStationRepairPanel;
        }
    }
}
