/*
 * One row of the research lab list, plus the data that fills it. DisplayData takes the values
 * built by ResearchLabDisplayer and decides which of the cost, requirement, max-level and
 * upgrading parts are visible. It bases this on the allowed, current and final levels and the
 * upgrading flag. Both button handlers first store this row's upgrade as the controller's checked
 * upgrade and then open the info or upgrade panel.
 */
using CommonData.EntityCommons;
using CommonData.SharedDataInterfaces;
using CommonData.TypeEnums;
using Common.Constants;
using LpClient.GUI.Generic.CollectionEntries;
using LpClient.Localization;
using LpClient.UIRevamped.Currency;
using LpClient.UIRevamped.UiSpawner;
using LpClient.UIRevamped.UnitInfo;
using LpClient.UIRevamped.UnitUpgrade;
using LpClient.GUI;
using LpClient.Utility;
using LpClient.Utility.Generic;
using UnityEngine;

namespace LpClient.UIRevamped.ResearchLab
{
    public class ResearchLabUnitEntry : MonoBehaviour, ICollectionEntry
    {
        public UILabel UnitName;
        public UnitIcon Icon;
        public CurrencyGroupDisplayer Cost;
        public UILabel PlanetLevelRequired;
        public UILabel ResearchLabLevelRequired;
        public UILabel MaxLevelReached;
        public UILabel UpgradingLabel;
        public Transform UpgradaleContainer;
        public Transform UpgradingContainer;
        public UIButton UpgradeButton;

        /// <summary>
        /// Last data shown; both button handlers read it, so they expect DisplayData to have run.
        /// </summary>
        private ResearchLabUnitEntryData _data;

        private void Awake()
        {
            UpgradingLabel.text = LocalizationManager.Instance.UITexts.ResearchLabUpgrading;
        }

        public void DisplayData(object o)
        {
            // Objects of any other type are ignored and leave the row as it was.
            if (o is ResearchLabUnitEntryData)
            {
                _data = (ResearchLabUnitEntryData)o;


                // if can show upgrade info
                var shouldShowUpgradeInfo = _data.CurrentMaxLevelAllowed > _data.Upgrade.Level && !_data.Upgrade.IsUpgrading;

                UnitName.text = _data.Name;
                Icon.SetIcon((UnitType)_data.Upgrade.UnitType);
                // The button reuses the unit icon's sprite, so SetIcon has to run first.
                UpgradeButton.normalSprite2D = Icon.Sprite.sprite2D;
                Cost.Display(_data.Cost);

                // Upgrade info shows only when a level above the current one is allowed and no
                // upgrade is running. Allowed 3 at level 2, not upgrading, shows the cost and
                // enables the button.
                Cost.SetState(shouldShowUpgradeInfo);

                // The planet requirement shows when the allowed level is 0, which is the case
                // below the unlock planet level, and no upgrade is running.
                PlanetLevelRequired.SetState(_data.CurrentMaxLevelAllowed == 0
                                             && _data.CurrentMaxLevelAllowed <= _data.Upgrade.Level
                                             && !_data.Upgrade.IsUpgrading);
                PlanetLevelRequired.text = LocalizationManager.Instance.UITexts.RequirePlanetLevelUnlockResearchLab.Process("Level", _data.PlanetLevelRequired.ToString());

                // The lab requirement shows when a level is allowed but not above the current one,
                // no upgrade runs, and the allowed level is not the final one. Allowed 2 at level
                // 2 with final 5 shows it, while level 5 at final 5 shows the max-level label
                // instead.
                ResearchLabLevelRequired.SetState(_data.CurrentMaxLevelAllowed > 0
                                                  && _data.CurrentMaxLevelAllowed <= _data.Upgrade.Level
                                                  && !_data.Upgrade.IsUpgrading
                                                  && _data.CurrentMaxLevelAllowed != _data.FinalMaxLevel);
                ResearchLabLevelRequired.text = LocalizationManager.Instance.UITexts.RequireLabLevel.Process("Level", _data.ResearchLabLevelRequired.ToString());

                MaxLevelReached.text = LocalizationManager.Instance.UITexts.ResearchLabMaxLevelReached;
                // The max-level label depends only on the current level equalling the final level.
                MaxLevelReached.SetState(_data.FinalMaxLevel == _data.Upgrade.Level);

                UpgradingContainer.SetState(_data.Upgrade.IsUpgrading);

                UpgradeButton.SetIsEnabled(shouldShowUpgradeInfo);

                UpgradaleContainer.SetState(shouldShowUpgradeInfo);
            }
        }

        public void ShowUnitInfo()
        {
            // The controller holds this row's upgrade before the info panel is spawned and shown.
            Singleton<UnitUpgradeController>.Instance.CurrentCheckingUpgrade = _data.Upgrade;
            var unitInfoDisplayer = SingletonMonoBehaviourSimple<UiSpawner.UiSpawner>.Instance.Spawn<UnitInfoDisplayer>();
            unitInfoDisplayer.SetState(true);
        }

        public void ShowUnitUpgrade()
        {
            Singleton<UnitUpgradeController>.Instance.CurrentCheckingUpgrade = _data.Upgrade;
            SingletonMonobehaviourAwake<ResearchLabDisplayer>.Instance.ShowUnitUpgrade();
        }
    }

    /// <summary>
    /// Values for one row, filled by ResearchLabDisplayer.UpdateResearchView.
    /// </summary>
    public class ResearchLabUnitEntryData
    {
        public UnitUpgradeCommon Upgrade;
        public IResourceGroup Cost;
        /// <summary>
        /// Upgrade time at the current level, with the index clamped to the time table.
        /// </summary>
        public int TimeInSeconds;
        /// <summary>
        /// The unit type's name, as ResearchLabDisplayer reads it from the localization.
        /// </summary>
        public string Name;
        /// <summary>
        /// Highest level reachable now: 0 when the planet is too low, otherwise 1 or current level
        /// + 1, capped at FinalMaxLevel.
        /// </summary>
        public int CurrentMaxLevelAllowed;
        public int PlanetLevelRequired;
        /// <summary>
        /// Index into the unit's level limits found for the next level, shown as the lab level
        /// needed.
        /// </summary>
        public int ResearchLabLevelRequired;
        /// <summary>
        /// Last entry of the unit's level limits.
        /// </summary>
        public int FinalMaxLevel;
    }
}
