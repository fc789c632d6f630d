/*
 * Turns an alliance-invitation push payload into a PlayerAllianceInvite, which the rest of the
 * client reads from the PlayerAllianceInvite property.
 */
using System;
using System.Collections.Generic;
using CommonData;
using LpClient.ChatSystem;

namespace LpClient.PusherChannelWrapper.PushMessageModels
{
    public class AllianceInvitationPushMessageAdapter : ChatMessageBase
    {
        public AllianceInvitationPushMessageAdapter(string json)
            : base(json)
        {
        }

        public PlayerAllianceInvite PlayerAllianceInvite { get; private set; }

        /// <summary>
        /// Fills PlayerAllianceInvite from the payload's parameter dictionary; missing names
        /// default to empty strings, and IDs are read through GetDictionaryGuid.
        /// </summary>
        protected override void SolveValues(Dictionary<string, object> parameterDictionary)
        {
            // SentTime is this client's UTC clock at parse time, not a value carried in the
            // payload.
            PlayerAllianceInvite = new PlayerAllianceInvite
            {
                AllianceId = DataFactoryHelper.GetDictionaryGuid(parameterDictionary, "AllianceId"),
                AllianceName = DataFactoryHelper.GetDictonaryValue(parameterDictionary, "AllianceName", string.Empty),
                InviterId = DataFactoryHelper.GetDictionaryGuid(parameterDictionary, "InviterId"),
                InviterName = DataFactoryHelper.GetDictonaryValue(parameterDictionary, "InviterName", string.Empty),
                SentTime = DateTime.UtcNow,
                TargetName = DataFactoryHelper.GetDictonaryValue(parameterDictionary, "TargetName", string.Empty),
                TargetPlayerId = DataFactoryHelper.GetDictionaryGuid(parameterDictionary, "TargetPlayerId"),
            };
        }
    }

}
