/*
 * Chat message announcing an alliance gem donation. SolveValues reads the name, player, donation
 * id and gem count from the parsed payload and stores them with a localized message.
 * UseMessageToSelf can later switch the message to the self-addressed form with a total gem count.
 * The display config is always built fresh, with an active claim button.
 */
using Common.Enum;
using CommonData;
using CommonData.EntityCommons;
using CommonData.PushMessageModels;
using CommonData.TypeEnums;
using CommonData.TypeEnums.PushMessage;
using LpClient.ChatSystem;
using LpClient.Localization.StringProcessor;
using System;
using System.Collections.Generic;

namespace LpClient.PusherChannelWrapper.PushMessageModels.Alliance
{
    public class AllianceGemDonationPushMessageAdapter : ChatMessageBase
    {
        public AllianceGemDonationPushMessageAdapter(ChatMessageCommon chatMessageCommon) : base(chatMessageCommon) { }

        public AllianceGemDonationPushMessageAdapter(string json) : base(json)
        {
            ChatMessageType = ChatMessageType.AllianceGemDonation;
        }

        /// <summary>
        /// Rebuilt by SolveValues from the parsed fields, and it keeps the per-message gem count
        /// even after UseMessageToSelf changes GemCount.
        /// </summary>
        public AllianceGemDonationPushMessage PushMessage { get; private set; }
        public Guid DonationId { get; private set; }
        public int GemCount { get; private set; }
        public bool IsMessageForSelf { get; private set; }

        protected override void SolveValues(Dictionary<string, object> parameterDictionary)
        {
            // Missing Name and GemCount fall back to an empty string and 0.
            string name = DataFactoryHelper.GetDictonaryValue(parameterDictionary, "Name", string.Empty);
            var playerId = DataFactoryHelper.GetDictionaryGuid(parameterDictionary, "PlayerId");
            var donationId = DataFactoryHelper.GetDictionaryGuid(parameterDictionary, "DonationId");
            var gemCount = DataFactoryHelper.GetDictonaryInt(parameterDictionary, "GemCount", 0);

            PushMessage = new AllianceGemDonationPushMessage(playerId, name, donationId, gemCount);
            // GetMessage resets IsMessageForSelf to false, so parsing again undoes an earlier
            // UseMessageToSelf.
            Message = GetMessage(name, gemCount);
            DonationId = donationId;
            GemCount = gemCount;
            // PlayerId belongs to the base class and is filled here from the payload.
            PlayerId = playerId;
        }

        /// <summary>
        /// Virtual so a subclass can change the wording, but it must keep IsMessageForSelf
        /// consistent with the text it returns.
        /// </summary>
        protected virtual string GetMessage(string name, int gemCount)
        {
            IsMessageForSelf = false;
            return ParametrizedLocalizationMessageSolver.GetMessage(AlliancePushMessageType.AllianceGemDonation,
                new Dictionary<string, string>
                    {
                        { "PlayerName", name },
                        { "GemCount", gemCount.ToString() }
                    });
        }

        /// <summary>
        /// Call after SolveValues, since a later SolveValues restores the per-donation text. For
        /// example, a message built with GemCount 5 and then called with 20 ends with GemCount 20,
        /// IsMessageForSelf true, and self-form text.
        /// </summary>
        public void UseMessageToSelf(int gemCountTotal)
        {
            IsMessageForSelf = true;
            GemCount = gemCountTotal;

            Message = ParametrizedLocalizationMessageSolver.GetMessageForSelf(AlliancePushMessageType.AllianceGemDonation, 
                new Dictionary<string, string>
                {
                    {"GemCount", gemCountTotal.ToString()}
                });
        }

        /// <summary>
        /// Does not start from base.GetDisplayConfig, so only the settings listed here apply.
        /// </summary>
        public override ChatMessageDisplayConfig GetDisplayConfig()
        {
            return new ChatMessageDisplayConfig
            {
                Color = TextColor.Green,
                UseMiddleMessage = true,
                ButtonActive = true,
                ButtonType = ActionButtonType.ClaimChestDonate,
                ShowAlliancePointLost = false
            };
        }
    }
}
