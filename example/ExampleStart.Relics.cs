using System;
using System.Linq;
using LpClient.GalaxyMap.Objects.GalaxyObject;
using LpClient.GalaxyMap.Objects.GalaxyObject.GalaxyObjectShapes;
using LpClient.GameState;
using LpClient.GUI.Generic.CollectionEntries;
using LpClient.UIRevamped;
using LpClient.UIRevamped.Relic;
using UnityEngine;

namespace Example
{
    // The relics on the galaxy map: the map's info and manage buttons, the relic shape's info panel,
    // rarity label and rarity colours; the manage scene's station interaction handler.
    public static partial class ExampleStart
    {
        static void BuildRelicObjects(GameStateManager manager)
        {
            // The selection's info button, which opens the selected object's info panel.
            var galaxyMap = manager.GalaxyMapStateController.GetComponent<LpClient.GameState.GalaxyMapState.GalaxyMapStateController>();
            var actions = galaxyMap.UiContainer.GetComponentInChildren<GalaxyObjectActions>(true);
            actions.InfoButton.gameObject.AddComponent<LpClient.GalaxyMap.UI.MapInfoButton>();
            // The selection's manage button (on an own alliance's relic or station, the own planet):
            // it loads the manage scene through its scene loader, as the view button does.
            var manage = actions.ManageButton.gameObject;
            var active = manage.activeSelf;
            manage.SetActive(false);
            manage.AddComponent<LpClient.Utility.SceneLoader>().scene = new LpClient.Utility.UnityDataClasses.UnityScene();
            var manageButton = manage.AddComponent<LpClient.GalaxyMap.UI.MapViewButton>();
            manageButton.NextPossibleScenes = actions.ViewButton.GetComponent<LpClient.GalaxyMap.UI.MapViewButton>().NextPossibleScenes;
            manageButton.ViewButton = Child(manage, "ViewButton");
            manageButton.ScoutButton = Child(manage, "ScoutButton");
            manage.SetActive(active);

            // The manage scene's station systems hold the station's interaction handler, built as the
            // view's (its relation's activate and deactivate buttons, its state, its raid's timer).
            var view = (LpClient.GameEvents.Subscribers.Scene.ViewSceneStart)manager.ViewStateController.GetComponent<LpClient.GameState.ViewState.ViewStateController>().SceneStarter;
            var build = (LpClient.GameEvents.Subscribers.Scene.BuildSceneStart)manager.BuildStateController.GetComponent<LpClient.GameState.BuildState.BuildStateController>().SceneStarter;
            // It stands in the scene's container, which is active while the scene loads (the state
            // applies the relic's relation to it before the scene's UI shows).
            var container = manager.BuildStateController.GetComponent<LpClient.GameState.BuildState.BuildStateController>().SceneContainers[0];
            var handler = UnityEngine.Object.Instantiate(view.StationInteractionHandler.gameObject, container);
            handler.name = "AllianceStationInteractionHandler";
            // Woken only with the scene's station systems (before the relation comes), not by a
            // visit of the own station, which shares the container: a handler that woke with no
            // relation threw on the raids that a station view refreshes.
            handler.SetActive(false);
            build.StationSystems = build.StationSystems.Concat(new[] { handler.transform }).ToArray();
            // The relic's core among the manage scene's buildings.
            var buildings = container.Find("BuildingManager").GetComponent<LpClient.BuildingSystem.Building.BuildingManager>();
            buildings.BuildingVisualPrefabArray = buildings.BuildingVisualPrefabArray.Concat(new[] { BuildingPrefab(CommonData.TypeEnums.BuildingType.CommandCenter1).transform }).ToArray();

            // The UI root's panel, which a relic's introduction fades out and in.
            UnityEngine.Object.FindObjectOfType<UIRoot>().gameObject.AddComponent<UIPanel>();

            var relic = UnityEngine.Object.FindObjectOfType<LpClient.GalaxyMap.Objects.GalaxyObject.ShapeShiftingSystem.GalaxyObjectShapeShifter>().GetComponentInChildren<RelicShape>(true);
            // A relic shows its own graphics in place of the sprite, which its introduction moves.
            var graphics = (GameObject)Resources.Load("Prefabs/GalaxyMap/RelicGraphics");
            graphics.AddComponent<SpriteRenderer>();
            Mesh(Child(graphics, "Mesh"));
            foreach (var typeGraphics in relic.Graphics.SelectMany(g => g.Graphics))
            {
                typeGraphics.OverrideGraphics = true;
                typeGraphics.GraphicsPrefab = graphics;
            }
            // A new relic's introduction: it zooms in at the screen's centre with its firework and
            // text, then back to its place.
            relic.RelicIntroductionZoomInCurve = AnimationCurve.Linear(0f, 0f, 1f, 1f);
            relic.RelicIntroductionZoomOutCurve = AnimationCurve.Linear(0f, 0f, 1f, 1f);
            relic.RelicFirework = (GameObject)Resources.Load("Prefabs/GalaxyMap/RelicFirework");
            relic.NewRelicTextCanvas = (GameObject)Resources.Load("Prefabs/GalaxyMap/NewRelicTextCanvas");
            Child(relic.NewRelicTextCanvas, "Text").AddComponent<UnityEngine.UI.Text>();
            relic.RelicInfoContainer = RelicInfoPrefab();
            relic.RelicRarityLabelPrefab = (GameObject)Resources.Load("Prefabs/GalaxyMap/RelicRarityLabel");
            relic.RelicRarityLabelPrefab.AddComponent<RelicRarityLabel>().RarityLabel = Child(relic.RelicRarityLabelPrefab, "Label").AddComponent<UnityEngine.UI.Text>();
            relic.RelicRarityGraphics = ((CommonData.TypeEnums.RelicRarityType[])Enum.GetValues(typeof(CommonData.TypeEnums.RelicRarityType))).Distinct()
                .Select(rarity => new RelicShape.RelicRarityGraphic { Rarity = rarity, Color = Color.white })
                .ToArray();
        }

