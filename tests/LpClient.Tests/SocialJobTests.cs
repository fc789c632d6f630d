using System;
using System.Collections.Generic;
using System.Linq;
using Common.Logic;
using Example;
using GameServer;
using LpClient.ChatSystem;
using LpClient.ChatSystem.ChatChannelDisplayers;
using LpClient.ChatSystem.UiEntries;
using LpClient.GUI.Generic.CollectionEntries;
using UnityEngine;
using Xunit;

namespace LpClient.Tests
{
    // Chat and friends from the galaxy map: the chat window's channels, the friend list and its panels.
    [Collection("Start")]
    public class ChatJobTests
    {
        readonly GalaxyMapStart _start;

        public ChatJobTests(GalaxyMapStart start)
        {
            _start = start;
        }

        static ChatSystemCompositionRoot Chat
        {
            get { return UnityEngine.Object.FindObjectOfType<ChatSystemCompositionRoot>(); }
        }

        // The messages that a channel's list shows, as "name: text".
        static List<string> Rows(ChatChannelDisplayer channel)
        {
            return ((ListEntries)channel.EntriesDisplayer).GetAllEntries().OfType<ChatMessageEntry>()
                .Select(e => e.NameLabel.text + ": " + e.MessageLabel.text).ToList();
        }

        static void Send(ChatChannelDisplayer channel, string text)
        {
            channel.InputText = text;
            channel.SendChat();
        }

        // Two messages on the global channel go out to the server and show at once; a message that
        // another player publishes comes in over Pusher.
        [Fact]
        public void GlobalChatSendsAndReceives()
        {
            _start.AtGalaxyMap();
            var exceptions = _start.Exceptions.Count;
            var global = Chat.GlobalChannelDisplayer;
            var channelName = PusherChannelResolver.GetGlobalChannelName();
            var sent = ExampleStart.Server.ChatMessages(channelName).Length;
            Assert.Equal("Global", global.TabController.ActiveHeader.GetComponent<UILabel>().text);

            Send(global, "Hello from the map");
            Send(global, "Anyone near cluster one?");
            Assert.True(ExampleStart.TickUntil(() => ExampleStart.Server.ChatMessages(channelName).Length == sent + 2, 150));
            ExampleStart.Tick(5);
            Assert.Contains("Commander: Hello from the map", Rows(global));
            Assert.Contains("Commander: Anyone near cluster one?", Rows(global));
            Assert.Equal(1, Rows(global).Count(r => r == "Commander: Anyone near cluster one?"));

            ExampleStart.Server.PublishChat(channelName, GameServerStandIn.ChatPlayers[2].PlayerId, "Vega", "Welcome, Commander");
            Assert.True(ExampleStart.TickUntil(() => Rows(global).Contains("Vega: Welcome, Commander"), 150));
            Assert.Equal(exceptions, _start.Exceptions.Count);
        }

        // In an alliance (joining the server's alliance "nova" unless the player is in one), the
        // alliance channel shows; the player's message goes out on it and a member's comes in.
        [Fact]
        public void AllianceChatOnceInAnAlliance()
        {
            _start.AtGalaxyMap();
            var exceptions = _start.Exceptions.Count;
            if (GameEvents.ClientCache.OwnPlayer.AllianceId == Guid.Empty)
            {
                // The join that an invite's join button fires (the player's station has no radar
                // yet, so the button itself stays disabled).
                GameEvents.Events.Fire(new GalaxyMap.GameEvent.AllianceJoinEvent(GameServerStandIn.NovaAllianceId, true, joined => { }));
                Assert.True(ExampleStart.TickUntil(() => GameEvents.ClientCache.OwnPlayer.AllianceId != Guid.Empty, 300));
                _start.AtGalaxyMap();
            }
            var allianceId = GameEvents.ClientCache.OwnPlayer.AllianceId;
            var alliance = Chat.AllianceChannelDisplayer;
            var channelName = PusherChannelResolver.GetAllianceChatChannelName(allianceId);
            Assert.True(ExampleStart.TickUntil(() => PusherChannelWrapper.PushChannelContainer.Instance.GetAlliancePushChannel(allianceId).IsSubscribed, 150));
            ExampleStart.Tick(10);
            Assert.True(alliance.ChatChannelContainer.gameObject.activeSelf);
            Assert.False(alliance.DisplayNoAlliance.gameObject.activeSelf);
            var sent = ExampleStart.Server.ChatMessages(channelName).Length;

            Send(alliance, "Hello, alliance");
            Assert.True(ExampleStart.TickUntil(() => ExampleStart.Server.ChatMessages(channelName).Length == sent + 1, 150));
            Assert.Contains("Commander: Hello, alliance", Rows(alliance));

            ExampleStart.Server.PublishChat(channelName, GameServerStandIn.NovaMemberId, "rigel", "Welcome aboard");
            Assert.True(ExampleStart.TickUntil(() => Rows(alliance).Contains("rigel: Welcome aboard"), 150));
            Assert.Equal(exceptions, _start.Exceptions.Count);
        }

