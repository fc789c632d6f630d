/*
 * Base for alliance role-change chat messages. SolveValues reads the actor's name, the target's
 * name and id, and the new role from the payload. It then builds the push message and the
 * localized text, in which the subclass's PushMessageType picks the template. Derived classes may
 * override GetMessage to change the wording.
 */
using CommonData.EntityCommons;
using CommonData.PushMessageModels;
using CommonData.TypeEnums;
using CommonData.TypeEnums.PushMessage;
using LpClient.ChatSystem;
using LpClient.Localization;
using LpClient.Localization.StringProcessor;
using System;
using System.Collections.Generic;

namespace LpClient.PusherChannelWrapper.PushMessageModels.Alliance.Base
{
    public abstract class AlliancePlayerPromotionPushMessageAdapter : ChatMessageBase
    {
        /// <summary>
        /// Rebuilt on every SolveValues call from the parsed fields.
        /// </summary>
        protected AlliancePlayerRoleChangePushMessage PushMessage;

        protected AlliancePlayerPromotionPushMessageAdapter(ChatMessageCommon chatMessageCommon) : base(chatMessageCommon) { }
        protected AlliancePlayerPromotionPushMessageAdapter(string json) : base(json) { }

        public AllianceRoleType AllianceRole { get; private set; }
        public Guid TargetPlayerId { get; private set; }

        protected override void SolveValues(Dictionary<string, object> parameterDictionary)
        {
            string name = DataFactoryHelper.GetDictonaryValue(parameterDictionary, "Name", string.Empty);
            var targetName = DataFactoryHelper.GetDictonaryValue(parameterDictionary, "TargetName", string.Empty);
            var targetPlayerId = DataFactoryHelper.GetDictionaryGuid(parameterDictionary, "TargetPlayerId");
            // The int is narrowed to byte before the enum cast. In an unchecked context, Role 2
            // gives 2, while 258 wraps to 2 as well. A missing Role gives 0.
            var role = (AllianceRoleType)(byte)DataFactoryHelper.GetDictonaryInt(parameterDictionary, "Role", 0);

            PushMessage = new AlliancePlayerRoleChangePushMessage(role, name, targetPlayerId, targetName);
            // GetMessage runs before AllianceRole and TargetPlayerId are assigned, so overrides
            // must use its parameters, not those properties.
            Message = GetMessage(name, targetName, role);
            AllianceRole = role;
            TargetPlayerId = targetPlayerId;
        }

        #region Overridable methods

        protected virtual string GetMessage(string name, string targetPlayerName, AllianceRoleType role)
        {
            // The role's display name comes from localization data rather than the enum name, so
            // the text follows the current language.
            var roleData = LocalizationManager.Instance.GetAllianceRoleLocalizationData(role);
            return ParametrizedLocalizationMessageSolver.GetMessage(PushMessageType, 
                new Dictionary<string, string>
                {
                    {"PlayerName", name}, 
                    {"TargetPlayerName", targetPlayerName},
                    {"Role", roleData.RoleName}
                });
        }

        #endregion

        /// <summary>
        /// Chooses the localization template used by GetMessage.
        /// </summary>
        protected abstract AlliancePushMessageType PushMessageType { get; }

        public override ChatMessageDisplayConfig GetDisplayConfig()
        {
            ChatMessageDisplayConfig displayConfig = base.GetDisplayConfig();
            displayConfig.UseMiddleMessage = true;
            return displayConfig;
        }
    }
}
