using Common.Tutorial;
using CommonData.TypeEnums;
using Example;
using LpClient.GameEvents;
using LpClient.GameState;
using LpClient.GameState.GalaxyMapState;
using LpClient.Tutorial.TutorialChecker;
using LpClient.Tutorial.TutorialModules;
using Xunit;

namespace LpClient.Tests
{
    // The map's bots search, as the soft bots tutorial starts it, from the shared start.
    [Collection("Start")]
    public class BotsSearchJobTests
    {
        readonly GalaxyMapStart _start;

        public BotsSearchJobTests(GalaxyMapStart start)
        {
            _start = start;
        }

        // The player has not scouted a bots planet yet: on the map the soft bots tutorial tells of one,
        // and after the player's tap its step searches the nearest bots, finds those the server holds
        // and hands them to the tutorial. (The tutorial runs once: another job's test may have tapped
        // its message already.)
        [Fact]
        public void TheBotsTutorialsSearchFindsTheBotsTheServerHolds()
        {
            _start.AtGalaxyMap();
            var exceptions = _start.Exceptions.Count;
            var tutorial = ((MapStateTutorialChecker)GameStateManager.Instance.GalaxyMapStateController.GetComponent<GalaxyMapStateController>().Tutorial).SoftBotsAttack;
            var module = tutorial.GetComponent<MapSoftBotsTutorialModule>();
            if (ClientCache.CheckpointManager.CheckPointIsNotReachedYet(TutorialCheckpoint.ScoutedBotsPlanet))
            {
                Assert.True(ExampleStart.TickUntil(() => tutorial.IsRunning, 30), "the map's tutorial did not start");
                Tutorial.PopupSystem.CharacterPopup popup = null;
                Assert.True(ExampleStart.TickUntil(() => (popup = UnityEngine.Object.FindObjectOfType<Tutorial.PopupSystem.CharacterPopup>()) != null, 90), "Sini did not come");
                global::EventDelegate.Execute(popup.Next.onClick);
            }

            var drawn = SeeTheBots(module);
            var bots = ExampleStart.Server.SoftBots;
            Assert.Equal(bots.Key.ClusterId, module.TargetBots.ClusterId);
            Assert.Equal(bots.Key.AreaId, module.TargetBots.AreaId);
            Assert.Equal(bots.Value.TargetId, module.TargetBots.TargetId);
            Assert.Equal((byte)GalaxyObjectType.Bots, drawn.Data.Type);
            Assert.True(ExampleStart.TickUntil(() => ClientCache.CheckpointManager.CheckpointIsReached(TutorialCheckpoint.ScoutedBotsPlanet), 90), "the checkpoint was not answered");
            Assert.Contains((byte)TutorialCheckpoint.ScoutedBotsPlanet, ExampleStart.Server.State.TutorialCheckpoints);
            Assert.Equal(exceptions, _start.Exceptions.Count);
        }

        // The search's bots, once found, as the map draws them in their slot. In sight, the bots'
        // bookmark focuses the camera on them (once): that move, still under way, ends here, and the
        // camera goes back, so that it does not carry into another job.
        internal static GalaxyMap.Objects.GalaxyObject.GalaxyObject SeeTheBots(MapSoftBotsTutorialModule module)
        {
            Assert.True(ExampleStart.TickUntil(() => module.TargetBots != null, 600), "the bots were not found");
            var bots = ExampleStart.Server.SoftBots;
            var camera = UnityEngine.Camera.main.transform.position;
            try
            {
                return BattleJobTests.InArea(bots.Key.ClusterId, bots.Key.AreaId, o => o.Data.SlotIndex == bots.Key.Slot && o.Data.TargetId == bots.Value.TargetId);
            }
            finally
            {
                CameraWrapper.Instance.CancelCurrentLerp(true);
                UnityEngine.Camera.main.transform.position = camera;
                ExampleStart.Tick(2);
            }
        }
    }
}
