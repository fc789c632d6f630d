/*
 * Resolves localized alliance push-message text. It looks up the message data for a push type in
 * the active localization package and fills its placeholders from the given parameters. The two
 * methods differ only in which template field they read, Message or MessageForSelf. Reading
 * LocalizationManager.Instance loads the saved language synchronously if no package is set yet.
 */
using System.Collections.Generic;
using Common.Localization;
using CommonData.TypeEnums.PushMessage;

namespace LpClient.Localization.StringProcessor
{
    public static class ParametrizedLocalizationMessageSolver
    {
        public static string GetMessage(AlliancePushMessageType pushMessageType, Dictionary<string, string> parameters)
        {
            AlliancePushMessageLocalizationData data = LocalizationManager.Instance.GetAlliancePushMessageLocalizationData(pushMessageType);

            return StringLogic.ProcessConstantString(data.Message, parameters);
        }

        public static string GetMessageForSelf(AlliancePushMessageType pushMessageType, Dictionary<string, string> parameters)
        {
            AlliancePushMessageLocalizationData data = LocalizationManager.Instance.GetAlliancePushMessageLocalizationData(pushMessageType);

            return StringLogic.ProcessConstantString(data.MessageForSelf, parameters);
        }
    }
}
