using System.Linq;
using CommonData.TypeEnums;
using Example;
using GameServer;
using LpClient.GalaxyMap.GameEvent;
using LpClient.GalaxyMap.Manager;
using LpClient.GalaxyMap.Manager.MapCameraHandler;
using LpClient.GalaxyMap.Objects.GalaxyObject;
using LpClient.GameEvents;
using LpClient.NewInputSystem.InputProcessingWrapper;
using Xunit;

namespace LpClient.Tests
{
    [Collection("Start")]
    public class AllianceMoveJobTests
    {
        readonly GalaxyMapStart _start;

        public AllianceMoveJobTests(GalaxyMapStart start)
        {
            _start = start;
        }

        // The leader of his alliance presses the map's build mode button, selects his planet and
        // drags it onto the first free slot that the alliance offers a planet: the map and the
        // server hold it there; the build mode left through its exit button.
        [Fact]
        public void MovingThePlanetInTheAlliancesBuildMode()
        {
            _start.AtGalaxyMap();
            var exceptions = _start.Exceptions.Count;
            AllianceJobTests.OwnAlliance();
            var buildMode = MapAllianceBuildModeManager.Instance;
            var planet = AllianceJobTests.ShowArea((byte)ClientCache.OwnPlayer.AreaId).Single(o => o.Data.TargetId == ClientCache.OwnPlayer.Id);
            Assert.True(buildMode.StartBuildModeButton.gameObject.activeSelf);
            EventDelegate.Execute(buildMode.StartBuildModeButton.onClick);
            Assert.True(ExampleStart.TickUntil(() => buildMode.BuildModeDisplay.gameObject.activeSelf, 300), "the build mode did not show");

            var slots = GalaxyMap.Manager.MapSystem.MapManager.Instance.ObjectRepositoryExtensionOwn.OwnAllianceSlotManager;
            var slot = slots.GetClosestPotentialAllianceSlot(GalaxyObjectType.Player);
            Assert.NotEqual(planet.Data.SlotIndex, slot.GalaxySlotNumber);
            MapTouchHandler.Instance.Select(planet.transform);
            ExampleStart.Tick(2);
            Drag(slot.transform.position);
            Assert.True(ExampleStart.TickUntil(() => ExampleStart.Server.State.Player.GalaxySlotNumber == slot.GalaxySlotNumber, 150), "the move was not answered");
            Assert.Equal(slot.GalaxySlotNumber, planet.Data.SlotIndex);
            Assert.Same(planet, slot.OccupyingObject);

            EventDelegate.Execute(buildMode.ExitBuildModeButton.onClick);
            Assert.True(ExampleStart.TickUntil(() => !buildMode.BuildModeDisplay.gameObject.activeSelf, 150), "the build mode did not end");
            Assert.True(buildMode.StartBuildModeButton.gameObject.activeSelf);
            // The area read again (its cache dropped): the planet stands at its new slot (the
            // slot's object goes back to the pool with the build mode's rings).
            var target = ExampleStart.Server.State.Player.GalaxySlotNumber;
            GalaxyMap.Manager.MapSystem.MapManager.Instance.AreaHandler.RecycleArea(ClientCache.OwnPlayer.ClusterId, ClientCache.OwnPlayer.AreaId);
            Assert.Contains(AllianceJobTests.ShowArea((byte)ClientCache.OwnPlayer.AreaId), o => o.Data.TargetId == ClientCache.OwnPlayer.Id && o.Data.SlotIndex == target);
            Assert.Equal(exceptions, _start.Exceptions.Count);
            AllianceJobTests.LeaveAlliance();
        }

        // A member of an alliance (not a leader, officer or constructor) is shown no build mode
        // button; its handler, pressed all the same, leaves the map out of build mode.
        [Fact]
        public void AMemberCannotEnterTheBuildMode()
        {
            _start.AtGalaxyMap();
            var exceptions = _start.Exceptions.Count;
            AllianceJobTests.LeaveAlliance();
            GalaxyMapStart.ReloadingTheMap(() => Events.Fire(new AllianceJoinEvent(GameServerStandIn.NovaAllianceId, false, success => { })));
            Assert.Equal(AllianceRoleType.Member, ClientCache.AllianceCache.OwnAllianceData.OwnAllianceRole);
            AllianceJobTests.ShowArea((byte)ClientCache.OwnPlayer.AreaId);
            var buildMode = MapAllianceBuildModeManager.Instance;
            Assert.False(buildMode.StartBuildModeButton.gameObject.activeSelf);
            buildMode.RegisterBuildMode();
            ExampleStart.Tick(60);
            Assert.False(buildMode.IsInBuildMode);
            Assert.False(buildMode.BuildModeDisplay.gameObject.activeSelf);
            Assert.Equal(exceptions, _start.Exceptions.Count);
            AllianceJobTests.LeaveAlliance();
        }

        // The selected planet dragged to a place: the build mode's pan handlers, as the gesture
        // wrapper calls them. No touch reaches the stand-in's physics, so the pan is taken as begun
        // on the selection, as the touch handler finds it under a finger.
        internal static void Drag(UnityEngine.Vector3 destination)
        {
            MapTouchHandler.Instance.PanInProgress = true;
            MapTouchHandler.Instance.PanTouched = true;
            var gesture = new GestureInfo { touchLocation = UnityEngine.Camera.main.WorldToScreenPoint(destination) };
            foreach (var handler in new[] { "HandleOnPanRecognized", "HandleOnPanFinished" })
            {
                typeof(MapAllianceBuildModeManager).GetMethod(handler, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                    .Invoke(MapAllianceBuildModeManager.Instance, new object[] { gesture });
                ExampleStart.Tick(1);
            }
        }
    }
}
