/*
 * Drives game-state switches from the galaxy map on the client shared through the Start
 * collection. Each test first calls AtGalaxyMap and records the fixture's exception count. It then
 * advances the client with ExampleStart's tick helpers and ends by checking that the count has not
 * grown, so any exception logged during the job fails it.
 */
using System.Collections.Generic;
using Example;
using LpClient.GameState;
using Xunit;

namespace LpClient.Tests
{
    /// <summary>
    /// The GalaxyMapStart fixture is shared with the other classes in the Start collection, so
    /// xUnit runs these tests one after another against the same client, not in parallel.
    /// </summary>
    [Collection("Start")]
    public class StateSwitchJobTests
    {
        readonly GalaxyMapStart _start;

        public StateSwitchJobTests(GalaxyMapStart start)
        {
            _start = start;
        }

        [Fact]
        public void ReloadingTheMapPassesThroughTheLoadingCover()
        {
            _start.AtGalaxyMap();
            // This is the baseline for the closing assert, because the list still holds what
            // earlier tests added and only growth during this test counts.
            var exceptions = _start.Exceptions.Count;
            var loading = GameStateManager.Instance.LoadingManager;
            var seen = new List<string>();
            var loaded = false;
            // The flag latches true once a finished-loading event names the galaxy map as its
            // target, and |= keeps it true even if later events name another state.
            GameEvents.Events.EventDelegate<GameEvents.InheritedGameEvents.GameStatePostSwitchFinishedLoadingEvent> listener = e => loaded |= e.ToState == GameState.GameState.GalaxyMap;
            GameEvents.Events.AddListener(listener);

            GameStateManager.Instance.SwitchState(GameState.GameState.GalaxyMap, true);
            ExampleStart.TickUntil(() =>
            {
                // The cover is sampled every tick: "middle" while the middle loading shows, "none"
                // once layer 0 of the animator is in the None state, and nothing is recorded
                // between them.
                var state = loading.IsShowingMiddleLoading() ? "middle" : loading.LoadingAnimator.GetCurrentAnimatorStateInfo(0).IsName("None") ? "none" : null;
                // Only changes are recorded, so a phase lasting many ticks appears once and the
                // expected trace is exactly middle then none.
                if (state != null && (seen.Count == 0 || seen[seen.Count - 1] != state))
                {
                    seen.Add(state);
                }
                // The loop ends only after the map reported loaded and the cover is gone, so the
                // none phase has been seen before the trace is checked.
                return loaded && !loading.IsShowingLoading();
            }, 600);
            GameEvents.Events.RemoveListener(listener);

            Assert.True(loaded);
            Assert.Equal(new[] { "middle", "none" }, seen);
            Assert.False(loading.LoadingWrapper.activeSelf);
            Assert.Equal(GameState.GameState.GalaxyMap, GameStateManager.Instance.CurrentState());
            Assert.Equal(exceptions, _start.Exceptions.Count);
        }

        // A switch asked for while the cover still slides out of the last one covers the screen
        // again and loads.
        [Fact]
        public void ASwitchWhileTheCoverSlidesOutCoversAgainAndLoads()
        {
            _start.AtGalaxyMap();
            var exceptions = _start.Exceptions.Count;
            var loading = GameStateManager.Instance.LoadingManager;
            GameStateManager.Instance.SwitchState(GameState.GameState.GalaxyMap, true);
            Assert.True(ExampleStart.TickUntilLoaded(GameState.GameState.GalaxyMap, 600));
            Assert.True(ExampleStart.TickUntil(() => loading.LoadingAnimator.GetCurrentAnimatorStateInfo(0).IsName("transition_Out"), 300));

            GameStateManager.Instance.SwitchState(GameState.GameState.GalaxyMap, true);
            Assert.True(ExampleStart.TickUntilLoaded(GameState.GameState.GalaxyMap, 600), "the second switch did not load");
            Assert.True(ExampleStart.TickUntil(() => !loading.IsShowingLoading(), 300));
            Assert.False(loading.LoadingWrapper.activeSelf);
            Assert.False(GameStateManager.Instance.LoadingUIBlocker.gameObject.activeSelf);
            Assert.Equal(exceptions, _start.Exceptions.Count);
        }

        // Redeeming a chest that the player does not hold: the server refuses, the request's error
        // handler shows the client's error popup.
        [Fact]
        public void ARefusedRequestShowsItsErrorPopup()
        {
            _start.AtGalaxyMap();
            var exceptions = _start.Exceptions.Count;
            Network.PhotonEngine.MessageHandler.Instance.SendOperation(new global::Combat.Network.Requests.DailyTasks.RedeemChestRequest(System.Guid.NewGuid(), CommonData.TypeEnums.ChestSourceType.DailyChest, false, code => { }));

            Assert.True(ExampleStart.TickUntil(() => UnityEngine.Object.FindObjectOfType<UIRevamped.GenericPopupOneButton>() != null, 300));
            var popup = UnityEngine.Object.FindObjectOfType<UIRevamped.GenericPopupOneButton>();
            Assert.Equal("The server could not do that.", popup.MessageLabel.text);
            Assert.Equal(exceptions, _start.Exceptions.Count);
            // The popup is closed so it does not stay up for the next test in the collection.
            popup.DestroyPopup();
        }
    }
}
