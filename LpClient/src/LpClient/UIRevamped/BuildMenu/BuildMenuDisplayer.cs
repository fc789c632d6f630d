/*
 * Fills the three build menu tabs with one entry per building type and shows, for each tab, how
 * many of its types the player can still build. Awake renders the first tab at once and re-renders
 * each tab whenever its list is enabled. OnEnable sets the tab headers, the counts and the header
 * text. GetUnBuiltCount is static and BuildButton uses it too, so the static manual override
 * changes the counts both of them show.
 */
using Common.Constants;
using Common.Logic;
using CommonData.EntityCommons;
using CommonData.TypeEnums;
using LpClient.BuildingSystem.Building;
using LpClient.GameEvents;
using LpClient.GUI.Generic;
using LpClient.GUI.Generic.CollectionEntries;
using LpClient.Localization;
using LpClient.Utility;
using LpClient.Utility.Generic;
using UnityEngine;

namespace LpClient.UIRevamped.BuildMenu
{
  public class BuildMenuDisplayer : SingletonMonobehaviour<BuildMenuDisplayer>
  {

    public ListEntries Tab1;
    public ListEntries Tab2;
    public ListEntries Tab3;

    public UILabel Tab1UnbuiltCount;
    public UILabel Tab2UnbuiltCount;
    public UILabel Tab3UnbuiltCount;

    public UILabel Header;

    /// <summary>
    /// Shared by every caller of GetUnBuiltCount until SetBackToAutomatic clears the flag; the
    /// stored type stays but is ignored while the flag is false.
    /// </summary>
    private static bool _isSetManually;
    private static BuildingType _manuallySetBuildingType;

    void Awake()
    {
      base.Awake();
      DisplayTab(Tab1, Tab1Types);
      Tab1.OnEnabled += () => DisplayTab(Tab1, Tab1Types);
      Tab2.OnEnabled += () => DisplayTab(Tab2, Tab2Types);
      Tab3.OnEnabled += () => DisplayTab(Tab3, Tab3Types);
    }

    private void OnEnable()
    {
      SetTabHeaders();
      SetUnBuiltCounts();

      Header.text = LocalizationManager.Instance.UITexts.BuildMenuHeader;
      Header.UpdateAnchors();
    }

    public static void SetTabUnbuiltCountManuallyToOne(BuildingType buildingType)
    {
      _isSetManually = true;
      _manuallySetBuildingType = buildingType;
    }

    public static void SetBackToAutomatic()
    {
      _isSetManually = false;
    }

    /// <summary>
    /// Entries appear in each tab in the order of these arrays.
    /// </summary>
    public static BuildingType[] Tab1Types = { BuildingType.DefensiveLaser, BuildingType.MetalRefinery, BuildingType.CrystalRefinery, BuildingType.ResourceImprovement, BuildingType.MapRadar, BuildingType.DefensiveRocket, BuildingType.DefensiveIon, BuildingType.DefensivePlasma, BuildingType.DefensiveLight };
    public static BuildingType[] Tab2Types = { BuildingType.LabShield, BuildingType.LabEnergy, BuildingType.LabWeapon, BuildingType.TradePost, BuildingType.ResourceStorage, BuildingType.Wormhole, BuildingType.FighterFactory, BuildingType.CruiserFactory, BuildingType.BattleshipFactory };
    public static BuildingType[] Tab3Types = { BuildingType.Space, BuildingType.CommunicationsRelay, BuildingType.OrbitalBase, BuildingType.CasinoComplex };

    private void SetTabHeaders()
    {
      var multiTabController = GetComponentInChildren<MultiTabController>();
      // Needs at least three tabs under this object; the headers go to them in defense, economy,
      // support order.
      multiTabController.tabs[0].SetTabHeader(LocalizationManager.Instance.UITexts.BuildMenuDefenseTabHeader);
      multiTabController.tabs[1].SetTabHeader(LocalizationManager.Instance.UITexts.BuildMenuEconomyTabHeader);
      multiTabController.tabs[2].SetTabHeader(LocalizationManager.Instance.UITexts.BuildMenuSupportTabHeader);
    }

