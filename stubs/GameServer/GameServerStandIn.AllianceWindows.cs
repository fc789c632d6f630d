// Part of the game-server stand-in: what the alliance's windows read besides the alliance
// operations: the info window's member board, and the word on the alliance's channel that a player
// joined it or was kicked, which its members' maps and member lists follow.
using System;
using System.Collections.Generic;
using System.Linq;
using Common.NetworkCodes;
using CommonData.EntityCommons;

namespace GameServer
{
    public partial class GameServerStandIn
    {
        // Registered from the alliance operations' registration.
        void RegisterAllianceWindowOperations()
        {
            _operations.Add(MessageSubCode.GetAllianceMemberBoard, r => MemberBoard(AllianceOf(r)));
        }

        // An alliance's members ranked by their score: the player's own from his state, the others'
        // none.
        LeaderboardEntryCommon[] MemberBoard(AllianceRecord alliance)
        {
            return alliance.Members
                .Select(m => m.PlayerId == _state.Player.Id
                    ? new LeaderboardEntryCommon { Id = m.PlayerId, Name = _state.Player.Name, Level = _state.Player.Level, Score = _state.Player.Score }
                    : new LeaderboardEntryCommon { Id = m.PlayerId, Name = _otherPlayers[m.PlayerId].Name, Level = _otherPlayers[m.PlayerId].Level })
                .OrderByDescending(e => e.Score)
                .ToArray();
        }

        // The alliance's members hear on its channel that a player joined it or was kicked (their
        // maps read the alliance's area and members again).
        void PublishPlayerJoined(AllianceRecord alliance, Guid playerId, string name)
        {
            Publish(alliance, "alliance:player_join", new Dictionary<string, object> { { "PlayerId", playerId.ToString() }, { "Name", name } });
        }

        void PublishPlayerKicked(AllianceRecord alliance, Guid playerId)
        {
            Publish(alliance, "alliance:player_kicked", new Dictionary<string, object> { { "PlayerId", playerId.ToString() }, { "Name", _otherPlayers[playerId].Name } });
        }

        void Publish(AllianceRecord alliance, string eventName, Dictionary<string, object> message)
        {
            PusherClient.PusherBroker.Publish(Common.Logic.PusherChannelResolver.GetAllianceChatChannelName(alliance.Alliance.Id), eventName, MiniJSON.Json.Serialize(message));
        }
    }
}
