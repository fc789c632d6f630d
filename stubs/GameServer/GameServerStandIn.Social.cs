// Part of the game-server stand-in: chat, friends, the player's activity and the news boxes. Chat
// messages are kept per channel and published on the channel through the in-process Pusher broker,
// as the game server triggers Pusher; friends and activity live in the player's state.
using System;
using System.Collections.Generic;
using System.Linq;
using Common;
using Common.Logic;
using Common.NetworkCodes;
using CommonData;
using CommonData.EntityCommons;
using CommonData.TypeEnums;
using CommonData.TypeEnums.Events;
using ExitGames.Client.Photon;
using PusherClient;

namespace GameServer
{
    public partial class GameServerStandIn
    {
        const string ChatMessageEvent = "chat:message";
        const int ChatMessagesToGet = 50;

        // Players the one player meets in chat and friend search (the friends in the state among them).
        public static readonly PlayerNameCommon[] ChatPlayers =
        {
            new PlayerNameCommon { PlayerId = PlayerStateBuilder.FriendId, Name = "Nova", NameSuffix = 1 },
            new PlayerNameCommon { PlayerId = PlayerStateBuilder.OrionId, Name = "Orion", NameSuffix = 1 },
            new PlayerNameCommon { PlayerId = PlayerStateBuilder.VegaId, Name = "Vega", NameSuffix = 1 },
            new PlayerNameCommon { PlayerId = PlayerStateBuilder.LyraId, Name = "Lyra", NameSuffix = 1 },
            new PlayerNameCommon { PlayerId = PlayerStateBuilder.AltairId, Name = "Altair", NameSuffix = 1 },
            new PlayerNameCommon { PlayerId = PlayerStateBuilder.DenebId, Name = "Deneb", NameSuffix = 1 },
        };

        // Each channel's messages, newest first.
        readonly Dictionary<string, List<ChatMessageCommon>> _chatMessages = new Dictionary<string, List<ChatMessageCommon>>();

        partial void RegisterSocialOperations()
        {
            _operations[MessageSubCode.GetChatData] = r => GetChatData((string[])r.Parameters[(byte)ParameterCode.ChannelName], (string)r.Parameters[(byte)ParameterCode.SocketId]);
            _operations[MessageSubCode.GetChatHistory] = r => ChatHistory((string)r.Parameters[(byte)ParameterCode.ChannelName]);
            _operations[MessageSubCode.PublishMessage] = r => PublishMessage((string)r.Parameters[(byte)ParameterCode.ChannelName], (string)r.Parameters[(byte)ParameterCode.Message], (string)r.Parameters[(byte)ParameterCode.SocketId]);
            _operations[MessageSubCode.GetFriends] = r => GetFriends(r.Parameters.ContainsKey((byte)ParameterCode.JustInvited) && (bool)r.Parameters[(byte)ParameterCode.JustInvited]);
            _operations[MessageSubCode.GetFriendByName] = r => ChatPlayers.Where(p => p.Name.IndexOf((string)r.Parameters[(byte)ParameterCode.Name], StringComparison.OrdinalIgnoreCase) >= 0).ToArray();
            _operations[MessageSubCode.FriendOperation] = r => FriendOperation((Guid)r.Parameters[(byte)ParameterCode.PlayerId], (FriendOperationType)(byte)r.Parameters[101]);
            _operations[MessageSubCode.GetPlayerActivity] = r => (Guid)r.Parameters[(byte)ParameterCode.TargetPlayerId] == _state.Player.Id ? _state.PlayerActivity : new PlayerActivityCommon();
            _operations[MessageSubCode.GetGlobalNewsBox] = r => GlobalNews.Select(SerializationMethods.Serialize).ToArray();
            _operations[MessageSubCode.GetPersonalNewsBox] = r => PersonalNewsBox().Select(SerializationMethods.Serialize).ToArray();
            _operations[MessageSubCode.PostFeed] = r => PostFeed((string)r.Parameters[(byte)ParameterCode.Message]);
            _operations[MessageSubCode.VoteFeedPost] = r => VoteFeedPost((Guid)r.Parameters[(byte)ParameterCode.TargetId], (bool)r.Parameters[(byte)ParameterCode.VoteType]);
            _operations[MessageSubCode.GetFreshFeed] = r => FreshFeed(r.Parameters.ContainsKey((byte)ParameterCode.LatestFetchedPostTimestamp) ? DateTimeHelpers.DateTimeFromTicksString((string)r.Parameters[(byte)ParameterCode.LatestFetchedPostTimestamp]) : DateTime.MinValue);
            _operations[MessageSubCode.GetHotFeed] = r => RankedFeed(p => true, p => p.HotScore, r);
            _operations[MessageSubCode.GetTrendFeed] = r => RankedFeed(p => p.TrendingScore > 0, p => p.TrendingScore, r);
            _operations[MessageSubCode.GetFeedPersonalLikes] = r => _feedPosts.Where(p => p.Votes.ContainsKey(_state.Player.Id)).Select(p => p.Post.FeedPostId).ToArray();
            _operations[MessageSubCode.InviteToEvent] = r => InviteFriendToEvent((Guid)r.Parameters[(byte)ParameterCode.EventId], (Guid)r.Parameters[(byte)ParameterCode.TargetPlayerId], (string)r.Parameters[(byte)ParameterCode.SocketId]);
            // The players of chat and friend search as the server knows them (GetPlayer, and an
            // alliance's invite of one of them).
            foreach (var player in ChatPlayers)
            {
                _players[player.PlayerId] = new PlayerCommon { Id = player.PlayerId, Name = player.Name, Level = PlayerStateBuilder.SocialPlayerLevel(player.PlayerId) };
                _otherPlayers[player.PlayerId] = new OtherPlayer { Name = player.Name, Level = (byte)_players[player.PlayerId].Level };
            }
            foreach (var channel in PlayerStateBuilder.ChatHistory(_state.Player.Id))
            {
                ChannelMessages(channel.Key).AddRange(channel.Value);
            }
        }

