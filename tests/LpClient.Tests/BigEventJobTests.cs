using System;
using System.Linq;
using Example;
using GameServer;
using LpClient.GalaxyMap.Manager.MapCameraHandler;
using LpClient.GalaxyMap.Objects.GalaxyObject;
using LpClient.GameEvents;
using LpClient.GameState;
using UnityEngine;
using Xunit;

namespace LpClient.Tests
{
    // The big event and the alliance events on the map, joined from the view button.
    [Collection("Start")]
    public class BigEventJobTests
    {
        readonly GalaxyMapStart _start;

        public BigEventJobTests(GalaxyMapStart start)
        {
            _start = start;
        }

        // The event's object as the map draws it in its area, the map's camera moved there.
        static GalaxyObject Drawn(GameServerStandIn.StandingEvent standing)
        {
            var areaId = new Common.Logic.ClusterLogicInstance().GetReservedAreaTable(standing.ClusterId)[CommonData.TypeEnums.AreaType.Event][standing.EventAreaIndex];
            return BattleJobTests.InArea(standing.ClusterId, areaId, o => o.Data.TargetId == standing.Event.EventId && o.gameObject.activeSelf);
        }

        // Out of the alliance the player is in, if any (the map loads again without it).
        static void LeaveAlliance()
        {
            Assert.True(ExampleStart.TickUntil(() => !GameStateManager.Instance.LoadingManager.IsShowingLoading(), 300), "the loading cover stayed");
            if (ClientCache.IsInAlliance)
            {
                GalaxyMapStart.ReloadingTheMap(() => Events.Fire(new GalaxyMap.GameEvent.AllianceLeaveEvent { CallBack = success => { } }));
                Assert.False(ClientCache.IsInAlliance);
            }
        }

        // The big event stands in the player's cluster; pressing view joins it, its view shows the
        // damage done to it so far, and its attack from there adds to that damage.
        [Fact]
        public void PressingViewOnTheBigEventJoinsIt()
        {
            _start.AtGalaxyMap();
            var exceptions = _start.Exceptions.Count;
            var big = ExampleStart.Server.BigEvent;
            var radar = EventJobTests.AddRadar();
            try
            {
                var target = Drawn(big);

                BattleJobTests.PressView(target);

                Assert.True(ExampleStart.TickUntil(() => ClientCache.EventCache.IsPlayerParticipatingInEvent(big.Event.EventId), 150), "the event was not joined");
                Assert.Contains(ExampleStart.Server.State.ParticipatedEvents, e => e.EventId == big.Event.EventId);
                Assert.Contains(big.Participants, p => p.PlayerId == ClientCache.OwnPlayer.Id);
                Assert.True(ExampleStart.TickUntilLoaded(GameState.GameState.View, 600), "the event's view did not load");
                Assert.Equal(big.Event.EventId, ClientCache.AttackCache.GalaxyObject.TargetId);
                // The view's event parts show who attacks the event: the player, on the presence
                // channel of the event's instance.
                var active = UnityEngine.Object.FindObjectOfType<UIRevamped.EventActivePlayersDisplayer>();
                Assert.True(ExampleStart.TickUntil(() => active.AttackingPlayerNames.text == "Attacking: Commander", 60), "the view shows no active players");
                Assert.Equal("1 attacking", active.AttackingCount.text);
                // The view shows the damage done to the event's main building so far.
                var main = BuildingSystem.Building.BuildingManager.instance.GetBuildingWithId(big.Damages.Single().Key).GetComponent<BuildingSystem.Building.BuildingProperties>();
                Assert.Equal(main.BuildingConstantData.MaxHealth[main.BuildingCommon.Level] - big.Damages.Single().Value, main.CurrentHealth);
                EventJobTests.AttackFromTheView();
                // The event's squad lands, its damage goes to the big event, and the attack's end goes
                // back to the map.
                var progress = big.Progress;
                var attacks = big.AttacksEnded;
                BattleJobTests.Tap(new Vector3(10.5f, 0f, 0f));
                Assert.True(ExampleStart.TickUntil(() => big.AttacksEnded > attacks, 1800), "the attack did not end");
                var end = EventJobTests.EndShown(300);
                Assert.True(big.Progress > progress);
                EventDelegate.Execute(end.ClaimButton.onClick);
                Assert.True(ExampleStart.TickUntilLoaded(GameState.GameState.GalaxyMap, 600), "the map did not show again");
                Assert.Equal(exceptions, _start.Exceptions.Count);
            }
            finally
            {
                ClientCache.OwnBuildings.Remove(radar);
                _start.AtGalaxyMap();
            }
        }

