// Part of the game-server stand-in's player state: three friends and two friend requests, the player's activity (an attack on
// the station with its recorded battle, an older one of another replay version, an alliance invite) and the global chat's first messages.
using System;
using System.Collections.Generic;
using System.Linq;
using Common;
using Common.Logic;
using CommonData;
using CommonData.EntityCommons;
using CommonData.TypeEnums;

namespace GameServer
{
    public static partial class PlayerStateBuilder
    {
        public static readonly Guid FriendId = new Guid("5f0c6a52-2d3e-4b8e-9a61-0c2f3d4e5a30");
        public static readonly Guid OrionId = new Guid("5f0c6a52-2d3e-4b8e-9a61-0c2f3d4e5a31");
        public static readonly Guid VegaId = new Guid("5f0c6a52-2d3e-4b8e-9a61-0c2f3d4e5a32");
        public static readonly Guid LyraId = new Guid("5f0c6a52-2d3e-4b8e-9a61-0c2f3d4e5a33");
        public static readonly Guid AltairId = new Guid("5f0c6a52-2d3e-4b8e-9a61-0c2f3d4e5a34");
        public static readonly Guid DenebId = new Guid("5f0c6a52-2d3e-4b8e-9a61-0c2f3d4e5a35");

        static partial void AddSocial(InitialDataCommon state, DateTime now)
        {
            state.Friends = new[]
            {
                new FriendCommon { FriendPlayerId = FriendId, FriendName = "Nova", Status = (byte)FriendStatus.Friends },
                new FriendCommon { FriendPlayerId = AltairId, FriendName = "Altair", Status = (byte)FriendStatus.Friends },
                new FriendCommon { FriendPlayerId = DenebId, FriendName = "Deneb", Status = (byte)FriendStatus.Friends },
                new FriendCommon { FriendPlayerId = VegaId, FriendName = "Vega", Status = (byte)FriendStatus.IncomingInvite },
                new FriendCommon { FriendPlayerId = LyraId, FriendName = "Lyra", Status = (byte)FriendStatus.IncomingInvite },
            };
            var invite = new PlayerAllianceInvite
            {
                AllianceId = new Guid("5f0c6a52-2d3e-4b8e-9a61-0c2f3d4e5a40"), AllianceName = "Star Wardens",
                InviterId = FriendId, InviterName = "Nova", TargetPlayerId = state.Player.Id, TargetName = state.Player.Name, SentTime = now
            };
            // Orion's attack on the station, its battle recorded (PlayerStateBuilder.Replays.cs) and kept
            // beside it for the server's replay.
            var attack = Attack(state.Player.Id, OrionId, "Orion", false, 0, now);
            var battle = RecordAttack(state, attack);
            // Vega's attack of the day before, recorded by the client before this one's replay
            // version: the server keeps no battle of it that this client could play.
            var older = Attack(state.Player.Id, VegaId, "Vega", false, 0, now.AddDays(-1));
            older.ReplayVersion = (int.Parse(ClientVersion.REPLAY_VERSION) - 1).ToString();
            state.PlayerActivity = new PlayerActivityCommon
            {
                Attacks = new[] { attack, older },
                Activities = new[]
                {
                    new PlayerActivityEntry { Type = (byte)PlayerActivityType.Alliance, Content = SerializationMethods.Serialize(invite) },
                    new PlayerActivityEntry { Type = (byte)PlayerActivityType.Attack, Content = SerializationMethods.Serialize(battle) },
                },
            };
        }

        // The level of each player the one player meets in chat and friend search.
        public static int SocialPlayerLevel(Guid playerId)
        {
            return playerId == FriendId ? 4 : playerId == OrionId ? 6 : playerId == VegaId ? 3 : 2;
        }

        // The chat's messages when the server starts, newest first: the global channel's, and a
        // message from Vega, who asks the player to be friends, on their private channel.
        public static Dictionary<string, ChatMessageCommon[]> ChatHistory(Guid playerId)
        {
            var now = new DateTime(2020, 1, 1, 0, 0, 0, DateTimeKind.Utc);
            return new Dictionary<string, ChatMessageCommon[]>
            {
                {
                    PusherChannelResolver.GetGlobalChannelName(), new[]
                    {
                        ChatMessage(FriendId, "Nova", "Welcome to the galaxy!", now.AddMinutes(1)),
                        ChatMessage(OrionId, "Orion", "Hello, commanders.", now),
                    }
                },
                { PusherChannelResolver.GetPlayerChatChannelName(playerId, VegaId), new[] { ChatMessage(VegaId, "Vega", "Shall we be friends?", now) } },
            };
        }

        // A chat message as the server keeps and pushes it: the name, text and time as JSON, the
        // ticks counted down from DateTime.MaxValue.
        public static ChatMessageCommon ChatMessage(Guid playerId, string playerName, string message, DateTime time)
        {
            return new ChatMessageCommon
            {
                PlayerId = playerId,
                MessageType = (int)ChatMessageType.Chat,
                Ticks = DateTimeHelpers.GetTicksFromMaxValue(time),
                Message = MiniJSON.Json.Serialize(new Dictionary<string, object>
                {
                    { "Name", playerName }, { "Message", message }, { "Timestamp", DateTimeToStringConverter.GetString(time) }
                }),
            };
        }

        public static AttackCommon Attack(Guid playerId, Guid attackerId, string attackerName, bool attackerWon, int creditLoot, DateTime time)
        {
            return new AttackCommon
            {
                PlayerId = playerId, AttackerId = attackerId, AttackerName = attackerName, AttackerWon = attackerWon,
                BattleId = new Guid(BitConverter.GetBytes(time.Ticks).Concat(attackerId.ToByteArray().Take(8)).ToArray()), AttackEntityUpdatedTime = time, CreditLoot = creditLoot,
                // The attacker's XP at his level, which the client reads from it.
                AttackerXp = LoadConfiguration().PlayerConstant.LevelThreshold[SocialPlayerLevel(attackerId)],
            };
        }
    }
}
