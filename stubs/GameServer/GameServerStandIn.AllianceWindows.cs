// Part of the game-server stand-in: what the alliance's windows read besides the alliance
// operations: the info window's member board, and the word on the alliance's channel that a player
// joined it, was kicked, left it or has a new role, which its members' maps and member lists follow.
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

        // A member's new role that another gave him, as its promotion or demotion (a new leader's
        // members make the old one an officer).
        void PublishRoleChanged(AllianceRecord alliance, Guid byPlayerId, Guid playerId, CommonData.TypeEnums.AllianceRoleType role, bool promoted)
        {
            Publish(alliance, promoted ? "alliance:player_promote" : "alliance:player_demote", new Dictionary<string, object>
            {
                { "Name", NameOf(byPlayerId) }, { "TargetPlayerId", playerId.ToString() }, { "TargetName", NameOf(playerId) }, { "Role", (int)role }
            });
        }

        string NameOf(Guid playerId)
        {
            return playerId == _state.Player.Id ? _state.Player.Name : _otherPlayers[playerId].Name;
        }

        // Another player of the player's alliance leaves it; a leader hands the lead to the longest
        // member. Its members hear of both; an alliance that he leaves empty is no more.
        public void LeaveAlliance(Guid playerId)
        {
            var other = _otherPlayers[playerId];
            var alliance = _alliances[other.AllianceId];
            var member = alliance.Members.First(m => m.PlayerId == playerId);
            alliance.Members.Remove(member);
            if (alliance.Members.Count > 0 && member.RoleType == (byte)CommonData.TypeEnums.AllianceRoleType.Leader)
            {
                var next = alliance.Members.OrderBy(m => m.MemberJoinedTime).First();
                next.RoleType = (byte)CommonData.TypeEnums.AllianceRoleType.Leader;
                PublishRoleChanged(alliance, playerId, next.PlayerId, CommonData.TypeEnums.AllianceRoleType.Leader, true);
            }
            other.AllianceId = Guid.Empty;
            other.Slot = 0;
            KnownPlayerAlliance(playerId, Guid.Empty);
            Publish(alliance, "alliance:player_leave", new Dictionary<string, object> { { "PlayerId", playerId.ToString() }, { "Name", other.Name } });
            DropIfEmpty(alliance);
        }

        void Publish(AllianceRecord alliance, string eventName, Dictionary<string, object> message)
        {
            PusherClient.PusherBroker.Publish(Common.Logic.PusherChannelResolver.GetAllianceChatChannelName(alliance.Alliance.Id), eventName, MiniJSON.Json.Serialize(message));
        }
    }
}