    private void SetUnBuiltCounts()
    {
      SetUnBuiltCount(Tab1Types, Tab1UnbuiltCount);
      SetUnBuiltCount(Tab2Types, Tab2UnbuiltCount);
      SetUnBuiltCount(Tab3Types, Tab3UnbuiltCount);
    }

    private void SetUnBuiltCount(BuildingType[] tabData, UILabel unBuiltCountLabel)
    {
      var count = GetUnBuiltCount(tabData, ClientCache.OwnBuildings, ClientCache.OwnBuildingCommonPlanet);
      unBuiltCountLabel.SetState(count > 0);
      unBuiltCountLabel.text = count.ToString("0");
    }

    private void DisplayTab(ListEntries tab, BuildingType[] tabData)
    {
      tab.ClearEntries();

      foreach (var type in tabData)
      {
        var constant = Conf.Instance.GetBuildingConstant(type);
        var count = BuildingManager.instance.GetOwnBuildingCount(type);
        var localizedString = LocalizationManager.Instance.GetBuildingLocalizationData(type);
        var entryData = new BuildMenuEntryData();
        entryData.Type = type;
        entryData.Name = localizedString.BuildingName;
        entryData.Count = count;
        // The current limit is the QuantityLevelLimit entry at the planet's level, while MaxLimit
        // is the last entry. For example, limits {0, 1, 2, 4} at planet level 2 give Limit 2 and
        // MaxLimit 4.
        entryData.Limit = constant.QuantityLevelLimit[(int)ClientCache.OwnBuildingCommonPlanet.Level];
        entryData.ShortDescription = localizedString.BuildButtonDescription;
        // Cost and build time are the first entries of UpgradeCost and UpgradeTime.
        entryData.Cost = constant.UpgradeCost[0];

        var maxLimit = constant.QuantityLevelLimit[constant.QuantityLevelLimit.Length - 1];
        // LevelLimitLogic derives the required planet level from the current count and the
        // per-level limits; BuildMenuEntry shows it when the limit is zero or has been reached.
        var minimalRequiredLevel = LevelLimitLogic.GetLevelRequired(count, constant.QuantityLevelLimit);
        entryData.MaxLimit = maxLimit;
        entryData.PlanetLevelRequired = minimalRequiredLevel;

        entryData.BuildTimeSeconds = constant.UpgradeTime[0];

        tab.DisplayAdditional(entryData);
      }
    }

    public static int GetUnBuiltCount(BuildingType[] types, System.Collections.Generic.List<BuildingCommon> buildings, BuildingCommon planet)
    {
      var count = 0;

      foreach (var type in types)
      {
        var ownCount = GetCount(type, buildings);
        var constant = Conf.Instance.GetBuildingConstant(type);
        var maxLimit = constant.QuantityLevelLimit[(int)planet.Level];

        if (!_isSetManually)
        {
          // Each type adds at most one, so this counts types with room left, not free slots. Limit
          // 3 with 1 built adds 1; limit 3 with 4 built adds 0.
          count += Mathf.Clamp(maxLimit - ownCount, 0, 1);
        }
        else if (type == _manuallySetBuildingType)
        {
          // In manual mode the result is 1 if this tab holds the chosen type and 0 otherwise,
          // whatever has been built.
          count = 1;
        }
      }

      return count;
    }

    private static int GetCount(BuildingType type, System.Collections.Generic.List<BuildingCommon> buildings)
    {
      var count = 0;

      foreach (var building in buildings)
      {
        // The building type is stored as an int, so the enum is cast for the comparison.
        if (building.Type == (int)type)
        {
          count++;
        }
      }

      return count;
    }
  }
}
