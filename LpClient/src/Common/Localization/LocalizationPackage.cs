/*
 * Holds the game's text in one property per area and looks up single entries by their type key.
 * Each lookup passes its array and a match predicate to GetLocalizationOfType, which scans in
 * order and returns the first non-null match or else a fresh empty object. Most lookups therefore
 * never return null. GetDialogLocalizationData checks the found Type again and turns a miss into
 * null, and GetPopupLocalizationData returns the popup's inner content. The properties are plain
 * settable ones, so each lookup reads whatever array is assigned at the time of the call.
 */
using System;
using System.Collections.Generic;
using CommonData.TypeEnums;
using Common.Enum;
using Common.TextFilters;
using LastPlanetsLocalization;

namespace Common.Localization
{
    /// <summary>
    /// The root of all game text. Every public string property below it is turned into a key by
    /// KeyValueTransferer.
    /// </summary>
    public class LocalizationPackage : ILocalizationPackage
    {

        #region Properties
        public AttackLocalizationData Attack { get; set; }
        /// <summary>
        /// Array properties may be left null or hold null items; the lookups below treat both as
        /// having no match rather than throwing.
        /// </summary>
        public AllianceRoleLocalizationData[] AllianceRoles { get; set; }
        public AlliancePushMessageLocalizationData[] AlliancePushMessages { get; set; }
        public BuildingLocalizationData[] Buildings { get; set; }
        public CreditLocalizationData[] Credits { get; set; }
        public EventLocalizationData[] Events { get; set; }
        public GemSystemLocalizationData GemSystem { get; set; }
        public RelicLocalizationData[] Relics { get; set; }
        public ServerCodeLocalizationData Server { get; set; }
        public SiniHelpLocalizationData[] SiniHelpMessages { get; set; }
        public OverseerLocalizationData[] OverseerMessages { get; set; }
        public AllianceStationLocalizationData[] Stations { get; set; }
        public UnitLocalizationData[] Units { get; set; } 
        public GameTipLocalizationData[] GameTips { get; set; }
        public GenericUnitLocalization GenericUnit { get; set; }
        public GenericBuildingLocalization GenericBuilding { get; set; }
        public GenericStationLocalization GenericStation { get; set; }
        public BuildingInfoWorldSpaceLocalizationData BuildingWorldSpace { get; set; } 
        public DialogLocalizationData[] DialogMessages { get; set; } 
        public DailyRewardLocalizationData DailyReward { get; set; } 
        public PopupLocalizationData[] Popups { get; set; } 
        public ToastLocalizationData[] Toasts { get; set; } 
        public GameInitLocalizationData GameInit { get; set; } 
        public ChatLocalizationData Chat { get; set; } 
        public GalaxyMapLocalizationData GalaxyMap { get; set; } 
        public BotsLocalizationData[] Bots { get; set; } 
        public UITextsLocalizationData UITexts { get; set; } 
        public FriendLocalizationData Friend { get; set; } 
        public TimeFormatLocalizationData TimeFormat { get; set; }
        public LoadingTextLocalizationData LoadingText { get; set; }
        public MiscTextLocalizationData Misc { get; set; }
        public DailyTaskLocalizationData[] DailyTasks { get; set; }
        public PushNotificationLocalizationData[] PushNotifications { get; set; }
        public AchievementLocalizationData[] Achievements { get; set; }
        public FilterMessageLocalizationData[] FiltersMessages { get; set; }
        public IAPProductLocalizationData[] Products { get; set; }

        #endregion

        #region Public Methods

        public BuildingLocalizationData GetBuildingLocalizationData(BuildingType type)
        {
            // If Buildings holds two entries with the same Type, the one with the lower index is
            // returned and the later one is never reached.
            return GetLocalizationOfType(type, Buildings, t => t.Type == type);
        }

        public RelicLocalizationData GetRelicLocalizationData(RelicType type)
        {
            return GetLocalizationOfType(type, Relics, t => t.Type == type);
        }

        public AlliancePushMessageLocalizationData GetAlliancePushMessageLocalizationData(CommonData.TypeEnums.PushMessage.AlliancePushMessageType type)
        {
            return GetLocalizationOfType(type, AlliancePushMessages, t => t.PushMessageType == type);
        }

        public AllianceStationLocalizationData GetAllianceStationLocalizationData(AllianceStationType type)
        {
            return GetLocalizationOfType(type, Stations, t => t.Type == type);
        }

        public AllianceRoleLocalizationData GetAllianceRoleLocalizationData(AllianceRoleType type)
        {
            return GetLocalizationOfType(type, AllianceRoles, t => t.Type == type);
        }

