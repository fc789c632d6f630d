/*
 * Assigns each type in a fixed, ordered list a one-byte code equal to its position, and exposes
 * the result as the public CustomTypes dictionary from code to type. The constructor calls
 * Initilize once, which walks _typeList in order, so the first type gets 0, the second 1, and so
 * on. Codes come only from position, so inserting, removing or reordering entries shifts the code
 * of every later type, while appending leaves existing codes unchanged. Each instance builds its
 * own dictionary, and nothing here builds the reverse lookup from type to code.
 */
using System;
using System.Collections.Generic;
using CommonData.EntityCommons;

namespace CommonData
{
    public class CustomTypeContainer
    {
        /// <summary>
        /// Filled by Initilize during construction. Keys are list positions, not values tied to the
        /// type itself. As a public mutable field, callers can still add or remove entries
        /// afterward.
        /// </summary>
        public Dictionary<byte, Type> CustomTypes = new Dictionary<byte, Type>();

        #region Custom Types

        // this type list must only grow, never delete! and only add to end backwards compatible
        private readonly List<Type> _typeList = new List<Type>
            {
                  typeof(AchievementCommon)
                , typeof(AiAttackStartCommon)
                , typeof(AllianceGemDonationRedeemCommon)
                , typeof(AllianceRaidCommon)
                , typeof(AllianceAttackStartCommon)
                , typeof(AllianceMemberCommon)
                , typeof(AllianceCommon)
                , typeof(AllianceStationCommon)
                , typeof(AreaContainerCommon)
                , typeof(AreaCommon)
                , typeof(AttackStartCommon)
                , typeof(AttackDailyTasksCommon)
                , typeof(AttackCommon)
                , typeof(BotsCapturedCommon)
                , typeof(BotsScoutCommon)
                , typeof(BuildingDamageStateCommon)
                , typeof(BuildingHealthStateCommon)
                , typeof(BuildingCommon)
                , typeof(BuildingMovementCommon)
                , typeof(CapturedDataCommon)
                , typeof(ChatMessageCommon)
                , typeof(ChatDataCommon)
                , typeof(ChatChannelDataCommon)
                , typeof(ClusterCommon)
                , typeof(CommonData.EntityCommons.ConnectGameCenterResultCommon)
                , typeof(ContributionCommon)
                , typeof(DailyRewardCommon)
                , typeof(ChestCommon)
                , typeof(DroneBuildProcessCommon)
                , typeof(EndAttackResponseCommon)
                , typeof(EndAiAttackResultCommon)
                , typeof(EndEventAttackResultCommon)
                , typeof(EventCommon)
                , typeof(EventAttackStartCommon)
                , typeof(EventDataCommon)
                , typeof(EventBuildingDamageStateCommon)
                , typeof(EventLootShipRewardsCommon)
                , typeof(EventRewardCommon)
                , typeof(EventParticipantCommon)
                , typeof(EventStatusCommon)
                , typeof(FeedCommentCommon)
                , typeof(FeedPostCommon)
                , typeof(FriendCommon)
                , typeof(GemGiftCommon)
                , typeof(GetConfigResponseCommon)
                , typeof(GlobalChatChannelDataCommon)
                , typeof(GlobalNewsItemCommon)
                , typeof(GalaxyPositionData)
                , typeof(GatherResourcesResultCommon)
                , typeof(GameCenterVerificationCommon)
                , typeof(NewGalaxyObjectCommon)
                , typeof(NewGalaxyObjectContainerCommon)
                , typeof(HealDroneCommon)
                , typeof(HealTimeLineCommon)
                , typeof(InitialDataCommon)
                , typeof(LeaderboardDataCommon)
                , typeof(LeaderboardEntryCommon)
                , typeof(LoadExistingAccountGameCenterResultCommon)
                , typeof(LootShipCommon)
                , typeof(LoginCommon)
                , typeof(PeerConnectionData)
                , typeof(PersonalAllianceBoostCommon)
                , typeof(PlayerCapturedCommon)
                , typeof(PlayerCommon)
                , typeof(PlayerAttackStartCommon)
                , typeof(PlayerNameCommon)
                , typeof(PlayerDailyTaskCommon)
                , typeof(IdTargetScoutCommon)
                , typeof(RaidAttackCommon)
                , typeof(RaidLootCommon)
                , typeof(RaidParticipantCommon)
                , typeof(RaidRewardCommon)
                , typeof(RelicCommon)
                , typeof(ResourceGroupCommon)
                , typeof(ReplayCommon)
                , typeof(ScoutPlayerResultCommon)
                , typeof(ServerTimeCommon)
                , typeof(SharedEventParticipantCommon)
                , typeof(SocialAttackLootShipCommon)
                , typeof(ScoutDataCommon)
                , typeof(StationBuildingEditorCommon)
                , typeof(StationBuildingHealCommon)
                , typeof(StationBuildingHealDataCommon)
                , typeof(UnitCreationCommon)
                , typeof(UnitCommon)
                , typeof(UnitUpgradeCommon)
                , typeof(UniqueDailyTaskCommon)
                , typeof(WarpGateChargeCommon)

                , typeof(PlayerActivityEntry)
                , typeof(AllianceActivityEntry)
                , typeof(PlayerActivityCommon)

                , typeof(PlayerAllianceInvite)
            };
        #endregion


        /// <summary>
        /// Populates CustomTypes immediately, so a new instance can look up codes without any
        /// further call.
        /// </summary>
        public CustomTypeContainer()
        {
            Initilize();
        }

        /// <summary>
        /// Walks _typeList in declared order. For example, AchievementCommon receives 0,
        /// AiAttackStartCommon 1 and AllianceGemDonationRedeemCommon 2.
        /// </summary>
        private void Initilize()
        {
            // The counter is a byte, so codes range from 0 to 255 and at most 256 types can be
            // mapped. In the default unchecked context, incrementing past 255 wraps back to 0.
            byte index = 0;

            foreach (var type in _typeList)
            {
                // Post-increment captures the current value before advancing: on the first pass
                // localIndex is 0 and index becomes 1.
                byte localIndex = index++;
                // Dictionary.Add throws ArgumentException on an existing key, so a 257th entry,
                // whose code wraps back to 0, would make the constructor throw. A type listed
                // twice gets two codes without any error.
                CustomTypes.Add(localIndex, type);
            }
        }
    }
}