        // A blank message is refused by the chat filter: nothing is shown or sent, the input clears.
        [Fact]
        public void ABlankMessageIsNotSent()
        {
            _start.AtGalaxyMap();
            var exceptions = _start.Exceptions.Count;
            var global = Chat.GlobalChannelDisplayer;
            var channelName = PusherChannelResolver.GetGlobalChannelName();
            var sent = ExampleStart.Server.ChatMessages(channelName).Length;
            var rows = Rows(global).Count;

            Send(global, "   ");
            ExampleStart.Tick(30);

            Assert.Equal(sent, ExampleStart.Server.ChatMessages(channelName).Length);
            Assert.Equal(rows, Rows(global).Count);
            Assert.Equal(string.Empty, global.InputText);
            Assert.Equal(exceptions, _start.Exceptions.Count);
        }

        // The friend from the player's state is listed; his private chat opens from the chat window,
        // sends to the server and receives his answer.
        [Fact]
        public void PrivateChatWithAFriend()
        {
            _start.AtGalaxyMap();
            var exceptions = _start.Exceptions.Count;
            var chat = Chat;
            var friendRow = chat.FriendListDisplayer.EntriesDisplay.GetAllEntries().OfType<FriendEntry>().FirstOrDefault(e => e.NameLabel.text == "Nova");
            Assert.NotNull(friendRow);
            Assert.Equal("Friends", chat.FriendListDisplayer.FriendManageButton.GetComponentInChildren<UILabel>().text);
            Assert.True(friendRow.NameLabel.gameObject.activeSelf);
            var friend = ChatSystem.FriendList.FriendList.Instance.CurrentFriends.Single(f => f.Id == PlayerStateBuilder.FriendId);
            var channelName = PusherChannelResolver.GetPlayerChatChannelName(ExampleStart.Server.State.Player.Id, friend.Id);
            var sent = ExampleStart.Server.ChatMessages(channelName).Length;

            EventDelegate.Execute(chat.ChatToggler.GetComponent<UIButton>().onClick);
            friendRow.DisplayChatChannel();
            try
            {
                Assert.True(chat.FriendChannelDisplayer.gameObject.activeSelf);
                Assert.Equal("Nova", chat.FriendChannelDisplayer.HeaderLabel.text);
                Send(chat.FriendChannelDisplayer, "Hi Nova");
                Assert.True(ExampleStart.TickUntil(() => ExampleStart.Server.ChatMessages(channelName).Length == sent + 1, 150));
                Assert.Contains("Commander: Hi Nova", Rows(chat.FriendChannelDisplayer));

                ExampleStart.Server.PublishChat(channelName, friend.Id, "Nova", "Hi Commander");
                Assert.True(ExampleStart.TickUntil(() => Rows(chat.FriendChannelDisplayer).Contains("Nova: Hi Commander"), 150));
                Assert.Equal("Nova: Hi Commander", friend.LastMessage().Name + ": " + friend.LastMessage().Message);
            }
            finally
            {
                EventDelegate.Execute(chat.ChatToggler.GetComponent<UIButton>().onClick);
                ExampleStart.Tick(30);
            }
            Assert.Equal(exceptions, _start.Exceptions.Count);
        }

