/*
 * Fills a station info panel for the selected galaxy object and builds its list of stat lines. The
 * station's SubType is cast to AllianceStationType, which picks the localized name, the
 * descriptions, the icon and the configuration constants. Display stores the object, clears the
 * list and then calls DisplayProperties, which hands off to DisplayPublicProperties. That method
 * adds a health line first and then the type-specific lines. Every line passes through the
 * displayProperty overloads, which format the numbers, fill in a missing explanation bubble and
 * append an InfoLineEntryData to InfoEntries.
 */
using Common.Constants;
using Common.Enum;
using Common.Localization;
using CommonData.TypeEnums;
using LpClient.GalaxyMap.Manager.MapSystem;
using LpClient.GalaxyMap.Objects.GalaxyObject;
using LpClient.GUI.Generic.CollectionEntries;
using LpClient.Localization;
using LpClient.Metrics;
using LpClient.UIRevamped.BuildingInfo;
using LpClient.Utility;
using System;
using TimeFormatter = LpClient.Utility.TimeFormatter;
using Ext = WebSocketSharp.Ext;

namespace LpClient.UIRevamped.StationBuildingInfo
{
    public class StationBuildingInfoDisplayer:DisplayerCallee
    {

        #region UIElements

        public UILabel BuildingName;
        public StationBuildingIcon IconSprite;
        public ListEntries InfoEntries;
        public UILabel ShortDescription;
        public UILabel LongDescription;
        #endregion

        #region Local Data

        /// <summary>
        /// Set only by Display and read by DisplayProperties, so Display must run before any panel
        /// content is built.
        /// </summary>
        private GalaxyObject _selectedObject;

        #endregion


        #region Public Methods
        /// <summary>
        /// Entry point for showing a station: it replaces the stored selection and rebuilds every
        /// line from scratch.
        /// </summary>
        public void Display(GalaxyObject selectedObject)
        {
            _selectedObject = selectedObject;
            // Clearing first keeps lines from a previously shown station from piling up, because
            // each displayProperty call only appends.
            InfoEntries.ClearEntries();
            DisplayProperties();
        }
        private void DisplayProperties()
        {
            // A UI metric is logged on every Display call, including repeated calls for the same
            // object.
            MetricsWrapper.LogUiMetrics("info:station");
            var localizationData = LocalizationManager.Instance.GetAllianceStationLocalizationData((AllianceStationType)_selectedObject.Data.SubType);
            BuildingName.text = localizationData.StationName;
            IconSprite.SetIcon((AllianceStationType)_selectedObject.Data.SubType);
            ShortDescription.text = localizationData.BuildButtonDescription;
            LongDescription.text = localizationData.InfoDescription;
            DisplayPublicProperties(_selectedObject);
        }
        #endregion

        #region Private Methods
        #region Public information