        // The news of the whole game and of this player.
        public readonly List<GlobalNewsItemCommon> GlobalNews = new List<GlobalNewsItemCommon>
        {
            new GlobalNewsItemCommon { PostTime = new DateTime(2020, 1, 1, 0, 0, 0, DateTimeKind.Utc), Title = "Welcome, Commander", Message = "The galaxy awaits.", ElementOneType = TransmissionElementType.NONE, PostTimeEnabled = true, ButtonText = "OK" },
            new GlobalNewsItemCommon { PostTime = new DateTime(2020, 1, 2, 0, 0, 0, DateTimeKind.Utc), Title = "Alliances", Message = "Join an alliance to build stations together.", ElementOneType = TransmissionElementType.NONE, PostTimeEnabled = true, ButtonText = "OK" },
        };

        // The player's own news besides his friend requests.
        public readonly List<PersonalNewsItemCommon> PersonalNews = new List<PersonalNewsItemCommon>();

        // The personal news box at each fetch: an item for each friend request that waits for the
        // player (a pending friend request, the one kind of personal news item, whose contract puts
        // no field on the wire), and the other personal news.
        public PersonalNewsItemCommon[] PersonalNewsBox()
        {
            return (_state.Friends ?? new FriendCommon[0]).Where(f => f.Status == (byte)FriendStatus.IncomingInvite)
                .Select(f => new PersonalNewsItemCommon()).Concat(PersonalNews).ToArray();
        }

        // The global channel with its newest messages, and each asked alliance or friend channel with
        // its messages and (once the player's socket is known) its Pusher authorization.
        ChatDataCommon GetChatData(string[] channelNames, string socketId)
        {
            var globalName = PusherChannelResolver.GetGlobalChannelName();
            var channels = (channelNames ?? new string[0]).Select(name => new ChatChannelDataCommon
            {
                TargetId = PusherChannelResolver.GetChannelType(name) == PusherChannelType.PlayerChat
                    ? PusherChannelResolver.SolveOtherPlayerIdFromChannel(_state.Player.Id, name)
                    : PusherChannelResolver.SolveIdFromChannel(name),
                Auth = string.IsNullOrEmpty(socketId) ? string.Empty : AuthenticateForChannel(name, socketId),
                Messages = ChatHistory(name),
            }).ToArray();
            return new ChatDataCommon
            {
                GlobalChatChannelData = new GlobalChatChannelDataCommon
                {
                    ChannelName = globalName,
                    SerializedMessages = ChatHistory(globalName).Select(SerializationMethods.Serialize).ToArray()
                },
                ChatChannelDatas = channels
            };
        }

