/*
 * Holds the chat event invitation texts and the button texts; a button's text is found by
 * comparing its Type with the requested ActionButtonType.
 */
using Common.Enum;
using System;

namespace Common.Localization
{
    public class ChatLocalizationData
    {
        public string EventInvitationText { get; set; }
        public string EventInviteText { get; set; }
        public ActionButtonLocalizationData[] ActionButtons { get; set; }

        /// <summary>
        /// Hands the lookup to LocalizationPackage.GetLocalizationOfType, with a predicate that
        /// matches entries whose Type equals the requested type.
        /// </summary>
        public ActionButtonLocalizationData GetButtonLocalizationButtonData(ActionButtonType type)
        {
            return LocalizationPackage.GetLocalizationOfType(type, ActionButtons, t => t.Type == type);
        }
    }
}
