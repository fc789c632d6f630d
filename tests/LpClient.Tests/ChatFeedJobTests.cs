using System;
using System.Collections.Generic;
using System.Linq;
using Common.Logic;
using CommonData.TypeEnums;
using Example;
using GameServer;
using LpClient.ChatSystem;
using LpClient.ChatSystem.UiEntries;
using LpClient.Event.EventFriendInvitation;
using LpClient.GameEvents;
using LpClient.GUI.ExtendedChat;
using LpClient.GUI.Generic.CollectionEntries;
using Xunit;

namespace LpClient.Tests
{
    // The chat's feed, the contact card's alliance invite, a friend's event invitations and the
    // invites to an event, and the personal news, from the galaxy map.
    [Collection("Start")]
    public class ChatFeedJobTests
    {
        readonly GalaxyMapStart _start;

        public ChatFeedJobTests(GalaxyMapStart start)
        {
            _start = start;
        }

        static ChatSystemCompositionRoot Chat
        {
            get { return UnityEngine.Object.FindObjectOfType<ChatSystemCompositionRoot>(); }
        }

        static FriendEntry FriendRow(string name)
        {
            return Chat.FriendListDisplayer.EntriesDisplay.GetAllEntries().OfType<FriendEntry>().FirstOrDefault(e => e.NameLabel.text == name);
        }

        static int Toasts
        {
            get { return UnityEngine.Object.FindObjectsOfType<GUI.ErrorMessage.ErrorMessage>().Length; }
        }

        // A player's contact card, opened afresh, once it shows his level.
        static ChatSystem.FriendList.CurrentFriendManagement Card(Action open, string level)
        {
            var card = Chat.CurrentFriendManagement;
            card.gameObject.SetActive(false);
            open();
            Assert.True(ExampleStart.TickUntil(() => card.Level.text == level, 150), "the card shows no level");
            return card;
        }

        // Out of an alliance, the card of Nova (a friend) shows his level and its disabled invite
        // says why; in the player's own alliance, Nova is invited from his card and Orion from the
        // card that his global chat message opens: both join the alliance on the server.
        [Fact]
        public void InvitingPlayersToTheAllianceFromTheirContactCards()
        {
            _start.AtGalaxyMap();
            var exceptions = _start.Exceptions.Count;
            AllianceJobTests.LeaveAlliance();
            var card = Card(() => FriendRow("Nova").ShowContactManagement(), "4");
            Assert.Equal("Nova", card.Name.text);
            Assert.False(card.InviteToAllianceButton.isEnabled);
            var toasts = Toasts;
            EventDelegate.Execute(card.DisabledInviteToAllianceButton.onClick);
            Assert.Equal(toasts + 1, Toasts);
            Assert.True(ExampleStart.TickUntil(() => UnityEngine.Object.FindObjectsOfType<GUI.ErrorMessage.ErrorMessage>().Any(t => t.GetComponent<UILabel>().text == "You are not in an alliance."), 5), "the toast shows no text");

            var allianceId = AllianceJobTests.OwnAlliance();
            try
            {
                card = Card(() => FriendRow("Nova").ShowContactManagement(), "4");
                Assert.True(card.InviteToAllianceButton.isEnabled);
                EventDelegate.Execute(card.InviteToAllianceButton.onClick);
                Assert.True(card.InviteSentLabel.gameObject.activeSelf);

                var orionMessage = ((ListEntries)Chat.GlobalChannelDisplayer.EntriesDisplayer).GetAllEntries().OfType<ChatMessageEntry>().First(e => e.NameLabel.text == "Orion");
                card = Card(() => EventDelegate.Execute(orionMessage.MetricButtonWidget.GetComponent<UIButton>().onClick), "6");
                Assert.Equal("Orion", card.Name.text);
                EventDelegate.Execute(card.InviteToAllianceButton.onClick);

                ExampleStart.Tick(30);
                Assert.Equal(2, AllianceJobTests.Members(allianceId).Count(m => m.PlayerId == PlayerStateBuilder.FriendId || m.PlayerId == PlayerStateBuilder.OrionId));
                Assert.True(card.InviteSentLabel.gameObject.activeSelf);
                Assert.False(card.InviteToAllianceButton.gameObject.activeSelf);
                Assert.Equal(exceptions, _start.Exceptions.Count);
            }
            finally
            {
                Chat.CurrentFriendManagement.gameObject.SetActive(false);
                AllianceJobTests.SetRole(PlayerStateBuilder.FriendId, AllianceRoleType.KickMember);
                AllianceJobTests.SetRole(PlayerStateBuilder.OrionId, AllianceRoleType.KickMember);
                AllianceJobTests.LeaveAlliance();
            }
        }