        // The friend panel, as the friend list's manage button opens it.
        internal static ChatSystem.FriendList.NewFriendManagement OpenFriendManagement()
        {
            var panel = Chat.NewFriendManagement;
            EventDelegate.Execute(Chat.FriendListDisplayer.FriendManageButton.onClick);
            Assert.True(panel.gameObject.activeInHierarchy, "the manage button did not open the friend panel");
            return panel;
        }

        // The friend panel opened from the friend list's manage button: a search shorter than the
        // configured minimum is not sent (the panel says so); Orion, found by the search, is invited
        // from his row's add button and waits in the friend list, and Vega's request is accepted
        // from its row's accept button: he joins the friend list with the message he left (fetched
        // as his channel's history). The server holds both.
        [Fact]
        public void FriendManagementFromTheFriendListsButton()
        {
            _start.AtGalaxyMap();
            var exceptions = _start.Exceptions.Count;
            var chat = Chat;
            var orion = GameServerStandIn.ChatPlayers[1];
            var panel = OpenFriendManagement();
            try
            {
                Assert.Equal("Manage friends", panel.Header.text);
                panel.SearchInputLabel.text = "ab";
                panel.SearchByName();
                ExampleStart.Tick(10);
                Assert.True(panel.QueryStringTooShort.gameObject.activeSelf);
                Assert.False(panel.NoneFoundContainer.activeSelf);
                Assert.Equal("No player found", panel.NoneFoundLabel.text);
                Assert.Empty(panel.SearchEntries.GetAllEntries().OfType<FriendSearchEntry>());

                panel.SearchInputLabel.text = "ori";
                panel.SearchByName();
                Assert.True(ExampleStart.TickUntil(() => panel.SearchEntries.GetAllEntries().OfType<FriendSearchEntry>().Any(), 150));
                Assert.False(panel.QueryStringTooShort.gameObject.activeSelf);
                var found = panel.SearchEntries.GetAllEntries().OfType<FriendSearchEntry>().Single();
                Assert.Equal("Orion.1", found.NameLabel.text);
                EventDelegate.Execute(found.RequestButton.onClick);

                var request = panel.RequestEntries.GetAllEntries().OfType<FriendRequestEntry>().FirstOrDefault(e => e.NameLabel.text == "Vega");
                Assert.NotNull(request);
                EventDelegate.Execute(request.AcceptButton.GetComponent<UIButton>().onClick);
            }
            finally
            {
                panel.gameObject.SetActive(false);
            }
            Assert.True(ExampleStart.TickUntil(() => ExampleStart.Server.State.Friends.Any(f => f.FriendPlayerId == orion.PlayerId), 150));
            Assert.True(ExampleStart.TickUntil(() => chat.FriendListDisplayer.EntriesDisplay.GetAllEntries().OfType<FriendEntry>()
                .Any(e => e.NameLabel.text == "Vega" && e.MessageLabel.text == "Vega: Shall we be friends?"), 150));
            Assert.Contains(ExampleStart.Server.State.Friends, f => f.FriendPlayerId == orion.PlayerId && f.Status == (byte)CommonData.TypeEnums.FriendStatus.OutgoingInvite);
            Assert.Contains(ExampleStart.Server.State.Friends, f => f.FriendPlayerId == PlayerStateBuilder.VegaId && f.Status == (byte)CommonData.TypeEnums.FriendStatus.Friends);
            var row = chat.FriendListDisplayer.EntriesDisplay.GetAllEntries().OfType<FriendEntry>().FirstOrDefault(e => e.CancelNameLabel.text == orion.Name);
            Assert.NotNull(row);
            Assert.True(row.CancelContainer.gameObject.activeSelf);
            Assert.Equal("Cancel", row.CancelContainer.GetComponentInChildren<UIButton>().GetComponentInChildren<UILabel>().text);

            // Orion's invite withdrawn again from his row's cancel button, so the list stands as it was.
            EventDelegate.Execute(row.CancelContainer.GetComponentInChildren<UIButton>().onClick);
            Assert.True(ExampleStart.TickUntil(() => ExampleStart.Server.State.Friends.All(f => f.FriendPlayerId != orion.PlayerId), 150));
            Assert.Equal(exceptions, _start.Exceptions.Count);
        }

