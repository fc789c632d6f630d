/*
 * Adapts a plain player chat message into a chat entry with sender name, text and timestamp. It
 * can be built from JSON, from a ChatMessageCommon, or empty.
 */
using System;
using System.Collections.Generic;
using Common.Logic;
using LpClient.ChatSystem;

namespace LpClient.PusherChannelWrapper.PushMessageModels
{
    public class ChatPushMessageAdapter : ChatMessageBase
    {
        public ChatPushMessageAdapter()
        {
        }

        public ChatPushMessageAdapter(CommonData.EntityCommons.ChatMessageCommon chatMessageCommon)
            : base(chatMessageCommon)
        {
        }

        public ChatPushMessageAdapter(string json)
            : base(json)
        {
        }

        /// <summary>
        /// Reads Name, Message and Timestamp from the payload, with an empty string for each
        /// missing key; DateTimeToStringConverter then turns the timestamp string into a DateTime.
        /// </summary>
        protected override void SolveValues(Dictionary<string, object> parameterDictionary)
        {
            Name = DataFactoryHelper.GetDictonaryValue(parameterDictionary, "Name", string.Empty);
            Message = DataFactoryHelper.GetDictonaryValue(parameterDictionary, "Message", string.Empty);
            string messageString = DataFactoryHelper.GetDictonaryValue(parameterDictionary, "Timestamp", string.Empty);
            Timestamp = DateTimeToStringConverter.GetDateTime(messageString);
        }

        public override ChatMessageDisplayConfig GetDisplayConfig()
        {
            // Builds a fresh config instead of starting from the base one: white text, no action
            // button, no middle message, and only the show-more state carried over.
            return new ChatMessageDisplayConfig
            {
                Color = TextColor.White,
                ButtonType = Common.Enum.ActionButtonType.None,
                ShowAlliancePointLost = false,
                UseMiddleMessage = false,
                ShowMoreButtonActive = ShowMoreButtonActive
            };
        }
    }
}
