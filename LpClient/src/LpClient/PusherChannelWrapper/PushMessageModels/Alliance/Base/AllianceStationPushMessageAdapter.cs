/*
 * Turns an alliance station push message into a chat line. The source is either a live
 * AllianceStationPushMessage or stored data handed to the base class as a ChatMessageCommon or
 * JSON string. Both the live constructor and SolveValues copy the name, station id, station type
 * and value, then build the localized text through GetMessage when HasMessage allows it.
 * Subclasses supply only PushMessageType, HasMessage and display tweaks, and they call
 * base.GetDisplayConfig, so the middle-message layout set here is kept.
 */
using System;
using CommonData.TypeEnums;
using System.Collections.Generic;
using CommonData;
using CommonData.EntityCommons;
using CommonData.PushMessageModels;
using CommonData.TypeEnums.PushMessage;
using Common.Localization;
using LpClient.ChatSystem;
using LpClient.Localization;
using LpClient.Localization.StringProcessor;
using LpClient.Network;

namespace LpClient.PusherChannelWrapper.PushMessageModels.Alliance.Base
{
    public abstract class AllianceStationPushMessageAdapter : ChatMessageBase
    {
        public AllianceStationPushMessage PushMessage { get; protected set; }

        public int Value { get; protected set; }

        public Guid StationId { get; protected set; }

        public AllianceStationType StationType { get; protected set; }

        /// <summary>
        /// Selects the localization template. Subclasses return a constant, which matters because
        /// it is read inside the base constructor before any subclass constructor body runs.
        /// </summary>
        protected abstract AlliancePushMessageType PushMessageType { get; }

        protected AllianceStationPushMessageAdapter(AllianceStationPushMessage pushMessage)
            : base()
        {
            PushMessage = pushMessage;
            string name = pushMessage.Name;
            StationId = pushMessage.StationId;
            StationType = pushMessage.StationType;
            Value = pushMessage.Value;
            // The message time is the server clock at construction, not a time carried by the push
            // message.
            Timestamp = ServerTime.UtcNow;
            // HasMessage and GetMessage are virtual calls made during construction, so overrides
            // must not depend on subclass fields or on ChatMessageType, which subclass
            // constructors set only afterwards.
            if (HasMessage)
            {
                Message = GetMessage(name, StationType, Value);
            }
        }

        protected AllianceStationPushMessageAdapter(ChatMessageCommon chatMessageCommon) : base(chatMessageCommon)
        {
        }

        protected AllianceStationPushMessageAdapter(string json) : base(json)
        {
        }

        protected override void SolveValues(Dictionary<string, object> parameterDictionary)
        {
            // Missing keys fall back to an empty name and to 0 for StationType and Value, so
            // PushMessage and the text are still built.
            string name = DataFactoryHelper.GetDictonaryValue(parameterDictionary, "Name", string.Empty);
            StationType = (AllianceStationType)DataFactoryHelper.GetDictonaryInt(parameterDictionary, "StationType", 0);
            StationId = DataFactoryHelper.GetDictionaryGuid(parameterDictionary, "StationId");
            Value = DataFactoryHelper.GetDictonaryInt(parameterDictionary, "Value", 0);
            // PushMessage is recreated from the parsed values so this path ends in the same state
            // as the live constructor, except for Timestamp, which is not set here.
            PushMessage = new AllianceStationPushMessage(name, StationType, StationId, Value);
            if (HasMessage)
            {
                Message = GetMessage(name, StationType, Value);
            }
        }

        protected virtual bool HasMessage { get { return true; } }

        protected virtual string GetMessage(string name, AllianceStationType type, int value)
        {
            // The station's display name comes from localization data keyed by station type, not
            // from the push message.
            AllianceStationLocalizationData stationLocalizationData = LocalizationManager.Instance.GetAllianceStationLocalizationData(type);

            // The template for PushMessageType gets three placeholders; for example, a Value of
            // 250 is inserted as the text "250".
            return ParametrizedLocalizationMessageSolver.GetMessage(PushMessageType, new Dictionary<string, string>
                {
                    {"SubjectName", name},
                    {"StationName", stationLocalizationData.StationName},
                    {"Value", value.ToString() }
                });
        }

        public override ChatMessageDisplayConfig GetDisplayConfig()
        {
            ChatMessageDisplayConfig displayConfig = base.GetDisplayConfig();
            displayConfig.UseMiddleMessage = true;
            return displayConfig;
        }
    }
}