        ChatMessageCommon[] ChatHistory(string channelName)
        {
            return string.IsNullOrEmpty(channelName) ? null : ChannelMessages(channelName).Take(ChatMessagesToGet).ToArray();
        }

        List<ChatMessageCommon> ChannelMessages(string channelName)
        {
            List<ChatMessageCommon> messages;
            if (!_chatMessages.TryGetValue(channelName, out messages))
            {
                messages = new List<ChatMessageCommon>();
                _chatMessages.Add(channelName, messages);
            }
            return messages;
        }

        // The player's message: kept on its channel and pushed to everyone on it but the sender's own
        // socket (the client shows its own message at once).
        object PublishMessage(string channelName, string message, string socketId)
        {
            if (string.IsNullOrEmpty(channelName) || message == null)
            {
                return null;
            }
            Publish(channelName, _state.Player.Id, _state.Player.Name, message, socketId);
            return true;
        }

        // Another player's chat message on a channel, as the game server passes it on.
        public void PublishChat(string channelName, Guid playerId, string playerName, string message)
        {
            Publish(channelName, playerId, playerName, message, null);
        }

        void Publish(string channelName, Guid playerId, string playerName, string message, string excludedSocketId)
        {
            var chatMessage = PlayerStateBuilder.ChatMessage(playerId, playerName, message, DateTime.UtcNow);
            ChannelMessages(channelName).Insert(0, chatMessage);
            PusherBroker.Publish(channelName, ChatMessageEvent, chatMessage.Message, excludedSocketId);
        }

        // The messages of one channel, as its subscribers hold them.
        public ChatMessageCommon[] ChatMessages(string channelName)
        {
            return ChannelMessages(channelName).ToArray();
        }

        FriendCommon[] GetFriends(bool justInvited)
        {
            var friends = _state.Friends ?? new FriendCommon[0];
            return justInvited ? friends.Where(f => f.Status == (byte)FriendStatus.IncomingInvite).ToArray() : friends;
        }

        // A friend operation of the player on another player that this server knows: an invite adds him as an
        // outgoing invite, an answer or block changes the status, a cancel or remove drops him.
        object FriendOperation(Guid playerId, FriendOperationType operation)
        {
            PlayerCommon other;
            if (!_players.TryGetValue(playerId, out other))
            {
                throw new RefusedException(ErrorCode.NotFound);
            }
            var friends = (_state.Friends ?? new FriendCommon[0]).ToList();
            var friend = friends.FirstOrDefault(f => f.FriendPlayerId == playerId);
            switch (operation)
            {
                case FriendOperationType.NewInvite:
                    if (friend == null)
                    {
                        friend = new FriendCommon { FriendPlayerId = playerId, FriendName = other.Name };
                        friends.Add(friend);
                    }
                    friend.Status = (byte)FriendStatus.OutgoingInvite;
                    break;
                case FriendOperationType.AcceptInvite:
                case FriendOperationType.RejectInvite:
                case FriendOperationType.BlockPlayer:
                    if (friend == null)
                    {
                        throw new RefusedException(ErrorCode.NotFound);
                    }
                    friend.Status = (byte)(operation == FriendOperationType.AcceptInvite ? FriendStatus.Friends
                        : operation == FriendOperationType.RejectInvite ? FriendStatus.RejectedFriend : FriendStatus.BlockedFriend);
                    break;
                default:
                    friends.Remove(friend);
                    break;
            }
            _state.Friends = friends.ToArray();
            return true;
        }

