/*
 * Maps each request's MessageSubCode to the DailyTaskType values the request can advance, using
 * one dictionary built when the class is first used. IsDailyTasksRequest tests whether a sub-code
 * has an entry, and GetDailyTaskTypesForRequest returns that entry, so the two always agree.
 * Several sub-codes share one array instance, and one task type may sit under several sub-codes,
 * such as ParticipateInEvent under the three join requests and EndEventAttack.
 */
using System.Collections.Generic;
using Common.NetworkCodes;
using CommonData.TypeEnums.DailyTasks;

namespace LpClient.DailyTasks
{
    /// <summary>
    /// Which daily task types a request can advance, so the request can tell the server that task
    /// progress was made on it.
    /// </summary>
    public static class DailyTasksForRequests
    {
        /// <summary>
        /// GetDailyTaskTypesForRequest hands out these stored arrays themselves, so callers must
        /// treat the results as read-only. A write would change the answer for every sub-code that
        /// shares the array.
        /// </summary>
        private static readonly DailyTaskType[] PlayerAttackTasks =
        {
            DailyTaskType.AttackUniquePlayer,
            DailyTaskType.WinAttack,
            DailyTaskType.WinPlayerXLevelsHigher,
            DailyTaskType.WinAttackWithoutHealer,
            DailyTaskType.WinAttackWithoutModifier,
            DailyTaskType.UseThreeModifiers,
            DailyTaskType.WinAttackWithoutInvalidWaypoints,
            DailyTaskType.WinAttackWithOneSquad,
            DailyTaskType.WinAttackWithAtleastXFighters,
            DailyTaskType.WinAttackWithAtleastXTanks,
            DailyTaskType.WinAttackWithAtleastXTeslas,
            DailyTaskType.WinAttackWithAtleastXSnipers,
            DailyTaskType.WinAttackWithAtleastXFixbots,
            DailyTaskType.WinAttackWithAtleastXAntiShields,
            DailyTaskType.WinConsequtiveAttack,
            DailyTaskType.CapturePlayer
        };

        private static readonly DailyTaskType[] EventJoinTasks =
        {
            DailyTaskType.ParticipateInEvent,
            DailyTaskType.ParticipateInEventFoundByRadar
        };

        private static readonly DailyTaskType[] DonationTasks =
        {
            DailyTaskType.DonatePlasticToAlliance,
            DailyTaskType.DonateAlloyToAlliance,
            DailyTaskType.DonateExoToAlliance,
            DailyTaskType.DonateChestToAlliance
        };

        /// <summary>
        /// The initializer calls Add for each entry, so a sub-code listed twice throws
        /// ArgumentException during type initialization, which surfaces as
        /// TypeInitializationException on first use.
        /// </summary>
        private static readonly Dictionary<MessageSubCode, DailyTaskType[]> TasksByRequest =
            new Dictionary<MessageSubCode, DailyTaskType[]>
            {
                {MessageSubCode.EndBattle, PlayerAttackTasks},
                {MessageSubCode.EndAiBattle, new[] {DailyTaskType.WinBots, DailyTaskType.UseThreeModifiers}},
                {MessageSubCode.GatherResources, new[] {DailyTaskType.CollectCollector}},
                {MessageSubCode.PublishMessage, new[] {DailyTaskType.PostToChat}},
                {MessageSubCode.VoteFeedPost, new[] {DailyTaskType.UpvoteOnFeed}},
                {MessageSubCode.ChooseColor, new[] {DailyTaskType.SwitchColor}},
                {MessageSubCode.BuyColor, new[] {DailyTaskType.SwitchColor}},
                {MessageSubCode.JoinBigEvent, EventJoinTasks},
                {MessageSubCode.JoinAllianceEvent, EventJoinTasks},
                {MessageSubCode.JoinFfaEvent, EventJoinTasks},
                {MessageSubCode.EndEventAttack, new[] {DailyTaskType.WinEvent, DailyTaskType.ParticipateInEvent}},
                {MessageSubCode.ScoutEvent, new[] {DailyTaskType.TrackAndLocateOverseer}},
                {MessageSubCode.CompleteTutorialCheckpoint, new[] {DailyTaskType.FinishTutorial}},
                {MessageSubCode.UpgradeBuilding, new[] {DailyTaskType.UpgradePlanet, DailyTaskType.FinishBuildingRadar}},
                {MessageSubCode.InstantCompleteBuilding, new[] {DailyTaskType.UpgradePlanet, DailyTaskType.FinishBuildingRadar}},
                {MessageSubCode.RedeemCaptureLoot, new[] {DailyTaskType.ClaimCaptureLoot}},
                {MessageSubCode.JoinAlliance, new[] {DailyTaskType.JoinAnAlliance, DailyTaskType.CreateOrJoinAlliance}},
                {MessageSubCode.CreateAlliance, new[] {DailyTaskType.CreateOrJoinAlliance}},
                {MessageSubCode.StartAllianceRaid, new[] {DailyTaskType.StartRaid}},
                {MessageSubCode.EndAllianceAttack, new[] {DailyTaskType.ParticipateInRaid}},
                {MessageSubCode.DonateToAlliance, DonationTasks}
            };

        /// <summary>
        /// Only the keys count here. Every entry maps to a non-empty array, so a true result always
        /// comes with at least one task type.
        /// </summary>
        public static bool IsDailyTasksRequest(MessageSubCode subCode)
        {
            return TasksByRequest.ContainsKey(subCode);
        }

        /// <summary>
        /// Empty for a request that advances no daily task.
        /// </summary>
        public static DailyTaskType[] GetDailyTaskTypesForRequest(MessageSubCode subCode)
        {
            DailyTaskType[] types;
            // A miss allocates a new empty array on every call, so the result is never null.
            return TasksByRequest.TryGetValue(subCode, out types) ? types : new DailyTaskType[0];
        }
    }
}
