using System;
using System.Linq;
using CommonData.EntityCommons;
using CommonData.TypeEnums;
using Common.Logic;
using Example;
using LpClient.BuildingSystem.Building;
using LpClient.GameState;
using LpClient.GUI.SceneFlow;
using LpClient.NewInputSystem;
using LpClient.NewInputSystem.SceneHandlers;
using UnityEngine;
using Xunit;

namespace LpClient.Tests
{
    // The own station's jobs from the galaxy map: the home button enters the build state, whose
    // station shows the player's buildings; buildings are placed, completed, upgraded, moved and
    // gathered from through the player's own management handler.
    [Collection("Start")]
    public class StationJobTests
    {
        readonly GalaxyMapStart _start;

        public StationJobTests(GalaxyMapStart start)
        {
            _start = start;
        }

        // Presses the map's home button and waits until the station finished loading.
        void EnterStation()
        {
            _start.AtGalaxyMap();
            ExampleStart.StationHomeButton.GetComponent<HomeButton>().SetHomeGalaxyObject();
            ExampleStart.StationHomeButton.GetComponent<LoadSceneOnClickGUI>().OnClick();
            Assert.True(ExampleStart.TickUntilLoaded(LpClient.GameState.GameState.Build, 600), "the station did not load");
            Assert.True(ExampleStart.TickUntil(() => !GameStateManager.Instance.LoadingManager.IsShowingLoading(), 300), "the loading cover stayed");
        }

        [Fact]
        public void HomeButtonShowsTheStationsBuildings()
        {
            var exceptions = _start.Exceptions.Count;
            EnterStation();
            var shown = BuildingManager.instance.BuildingVisualMap.Keys.Select(b => b.Id).ToArray();
            foreach (var building in ExampleStart.Server.State.Buildings)
            {
                Assert.Contains(building.Id, shown);
            }
            Assert.Equal(exceptions, _start.Exceptions.Count);
            _start.AtGalaxyMap();
        }

        static BuildingCommon ServerBuilding(Guid id)
        {
            return ExampleStart.Server.State.Buildings.FirstOrDefault(b => b.Id == id);
        }

        // Places a building of the type at the spot the handler offers and confirms it; the server
        // then holds it under construction. Returns its visual.
        static Transform Place(BuildingType type)
        {
            var before = BuildingManager.instance.Buildings.Count;
            PlayerOwnManagementHandler.instance.SpawnBuildingPlacement(type);
            ExampleStart.Tick(2);
            PlayerOwnManagementHandler.instance.ConfirmPlacingBuilding();
            Assert.Equal(before + 1, BuildingManager.instance.Buildings.Count);
            var building = BuildingManager.instance.Buildings.Last();
            Assert.True(ExampleStart.TickUntil(() => ServerBuilding(building.Id) != null, 60), "the server did not create the " + type);
            return BuildingManager.instance.BuildingVisualMap[building];
        }

        // Selects the building under construction and completes it at once for its gems.
        static void CompleteAtOnce(Transform visual)
        {
            var building = visual.GetComponent<BuildingProperties>().BuildingCommon;
            var level = building.Level;
            BuildingManagementHandler.Instance.CurrentSelectedBuilding = visual;
            PlayerOwnManagementHandler.instance.ConfirmInstantUpgradeBuilding(BuildingConstructionLogic.GetSpeedUpCost(building, LpClient.Network.ServerTime.UtcNow));
            BuildingManagementHandler.Instance.CancelSelectingBuilding();
            Assert.True(ExampleStart.TickUntil(() => !ServerBuilding(building.Id).IsUpgrading, 60), "the server did not complete the building");
            Assert.Equal(level + 1, ServerBuilding(building.Id).Level);
            Assert.Equal(level + 1, building.Level);
            Assert.False(building.IsUpgrading);
        }

        [Fact]
        public void PlacesTwoBuildingsAndCompletesThemAtOnce()
        {
            var exceptions = _start.Exceptions.Count;
            EnterStation();
            var gems = ExampleStart.Server.State.Player.Gems;
            var credit = ExampleStart.Server.State.Player.Credit;
            var collector = Place(BuildingType.CreditCollector);
            Assert.Equal(credit - 100, ExampleStart.Server.State.Player.Credit);
            CompleteAtOnce(collector);
            var turret = Place(BuildingType.Turret);
            CompleteAtOnce(turret);
            Assert.True(ExampleStart.Server.State.Player.Gems < gems);
            Assert.Equal(exceptions, _start.Exceptions.Count);
            _start.AtGalaxyMap();
        }
    }
}
