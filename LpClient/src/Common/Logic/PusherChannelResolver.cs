/*
 * Builds chat and presence channel names as a prefix, an underscore and one or two Guids, and
 * parses names back into a channel type or ids. GetChannelType reads the prefix up to the first
 * underscore. The Solve methods read 36-character Guids after an underscore, matching the default
 * Guid string form the builders produce.
 */
using System;
using Common.Logic.MapCache;
using CommonData.TypeEnums;

namespace Common.Logic {
    public static class PusherChannelResolver {
        private const char Delimiter = '_';

        /// <summary>
        /// Orders the ids so both players build the same name whatever the argument order; equal
        /// ids throw. player1Id goes first only when GuidComparer.CompareTo returns 1, otherwise
        /// player2Id does.
        /// </summary>
        public static string GetPlayerChatChannelName(Guid player1Id, Guid player2Id) {
            Guid firstPlayerId, secondPlayerId;
            int compareValue = GuidComparer.CompareTo(player1Id, player2Id);
            if (compareValue == 1) {
                // player1Id is larger than player2Id
                firstPlayerId = player1Id;
                secondPlayerId = player2Id;
            } else if (compareValue == 0) {
                // player1Id equal to player2Id
                throw new Exception("Can not have channel with two of the same playerIds");
            } else {
                // player1Id is smaller than player2Id
                firstPlayerId = player2Id;
                secondPlayerId = player1Id;
            }
            return "presence-p" + Delimiter + firstPlayerId + Delimiter + secondPlayerId;
        }

        public static string GetAllianceChatChannelName(Guid allianceId) {
            return "private-a" + Delimiter + allianceId;
        }

        public static string GetClusterChatChannelName(Guid clusterId) {
            return "c" + Delimiter + clusterId;
        }

        public static string GetGlobalChannelName() {
            return "globalChat";
        }

        public static string GetEventInstanceChatChannelName(Guid instanceId) {
            return "eventInstanceChat" + Delimiter + instanceId;
        }

        public static string GetEventInstancePresenceChannelName(Guid instanceId) {
            return "presence-e" + Delimiter + instanceId;
        }

        public static string GetPlayerPersonalChannelName(Guid playerId) {
            return "private-p" + Delimiter + playerId;
        }

        /// <summary>
        /// Concatenating the enum uses its member name, so a member named X gives event:X.
        /// </summary>
        public static string GetEventName(NetworkEventType networkEventType) {
            return "event:" + networkEventType;
        }

        /// <summary>
        /// A name with no underscore, such as globalChat, is matched whole. A prefix with no branch
        /// below throws.
        /// </summary>
        public static PusherChannelType GetChannelType(string channelName) {

            var delimiterIndex = channelName.IndexOf(Delimiter);
            string prefix;

            if (delimiterIndex < 0) {
                // Can't find prefix since there is no delimiter in string.
                prefix = channelName;
            } else {
                prefix = channelName.Substring(0, delimiterIndex);
            }
            if (prefix.Equals("presence-p")) {
                return PusherChannelType.PlayerChat;
            }

            if (prefix.Equals("private-a")) {
                return PusherChannelType.AllianceChat;
            }

            if (prefix.Equals("c")) {
                return PusherChannelType.ClusterChat;
            }

            if (prefix.Equals("eventInstanceChat")) {
                return PusherChannelType.EventInstanceChat;
            }

            if (prefix.Equals("presence-e")) {
                return PusherChannelType.StartBattleEventInstancePresence;
            }

            if (prefix.Equals("private-p")) {
                return PusherChannelType.PlayerPersonal;
            }

            if (prefix.Equals("globalChat")) {
                return PusherChannelType.GlobalChat;
            }

            throw new Exception("Could not resolve channel type with this prefix: " + prefix);


        }

        /// <summary>
        /// Returns Guid.Empty when there is no underscore. Otherwise it parses the 36 characters
        /// after the first one, so for a player chat name it returns the first id. Fewer than 36
        /// remaining characters, or text that is not a Guid, throws.
        /// </summary>
        public static Guid SolveIdFromChannel(string channelName) {
            var delimiterIndex = channelName.IndexOf(Delimiter);

            if (delimiterIndex < 0) {
                return Guid.Empty;
            }

            var idString = channelName.Substring(delimiterIndex + 1, Guid.Empty.ToString().Length);
            return new Guid(idString);
        }

        public static Guid SolveOtherPlayerIdFromChannel(Guid playerId, string channelName) {
            var firstDelimiterIndex = channelName.IndexOf(Delimiter);
            // Guid text holds hyphens but no underscores, so the second underscore is the one
            // between the two ids.
            var secondDelimiterIndex = channelName.IndexOf(Delimiter, firstDelimiterIndex + 1);

            var playerIdStrLength = Guid.Empty.ToString().Length;

            var id1String = channelName.Substring(firstDelimiterIndex + 1, playerIdStrLength);
            var id2String = channelName.Substring(secondDelimiterIndex + 1, playerIdStrLength);

            var player1Id = new Guid(id1String);
            var player2Id = new Guid(id2String);

            // If playerId matches neither id, the first id is returned.
            return playerId == player1Id ? player2Id : player1Id;
        }
    }
}
