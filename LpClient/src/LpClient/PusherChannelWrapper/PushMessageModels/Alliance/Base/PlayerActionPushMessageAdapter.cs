/*
 * Turns an alliance push message about a single player into a chat line, rebuilding it from a
 * parameter dictionary that holds a name and a player id. SolveValues sets PlayerId, recreates
 * PlayerActionPushMessage, then fills Message through GetMessage, whose template comes from the
 * subclass's PushMessageType.
 */
using System.Collections.Generic;
using CommonData;
using CommonData.EntityCommons;
using CommonData.PushMessageModels;
using CommonData.TypeEnums.PushMessage;
using LpClient.ChatSystem;
using LpClient.Localization.StringProcessor;

namespace LpClient.PusherChannelWrapper.PushMessageModels.Alliance.Base
{
    public abstract class PlayerActionPushMessageAdapter : ChatMessageBase
    {
        protected PlayerActionPushMessage PushMessage;

        protected abstract AlliancePushMessageType PushMessageType { get; }

        protected PlayerActionPushMessageAdapter(ChatMessageCommon chatMessageCommon) : base(chatMessageCommon)
        {
        }

        protected PlayerActionPushMessageAdapter(string json) : base(json)
        {
        }

        protected override void SolveValues(Dictionary<string, object> parameterDictionary)
        {
            // A missing Name key yields an empty string, which is then both stored in PushMessage
            // and put into the text.
            string name = DataFactoryHelper.GetDictonaryValue(parameterDictionary, "Name", string.Empty);
            PlayerId = DataFactoryHelper.GetDictionaryGuid(parameterDictionary, "PlayerId");
            PushMessage = new PlayerActionPushMessage(PlayerId, name);
            Message = GetMessage(name);
        }

        protected virtual string GetMessage(string name)
        {
            return ParametrizedLocalizationMessageSolver.GetMessage(PushMessageType, new Dictionary<string, string> { { "PlayerName", name } });
        }

        /// <summary>
        /// Subclasses extend this result with a colour, so the middle-message layout carries over
        /// to each one that calls base.
        /// </summary>
        public override ChatMessageDisplayConfig GetDisplayConfig()
        {
            ChatMessageDisplayConfig displayConfig = base.GetDisplayConfig();
            displayConfig.UseMiddleMessage = true;
            return displayConfig;
        }
    }
}