        // Orion's card is opened from his global chat message and, before his data comes back,
        // Nova's card (his data already known): Orion's reply leaves Nova's level on the card.
        [Fact]
        public void ALateReplyLeavesTheNextContactCardAlone()
        {
            _start.AtGalaxyMap();
            var exceptions = _start.Exceptions.Count;
            var card = Card(() => FriendRow("Nova").ShowContactManagement(), "4");
            ClientCache.CachedFriends.Remove(PlayerStateBuilder.OrionId);
            var orionMessage = ((ListEntries)Chat.GlobalChannelDisplayer.EntriesDisplayer).GetAllEntries().OfType<ChatMessageEntry>().First(e => e.NameLabel.text == "Orion");
            try
            {
                card.gameObject.SetActive(false);
                EventDelegate.Execute(orionMessage.MetricButtonWidget.GetComponent<UIButton>().onClick);
                FriendRow("Nova").ShowContactManagement();
                Assert.True(ExampleStart.TickUntil(() => ClientCache.CachedFriends.ContainsKey(PlayerStateBuilder.OrionId), 150), "Orion's data did not come back");
                ExampleStart.Tick(5);
                Assert.Equal("Nova", card.Name.text);
                Assert.Equal("4", card.Level.text);
                Assert.Equal(exceptions, _start.Exceptions.Count);
            }
            finally
            {
                card.gameObject.SetActive(false);
            }
        }

        // The chat's toggle button opens the chat, and a swipe right from it extends the chat with
        // the feed; an empty post is not sent; a post goes out from its input and is liked, and the
        // second post reads the lists again: both as fresh (newest first) and hot (the liked first)
        // and the liked one as trending, as the server counts them. The feed's button closes the
        // feed and opens it again, which reads another player's post made meanwhile.
        [Fact]
        public void PostingAndLikingInTheFeed()
        {
            _start.AtGalaxyMap();
            var exceptions = _start.Exceptions.Count;
            var toggler = Chat.ChatToggler;
            var feed = toggler.ExtendedChatContainer.GetComponentInChildren<ExtendedChatDisplay>(true);
            var input = feed.GetComponentInChildren<NewPostInputContainer>(true);
            var posts = ExampleStart.Server.Feed().Length;
            try
            {
                EventDelegate.Execute(toggler.GetComponent<UIButton>().onClick);
                Assert.True(toggler.IsChatShowing);
                SwipeRight();
                Assert.True(feed.gameObject.activeInHierarchy, "the feed did not show");
                input.PostInputLabel.text = string.Empty;
                input.SubmitPost();
                ExampleStart.Tick(30);
                Assert.Equal(posts, ExampleStart.Server.Feed().Length);

                input.PostInputLabel.text = "First light over cluster one";
                input.SubmitPost();
                Assert.True(ExampleStart.TickUntil(() => Texts(feed.FreshPostEntries).Contains("First light over cluster one"), 150), "the first post did not show");
                var first = Entries(feed.FreshPostEntries).First(e => e.PostContentLabel.text == "First light over cluster one");
                first.ToggleVote();
                Assert.True(ExampleStart.TickUntil(() => first.PostScoreLabel.text == "1", 150), "the like did not count");
                Assert.True(first.UnVoteContainer.gameObject.activeSelf);
                input.PostInputLabel.text = "Anyone for a raid?";
                input.SubmitPost();
                Assert.True(ExampleStart.TickUntil(() => Texts(feed.FreshPostEntries).FirstOrDefault() == "Anyone for a raid?", 150), "the second post did not show");
                Assert.Equal(string.Empty, input.PostInput.value);

                Assert.Equal(new[] { "Anyone for a raid?", "First light over cluster one" }, Texts(feed.FreshPostEntries).Take(2));
                Assert.Equal("First light over cluster one", Texts(feed.HotPostEntries).First());
                Assert.Equal(new[] { "First light over cluster one" }, Texts(feed.TrendPostEntries));
                Assert.True(Entries(feed.HotPostEntries).First().UnVoteContainer.gameObject.activeSelf);
                var server = ExampleStart.Server.Feed();
                Assert.Equal(posts + 2, server.Length);
                Assert.Equal(1, server.Single(p => p.Text == "First light over cluster one").LikeCount);
                Assert.Equal(0, server.Single(p => p.Text == "Anyone for a raid?").LikeCount);

                // The chat's feed button folds the feed in; another player posts meanwhile, and the
                // button, pressed again, shows the feed with its lists read again as the server
                // holds them, his post at the head.
                var feedButton = toggler.ChatClientContainer.GetComponentInChildren<UIButton>(true);
                EventDelegate.Execute(feedButton.onClick);
                Assert.False(feed.gameObject.activeInHierarchy);
                Assert.False(toggler.IsExtendedChatEnabled);
                ExampleStart.Server.PostFeed("Cluster two is quiet", ExampleStart.Server.MapPlayerCommons.Last().Id);
                EventDelegate.Execute(feedButton.onClick);
                Assert.True(feed.gameObject.activeInHierarchy);
                Assert.True(ExampleStart.TickUntil(() => Texts(feed.FreshPostEntries).FirstOrDefault() == "Cluster two is quiet", 150), "the feed did not read its lists again");
                Assert.Equal(ExampleStart.Server.Feed().Select(p => p.Text).Take(Texts(feed.FreshPostEntries).Count), Texts(feed.FreshPostEntries));
                Assert.Equal(new[] { "First light over cluster one" }, Texts(feed.TrendPostEntries));
                Assert.True(Entries(feed.HotPostEntries).First().UnVoteContainer.gameObject.activeSelf);
            }
            finally
            {
                toggler.SetExtendedChat(false);
                toggler.SetChat(false);
                ExampleStart.Tick(30);
            }
            Assert.Equal(exceptions, _start.Exceptions.Count);
        }