        public UnitLocalizationData GetUnitLocalizationData(UnitType type)
        {
            return GetLocalizationOfType(type, Units, t => t.Type == type);
        }

        public CreditLocalizationData GetCreditLocalizationData( CreditType type ) {
            // Same first-match rule as the lookups above: a CreditType with no entry gives an
            // empty CreditLocalizationData, not null.
            return GetLocalizationOfType( type, Credits, t => t.Type == type );
        }

        public EventLocalizationData GetEventLocalizationData( CommonData.TypeEnums.Events.EventSubType type ) {
            return GetLocalizationOfType( type, Events, t => t.Type == type );
        }

        public SiniHelpLocalizationData GetSiniHelpLocalizationData( SiniHelp type ) {
            return GetLocalizationOfType( type, SiniHelpMessages, t => t.Type == type );
        }

        public OverseerLocalizationData GetOverseerMessageLocalizationData( OverseerMessage type ) {
            return GetLocalizationOfType( type, OverseerMessages, t => t.Type == type );
        }
        
        /// <summary>
        /// Dialog types are strings compared with ==, an ordinal, case-sensitive value comparison,
        /// so "Intro" and "intro" count as different dialogs.
        /// </summary>
        public DialogLocalizationData GetDialogLocalizationData(string type) {
            // Null when the package holds no dialog of that type, as each caller reads a missing dialog.
            var dialog = GetLocalizationOfType(type, DialogMessages, t => t.Type == type);
            // On a miss the helper hands back a new empty DialogLocalizationData, and comparing
            // its Type with the requested one is how a real match is told apart from that
            // placeholder.
            return dialog.Type == type ? dialog : null;
        }

        /// <summary>
        /// A missing popup or missing content gives an empty content object rather than null.
        /// </summary>
        public PopupContentLocalizationData GetPopupLocalizationData(PopupType type)
        {
            var popupData = GetLocalizationOfType(type, Popups, t => t.Type == type);

            // popupData itself is never null, since the helper always returns an object, so only
            // PopupContent needs checking.
            if (popupData.PopupContent != null)
                return popupData.PopupContent;

            // A new object is built on each miss, so callers cannot tell a missing popup from a
            // present one with no content, and edits to it are not kept.
            return new PopupContentLocalizationData();
        }

        public ToastLocalizationData GetToastLocalizationData(ToastType type)
        {
            return GetLocalizationOfType(type, Toasts, t => t.Type == type);
        }

        public BotsLocalizationData GetBots(BotsObjectType type)
        {
            // Same never-null first-match lookup as the typed getters above, over the Bots array.
            return GetLocalizationOfType( type, Bots, t => t.Type == type );
        }

        public DailyTaskLocalizationData GetDailyTask(CommonData.TypeEnums.DailyTasks.DailyTaskType type)
        {
            return GetLocalizationOfType(type, DailyTasks, t => t.Type == type);
        }

        public PushNotificationLocalizationData GetNotification(NotificationType type)
        {
            return GetLocalizationOfType(type, PushNotifications, t => t.Type == type);
        }

        public AchievementLocalizationData GetAchievement(AchievementType type)
        {
            return GetLocalizationOfType(type, Achievements, t => t.Type == type);
        }

        public FilterMessageLocalizationData GetFilterMessage(FilterErrorCode type) {
            // A FilterErrorCode with no matching message gives an empty
            // FilterMessageLocalizationData, so callers still get an object to read.
            return GetLocalizationOfType(type, FiltersMessages, t => t.Type == type);
        }

        public IAPProductLocalizationData GetProduct(string productId)
        {
            // A stored entry with a null ProductID would throw here.
            return GetLocalizationOfType(productId, Products, t => t.ProductID.Equals(productId));
        }

        /// <summary>
        /// Returns the first non-null item that passes comparer, or else a new empty T, never null.
        /// The type argument is not used in the search.
        /// </summary>
        public static T GetLocalizationOfType<T, T2>(T2 type, IEnumerable<T> collection, Func<T, bool> comparer) where T : class, new() {

			// A new T is built on every call, even when a match is found.
			T unitLocalizationData = new T();

		    // A null collection is treated as empty, and the fresh T is returned.
		    if (collection != null)
            {
                foreach (var elem in collection)
                {
                    // Null items are skipped before comparer runs, so the predicates above can
                    // read elem's members without their own null check. For [null, A, B] where A
                    // and B both match, null is passed over and A is returned.
                    if (elem != null && comparer(elem))
                        return elem;
                }
            }
            // Reached only when nothing matched. This object is not stored in the collection, so
            // changes a caller makes to it do not affect the package.
            return unitLocalizationData;
        }

        #endregion
    }
}
