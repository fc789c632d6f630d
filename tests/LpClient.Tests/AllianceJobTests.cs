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
    public class AllianceJobTests
    {
        readonly GalaxyMapStart _start;

        public AllianceJobTests(GalaxyMapStart start)
        {
            _start = start;
        }

        // Creating an alliance through the popup on a free alliance area's seed, twice: the player
        // leads it, its name shows in the own alliance's data, its area holds the player.
        [Fact]
        public void CreatingAnAllianceThroughItsPopup()
        {
            _start.AtGalaxyMap();
            var exceptions = _start.Exceptions.Count;
            foreach (var name in new[] { "alpha", "beta" })
            {
                LeaveAlliance();
                var popup = CreateAlliancePopup();
                popup.AllianceNameInput.value = name;
                ReloadingTheMap(popup.CreateAllianceConfirm);
                Assert.NotEqual(Guid.Empty, ClientCache.OwnPlayer.AllianceId);
                var own = ClientCache.AllianceCache.OwnAllianceData;
                Assert.Equal(name, own.Alliance.Name);
                Assert.Equal(AllianceRoleType.Leader, own.OwnAllianceRole);
                var area = ShowArea((byte)ClientCache.OwnPlayer.AreaId);
                Assert.Contains(area, o => o.Data.Type == (int)GalaxyObjectType.Alliance && o.Data.NewGalaxyObjectCommon.Name == name);
                Assert.Contains(area, o => o.Data.TargetId == ClientCache.OwnPlayer.Id);
            }
            LeaveAlliance();
            Assert.Equal(exceptions, _start.Exceptions.Count);
        }

        // An empty name: the name filter refuses it, the popup shows why and nothing is sent.
        [Fact]
        public void AnEmptyAllianceNameIsRefused()
        {
            _start.AtGalaxyMap();
            var exceptions = _start.Exceptions.Count;
            LeaveAlliance();
            var popup = CreateAlliancePopup();
            popup.AllianceNameInput.value = string.Empty;
            popup.CreateAllianceConfirm();
            ExampleStart.Tick(30);
            Assert.True(popup.InvalidLabel.gameObject.activeSelf);
            Assert.True(popup.gameObject.activeSelf);
            Assert.Equal(Guid.Empty, ClientCache.OwnPlayer.AllianceId);
            Assert.Equal(exceptions, _start.Exceptions.Count);
        }

        // The create alliance button on a free alliance area's seed, clicked: its popup.
        static UIRevamped.CreateAlliancePopupDisplayer CreateAlliancePopup()
        {
            var areaId = Common.Logic.ClusterLogic.GetReservedAreaIds(ClientCache.OwnPlayer.ClusterId, AreaType.Alliance).First();
            var seed = ShowArea(areaId).FirstOrDefault(o => o.Data.Type == (int)GalaxyObjectType.AllianceFreeSlot);
            Assert.NotNull(seed);
            var button = UnityEngine.Object.FindObjectOfType<GalaxyMap.UI.MapCreateAllianceButton>();
            button.ParentObject = seed;
            button.OnClick();
            var popup = UnityEngine.Object.FindObjectOfType<UIRevamped.CreateAlliancePopupDisplayer>();
            Assert.NotNull(popup);
            return popup;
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
            ReloadingTheMap(() => Events.Fire(new AllianceLeaveEvent { CallBack = success => { } }));
            Assert.Equal(Guid.Empty, ClientCache.OwnPlayer.AllianceId);
        }

        // Does what ends in the map's reload and ticks until the map finished loading again and its
        // loading cover is gone.
        static void ReloadingTheMap(Action action)
        {
            var loaded = false;
            Events.EventDelegate<GameEvents.InheritedGameEvents.GameStatePostSwitchFinishedLoadingEvent> listener = e => loaded |= e.ToState == GameState.GameState.GalaxyMap;
            Events.AddListener(listener);
            try
            {
                action();
                Assert.True(ExampleStart.TickUntil(() => loaded && !GameStateManager.Instance.LoadingManager.IsShowingLoading(), 900), "the map did not load again");
            }
            finally
            {
                Events.RemoveListener(listener);
            }
        }
    }
}
