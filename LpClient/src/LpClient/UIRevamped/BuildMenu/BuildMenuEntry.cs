/*
 * Renders one build menu row from a BuildMenuEntryData and lets the player pick that building to
 * place. DisplayData fills the labels and formats the build time and cost. It then picks at most
 * one status label from Count, Limit and MaxLimit, and enables the build button only while Count
 * is below Limit. SelectBuilding hands the type to PlayerOwnManagementHandler to start placement
 * and hides the build menu.
 */
using Common.Logic;
using CommonData.EntityCommons;
using CommonData.TypeEnums;
using Common.Constants;
using LpClient.GalaxyMap.SearchSystem;
using LpClient.GUI;
using LpClient.GUI.Generic.CollectionEntries;
using LpClient.GUI.Toast;
using LpClient.Localization;
using LpClient.NewInputSystem.SceneHandlers;
using LpClient.UIRevamped.Currency;
using LpClient.Utility;
using UnityEngine;
using System;
using LpClient.BuildingSystem.Building;

namespace LpClient.UIRevamped.BuildMenu
{
  public class BuildMenuEntry : MonoBehaviour, ICollectionEntry
  {
    public BuildingIcon Icon;

    public UILabel NameLabel;
    public UILabel BuiltAmountLabel;
    public UILabel ShortDescription;
    public CurrencyGroupDisplayer CostDisplayer;
    public UILabel PlanetLevelRequired;
    public UILabel PlanetLevelRequiredUpgrade;
    public UILabel MaxAmountReached;
    public UILabel BuildTimeLabel;
    public UIButton BuildSelectButton;

    public BuildMenuEntryData Data { get; private set; }

    public void DisplayData(object o)
    {
      // Other data types are ignored, so Data keeps the previous row's values.
      if (o is BuildMenuEntryData)
      {
        Data = (BuildMenuEntryData)o;

        Icon.SetIcon(Data.Type, 1);
        NameLabel.text = Data.Name;
        var builtText = LocalizationManager.Instance.UITexts.BuildMenuBuiltAmount;
        // Fills the Amount and Limit placeholders of the localized text, for example 1 and 3.
        builtText = StringLogic.Process(builtText, "Amount", Data.Count.ToString("0"), "Limit", Data.Limit.ToString("0"));
        BuiltAmountLabel.text = builtText;

        MaxAmountReached.text = LocalizationManager.Instance.UITexts.BuildMenuMaxLimitReached;
        ShortDescription.text = Data.ShortDescription;

        BuildTimeLabel.text = TimeFormatter.ConvertTimeSpan(TimeSpan.FromSeconds(Data.BuildTimeSeconds));
        CostDisplayer.Display(Data.Cost);

        // All status labels are hidden first, so a reused row shows none left over from earlier
        // data.
        PlanetLevelRequired.SetState(false);
        PlanetLevelRequiredUpgrade.SetState(false);
        MaxAmountReached.SetState(false);

        // Limit 0 means the planet level does not yet allow this building. When Count equals a
        // positive Limit, the row says the maximum is reached if that is also MaxLimit, and
        // otherwise that a higher planet level unlocks more: Count 2, Limit 2, MaxLimit 4 shows
        // the upgrade hint.
        if (Data.Limit == 0)
        {
          PlanetLevelRequired.text = StringLogic.Process(LocalizationManager.Instance.UITexts.RequirePlanetLevelUnlock,
            "Level", Data.PlanetLevelRequired.ToString());
          PlanetLevelRequired.SetState(true);
        }
        else if (Data.Limit > 0 && Data.Count == Data.Limit)
        {
          if (Data.Count == Data.MaxLimit)
          {
            MaxAmountReached.SetState(true);
          }
          else
          {
            PlanetLevelRequiredUpgrade.text = StringLogic.Process(LocalizationManager.Instance.UITexts.RequirePlanetLevelUnlockMore,
              "Level", Data.PlanetLevelRequired.ToString());
            PlanetLevelRequiredUpgrade.SetState(true);
          }
        }

        // At Count 2 and Limit 2 the button is disabled and the cost is hidden.
        BuildSelectButton.SetIsEnabled(Data.Count < Data.Limit);
        CostDisplayer.SetState(Data.Count < Data.Limit);
      }
    }

    public void SelectBuilding()
    {
      PlayerOwnManagementHandler.instance.SpawnBuildingPlacement(Data.Type);
      BuildMenuDisplayer.Instance.SetState(false);
    }

    public BuildingType BuildingType
    {
      get { return Data.Type; }
    }
  }

  public class BuildMenuEntryData
  {
    public BuildingType Type;
    public string Name;
    public int Count;
    public int Limit;
    public string ShortDescription;
    public ResourceGroupConstant Cost;
    public int PlanetLevelRequired;
    public int MaxLimit;
    public int BuildTimeSeconds;
  }
}
