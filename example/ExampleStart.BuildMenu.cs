using System.Linq;
using LpClient.BuildingSystem;
using LpClient.BuildingSystem.Building;
using LpClient.GameState;
using LpClient.GameState.BuildState;
using LpClient.GUI.Generic.CollectionEntries;
using LpClient.NewInputSystem.SceneHandlers;
using LpClient.UIRevamped.BuildMenu;
using UnityEngine;

namespace Example
{
    // The station's build menu: the build button (its badge counts the types still to build; its
    // click list opens the menu), the menu with its three tabs, their unbuilt counts and a row a
    // building type (its select button places the type), the placement's confirm and cancel buttons,
    // and the collector's distance indicator.
    public static partial class ExampleStart
    {
        // The station's build button (a test presses it as a player does).
        public static BuildButton StationBuildButton { get; private set; }

        static partial void BuildBuildMenuObjects(GameStateManager manager)
        {
            var build = manager.BuildStateController.GetComponent<BuildStateController>();
            var container = build.SceneContainers[0].gameObject;

            // A prefab for each of the menu's types that the station has none for (the radar's comes
            // with the events' station objects).
            var buildings = container.transform.Find("BuildingManager").GetComponent<BuildingManager>();
            var shown = buildings.BuildingVisualPrefabArray.Select(prefab => prefab.GetComponent<BuildingProperties>().Type).ToArray();
            buildings.BuildingVisualPrefabArray = buildings.BuildingVisualPrefabArray.Concat(BuildMenuDisplayer.Tab1Types.Concat(BuildMenuDisplayer.Tab2Types).Concat(BuildMenuDisplayer.Tab3Types)
                .Where(type => !shown.Contains(type) && type != CommonData.TypeEnums.BuildingType.MapRadar).Select(type => BuildingPrefab(type).transform)).ToArray();

            var menuObject = Child(build.UiContainer, "BuildMenu");
            menuObject.SetActive(false);
            var menu = menuObject.AddComponent<BuildMenuDisplayer>();
            menu.Header = Label(menuObject, "Header");
            var entry = BuildMenuEntryPrefab();
            var lists = new[] { "DefenseEntries", "EconomyEntries", "SupportEntries" }.Select(name =>
            {
                var list = Child(menuObject, name).AddComponent<ListEntries>();
                list.EntryPrefab = entry;
                list.Interval = new Vector3(0, -40, 0);
                return list;
            }).ToArray();
            // The first tab is shown; the others fill as they are selected.
            lists[1].gameObject.SetActive(false);
            lists[2].gameObject.SetActive(false);
            menu.Tab1 = lists[0];
            menu.Tab2 = lists[1];
            menu.Tab3 = lists[2];
            var tabs = LeaderboardTabs(menuObject, "Tabs", new[] { "DefenseTab", "EconomyTab", "SupportTab" }, lists.Select(list => list.gameObject).ToArray());
            menu.Tab1UnbuiltCount = Label(tabs[0].gameObject, "UnbuiltCount");
            menu.Tab2UnbuiltCount = Label(tabs[1].gameObject, "UnbuiltCount");
            menu.Tab3UnbuiltCount = Label(tabs[2].gameObject, "UnbuiltCount");

            // The build button stands under the UI root (its badge follows the switches to the station).
            var buttonObject = Child(Object.FindObjectOfType<UIRoot>().gameObject, "BuildButton");
            buttonObject.SetActive(false);
            StationBuildButton = buttonObject.AddComponent<BuildButton>();
            StationBuildButton.TotalUnbuiltCountLabel = Label(buttonObject, "TotalUnbuiltCount");
            // Its widget, where the tutorial's arrow points.
            buttonObject.AddComponent<UIWidget>();
            buttonObject.AddComponent<UIButton>().onClick.Add(new EventDelegate(() => menuObject.SetActive(true)));
            buttonObject.SetActive(true);

            // The placement's buttons: confirm places the building, cancel drops it.
            var own = container.transform.Find("PlayerOwnManagementHandler").GetComponent<PlayerOwnManagementHandler>();
            Child(own.PlacementConfirmUI.gameObject, "ConfirmButton").AddComponent<UIButton>().onClick.Add(new EventDelegate(own.ConfirmPlacingBuilding));
            Child(own.PlacementConfirmUI.gameObject, "CancelButton").AddComponent<UIButton>().onClick.Add(new EventDelegate(own.CancelPlacingBuilding));

            // The line from a placed or moved collector to the asteroid ring, with its yield.
            var indicatorObject = Child(container, "CollectorDistanceIndicator");
            indicatorObject.SetActive(false);
            var indicator = indicatorObject.AddComponent<CollectorDistanceIndicator>();
            indicator.Wrapper = Child(indicatorObject, "Wrapper").transform;
            indicator.LineTransform = Child(indicator.Wrapper.gameObject, "Line").transform;
            indicator.Arrow1 = Child(indicator.Wrapper.gameObject, "Arrow1").transform;
            indicator.Arrow2 = Child(indicator.Wrapper.gameObject, "Arrow2").transform;
            var status = Child(indicatorObject, "ProductionStatus");
            indicator.ProductionStatusContainer = status.AddComponent<LpClient.WorldSpaceUI.TransformFollowing>();
            indicator.ProductionIcon = Child(status, "Icon").AddComponent<UnityEngine.UI.Image>();
            indicator.ProductionRate = Child(status, "Rate").AddComponent<UnityEngine.UI.Text>();
            indicatorObject.SetActive(true);
        }