        // The big event, won meanwhile, stays in its area for its staying time; its info window
        // shows it won, though its sub type holds no chests to show.
        [Fact]
        public void AnEndedBigEventsInfoWindowShowsItWon()
        {
            _start.AtGalaxyMap();
            var exceptions = _start.Exceptions.Count;
            var big = ExampleStart.Server.BigEvent;
            var shape = (GalaxyMap.Objects.GalaxyObject.GalaxyObjectShapes.EventShape)GalaxyMap.Objects.GalaxyObject.ShapeShiftingSystem.GalaxyObjectShapeShifter.Instance.GetShapeShifter(CommonData.TypeEnums.GalaxyObjectType.Event);
            var radar = EventJobTests.AddRadar();
            var cache = ClientCache.EventCache.GetEventDataCache(big.Event.EventId);
            var endTime = big.Event.EndTime;
            UIRevamped.EventInfo.EventInfoDisplayerRevamped window = null;
            // The server holds the event as it stands (won or running), and the client reads it again.
            Action<bool, DateTime> standing = (won, end) =>
            {
                big.Event.IsDone = won;
                big.Event.IsWon = won;
                big.Event.EndTime = end;
                var read = false;
                cache.ForceGetEventCommon(e => read = true);
                Assert.True(ExampleStart.TickUntil(() => read, 150), "the event was not read again");
            };
            try
            {
                var target = Drawn(big);
                standing(true, DateTime.UtcNow);
                MapTouchHandler.Instance.Select(target.transform);
                ExampleStart.Tick(2);

                UnityEngine.Object.FindObjectOfType<GalaxyMap.UI.MapInfoButton>().OnClick();

                Assert.True(ExampleStart.TickUntil(() => (window = UnityEngine.Object.FindObjectsOfType<UIRevamped.EventInfo.EventInfoDisplayerRevamped>().FirstOrDefault(w => w.gameObject != shape.EventInfoContainer && w.gameObject.activeInHierarchy)) != null, 150), "the info window did not show");
                ExampleStart.Tick(2);
                Assert.True(window.EventWinContainer.gameObject.activeSelf);
                Assert.False(window.EventLostContainer.gameObject.activeSelf);
                Assert.Equal("Cluster", window.EventNameLabel.text);
                Assert.Equal(exceptions, _start.Exceptions.Count);
            }
            finally
            {
                if (window != null)
                {
                    UnityEngine.Object.Destroy(window.gameObject);
                }
                MapTouchHandler.Instance.CancelSelecting();
                standing(false, endTime);
                ClientCache.OwnBuildings.Remove(radar);
                _start.AtGalaxyMap();
                GalaxyMapStart.ReloadingTheMap(() => GameStateManager.Instance.SwitchState(GameState.GameState.GalaxyMap, true));
            }
        }

        // In an alliance (nova, joined as its member, unless the player is in one), the alliance event
        // shows in its area; pressing view joins it, and its attack from the view wins it.
        [Fact]
        public void PressingViewOnTheAllianceEventJoinsIt()
        {
            _start.AtGalaxyMap();
            var exceptions = _start.Exceptions.Count;
            var invasion = ExampleStart.Server.AllianceEvent;
            var radar = EventJobTests.AddRadar();
            var joined = false;
            try
            {
                if (!ClientCache.IsInAlliance)
                {
                    joined = true;
                    GalaxyMapStart.ReloadingTheMap(() => Events.Fire(new GalaxyMap.GameEvent.AllianceJoinEvent(GameServerStandIn.NovaAllianceId, false, success => { })));
                    Assert.True(ClientCache.IsInAlliance);
                }
                var target = Drawn(invasion);

                BattleJobTests.PressView(target);

                Assert.True(ExampleStart.TickUntil(() => ClientCache.EventCache.IsPlayerParticipatingInEvent(invasion.Event.EventId), 150), "the event was not joined");
                Assert.Contains(ExampleStart.Server.State.ParticipatedEvents, e => e.EventId == invasion.Event.EventId);
                Assert.Contains(invasion.Participants, p => p.PlayerId == ClientCache.OwnPlayer.Id);
                Assert.True(ExampleStart.TickUntilLoaded(GameState.GameState.View, 600), "the event's view did not load");
                Assert.Equal(invasion.Event.EventId, ClientCache.AttackCache.GalaxyObject.TargetId);
                EventJobTests.AttackFromTheView();
                // The squad lands and brings the event's main building down: its damage reaches the
                // server, which holds the event won, and the attack's end goes back to the map.
                var main = Common.Logic.MainBuildingResolver.GetMainBuilding(LayoutLoader.LoadEventBuildings((CommonData.TypeEnums.Events.EventSubType)invasion.Event.EventSubType, invasion.Event.ContentId));
                var attacks = invasion.AttacksEnded;
                BattleJobTests.Tap(new Vector3(10.5f, 0f, 0f));
                Assert.True(ExampleStart.TickUntil(() => invasion.AttacksEnded > attacks, 1800), "the attack did not end");
                var end = EventJobTests.EndShown(300);
                Assert.True(invasion.Damages[main.Id] >= Common.Constants.Conf.Instance.GetBuildingConstant((CommonData.TypeEnums.BuildingType)main.Type).MaxHealth[main.Level]);
                Assert.True(invasion.Event.IsWon);
                EventDelegate.Execute(end.ClaimButton.onClick);
                Assert.True(ExampleStart.TickUntilLoaded(GameState.GameState.GalaxyMap, 600), "the map did not show again");
                // The map shows the event won: done, still in its area, its health bar gone.
                target = Drawn(invasion);
                Assert.True(ExampleStart.TickUntil(() => target.Data.IsEventDoneAndShouldBeShown && target.EventHealthBar != null, 60), "the event is not shown done");
                Assert.False(target.EventHealthBar.HealthBar.gameObject.activeSelf);
                Assert.True(target.EventHealthBar.AllianceEventText.gameObject.activeSelf);
                Assert.Equal(exceptions, _start.Exceptions.Count);
            }
            finally
            {
                ClientCache.OwnBuildings.Remove(radar);
                _start.AtGalaxyMap();
                if (joined)
                {
                    LeaveAlliance();
                }
            }
        }