        // Another player that this server knows asks the one player to be friends: the request waits
        // among the player's friends and is pushed on the player's own channel.
        public void RequestFriendship(Guid playerId)
        {
            var friends = (_state.Friends ?? new FriendCommon[0]).Where(f => f.FriendPlayerId != playerId).ToList();
            friends.Add(new FriendCommon { FriendPlayerId = playerId, FriendName = _players[playerId].Name, Status = (byte)FriendStatus.IncomingInvite });
            _state.Friends = friends.ToArray();
            PusherBroker.Publish(PusherChannelResolver.GetPlayerPersonalChannelName(_state.Player.Id),
                PusherChannelResolver.GetEventName(NetworkEventType.FriendsUpdate),
                MiniJSON.Json.Serialize(new Dictionary<string, object> { { "FriendId", playerId.ToString() }, { "OperationType", (int)FriendOperationType.NewInvite } }));
        }

        // Another player invites the one player into his alliance: the invite joins the player's
        // activity and is pushed on the player's own channel.
        public void InviteToAlliance(Guid allianceId, string allianceName, Guid inviterId, string inviterName)
        {
            var invite = new PlayerAllianceInvite
            {
                AllianceId = allianceId, AllianceName = allianceName, InviterId = inviterId, InviterName = inviterName,
                TargetPlayerId = _state.Player.Id, TargetName = _state.Player.Name, SentTime = DateTime.UtcNow
            };
            var activities = (_state.PlayerActivity.Activities ?? new PlayerActivityEntry[0]).ToList();
            activities.Add(new PlayerActivityEntry { Type = (byte)PlayerActivityType.Alliance, Content = SerializationMethods.Serialize(invite) });
            _state.PlayerActivity.Activities = activities.ToArray();
            PusherBroker.Publish(PusherChannelResolver.GetPlayerPersonalChannelName(_state.Player.Id),
                PusherChannelResolver.GetEventName(NetworkEventType.AllianceInvitation),
                MiniJSON.Json.Serialize(new Dictionary<string, object>
                {
                    { "AllianceId", allianceId.ToString() }, { "AllianceName", allianceName },
                    { "InviterId", inviterId.ToString() }, { "InviterName", inviterName },
                    { "TargetPlayerId", _state.Player.Id.ToString() }, { "TargetName", _state.Player.Name },
                }));
        }

        // The feed's posts, newest first, each with its likes (who liked it, and when).
        class FeedPost
        {
            public FeedPostCommon Post;
            public readonly Dictionary<Guid, DateTime> Votes = new Dictionary<Guid, DateTime>();
        }

        const int FeedPostsToGet = 20;
        readonly List<FeedPost> _feedPosts = new List<FeedPost>();

        // The player's post (or that of another player that this server knows), at the head of the
        // fresh feed; an empty post is refused.
        public object PostFeed(string message, Guid? playerId = null)
        {
            if (string.IsNullOrEmpty(message))
            {
                return null;
            }
            var player = playerId.HasValue ? _players[playerId.Value] : _state.Player;
            _feedPosts.Insert(0, new FeedPost
            {
                Post = new FeedPostCommon { FeedPostId = Guid.NewGuid(), PostTimestamp = DateTime.UtcNow, PlayerId = player.Id, PlayerName = player.Name, Text = message, ClusterId = player.ClusterId, AllianceId = player.AllianceId }
            });
            return true;
        }

        // The player likes a post or takes his like back.
        object VoteFeedPost(Guid postId, bool like)
        {
            var post = _feedPosts.FirstOrDefault(p => p.Post.FeedPostId == postId);
            if (post == null)
            {
                throw new RefusedException(ErrorCode.NotFound);
            }
            if (like)
            {
                post.Votes[_state.Player.Id] = DateTime.UtcNow;
            }
            else
            {
                post.Votes.Remove(_state.Player.Id);
            }
            return true;
        }

        // The posts with their likes counted and scored as now: hot weighs all likes by the post's
        // age, trending counts the likes of the last day.
        IEnumerable<FeedPostCommon> ScoredFeed()
        {
            var now = DateTime.UtcNow;
            foreach (var post in _feedPosts)
            {
                post.Post.LikeCount = post.Votes.Count;
                post.Post.HotScore = post.Votes.Count / Math.Pow((now - post.Post.PostTimestamp).TotalHours + 2, 1.5);
                post.Post.TrendingScore = post.Votes.Values.Count(t => now - t < TimeSpan.FromDays(1));
                yield return post.Post;
            }
        }