        // A row of the build menu: the type's icon, name, built amount against its limit,
        // description, cost, planet level requirements, build time and its select button.
        static GameObject BuildMenuEntryPrefab()
        {
            var prefab = (GameObject)Resources.Load("Prefabs/UI/BuildMenuEntry");
            var entry = prefab.AddComponent<BuildMenuEntry>();
            entry.Icon = Child(prefab, "Icon").AddComponent<LpClient.UIRevamped.BuildingIcon>();
            entry.Icon.Sprites = System.Enum.GetValues(typeof(CommonData.TypeEnums.BuildingType)).Cast<CommonData.TypeEnums.BuildingType>()
                .Select(type => new LpClient.UIRevamped.BuildingIcon.BuildingIconSprite { Type = type }).ToList();
            entry.Icon.Sprites3D = new System.Collections.Generic.List<LpClient.UIRevamped.BuildingIcon.BuildingIcon3D>();
            entry.Icon.Sprite = Child(entry.Icon.gameObject, "Sprite").AddComponent<UI2DSprite>();
            entry.Icon.SpriteMasked = Child(entry.Icon.gameObject, "SpriteMasked").AddComponent<UI2DSprite>();
            entry.Icon.SpriteMaskedBottom = Child(entry.Icon.gameObject, "SpriteMaskedBottom").AddComponent<UI2DSprite>();
            entry.NameLabel = Label(prefab, "Name");
            entry.BuiltAmountLabel = Label(prefab, "BuiltAmount");
            entry.ShortDescription = Label(prefab, "ShortDescription");
            entry.CostDisplayer = CurrencyGroup(prefab, "Cost");
            entry.PlanetLevelRequired = Label(prefab, "PlanetLevelRequired");
            entry.PlanetLevelRequiredUpgrade = Label(prefab, "PlanetLevelRequiredUpgrade");
            entry.MaxAmountReached = Label(prefab, "MaxAmountReached");
            entry.BuildTimeLabel = Label(prefab, "BuildTime");
            entry.BuildSelectButton = Child(prefab, "BuildSelectButton").AddComponent<UIButton>();
            entry.BuildSelectButton.onClick.Add(new EventDelegate(entry.SelectBuilding));
            return prefab;
        }
    }
}
