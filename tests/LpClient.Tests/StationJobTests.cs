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
            BackToMap();
            ExampleStart.StationHomeButton.GetComponent<HomeButton>().SetHomeGalaxyObject();
            ExampleStart.StationHomeButton.GetComponent<LoadSceneOnClickGUI>().OnClick();
            Cover(LpClient.GameState.GameState.Build);
        }

        // TEMPORARY until the loading cover runs (issue 14): the cover's middle and idle states by hand.
        static void Cover(LpClient.GameState.GameState state)
        {
            var loading = GameStateManager.Instance.LoadingManager;
            ExampleStart.TickUntil(() => loading.LoadingWrapper.activeSelf, 30);
            loading.LoadingAnimator.Play("transition_Middle");
            Assert.True(ExampleStart.TickUntilLoaded(state, 600), "did not load " + state);
            loading.LoadingAnimator.Play("None");
            ExampleStart.Tick(5);
        }

        void BackToMap()
        {
            if (GameStateManager.Instance.CurrentState() != LpClient.GameState.GameState.GalaxyMap)
            {
                GameStateManager.Instance.SwitchState(LpClient.GameState.GameState.GalaxyMap, true);
                Cover(LpClient.GameState.GameState.GalaxyMap);
            }
            _start.AtGalaxyMap();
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
            BackToMap();
        }
    }
}
