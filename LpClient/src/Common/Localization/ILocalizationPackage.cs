/*
 * Describes the full set of localized text that a language package carries. Each text group is a
 * settable property, holding either one data object or an array of entries. Getters pick a single
 * entry by an enum key or a string id. Most array properties have a matching getter: Buildings
 * pairs with GetBuildingLocalizationData and Units with GetUnitLocalizationData.
 */
using UnityEngine;

namespace Common.Localization
{
    public interface ILocalizationPackage
    {
        // Misc
        AttackLocalizationData Attack { get; set; }
        /// <summary>
        /// Array properties hold one entry per key, and single-object properties hold one group of
        /// texts.
        /// </summary>
        AllianceRoleLocalizationData[] AllianceRoles { get; set; }
        AlliancePushMessageLocalizationData[] AlliancePushMessages { get; set; }
        BuildingLocalizationData[] Buildings { get; set; }
        CreditLocalizationData[] Credits { get; set; }
        EventLocalizationData[] Events { get; set; }
        GemSystemLocalizationData GemSystem { get; set; }
        RelicLocalizationData[] Relics { get; set; }
        ServerCodeLocalizationData Server { get; set; }
        SiniHelpLocalizationData[] SiniHelpMessages { get; set; }
        OverseerLocalizationData[] OverseerMessages { get; set; }
        AllianceStationLocalizationData[] Stations { get; set; }
        UnitLocalizationData[] Units { get; set; }
        GameTipLocalizationData[] GameTips { get; set; }
        GenericUnitLocalization GenericUnit { get; set; }
        GenericBuildingLocalization GenericBuilding { get; set; }
        GenericStationLocalization GenericStation { get; set; }
        BuildingInfoWorldSpaceLocalizationData BuildingWorldSpace { get; set; }
        DialogLocalizationData[] DialogMessages { get; set; }
        DailyRewardLocalizationData DailyReward { get; set; }
        PopupLocalizationData[] Popups { get; set; }
        ToastLocalizationData[] Toasts { get; set; }
        GameInitLocalizationData GameInit { get; set; }
        ChatLocalizationData Chat { get; set; }
        GalaxyMapLocalizationData GalaxyMap { get; set; }
        BotsLocalizationData[] Bots { get; set; }
        UITextsLocalizationData UITexts { get; set; }
        FriendLocalizationData Friend { get; set; }
        TimeFormatLocalizationData TimeFormat { get; set; }
        LoadingTextLocalizationData LoadingText { get; set; }
        MiscTextLocalizationData Misc { get; set; }
        DailyTaskLocalizationData[] DailyTasks { get; set; }
        PushNotificationLocalizationData[] PushNotifications { get; set; }
        /// <summary>
        /// Achievement and filter message types come from the LastPlanetsLocalization namespace,
        /// which is why their names are qualified here and in their getters.
        /// </summary>
        LastPlanetsLocalization.AchievementLocalizationData[] Achievements { get; set; }
        LastPlanetsLocalization.FilterMessageLocalizationData[] FiltersMessages { get; set; }
        IAPProductLocalizationData[] Products { get; set; }

        // Getters
        BuildingLocalizationData GetBuildingLocalizationData(CommonData.TypeEnums.BuildingType type);
        RelicLocalizationData GetRelicLocalizationData(CommonData.TypeEnums.RelicType type);
        AlliancePushMessageLocalizationData GetAlliancePushMessageLocalizationData(CommonData.TypeEnums.PushMessage.AlliancePushMessageType type);
        AllianceStationLocalizationData GetAllianceStationLocalizationData(CommonData.TypeEnums.AllianceStationType type);
        AllianceRoleLocalizationData GetAllianceRoleLocalizationData(CommonData.TypeEnums.AllianceRoleType type);
        UnitLocalizationData GetUnitLocalizationData(CommonData.TypeEnums.UnitType type);
        /// <summary>
        /// CreditType starts at 1, so there is no valid CreditType key with value 0.
        /// </summary>
        CreditLocalizationData GetCreditLocalizationData(Common.Enum.CreditType type);
        EventLocalizationData GetEventLocalizationData(CommonData.TypeEnums.Events.EventSubType type);
        SiniHelpLocalizationData GetSiniHelpLocalizationData(Common.Enum.SiniHelp type);
        OverseerLocalizationData GetOverseerMessageLocalizationData(Common.Enum.OverseerMessage type);
        /// <summary>
        /// Dialogs are looked up by a string key, not an enum, so a misspelled key only shows up
        /// when this getter runs.
        /// </summary>
        DialogLocalizationData GetDialogLocalizationData(string type);
        /// <summary>
        /// Returns PopupContentLocalizationData, a different type from the PopupLocalizationData
        /// stored in Popups. PopupType.DeactivationPopup equals RelicStateChanged and
        /// StationDeactivationPopup equals StationStateChanged, so each pair reaches the same
        /// entry.
        /// </summary>
        PopupContentLocalizationData GetPopupLocalizationData(Common.Enum.PopupType type);
        ToastLocalizationData GetToastLocalizationData(Common.Enum.ToastType type);
        /// <summary>
        /// BotsObjectType.Bots equals Normal and Beacon equals Overseer, so each of those pairs
        /// leads to the same entry.
        /// </summary>
        BotsLocalizationData GetBots(Enum.BotsObjectType type);
        DailyTaskLocalizationData GetDailyTask(CommonData.TypeEnums.DailyTasks.DailyTaskType type);
        PushNotificationLocalizationData GetNotification(CommonData.TypeEnums.NotificationType type);
        LastPlanetsLocalization.AchievementLocalizationData GetAchievement(CommonData.TypeEnums.AchievementType type);
        LastPlanetsLocalization.FilterMessageLocalizationData GetFilterMessage(Common.TextFilters.FilterErrorCode type);
        /// <summary>
        /// Products are found by a string product id, unlike most getters, which take an enum.
        /// </summary>
        IAPProductLocalizationData GetProduct(string productId);
    }

    /// <summary>
    /// Icon types have no explicit values, so they are numbered in declaration order from Health =
    /// 0. Inserting a member in the middle changes the value of every member after it.
    /// </summary>
    public enum LineIconType
    {
        Health,
        XP,
        Damage,
        Credit,
        Plastic,
        Alloy,
        Exo,
        Gem,
        Timer,
        Range,
        Shield,
        UnitSize,
        UnitCapacity,
        VaultProtection,
        AllianceCredit,
        AlliancePoint,
        Level,
        Heal,
        MoveSpeed,
        HealDroneProduction,
        HealDroneCapacity,
        ScoutDroneProduction,
        ScoutDroneCapacity,
        AllianceMaxRing,
        AllianceMaxMember,
        AllianceMaxStation,
        AllianceMaxRelic,
        AllianceLevel,
        StorageVault,
        RelicRarity
    }
}