        // The chat's toggle button opens the chat, its feed button folds the feed out and in again,
        // and the toggle button closes the chat: it slides back to where it started.
        [Fact]
        public void TheChatSlidesBackAfterItsFeedWasFoldedOutAndIn()
        {
            _start.AtGalaxyMap();
            var exceptions = _start.Exceptions.Count;
            var toggler = Chat.ChatToggler;
            var toggle = toggler.GetComponent<UIButton>();
            var feedButton = toggler.ChatClientContainer.GetComponentInChildren<UIButton>(true);
            var start = toggler.ChatClientContainer.localPosition;
            try
            {
                foreach (var button in new[] { toggle, feedButton, feedButton, toggle })
                {
                    EventDelegate.Execute(button.onClick);
                    ExampleStart.Tick(30);
                }
                Assert.False(toggler.IsChatShowing);
                Assert.Equal(start, toggler.ChatClientContainer.localPosition);
            }
            finally
            {
                toggler.SetExtendedChat(false);
                toggler.SetChat(false);
                ExampleStart.Tick(30);
            }
            Assert.Equal(exceptions, _start.Exceptions.Count);
        }

        // A player's swipe to the right that starts on the chat's toggle button, as TouchKit hands
        // it to the recognizer of the chat's swipe handler.
        static void SwipeRight()
        {
            var flags = System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance;
            var recognizers = (List<TKAbstractGestureRecognizer>)typeof(TouchKit).GetField("_gestureRecognizers", flags).GetValue(TouchKit.instance);
            var swipe = recognizers.OfType<TKSwipeRecognizer>().Single();
            swipe.completedSwipeDirection = TKSwipeDirection.Right;
            swipe.startPoint = new UnityEngine.Vector2(20, UnityEngine.Screen.height / 2);
            ((Action<TKSwipeRecognizer>)typeof(TKSwipeRecognizer).GetField("gestureRecognizedEvent", flags).GetValue(swipe))(swipe);
        }

        static List<FeedPostEntry> Entries(ListEntries list)
        {
            return list.GetAllEntries().OfType<FeedPostEntry>().Where(e => e.gameObject.activeSelf).ToList();
        }

        static List<string> Texts(ListEntries list)
        {
            return Entries(list).Select(e => e.PostContentLabel.text).ToList();
        }