        /// <summary>
        /// Reads configuration for the station's type and level and turns the values into display
        /// lines. Level is used directly as an array index, so a level beyond a configured array
        /// throws IndexOutOfRangeException.
        /// </summary>
        private void DisplayPublicProperties(GalaxyObject station)
        {
            var stationType = (AllianceStationType)station.Data.SubType;
            var stationConstant = Conf.Instance.GetStationConstant(stationType);
            // The station type is mapped to a building type so that its BuildingConstant, which
            // holds MaxHealth per level, can be read for the health line.
            var building = Common.Logic.StationBuildingTypeLogic.GetBuildingType(stationType);
            var buildingConstant = Conf.Instance.GetBuildingConstant(building);
            // Health is added before the switch, so it is always the first line. It also appears
            // for types with no case here and for ChallengeOverview, which adds nothing else.
            DisplayHealth(station, buildingConstant);
            
            switch (stationType)
            {
                case AllianceStationType.AllianceBank:
                    // Example: a protection value of 22.4 at the station's level is formatted with
                    // "0" and shown as "22%". An explicit explainText is passed, so the icon-based
                    // bubble fallback is not used.
                    var vaultProtection = stationConstant.ProtectionPercentage[station.Data.Level];
                    displayProperty(LocalizationManager.Instance.GenericStation.Protection, LineIconType.VaultProtection, vaultProtection.ToString("0")+"%", string.Empty, explainText: LocalizationManager.Instance.UITexts.BubbleTexts.StationVaultProtection);
                    break;
                case AllianceStationType.BoosterStation:
                    PlanetCultivatorBoostConstant planetCultivatorBoostConstant = Conf.Instance.BoostConstant.PlanetCultivatorBoostConstant;
                    // Activation time comes from LoadTimeSeconds, which is not indexed by level,
                    // so this line is the same at every level. The seconds become a TimeSpan and
                    // are formatted by TimeFormatter.
                    displayProperty(LocalizationManager.Instance.GenericStation.BoostActivationTime, LineIconType.Timer, TimeFormatter.ConvertTimeSpan(TimeSpan.FromSeconds(planetCultivatorBoostConstant.LoadTimeSeconds)), string.Empty, explainText: LocalizationManager.Instance.UITexts.BubbleTexts.StationBoostActivationTime);
                    displayProperty(LocalizationManager.Instance.GenericStation.ConstructionTime, LineIconType.Timer, "-" + planetCultivatorBoostConstant.BoostPercentage[station.Data.Level].ToString("0") + "%", string.Empty, explainText: LocalizationManager.Instance.UITexts.BubbleTexts.StationBoostConstructionTime);
                    break;
                case AllianceStationType.ResourceBooster:
                    ResourceBoostConstant resourceBoostConstant = Conf.Instance.BoostConstant.ResourceBoostConstant;
                    // Each of the four resource lines reads the same level entry of
                    // BoostPercentages and adds a "+" prefix. For example, an Alloy value of 10
                    // becomes "+10%".
                    displayProperty(LocalizationManager.Instance.GenericStation.Alloy,LineIconType.Alloy,  "+"+resourceBoostConstant.BoostPercentages[station.Data.Level].Alloy.ToString("0") + "%", string.Empty, explainText: LocalizationManager.Instance.UITexts.BubbleTexts.StationResourceBoostAlloy);
                    displayProperty(LocalizationManager.Instance.GenericStation.Plastic, LineIconType.Plastic, "+"+resourceBoostConstant.BoostPercentages[station.Data.Level].Plastic.ToString("0") + "%", string.Empty, explainText: LocalizationManager.Instance.UITexts.BubbleTexts.StationResourceBoostPlastic);
                    displayProperty(LocalizationManager.Instance.GenericStation.Exo, LineIconType.Exo, "+"+resourceBoostConstant.BoostPercentages[station.Data.Level].Exo.ToString("0") + "%", string.Empty, explainText: LocalizationManager.Instance.UITexts.BubbleTexts.StationResourceBoostExo);
                    displayProperty(LocalizationManager.Instance.GenericStation.Credit, LineIconType.Credit, "+"+resourceBoostConstant.BoostPercentages[station.Data.Level].Credit.ToString("0") + "%", string.Empty, explainText: LocalizationManager.Instance.UITexts.BubbleTexts.StationResourceBoostCredit);
                    break;
                case AllianceStationType.TroopBooster:
                    TroopBoostConstant troopBoostConstant = Conf.Instance.BoostConstant.TroopBoostConstant;
                    displayProperty(LocalizationManager.Instance.GenericStation.TroopHealth, LineIconType.Health, "+"+troopBoostConstant.Health[station.Data.Level].ToString("0") + "%", string.Empty, explainText: LocalizationManager.Instance.UITexts.BubbleTexts.StationTroopBoostHealth);
                    // Training time is a reduction, so it gets a "-" prefix, while health gets
                    // "+".
                    displayProperty(LocalizationManager.Instance.GenericStation.TrainingTime, LineIconType.Timer, "-"+troopBoostConstant.TrainingTime[station.Data.Level].ToString("0") + "%", string.Empty, explainText: LocalizationManager.Instance.UITexts.BubbleTexts.StationTroopBoostTrainTime);
                    break;
                case AllianceStationType.DefenceBooster:
                    DefenceBoostConstant defenceBoostConstant = Conf.Instance.BoostConstant.DefenceBoostConstant;
                    displayProperty(LocalizationManager.Instance.GenericStation.DefenceHealth,LineIconType.Health, "+"+defenceBoostConstant.HealthBoostPercentage[station.Data.Level].ToString("0") + "%", string.Empty, explainText: LocalizationManager.Instance.UITexts.BubbleTexts.StationDefenceBoostHealth);
                    displayProperty(LocalizationManager.Instance.GenericStation.DefenceDamage, LineIconType.Damage, "+"+defenceBoostConstant.DamageBoostPercentage[station.Data.Level].ToString("0") + "%", string.Empty, explainText: LocalizationManager.Instance.UITexts.BubbleTexts.StationDefenceBoostDamage);
                    break;
                case AllianceStationType.ChallengeOverview:
                    break;
            }
         
              
           
        }
        /// <summary>
        /// Adds the health line: the base MaxHealth for the station's level plus a bonus from the
        /// alliance's DefenceBooster station. The alliance is looked up by the alliance id of the
        /// currently selected galaxy object.
        /// </summary>
        private void DisplayHealth(GalaxyObject station, BuildingConstant buildingConstant)
        {
            var ownAllianceId = GameEvents.ClientCache.CurrentSelectedGalaxyObjectAllianceId;
            var allianceData = GameEvents.ClientCache.AllianceCache.GetAllianceData(ownAllianceId);
           
                // The bonus level comes from the alliance's DefenceBooster station as seen by the
                // currently selected player, and it indexes HealthBoostPercentage below.
                int bonusLevel = BuildingInfoDisplayer.GetStationBonusLevel(GameEvents.ClientCache.CurrentSelectedPlayer, allianceData.Stations,
                    AllianceStationType.DefenceBooster);
                // The bonus is base health times percentage over 100, and 100f forces float
                // division. Example: MaxHealth 10000 with 15 gives 1500.
                float defenceHeath = buildingConstant.MaxHealth[station.Data.Level] *
                                         (Conf.Instance.BoostConstant.DefenceBoostConstant.HealthBoostPercentage[
                                             bonusLevel] / 100f);
                // The float/float overload turns 10000 and 1500 into "10000" and "+1500". A bonus
                // of zero or less shows no extra text.
                displayProperty(LocalizationManager.Instance.GenericStation.Health, LineIconType.Health, buildingConstant.MaxHealth[station.Data.Level],defenceHeath)
                    ;
              
        }
        #endregion


