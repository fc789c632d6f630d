/*
 * Common base for typed chat messages. Each subclass fills its own fields from a parameter
 * dictionary parsed from a JSON string in SolveValues. A message is built either from a stored or
 * history record, which supplies ticks, player id, type and a timestamp derived from the ticks, or
 * from a raw JSON string stamped with the current server time. It also produces a default display
 * configuration that subclasses can override.
 */
using System;
using System.Collections.Generic;
using Common;
using Common.Config;
using Common.Enum;
using CommonData.EntityCommons;
using CommonData.TypeEnums;
using LpClient.Network;
using LpClient.PusherChannelWrapper.PushMessageModels;

namespace LpClient.ChatSystem
{
    public abstract class ChatMessageBase
    {
        public ChatMessageType ChatMessageType { get; protected set; }
        public Guid PlayerId { get; set; }
        public string Ticks { get; set; }
        public DateTime Timestamp{ get; set; }
        public string Name { get; set; }
        public string Message { get; set; }
        public bool ShowMoreButtonActive { get; set; }

        protected ChatMessageBase()
        {
        }

        protected ChatMessageBase(ChatMessageCommon chatMessageCommon)
        {
            var parameterDictionary = chatMessageCommon.Message.dictionaryFromEscapedJson();
            // SolveValues runs before Ticks, PlayerId, Timestamp and ChatMessageType are set. An
            // override cannot read them here, and any values it gives them are overwritten just
            // after.
            SolveValues(parameterDictionary);

            Ticks = chatMessageCommon.Ticks;
            PlayerId = chatMessageCommon.PlayerId;
            Timestamp = DateTimeHelpers.DateTimeFromTicksString(Ticks);
            // The int is cast to the enum unchecked. The factory has already chosen the subclass
            // from the same value.
            ChatMessageType = (ChatMessageType)chatMessageCommon.MessageType;
        }

        protected ChatMessageBase(string json)
        {
            var parameterDictionary = json.dictionaryFromEscapedJson();
            // Timestamp is set before SolveValues, so a subclass may replace it. This path never
            // sets ChatMessageType, Ticks or PlayerId, so they keep their defaults unless
            // SolveValues assigns them.
            Timestamp = ServerTime.UtcNow;
            SolveValues(parameterDictionary);
        }

        protected abstract void SolveValues(Dictionary<string, object> parameterDictionary);

        public virtual ChatMessageDisplayConfig GetDisplayConfig()
        {
            // Default display: yellow text, no action button, no alliance-points-lost marker.
            // UseMiddleMessage is left false. Only ShowMoreButtonActive depends on the message.
            return new ChatMessageDisplayConfig()
            {
                Color = TextColor.Yellow,
                ButtonType = ActionButtonType.None,
                ShowAlliancePointLost = false,
                ButtonActive = false,
                ShowMoreButtonActive = ShowMoreButtonActive
            };
        }
    }

    public class ChatMessageDisplayConfig
    {
        public TextColor Color { get; set; }
        public ActionButtonType ButtonType { get; set; }
        public bool ShowAlliancePointLost { get; set; }
        public bool UseMiddleMessage { get; set; }
        public bool ButtonActive { get; set; }
        public bool ShowMoreButtonActive { get; set; }
    }
}
