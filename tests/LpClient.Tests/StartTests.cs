using System;
using System.Collections.Generic;
using Example;
using LpClient.GameState;
using UnityEngine;
using Xunit;

namespace LpClient.Tests
{
    // The start changes the engine's and the client's static state (scenes, PlayerPrefs, Conf, the
    // logger factory), which allows one start a process: the job tests share it, run alone, after the
    // parallel tests, each going on from the galaxy map that the start reached.
    [CollectionDefinition("Start", DisableParallelization = true)]
    public class StartCollection : ICollectionFixture<GalaxyMapStart>
    {
    }

    // The one start, left running at the galaxy map with the game-server stand-in up.
    public class GalaxyMapStart : IDisposable
    {
        public GalaxyMapStart()
        {
            Application.logMessageReceived += (message, stackTrace, type) =>
            {
                if (type == LogType.Exception)
                {
                    Exceptions.Add(message);
                }
            };
            Reached = ExampleStart.Start(ExampleStart.DefaultFrames);
        }

        public bool Reached { get; private set; }

        // Every exception the client logged since the start.
        public List<string> Exceptions { get; } = new List<string>();

        // Back on the galaxy map for the next job: reloads it through the loading cover unless the
        // game stands there already.
        public void AtGalaxyMap()
        {
            Assert.True(Reached, "the start did not reach the galaxy map");
            // Jobs start once the cover has slid out of the last switch.
            Assert.True(ExampleStart.TickUntil(() => !GameStateManager.Instance.LoadingManager.IsShowingLoading(), 300), "the loading cover stays");
            if (GameStateManager.Instance.CurrentState() != GameState.GameState.GalaxyMap)
            {
                GameStateManager.Instance.SwitchState(GameState.GameState.GalaxyMap, true);
                Assert.True(ExampleStart.TickUntilLoaded(GameState.GameState.GalaxyMap, 900), "the galaxy map did not load again");
            }
        }

        // As on a device where the campaign suggested no player yet: no campaign player search left
        // running (each alliance created, joined or left starts one, and suggests two players it
        // never suggests again within the day) nor suggestion or target's bookmark kept, where a job
        // reads a new search.
        public void NoCampaignPlayerSuggested()
        {
            GalaxyMap.SearchSystem.MapSearchManager.Instance.DestroySearch("CampaignPlayerSearch");
            foreach (var mark in GalaxyMap.Manager.GalaxyBookmarkManager.Instance.GetBooksMarksOfType(Common.Enum.GalaxyBookmarkType.Rogue))
            {
                GalaxyMap.Manager.GalaxyBookmarkManager.Instance.RemoveGalaxyBookmark(mark.TargetId);
            }
            ExampleStart.Tick(2);
            GalaxyMap.SearchSystem.PlayerSuggestionManager.ClearPlayerSuggestionDatabase();
        }

        // Does what ends in the map's reload and ticks until the map finished loading again and its
        // loading cover is gone.
        public static void ReloadingTheMap(Action action)
        {
            var loaded = false;
            GameEvents.Events.EventDelegate<GameEvents.InheritedGameEvents.GameStatePostSwitchFinishedLoadingEvent> listener = e => loaded |= e.ToState == GameState.GameState.GalaxyMap;
            GameEvents.Events.AddListener(listener);
            try
            {
                action();
                Assert.True(ExampleStart.TickUntil(() => loaded && !GameStateManager.Instance.LoadingManager.IsShowingLoading(), 900), "the map did not load again");
            }
            finally
            {
                GameEvents.Events.RemoveListener(listener);
            }
        }

        public void Dispose()
        {
            ExampleStart.Stop();
        }
    }

    [Collection("Start")]
    public class StartTests
    {
        readonly GalaxyMapStart _start;

        public StartTests(GalaxyMapStart start)
        {
            _start = start;
        }

        [Fact]
        public void StartReachesTheGalaxyMap()
        {
            _start.AtGalaxyMap();
            Assert.Equal(GameState.GameState.GalaxyMap, GameStateManager.Instance.CurrentState());
            // The first scene's managers outlive it.
            Assert.NotNull(UnityEngine.Object.FindObjectOfType<GalaxyMap.Manager.GalaxyBookmarkManager>());
            Assert.NotNull(UnityEngine.Object.FindObjectOfType<PushNotification.LocalNotificationManager>());
            Assert.NotNull(UnityEngine.Object.FindObjectOfType<GameSystems.Social.GameServiceController>());
        }
    }
}