        #endregion


        #region DisplayMethods
        /// <summary>
        /// Formats the base value as a whole number, for example 9999.7 becomes "10000", and defers
        /// to the string overload.
        /// </summary>
        private void displayProperty(string pre, LineIconType iconType, float value, float valueAdded)
        {
            displayProperty(pre,iconType, value.ToString("0"), valueAdded);
        }

        private void displayProperty(string pre, LineIconType iconType, string value, float valueAdded)
        {

            // A bonus of zero or less, such as with no defence booster, leaves the extra column
            // empty instead of showing "+0".
            if (valueAdded <= 0)
            {
                displayProperty(pre, iconType, value, string.Empty, string.Empty);

            }
            else
            {
                displayProperty(pre, iconType, value, "+" + valueAdded.ToString("0"), string.Empty);

            }
        }

        /// <summary>
        /// Final overload that every line goes through. It fills in the bubble text and appends one
        /// entry to InfoEntries.
        /// </summary>
        private void displayProperty(string pre, LineIconType iconType, string value, string valueAdded, string explainText = "")
        {
            // A null or empty explainText, including the default, is replaced by the generic
            // bubble for the line's icon type.
            if (Ext.IsNullOrEmpty(explainText))
            {
                explainText = LocalizationManager.Instance.UITexts.BubbleTexts.GetBubble(iconType);
            }
            var result = new InfoLineEntryData()
            {
                Pre = pre,
                Info = value,
                AdditionalInfo = valueAdded,
                Type = iconType,
                ExplainText = explainText
            };
            InfoEntries.DisplayAdditional(result);
            
        }
        #endregion
    }
}