        // Lyra's friend request refused from its row's reject button: the personal news fetched next holds
        // one item fewer, as the server counts them at each fetch.
        [Fact]
        public void PersonalNewsFollowTheFriendRequests()
        {
            _start.AtGalaxyMap();
            var exceptions = _start.Exceptions.Count;
            var news = Utility.Generic.Singleton<Transmission.TransmissionController>.Instance;
            var personal = ExampleStart.Server.PersonalNewsBox().Length;
            var panel = ChatJobTests.OpenFriendManagement();
            try
            {
                // The requests tab's button shows the requests in place of the search's rows.
                EventDelegate.Execute(panel.RequestTab.GetComponent<UIButton>().onClick);
                Assert.True(panel.RequestEntries.gameObject.activeSelf && !panel.SearchEntries.gameObject.activeSelf);
                var request = panel.RequestEntries.GetAllEntries().OfType<FriendRequestEntry>().FirstOrDefault(e => e.NameLabel.text == "Lyra");
                Assert.NotNull(request);
                EventDelegate.Execute(request.RejectButton.GetComponent<UIButton>().onClick);
            }
            finally
            {
                EventDelegate.Execute(panel.SearchTab.GetComponent<UIButton>().onClick);
                panel.gameObject.SetActive(false);
            }
            Assert.True(ExampleStart.TickUntil(() => ExampleStart.Server.State.Friends.Any(f => f.FriendPlayerId == PlayerStateBuilder.LyraId && f.Status == (byte)FriendStatus.RejectedFriend), 150));

            news.FetchNews();
            Assert.True(ExampleStart.TickUntil(() => news.PersonalNews.Length == personal - 1, 150), "the news still count the refused request");
            Assert.Equal(ExampleStart.Server.PersonalNewsBox().Length, news.PersonalNews.Length);
            Assert.Equal(exceptions, _start.Exceptions.Count);
        }