        // A player on the map asks to be friends: the chat button's badge counts his request, which
        // its row's accept button accepts; both sides hold him as a friend, and his planet, tapped on
        // the map, shows him in the friend colour.
        [Fact]
        public void AFriendRequestCountsOnTheChatButtonAndTheFriendIsMarkedOnTheMap()
        {
            _start.AtGalaxyMap();
            var exceptions = _start.Exceptions.Count;
            var badge = Chat.ChatToggler.GetComponent<UIRevamped.ChatToggleButtonNotification>().RequestCountLabel;
            Func<int> requests = () => int.TryParse(badge.text, out var count) ? count : 0;
            var before = requests();
            var ranger = ExampleStart.Server.MapPlayerCommons.Last();
            var friends = ChatSystem.FriendList.FriendList.Instance;
            ExampleStart.Server.RequestFriendship(ranger.Id);
            try
            {
                Assert.True(ExampleStart.TickUntil(() => requests() == before + 1, 150), "the badge does not count the request");
                var panel = OpenFriendManagement();
                var request = panel.RequestEntries.GetAllEntries().OfType<FriendRequestEntry>().Single(e => e.NameLabel.text == ranger.Name);
                EventDelegate.Execute(request.AcceptButton.GetComponent<UIButton>().onClick);
                panel.gameObject.SetActive(false);
                Assert.True(ExampleStart.TickUntil(() => friends.Friendstatus(ranger.Id) == CommonData.TypeEnums.FriendStatus.Friends, 150), "the request was not accepted");
                Assert.Contains(ExampleStart.Server.State.Friends, f => f.FriendPlayerId == ranger.Id && f.Status == (byte)CommonData.TypeEnums.FriendStatus.Friends);
                Assert.Equal(before, requests());

                var drawn = BattleJobTests.InArea(ranger.ClusterId, (byte)ranger.AreaId, o => o.Data.TargetId == ranger.Id);
                GalaxyMap.Manager.MapCameraHandler.MapTouchHandler.Instance.Select(drawn.transform);
                ExampleStart.Tick(2);
                Assert.Equal(drawn.FriendPlayerColor, drawn.HighlightGraphics.GetComponent<SpriteRenderer>().color);
                var name = drawn.NameText.color;
                Assert.Equal(drawn.FriendPlayerColor, new Color(name.r, name.g, name.b));
                Assert.Equal(exceptions, _start.Exceptions.Count);
            }
            finally
            {
                GalaxyMap.Manager.MapCameraHandler.MapTouchHandler.Instance.CancelSelecting();
                if (friends.HasFriendWithId(ranger.Id))
                {
                    friends.RemoveFriendRequest(ranger.Id, ok => { });
                    ExampleStart.Tick(30);
                }
            }
        }
    }
}

namespace LpClient.Tests
{
    // The player's activity log and the news box, from the galaxy map.
    [Collection("Start")]
    public class SocialFeedJobTests
    {
        readonly GalaxyMapStart _start;

        public SocialFeedJobTests(GalaxyMapStart start)
        {
            _start = start;
        }

        static List<UIRevamped.ActivityLog.ActivityLogEntry> Rows
        {
            get { return Initialization.MergeSceneInstaller.Instance.ActivityLogDisplayer.Entries.GetAllEntries().OfType<UIRevamped.ActivityLog.ActivityLogEntry>().ToList(); }
        }