        // A member of nova takes part in the warzone, an alliance event (his part read as he joins),
        // bookmarked on his map; leaving the alliance ends his part in it and its bookmark goes.
        [Fact]
        public void LeavingTheAllianceDropsItsEvents()
        {
            _start.AtGalaxyMap();
            var exceptions = _start.Exceptions.Count;
            var warzone = ExampleStart.Server.FormerAllianceEvent;
            var radar = EventJobTests.AddRadar();
            try
            {
                LeaveAlliance();
                GalaxyMapStart.ReloadingTheMap(() => Events.Fire(new GalaxyMap.GameEvent.AllianceJoinEvent(GameServerStandIn.NovaAllianceId, false, success => { })));
                Assert.True(ClientCache.EventCache.IsPlayerParticipatingInEvent(warzone.Event.EventId));
                Assert.True(ExampleStart.TickUntil(() => GalaxyMap.Manager.GalaxyBookmarkManager.Instance.GetGalaxyBookmark(warzone.Event.EventId) != null, 60), "no bookmark");

                LeaveAlliance();

                Assert.False(ClientCache.EventCache.IsPlayerParticipatingInEvent(warzone.Event.EventId));
                Assert.Null(GalaxyMap.Manager.GalaxyBookmarkManager.Instance.GetGalaxyBookmark(warzone.Event.EventId));
                Assert.True(exceptions == _start.Exceptions.Count, string.Join(" | ", _start.Exceptions.Skip(exceptions)));
            }
            finally
            {
                ClientCache.OwnBuildings.Remove(radar);
            }
        }

        // The warzone, an alliance event that the player took part in while he was in an alliance,
        // shows on his map still (his part read as at his next start), with the damage done to it;
        // with no alliance now, pressing view tells him that alliance events are for alliances, and
        // nothing is joined or scouted.
        [Fact]
        public void PressingViewOnAnAllianceEventWithNoAllianceShowsThePopup()
        {
            _start.AtGalaxyMap();
            var exceptions = _start.Exceptions.Count;
            var warzone = ExampleStart.Server.FormerAllianceEvent;
            var radar = EventJobTests.AddRadar();
            try
            {
                LeaveAlliance();
                var read = false;
                ClientCache.EventCache.GetParticipatingEvents(events => read = true);
                Assert.True(ExampleStart.TickUntil(() => read, 150));
                var target = Drawn(warzone);
                Assert.True(ExampleStart.TickUntil(() => target.EventHealthBar != null && target.EventHealthBar.HealthBar.fillAmount < 1f, 60), "the event's damage is not shown");
                Assert.Equal(0.7f, target.EventHealthBar.HealthBar.fillAmount, 3);
                Assert.True(target.EventHealthBar.AllianceEventText.gameObject.activeSelf);
                var scouts = ExampleStart.Server.State.DroneBuildProcesses.Sum(p => p.Count);

                BattleJobTests.PressView(target);
                ExampleStart.Tick(5);

                var popup = UnityEngine.Object.FindObjectOfType<UIRevamped.GenericPopupOneButton>();
                Assert.NotNull(popup);
                Assert.Equal(GameState.GameState.GalaxyMap, GameStateManager.Instance.CurrentState());
                Assert.False(GameStateManager.Instance.LoadingManager.IsShowingLoading());
                Assert.Equal(scouts, ExampleStart.Server.State.DroneBuildProcesses.Sum(p => p.Count));
                Assert.Equal(exceptions, _start.Exceptions.Count);
                popup.DestroyPopup();
                MapTouchHandler.Instance.CancelSelecting();
            }
            finally
            {
                ClientCache.OwnBuildings.Remove(radar);
            }
        }
    }
}
