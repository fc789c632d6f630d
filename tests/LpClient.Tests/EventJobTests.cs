using System;
using System.Linq;
using Example;
using UnityEngine;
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

        // The player's radar, which the map needs to show events (the player has none at the start).
        internal static CommonData.EntityCommons.BuildingCommon AddRadar()
        {
            var radar = new CommonData.EntityCommons.BuildingCommon { Id = Guid.NewGuid(), PlayerId = ClientCache.OwnPlayer.Id, Type = (byte)CommonData.TypeEnums.BuildingType.Radar, Level = 1, PositionX = 6f, PositionY = -6f };
            ClientCache.OwnBuildings.Add(radar);
            return radar;
        }

        // From the event's view: its attack button starts the attack, which loads with its squads.
        internal static void AttackFromTheView()
        {
            var attackButton = UnityEngine.Object.FindObjectOfType<GameEvents.Subscribers.Scene.ViewSceneStart>().AttackButton.gameObject;
            Assert.True(attackButton.activeInHierarchy);

            attackButton.GetComponent<BuildingSystem.UI.AttackButton>().AttackButtonPress();

            Combat.AttackScene scene = null;
            Assert.True(ExampleStart.TickUntil(() => (scene = UnityEngine.Object.FindObjectOfType<Combat.AttackScene>()) != null && scene.AttackComponentInitializerComponent.SquadButtonManager.SquadButtons.Count > 0, 600), "the event's attack did not load");
            ExampleStart.Tick(5);
        }

        // The event attack's end screen, once it shows.
        internal static Combat.UI.EventAttackProgressUi EndShown(int maxFrames)
        {
            Combat.UI.EventAttackProgressUi end = null;
            Assert.True(ExampleStart.TickUntil(() => (end = UnityEngine.Object.FindObjectOfType<Combat.UI.EventAttackProgressUi>()) != null && end.gameObject.activeInHierarchy, maxFrames), "the attack's end did not show");
            return end;
        }

        // The FFA event stands in its event area, where the radar's search finds it (and the big
        // event in the cluster's other event area, the two that it looks for); selecting it
        // and pressing view joins it and shows it; its attack destroys its main building, wins it
        // and earns the medal's rewards, and the event's chest comes by loot ship to the station,
        // where it is collected.
        [Fact]
        public void AnFfaEventIsJoinedAttackedAndWon()
        {
            _start.AtGalaxyMap();
            var exceptions = _start.Exceptions.Count;
            var ffa = ExampleStart.Server.FfaEvent;
            var radar = AddRadar();
            try
            {
                // The map loaded again with the radar: its event search (none left from before) finds
                // the FFA and the big event.
                GalaxyMap.SearchSystem.MapSearchManager.Instance.DestroySearch("RadarEventSearch");
                GalaxyMapStart.ReloadingTheMap(() => GameState.GameStateManager.Instance.SwitchState(GameState.GameState.GalaxyMap, true));
                GalaxyMap.SearchSystem.MapSearch search = null;
                Assert.True(ExampleStart.TickUntil(() => (search = GalaxyMap.SearchSystem.MapSearchManager.Instance.GetSearch("RadarEventSearch")) != null && search.IsSearchDone, 300), "the radar's search did not finish");
                Assert.Equal(new[] { ffa.EventId, ExampleStart.Server.BigEvent.Event.EventId }.OrderBy(id => id), search.GetFoundTargets().Select(t => t.TargetId).OrderBy(id => id));
                var areaId = new Common.Logic.ClusterLogicInstance().GetReservedAreaTable(ClientCache.OwnPlayer.ClusterId)[CommonData.TypeEnums.AreaType.Event][0];
                var target = BattleJobTests.InArea(ClientCache.OwnPlayer.ClusterId, areaId, o => o.Data.TargetId == ffa.EventId && o.gameObject.activeSelf);
                Assert.False(ClientCache.EventCache.IsPlayerParticipatingInEvent(ffa.EventId));

                BattleJobTests.PressView(target);

                Assert.True(ExampleStart.TickUntil(() => ClientCache.EventCache.IsPlayerParticipatingInEvent(ffa.EventId), 150), "the event was not joined");
                Assert.Contains(ExampleStart.Server.State.ParticipatedEvents, e => e.EventId == ffa.EventId);
                Assert.True(ExampleStart.TickUntilLoaded(GameState.GameState.View, 600), "the event's view did not load");
                Assert.Equal(ffa.EventId, ClientCache.AttackCache.GalaxyObject.TargetId);
                EventJobTests.AttackFromTheView();
                // The event's squad lands on the deployment ring and destroys the event's main building:
                // the attack's damage goes to the server, the event is won and its end shows the medal.
                var credits = ClientCache.OwnPlayer.Credit;
                var serverCredits = ExampleStart.Server.State.Player.Credit;
                BattleJobTests.Tap(new Vector3(10.5f, 0f, 0f));
                var end = EventJobTests.EndShown(1800);
                Assert.True(end.Medal.gameObject.activeSelf);
                Assert.True(ExampleStart.Server.FfaEvent.IsWon);
                EventDelegate.Execute(end.ClaimButton.onClick);
                Assert.True(ExampleStart.TickUntilLoaded(GameState.GameState.GalaxyMap, 600), "the map did not show again");
                // The medal's rewards are the player's on both sides; the event's chest comes by loot ship.
                Assert.True(ClientCache.OwnPlayer.Credit > credits);
                Assert.Equal(ClientCache.OwnPlayer.Credit - credits, ExampleStart.Server.State.Player.Credit - serverCredits);
                Assert.True(ExampleStart.TickUntil(() => LootDelivery.LootDeliveryController.Instance.EventLootData != null && LootDelivery.LootDeliveryController.Instance.EventLootData.Values.Any(r => r.Any(e => e.ChestCommon.ChestType == CommonData.TypeEnums.ChestType.EventNormal)), 150), "no event chest by loot ship");

                // At the station the event's loot ship stands; delivered, its chest is claimed and
                // opened for its contents, on both sides.
                _start.AtGalaxyMap();
                ExampleStart.StationHomeButton.GetComponent<GUI.SceneFlow.HomeButton>().SetHomeGalaxyObject();
                ExampleStart.StationHomeButton.GetComponent<GUI.SceneFlow.LoadSceneOnClickGUI>().OnClick();
                LootDelivery.LootDeliveryButton ship = null;
                Assert.True(ExampleStart.TickUntil(() => (ship = UnityEngine.Object.FindObjectsOfType<LootDelivery.LootDeliveryButton>().FirstOrDefault(b => b.Ship != null && b.Ship.ShipType == LootDelivery.LootDeliveryShipType.Event && b.gameObject.activeInHierarchy)) != null, 600), "no event loot ship at the station");
                ship.Deliver();
                ExampleStart.Tick(2);
                var entry = UnityEngine.Object.FindObjectsOfType<UIRevamped.EventReward.EventRewardEntry>().Single(e => e.gameObject.activeInHierarchy);
                var chest = LootDelivery.LootDeliveryController.Instance.EventLootData.Values.SelectMany(r => r).Single(e => !e.ChestCommon.IsRedeemed).ChestCommon;
                var contents = new Common.Logic.ChestLogic(chest.ChestId, chest.PlanetLevel, chest.ChestType).RewardsData.Where(r => r.RewardType == CommonData.TypeEnums.RewardType.Credit).Sum(r => r.Amount);
                credits = ClientCache.OwnPlayer.Credit;
                serverCredits = ExampleStart.Server.State.Player.Credit;
                entry.ClaimReward();
                UnityEngine.Object.FindObjectOfType<UIRevamped.RedeemChest.RedeemChestDisplayer>().Confirm();
                Assert.True(ExampleStart.TickUntil(() => chest.IsRedeemed, 90), "the chest was not opened");
                Assert.Equal(credits + contents, ClientCache.OwnPlayer.Credit);
                Assert.Equal(serverCredits + contents, ExampleStart.Server.State.Player.Credit);
                Assert.Equal(exceptions, _start.Exceptions.Count);
            }
            finally
            {
                ClientCache.OwnBuildings.Remove(radar);
                _start.AtGalaxyMap();
                GalaxyMap.SearchSystem.MapSearchManager.Instance.DestroySearch("RadarEventSearch");
            }
        }

        // The FFA event selected on the map and its info button pressed: the info window shows the
        // event's chest track (a row a chest of its sub type, all reached, the last current, its
        // bar past the last chest toward the instance's room) and its participants. Nova's popup says that he is a friend already and offers no add button;
        // Drifter's adds him as a friend, a request that client and server hold.
        [Fact]
        public void AnEventsInfoWindowShowsItsChestsAndAddsAParticipantAsFriend()
        {
            _start.AtGalaxyMap();
            var exceptions = _start.Exceptions.Count;
            var ffa = ExampleStart.Server.FfaEvent;
            var drifter = ExampleStart.Server.MapPlayerCommons[0];
            var shape = (GalaxyMap.Objects.GalaxyObject.GalaxyObjectShapes.EventShape)GalaxyMap.Objects.GalaxyObject.ShapeShiftingSystem.GalaxyObjectShapeShifter.Instance.GetShapeShifter(CommonData.TypeEnums.GalaxyObjectType.Event);
            var radar = AddRadar();
            UIRevamped.EventInfo.EventInfoDisplayerRevamped window = null;
            try
            {
                var areaId = new Common.Logic.ClusterLogicInstance().GetReservedAreaTable(ClientCache.OwnPlayer.ClusterId)[CommonData.TypeEnums.AreaType.Event][0];
                var target = BattleJobTests.InArea(ClientCache.OwnPlayer.ClusterId, areaId, o => o.Data.TargetId == ffa.EventId && o.gameObject.activeSelf);
                GalaxyMap.Manager.MapCameraHandler.MapTouchHandler.Instance.Select(target.transform);
                ExampleStart.Tick(2);
                UnityEngine.Object.FindObjectOfType<GalaxyMap.UI.MapInfoButton>().OnClick();
                Assert.True(ExampleStart.TickUntil(() => (window = UnityEngine.Object.FindObjectsOfType<UIRevamped.EventInfo.EventInfoDisplayerRevamped>().FirstOrDefault(w => w.gameObject != shape.EventInfoContainer && w.gameObject.activeInHierarchy)) != null
                    && Participant(window, drifter.Name) != null, 150), "the info window did not show the participants");
                var chests = window.ChestRewardEntries.GetComponentsInChildren<UIRevamped.EventInfo.EventChestRewardEntry>();
                Assert.Equal(new[] { CommonData.TypeEnums.ChestType.EventNormal, CommonData.TypeEnums.ChestType.EventRare, CommonData.TypeEnums.ChestType.EventUnique }, chests.Select(c => c.ChestIcon.CurrentType));
                Assert.True(chests[2].CurrentChestEffect.gameObject.activeSelf);
                // The participants past the last chest's 2 fill its third of the bar out of the 8
                // more that the FFA's instance (10 players) holds.
                var participants = window.ParticipantEntries.GetComponentsInChildren<UIRevamped.EventInfo.SharedEventParticipantEntry>().Length;
                Assert.Equal((2 + (participants - 2) / 8f) / 3, window.ChestRewardProgressBar.FillRate, 4);
                Assert.Equal("Participants", window.ParticipantLabel.text);
                Assert.Equal("Exposed shipment", window.EventNameLabel.text);
                // The current chest, pressed, says that it is the reward so far.
                EventDelegate.Execute(chests[2].GetComponent<UIButton>().onClick);
                var bubble = UnityEngine.Object.FindObjectsOfType<UIRevamped.EventInfo.PopupExtraInfo>().Single(p => p.gameObject != chests[2].PopupPrefab);
                Assert.Equal("Your reward so far", bubble.Message.text);
                bubble.GetComponent<GUI.Generic.TouchClose>().Close();

                var nova = Popup(Participant(window, "Nova"));
                Assert.False(nova.AddFriendButton.activeSelf);
                Assert.Equal("Friend", nova.FriendshipStatus.text);
                nova.GetComponent<GUI.Generic.TouchClose>().Close();
                var popup = Popup(Participant(window, drifter.Name));
                Assert.True(popup.AddFriendButton.activeSelf);
                EventDelegate.Execute(popup.AddFriendButton.GetComponent<UIButton>().onClick);
                Assert.True(ExampleStart.TickUntil(() => ExampleStart.Server.State.Friends.Any(f => f.FriendPlayerId == drifter.Id && f.Status == (byte)CommonData.TypeEnums.FriendStatus.OutgoingInvite), 150), "the server holds no request");
                Assert.Equal(CommonData.TypeEnums.FriendStatus.OutgoingInvite, ChatSystem.FriendList.FriendList.Instance.Friendstatus(drifter.Id));
                Assert.Null(UnityEngine.Object.FindObjectOfType<UIRevamped.EventInfo.PopupAddParticipantAsFriendDisplayer>());
                Assert.Equal(exceptions, _start.Exceptions.Count);
            }
            finally
            {
                if (ChatSystem.FriendList.FriendList.Instance.HasFriendWithId(drifter.Id))
                {
                    ChatSystem.FriendList.FriendList.Instance.CancelFriendRequest(drifter.Id, ok => { });
                }
                if (window != null)
                {
                    UnityEngine.Object.Destroy(window.gameObject);
                }
                GalaxyMap.Manager.MapCameraHandler.MapTouchHandler.Instance.CancelSelecting();
                ClientCache.OwnBuildings.Remove(radar);
                _start.AtGalaxyMap();
            }
        }

        // The FFA event, once ended with two participants, shows in its info window as its final
        // chest the chest that its track shows reached at two (its chests need 0, 1 and 2): the
        // last one.
        [Fact]
        public void AnEndedEventsInfoWindowShowsTheLastChestItsParticipantsReached()
        {
            _start.AtGalaxyMap();
            var exceptions = _start.Exceptions.Count;
            var ffa = ExampleStart.Server.FfaEvent;
            var shape = (GalaxyMap.Objects.GalaxyObject.GalaxyObjectShapes.EventShape)GalaxyMap.Objects.GalaxyObject.ShapeShiftingSystem.GalaxyObjectShapeShifter.Instance.GetShapeShifter(CommonData.TypeEnums.GalaxyObjectType.Event);
            var radar = AddRadar();
            var cache = ClientCache.EventCache.GetEventDataCache(ffa.EventId);
            var areaId = new Common.Logic.ClusterLogicInstance().GetReservedAreaTable(ClientCache.OwnPlayer.ClusterId)[CommonData.TypeEnums.AreaType.Event][0];
            CommonData.EntityCommons.SharedEventParticipantCommon[] participants = null;
            CommonData.EntityCommons.EventCommon held = null;
            UIRevamped.EventInfo.EventInfoDisplayerRevamped window = null;
            Func<UIRevamped.EventInfo.EventInfoDisplayerRevamped> shown = () => UnityEngine.Object.FindObjectsOfType<UIRevamped.EventInfo.EventInfoDisplayerRevamped>().FirstOrDefault(w => w.gameObject != shape.EventInfoContainer && w.gameObject.activeInHierarchy);
            // Won by the attack's job already, the event runs again meanwhile, on both sides and on
            // the map (its area read again).
            var won = ffa.IsDone;
            var endTime = ffa.EndTime;
            Action<bool, DateTime> standing = (done, end) =>
            {
                ffa.IsDone = done;
                ffa.EndTime = end;
                var read = false;
                cache.ForceGetEventCommon(e => read = true);
                Assert.True(ExampleStart.TickUntil(() => read, 150), "the event was not read again");
                GalaxyMap.Manager.MapSystem.MapManager.Instance.AreaHandler.RecycleArea(ClientCache.OwnPlayer.ClusterId, areaId);
            };
            try
            {
                if (won)
                {
                    standing(false, DateTime.UtcNow.AddDays(1));
                }
                var target = BattleJobTests.InArea(ClientCache.OwnPlayer.ClusterId, areaId, o => o.Data.TargetId == ffa.EventId && o.gameObject.activeSelf);
                GalaxyMap.Manager.MapCameraHandler.MapTouchHandler.Instance.Select(target.transform);
                ExampleStart.Tick(2);
                UnityEngine.Object.FindObjectOfType<GalaxyMap.UI.MapInfoButton>().OnClick();
                Assert.True(ExampleStart.TickUntil(() => (window = shown()) != null && window.ParticipantEntries.transform.childCount > 0, 150), "the info window did not show the participants");
                held = cache.GetPotentiallyStale();
                cache.GetSharedParticipants(s => participants = s);
                UnityEngine.Object.Destroy(window.gameObject);
                ExampleStart.Tick(2);

                // The event ended with two of its participants.
                cache.SetEvent(new CommonData.EntityCommons.EventCommon { EventId = ffa.EventId, ContentId = ffa.ContentId, StartTime = ffa.StartTime, EndTime = ffa.StartTime, EventType = ffa.EventType, EventSubType = ffa.EventSubType, IsDone = true, IsWon = true },
                    participants.Take(2).ToArray(), cache.Status);
                UnityEngine.Object.FindObjectOfType<GalaxyMap.UI.MapInfoButton>().OnClick();
                Assert.True(ExampleStart.TickUntil(() => (window = shown()) != null && window.EventEndedRewardsContainer.activeSelf, 150), "the info window did not show the event ended");
                Assert.False(window.EventOnGoingRewardsContainer.activeSelf);
                Assert.Equal(CommonData.TypeEnums.ChestType.EventUnique, window.EventFinalChestReward.ChestIcon.CurrentType);
                Assert.True(window.EventFinalChestReward.CurrentChestEffect.gameObject.activeSelf);
                Assert.Equal(exceptions, _start.Exceptions.Count);
            }
            finally
            {
                if (participants != null)
                {
                    cache.SetEvent(held, participants, cache.Status);
                }
                if (window != null)
                {
                    UnityEngine.Object.Destroy(window.gameObject);
                }
                GalaxyMap.Manager.MapCameraHandler.MapTouchHandler.Instance.CancelSelecting();
                if (won)
                {
                    standing(true, endTime);
                }
                ClientCache.OwnBuildings.Remove(radar);
                _start.AtGalaxyMap();
                GalaxyMapStart.ReloadingTheMap(() => GameState.GameStateManager.Instance.SwitchState(GameState.GameState.GalaxyMap, true));
            }
        }

        static UIRevamped.EventInfo.SharedEventParticipantEntry Participant(UIRevamped.EventInfo.EventInfoDisplayerRevamped window, string name)
        {
            return window.ParticipantEntries.GetComponentsInChildren<UIRevamped.EventInfo.SharedEventParticipantEntry>().FirstOrDefault(e => e.NameLabel.text == name);
        }

        // A participant's row pressed: the popup that it opens.
        static UIRevamped.EventInfo.PopupAddParticipantAsFriendDisplayer Popup(UIRevamped.EventInfo.SharedEventParticipantEntry row)
        {
            EventDelegate.Execute(row.GetComponent<UIButton>().onClick);
            return row.GetComponentInChildren<UIRevamped.EventInfo.PopupAddParticipantAsFriendDisplayer>();
        }

        // A friend's invitation to an event that is no longer in its area (it ended): joining it
        // shows that the event ended, and the map stays.
        [Fact]
        public void JoiningAnEndedEventFromAnInvitationShowsThatItEnded()
        {
            _start.AtGalaxyMap();
            var exceptions = _start.Exceptions.Count;
            // The second event area of the alliance event's cluster, which holds no event.
            var clusterId = ExampleStart.Server.AllianceEvent.ClusterId;
            var areaId = new Common.Logic.ClusterLogicInstance().GetReservedAreaTable(clusterId)[CommonData.TypeEnums.AreaType.Event][1];
            var failed = false;

            Event.JoinEventLogic.JoinEventThroughFriendInvitation(Guid.NewGuid(), clusterId, areaId, () => failed = true);

            Assert.True(ExampleStart.TickUntil(() => failed, 150), "the invitation was not refused");
            var popup = UnityEngine.Object.FindObjectOfType<UIRevamped.GenericPopupOneButton>();
            Assert.NotNull(popup);
            Assert.Equal(GameState.GameState.GalaxyMap, GameState.GameStateManager.Instance.CurrentState());
            ExampleStart.Tick(10);
            Assert.Equal(exceptions, _start.Exceptions.Count);
            popup.DestroyPopup();
        }
    }
}
