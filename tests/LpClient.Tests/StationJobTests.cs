using System;
using System.Linq;
using CommonData.EntityCommons;
using CommonData.TypeEnums;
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
    }
}