        // The feed's posts as it holds them, newest first.
        public FeedPostCommon[] Feed()
        {
            return ScoredFeed().ToArray();
        }

        // The fresh feed: the newest posts, after the given time.
        FeedPostCommon[] FreshFeed(DateTime after)
        {
            return ScoredFeed().Where(p => p.PostTimestamp > after).Take(FeedPostsToGet).ToArray();
        }

        // The hot feed (every post) or the trending one (the posts liked in the last day): best
        // first, from the asked rank on.
        FeedPostCommon[] RankedFeed(Func<FeedPostCommon, bool> scored, Func<FeedPostCommon, double> score, OperationRequest request)
        {
            var fromRank = request.Parameters.ContainsKey((byte)ParameterCode.RankId) ? (int)request.Parameters[(byte)ParameterCode.RankId] : 0;
            return ScoredFeed().Where(scored).OrderByDescending(score).Skip(fromRank).Take(FeedPostsToGet).ToArray();
        }

        // The player invites a friend to an event he is in: the invite goes on their private
        // channel (kept as its message and pushed to the friend), as a friend's invite comes.
        object InviteFriendToEvent(Guid eventId, Guid friendId, string socketId)
        {
            var invited = (_state.ParticipatedEvents ?? new EventDataCommon[0]).FirstOrDefault(e => e.EventId == eventId);
            if (invited == null || !(_state.Friends ?? new FriendCommon[0]).Any(f => f.FriendPlayerId == friendId && f.Status == (byte)FriendStatus.Friends))
            {
                throw new RefusedException(ErrorCode.OperationDenied);
            }
            PublishEventInvite(_state.Player.Id, _state.Player.Name, friendId, invited.EventId, invited.EventSubType, invited.GalaxyPositionData.ClusterId, invited.GalaxyPositionData.AreaId, invited.StartTime, socketId);
            return true;
        }

        // A friend invites the one player to an event: the invite comes on their private channel.
        public void InviteToEvent(Guid friendId, string friendName, EventCommon invited, Guid clusterId, int areaId)
        {
            PublishEventInvite(friendId, friendName, friendId, invited.EventId, (EventSubType)invited.EventSubType, clusterId, areaId, invited.StartTime, null);
        }

        void PublishEventInvite(Guid inviterId, string inviterName, Guid friendId, Guid eventId, EventSubType subType, Guid clusterId, int areaId, DateTime startTime, string excludedSocketId)
        {
            var channelName = PusherChannelResolver.GetPlayerChatChannelName(_state.Player.Id, friendId);
            var message = MiniJSON.Json.Serialize(new Dictionary<string, object>
            {
                { "EventId", eventId.ToString() }, { "ClusterId", clusterId.ToString() }, { "AreaId", areaId },
                { "StartTimeTicks", startTime.Ticks.ToString() }, { "PlayerName", inviterName }, { "EventSubType", (int)subType },
            });
            ChannelMessages(channelName).Insert(0, new ChatMessageCommon { PlayerId = inviterId, MessageType = (int)ChatMessageType.EventInvite, Ticks = DateTimeHelpers.GetTicksFromMaxValue(DateTime.UtcNow), Message = message });
            PusherBroker.Publish(channelName, PusherChannelResolver.GetEventName(NetworkEventType.PlayEvent), message, excludedSocketId);
        }

        // Another player attacks the one player's station and wins: the loot leaves the player's
        // credits and the attack joins his activity (the client sees it on its next refresh).
        public void AttackStation(Guid attackerId, string attackerName, int creditLoot)
        {
            _state.Player.Credit -= creditLoot;
            var attacks = (_state.PlayerActivity.Attacks ?? new AttackCommon[0]).ToList();
            attacks.Add(PlayerStateBuilder.Attack(_state.Player.Id, attackerId, attackerName, true, creditLoot, DateTime.UtcNow));
            _state.PlayerActivity.Attacks = attacks.ToArray();
        }
    }
}