        // The log shows the player's activity; an alliance invite pushed on the player's channel adds
        // its row at once, and an attack on the station its row on the refresh that notices the loot.
        [Fact]
        public void ActivityLogShowsPushedInviteAndAttack()
        {
            _start.AtGalaxyMap();
            var exceptions = _start.Exceptions.Count;
            var rows = Rows.Count;
            Assert.True(rows >= 2);

            ExampleStart.Server.InviteToAlliance(Guid.NewGuid(), "Iron Comets", PlayerStateBuilder.OrionId, "Orion");
            Assert.True(ExampleStart.TickUntil(() => Rows.Count == rows + 1, 150));
            Assert.True(Rows[0].ActionButton.gameObject.activeSelf);

            ExampleStart.Server.AttackStation(PlayerStateBuilder.OrionId, "Orion", 100);
            var controller = Initialization.MergeSceneInstaller.Instance.Container.Resolve<UIRevamped.ActivityLog.ActivityLogController>();
            GameEvents.ClientCacheRefresher.RefreshOwnPlayerCommon(activity =>
            {
                controller.Initialize(activity);
                controller.Display();
            });
            Assert.True(ExampleStart.TickUntil(() => Rows.Count == rows + 2, 150));
            Assert.False(Rows[0].ActionButton.gameObject.activeSelf);
            // The loot taken reads as lost.
            Assert.Equal("Your station was raided.", Rows[0].TextLabel.text);
            Assert.Equal(exceptions, _start.Exceptions.Count);
        }

        // Joining from an alliance invite while the player may not join: the button is disabled and
        // pressing it only explains why with a toast.
        [Fact]
        public void JoiningFromAnInviteThePlayerCannotAcceptShowsAToast()
        {
            _start.AtGalaxyMap();
            var exceptions = _start.Exceptions.Count;
            var invite = Rows.First(r => r.ActionButton.gameObject.activeSelf);
            Assert.False(invite.ActionButton.isEnabled);
            var toasts = UnityEngine.Object.FindObjectsOfType<GUI.ErrorMessage.ErrorMessage>().Length;
            var alliance = GameEvents.ClientCache.OwnPlayer.AllianceId;

            EventDelegate.Execute(invite.ActionButton.onClick);
            ExampleStart.Tick(5);

            Assert.Equal(toasts + 1, UnityEngine.Object.FindObjectsOfType<GUI.ErrorMessage.ErrorMessage>().Length);
            var why = alliance == Guid.Empty ? "Your radar's level is too low to join an alliance." : "You are already in an alliance.";
            Assert.Contains(UnityEngine.Object.FindObjectsOfType<GUI.ErrorMessage.ErrorMessage>(), t => t.GetComponent<UILabel>().text == why);
            Assert.Equal(alliance, GameEvents.ClientCache.OwnPlayer.AllianceId);
            Assert.Equal(exceptions, _start.Exceptions.Count);
        }

        // The news fetch brings the news boxes that the server holds: the global box's items and the
        // personal box's (one a friend request waiting for the player, counted at the fetch).
        [Fact]
        public void NewsFetchBringsTheServersNews()
        {
            _start.AtGalaxyMap();
            var exceptions = _start.Exceptions.Count;
            var news = Utility.Generic.Singleton<Transmission.TransmissionController>.Instance;
            Assert.Equal(ExampleStart.Server.GlobalNews.Select(n => n.Title), news.GlobalNews.Select(n => n.Title));
            var personal = ExampleStart.Server.PersonalNewsBox().Length;
            ExampleStart.Server.GlobalNews.Add(new CommonData.EntityCommons.GlobalNewsItemCommon { Title = "Relics", Message = "Relics are out.", ElementOneType = CommonData.TypeEnums.TransmissionElementType.NONE });
            ExampleStart.Server.PersonalNews.Add(new CommonData.EntityCommons.PersonalNewsItemCommon());
            try
            {
                news.FetchNews();
                Assert.True(ExampleStart.TickUntil(() => news.GlobalNews.Length == 3 && news.PersonalNews.Length == personal + 1, 150));
                Assert.Equal(new[] { "Welcome, Commander", "Alliances", "Relics" }, news.GlobalNews.Select(n => n.Title));
            }
            finally
            {
                ExampleStart.Server.GlobalNews.RemoveAt(2);
                ExampleStart.Server.PersonalNews.RemoveAt(0);
            }
            Assert.Equal(exceptions, _start.Exceptions.Count);
        }
    }
}