        // Nova invites the player to the big event: his friend row's join button joins it, and the
        // event's view shows with the event's chat (the chat follows the state); there the event's
        // invite dialog holds Nova as invited already, and the player invites Altair and Deneb.
        // Nova's invitation in their private chat brings the player to the event again; an
        // invitation to an event that ended leaves its join button disabled, and pressing it says so.
        [Fact]
        public void AFriendsEventInvitationIsJoinedAndOtherFriendsInvited()
        {
            _start.AtGalaxyMap();
            var exceptions = _start.Exceptions.Count;
            var big = ExampleStart.Server.BigEvent;
            var areaId = new ClusterLogicInstance().GetReservedAreaTable(big.ClusterId)[AreaType.Event][big.EventAreaIndex];
            var radar = EventJobTests.AddRadar();
            var chat = Chat;
            try
            {
                ExampleStart.Server.InviteToEvent(PlayerStateBuilder.FriendId, "Nova", big.Event, big.ClusterId, areaId);
                Assert.True(ExampleStart.TickUntil(() => FriendRow("Nova").JoinEventButton.gameObject.activeSelf, 150), "the invitation did not come");
                EventDelegate.Execute(FriendRow("Nova").JoinEventButton.onClick);
                Assert.True(ExampleStart.TickUntilLoaded(GameState.GameState.View, 600), "the event's view did not load");
                Assert.Contains(big.Participants, p => p.PlayerId == ClientCache.OwnPlayer.Id);
                Assert.True(ClientCache.EventCache.IsPlayerParticipatingInEvent(big.Event.EventId));
                Assert.Equal(big.Event.EventId, ClientCache.AttackCache.GalaxyObject.TargetId);
                Assert.False(chat.NormalChat.activeSelf);
                Assert.True(chat.EventChat.activeSelf);

                // The view's invite button opens the event's invite dialog.
                var dialog = chat.GetComponentInChildren<EventFriendInviteController>(true);
                var inviteButton = UnityEngine.Object.FindObjectOfType<NewInputSystem.SceneHandlers.EventInteractionHandler>().EventInviteButton;
                Assert.True(inviteButton.gameObject.activeInHierarchy);
                Assert.Equal("Invite friends", inviteButton.GetComponentInChildren<UILabel>().text);
                EventDelegate.Execute(inviteButton.GetComponent<UIButton>().onClick);
                Assert.True(dialog.gameObject.activeInHierarchy);
                try
                {
                    // A search for a name that no friend has lists none.
                    dialog.GetFriends("Zed");
                    Assert.Null(InviteRow(dialog, "Nova"));
                    dialog.GetFriends(string.Empty);

                    // Nova, who invited the player to this event, stands invited: his disabled
                    // button sends nothing. Altair and Deneb are invited from their rows.
                    var friends = new[] { PlayerStateBuilder.FriendId, PlayerStateBuilder.AltairId, PlayerStateBuilder.DenebId };
                    var channels = friends.Select(f => PusherChannelResolver.GetPlayerChatChannelName(ClientCache.OwnPlayer.Id, f)).ToArray();
                    var sent = channels.Select(c => ExampleStart.Server.ChatMessages(c).Length).ToArray();
                    Assert.False(InviteRow(dialog, "Nova").InviteButton.isEnabled);
                    InviteRow(dialog, "Nova").InviteButton.SendMessage("OnClick");
                    InviteRow(dialog, "Altair").InviteButton.SendMessage("OnClick");
                    InviteRow(dialog, "Deneb").InviteButton.SendMessage("OnClick");
                    Assert.True(ExampleStart.TickUntil(() => Enumerable.Range(1, 2).All(i => ExampleStart.Server.ChatMessages(channels[i]).Length == sent[i] + 1), 150), "the invites did not reach the server");
                    Assert.Equal(sent[0], ExampleStart.Server.ChatMessages(channels[0]).Length);
                    foreach (var channel in channels.Skip(1))
                    {
                        Assert.Equal((int)ChatMessageType.EventInvite, ExampleStart.Server.ChatMessages(channel)[0].MessageType);
                        Assert.Equal(ClientCache.OwnPlayer.Id, ExampleStart.Server.ChatMessages(channel)[0].PlayerId);
                    }
                    Assert.All(new[] { "Nova", "Altair", "Deneb" }, name => Assert.False(InviteRow(dialog, name).InviteButton.isEnabled));
                    Assert.All(friends, f => Assert.True(ClientCache.EventCache.GetEventDataCache(big.Event.EventId).EventInviteCache.IsAlreadyInvited(f)));
                }
                finally
                {
                    dialog.gameObject.SetActive(false);
                }
                _start.AtGalaxyMap();
                Assert.True(chat.NormalChat.activeSelf);

                // Nova's invitation in their private chat: its join button scouts the joined event.
                chat.ChatToggler.SetChat(true);
                FriendRow("Nova").DisplayChatChannel();
                var invitation = Invitations(chat).Last();
                Assert.True(invitation.ActionButton.isEnabled);
                invitation.ActionClick();
                Assert.True(ExampleStart.TickUntilLoaded(GameState.GameState.View, 600), "the event's view did not load again");
                Assert.Equal(big.Event.EventId, ClientCache.AttackCache.GalaxyObject.TargetId);
                _start.AtGalaxyMap();

                // An invitation to an event that ended: no join button on the row, and the chat's
                // disabled one explains.
                var ended = new CommonData.EntityCommons.EventCommon { EventId = Guid.NewGuid(), EventSubType = big.Event.EventSubType, StartTime = DateTime.UtcNow.AddDays(-30) };
                var invitations = Invitations(chat).Count;
                ExampleStart.Server.InviteToEvent(PlayerStateBuilder.FriendId, "Nova", ended, big.ClusterId, areaId);
                chat.ChatToggler.SetChat(true);
                FriendRow("Nova").DisplayChatChannel();
                Assert.True(ExampleStart.TickUntil(() => Invitations(chat).Count == invitations + 1, 150), "the second invitation did not come");
                Assert.False(FriendRow("Nova").JoinEventButton.gameObject.activeSelf);
                var late = Invitations(chat).Single(e => !e.ActionButton.isEnabled);
                var toasts = Toasts;
                late.ActionDisabledClick();
                Assert.Equal(toasts + 1, Toasts);
                Assert.True(ExampleStart.TickUntil(() => UnityEngine.Object.FindObjectsOfType<GUI.ErrorMessage.ErrorMessage>().Any(t => t.GetComponent<UILabel>().text == "This event is over."), 5), "the toast shows no text");
                Assert.Equal(GameState.GameState.GalaxyMap, GameState.GameStateManager.Instance.CurrentState());
                Assert.Equal(exceptions, _start.Exceptions.Count);
            }
            finally
            {
                chat.ChatToggler.SetChat(false);
                ClientCache.OwnBuildings.Remove(radar);
                _start.AtGalaxyMap();
            }
        }

        // A friend's row in the event's invite dialog, as it shows.
        static FriendInviteEntry InviteRow(EventFriendInviteController dialog, string name)
        {
            return dialog.FriendInviteEntries.GetAllEntries().OfType<FriendInviteEntry>().SingleOrDefault(e => e.gameObject.activeSelf && e.NameLabel.text == name);
        }

        // The event invitations that the private chat shows.
        static List<ChatMessageEntry> Invitations(ChatSystemCompositionRoot chat)
        {
            return ((ListEntries)chat.FriendChannelDisplayer.EntriesDisplayer).GetAllEntries().OfType<ChatMessageEntry>()
                .Where(e => e.gameObject.activeSelf && e.ActionButtonContainer.gameObject.activeSelf).ToList();
        }
    }
}
