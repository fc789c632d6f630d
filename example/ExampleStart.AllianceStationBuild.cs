using LpClient.GalaxyMap.Manager;
using LpClient.GUI.Generic.CollectionEntries;
using LpClient.UIRevamped.BuildStationMenu;
using UnityEngine;

namespace Example
{
    // The map build mode's station founding: its build station button opens the build
    // menu (a row a station type with its counts, limits and cost; its select button places the
    // type's station on the first free slot), its confirm and cancel buttons found or drop the
    // station being placed.
    public static partial class ExampleStart
    {
        static void BuildStationBuildMenu()
        {
            var buildMode = MapAllianceBuildModeManager.Instance;
            var menuObject = Child(buildMode.BuildModeDisplay.gameObject, "BuildStationMenu");
            menuObject.SetActive(false);
            var menu = menuObject.AddComponent<BuildStationMenuDisplayer>();
            menu.Header = Child(menuObject, "Header").AddComponent<UILabel>();
            menu.Tab1 = Child(menuObject, "Tab1").AddComponent<ListEntries>();
            menu.Tab1.EntryPrefab = BuildStationMenuEntryPrefab();

            buildMode.BuildStationButton.onClick.Add(new EventDelegate(() => menuObject.SetActive(true)));
            buildMode.StationBuildConfirmButton.onClick.Add(new EventDelegate(buildMode.ConfirmBuildingStation));
            buildMode.StationBuildCancelButton.onClick.Add(new EventDelegate(buildMode.CancelBuildingStation));
        }

        static GameObject BuildStationMenuEntryPrefab()
        {
            var prefab = (GameObject)Resources.Load("Prefabs/UI/BuildStationMenuEntry");
            var entry = prefab.AddComponent<BuildStationMenuEntry>();
            entry.Icon = StationBuildingIcon(prefab, "Icon");
            entry.NameLabel = Child(prefab, "Name").AddComponent<UILabel>();
            entry.CountLabel = Child(prefab, "Count").AddComponent<UILabel>();
            entry.LimitLabel = Child(prefab, "Limit").AddComponent<UILabel>();
            entry.ShortDescription = Child(prefab, "ShortDescription").AddComponent<UILabel>();
            entry.MaxLimitReachedLabel = Child(prefab, "MaxLimitReached").AddComponent<UILabel>();
            entry.AllianceLevelRequiredUpgrade = Child(prefab, "AllianceLevelRequired").AddComponent<UILabel>();
            entry.MaxAmountReached = Child(prefab, "MaxAmountReached").transform;
            entry.CostDisplayer = CurrencyGroup(prefab, "Cost");
            entry.BuildSelectButton = Child(prefab, "BuildSelectButton").AddComponent<UIButton>();
            entry.BuildSelectButton.onClick.Add(new EventDelegate(entry.SelectBuilding));
            return prefab;
        }
    }
}