        // The relic's info panel: its content (name, icon, description, boost), its lines (an info
        // line entry each), the sell button with its price.
        static GameObject RelicInfoPrefab()
        {
            var prefab = (GameObject)Resources.Load("Prefabs/UI/RelicInfoDisplayer");
            prefab.SetActive(false);
            var displayer = prefab.AddComponent<RelicInfoDisplayer>();
            displayer.Content = Child(prefab, "Content");
            displayer.BuildingName = Child(displayer.Content, "BuildingName").AddComponent<UILabel>();
            displayer.IconSprite = Child(displayer.Content, "Icon").AddComponent<RelicBuildingIcon>();
            displayer.IconSprite.Sprites = new System.Collections.Generic.List<RelicBuildingIcon.RelicBuildingIconSprite>();
            displayer.IconSprite.Sprite = displayer.IconSprite.gameObject.AddComponent<UI2DSprite>();
            displayer.InfoDescription = Child(displayer.Content, "InfoDescription").AddComponent<UILabel>();
            displayer.BoostDescription = Child(displayer.Content, "BoostDescription").AddComponent<UILabel>();
            displayer.CurrencyIcon = CurrencyIcon(displayer.Content, "CurrencyIcon");
            displayer.InfoEntries = Child(displayer.Content, "InfoEntries").AddComponent<ListEntries>();
            displayer.InfoEntries.EntryPrefab = InfoLineEntryPrefab();
            displayer.SellButton = Child(displayer.Content, "SellButton").AddComponent<UIButton>();
            displayer.SellButton.onClick.Add(new EventDelegate(displayer.SellRelic));
            displayer.SellPrice = Child(displayer.SellButton.gameObject, "Price").AddComponent<UILabel>();
            prefab.SetActive(true);
            return prefab;
        }

        // An info window's line (its pre, info, additional and explain labels and icon), the entry prefab
        // of the relic, station and building info windows.
        static GameObject InfoLineEntryPrefab()
        {
            var entryObject = (GameObject)Resources.Load("Prefabs/UI/InfoLineEntry");
            var entry = entryObject.AddComponent<InfoLineEntry>();
            entry.PreLabel = Child(entryObject, "Pre").AddComponent<UILabel>();
            entry.InfoLabel = Child(entryObject, "Info").AddComponent<UILabel>();
            entry.AdditionalInfoLabel = Child(entryObject, "AdditionalInfo").AddComponent<UILabel>();
            entry.ExplainLabel = Child(entryObject, "Explain").AddComponent<UILabel>();
            entry.Icon = Child(entryObject, "Icon").AddComponent<LineIcon>();
            entry.Icon.Sprites = new System.Collections.Generic.List<LineIcon.LineIconSprite>();
            entry.Icon.Sprite = entry.Icon.gameObject.AddComponent<UI2DSprite>();
            return entryObject;
        }
    }
}
