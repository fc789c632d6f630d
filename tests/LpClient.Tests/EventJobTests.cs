using System;
using System.Linq;
using Example;
using LpClient.GameEvents;
using Xunit;

namespace LpClient.Tests
{
    [Collection("Start")]
    public class EventJobTests
    {
        readonly GalaxyMapStart _start;

        public EventJobTests(GalaxyMapStart start)
        {
            _start = start;
        }
        // The FFA event stands in its event area; selecting it and pressing view joins it.
        [Fact]
        public void PressingViewOnAnFfaEventJoinsIt()
        {
            _start.AtGalaxyMap();
            var exceptions = _start.Exceptions.Count;
            var ffa = ExampleStart.Server.FfaEvent;
            // The player's radar, which the map needs to show events (the player has none at the start).
            var radar = new CommonData.EntityCommons.BuildingCommon { Id = Guid.NewGuid(), PlayerId = ClientCache.OwnPlayer.Id, Type = (byte)CommonData.TypeEnums.BuildingType.Radar, Level = 1, PositionX = 6f, PositionY = -6f };
            ClientCache.OwnBuildings.Add(radar);
            try
            {
            var areaId = new Common.Logic.ClusterLogicInstance().GetReservedAreaTable(ClientCache.OwnPlayer.ClusterId)[CommonData.TypeEnums.AreaType.Event][0];
            var target = BattleJobTests.InArea(ClientCache.OwnPlayer.ClusterId, areaId, o => o.Data.TargetId == ffa.EventId && o.gameObject.activeSelf);
            Assert.False(ClientCache.EventCache.IsPlayerParticipatingInEvent(ffa.EventId));

            BattleJobTests.PressView(target);

            Assert.True(ExampleStart.TickUntil(() => ClientCache.EventCache.IsPlayerParticipatingInEvent(ffa.EventId), 150), "the event was not joined");
            Assert.Contains(ExampleStart.Server.State.ParticipatedEvents, e => e.EventId == ffa.EventId);
            Assert.True(ExampleStart.TickUntilLoaded(GameState.GameState.View, 600), "the event's view did not load");
            Assert.Equal(ffa.EventId, ClientCache.AttackCache.GalaxyObject.TargetId);
            var attackButton = UnityEngine.Object.FindObjectOfType<GameEvents.Subscribers.Scene.ViewSceneStart>().AttackButton.gameObject;
            Assert.True(attackButton.activeInHierarchy);

            attackButton.GetComponent<BuildingSystem.UI.AttackButton>().AttackButtonPress();

            Combat.AttackScene scene = null;
            Assert.True(ExampleStart.TickUntil(() => (scene = UnityEngine.Object.FindObjectOfType<Combat.AttackScene>()) != null && scene.AttackComponentInitializerComponent.SquadButtonManager.SquadButtons.Count > 0, 600), "the event's attack did not load");
            Assert.Equal(exceptions, _start.Exceptions.Count);
            }
            finally
            {
                ClientCache.OwnBuildings.Remove(radar);
                _start.AtGalaxyMap();
            }
        }
    }
}
