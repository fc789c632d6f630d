/*
 * Base for alliance relic chat messages. A message can be built from an AllianceRelicPushMessage,
 * from a ChatMessageCommon, or from JSON parsed in SolveValues. Each path fills RelicType and
 * RelicId and builds the message text with GetMessage. The derived class's PushMessageType selects
 * the localization template, and the text combines the actor's name with the localized relic name.
 */
using Common.Localization;
using CommonData;
using CommonData.EntityCommons;
using CommonData.PushMessageModels;
using CommonData.TypeEnums;
using CommonData.TypeEnums.PushMessage;
using LpClient.ChatSystem;
using LpClient.Localization;
using LpClient.Localization.StringProcessor;
using LpClient.Network;
using System;
using System.Collections.Generic;

namespace LpClient.PusherChannelWrapper.PushMessageModels.Alliance.Base
{
    public abstract class AllianceRelicPushMessageAdapter : ChatMessageBase
    {
        protected AllianceRelicPushMessage PushMessage;

        #region Constructors

        /// <summary>
        /// Builds the message directly from an existing push message without going through
        /// SolveValues. Timestamp is taken from ServerTime.UtcNow at construction. GetMessage runs
        /// inside this constructor, so the derived PushMessageType must not depend on derived
        /// constructor state.
        /// </summary>
        protected AllianceRelicPushMessageAdapter(AllianceRelicPushMessage pushMessage)
        {
            PushMessage = pushMessage;
            string name = pushMessage.Name;
            RelicId = pushMessage.RelicId;
            RelicType = pushMessage.RelicType;
            Timestamp = ServerTime.UtcNow;
            Message = GetMessage(name, RelicType);
        }

        protected AllianceRelicPushMessageAdapter(ChatMessageCommon chatMessageCommon) : base(chatMessageCommon) { }

        protected AllianceRelicPushMessageAdapter(string json) : base(json) { }

        #endregion

        #region Properties

        public RelicType RelicType { get; protected set; }
        public Guid RelicId { get; protected set; }

        #endregion

        protected override void SolveValues(Dictionary<string, object> parameterDictionary)
        {
            string name = DataFactoryHelper.GetDictonaryValue(parameterDictionary, "Name", string.Empty);
            // Narrowed to byte before the enum cast. For example, 3 gives the RelicType with value
            // 3, and a missing key gives 0.
            RelicType = (RelicType)(byte)DataFactoryHelper.GetDictonaryInt(parameterDictionary, "RelicType", 0);
            RelicId = DataFactoryHelper.GetDictionaryGuid(parameterDictionary, "RelicId");

            // Rebuilt from the parsed values so this path ends in the same state as the
            // push-message constructor.
            PushMessage = new AllianceRelicPushMessage(RelicId, RelicType, name);
            Message = GetMessage(name, RelicType);
        }

        protected virtual string GetMessage(string name, RelicType type)
        {
            // The relic's display name comes from localization data for the given type, not from
            // the payload.
            RelicLocalizationData relicLocalizationData = LocalizationManager.Instance.GetRelicLocalizationData(type);
            return ParametrizedLocalizationMessageSolver.GetMessage(PushMessageType,
                new Dictionary<string, string>
                    {
                        { "SubjectName", name },
                        { "RelicName", relicLocalizationData.RelicName }
                    });
        }

        protected abstract AlliancePushMessageType PushMessageType { get; }

        public override ChatMessageDisplayConfig GetDisplayConfig()
        {
            ChatMessageDisplayConfig displayConfig = base.GetDisplayConfig();
            // Subclasses build on this config, for example changing only the colour.
            displayConfig.UseMiddleMessage = true;
            return displayConfig;
        }
    }
}
