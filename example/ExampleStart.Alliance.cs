using System;
using System.Linq;
using LpClient.GameState;
using UnityEngine;
using Shapes = LpClient.GalaxyMap.Objects.GalaxyObject.GalaxyObjectShapes;

namespace Example
{
    // "_MergeScene"'s alliance objects: the map's background plane, the alliance station events'
    // subscriber, the create alliance popup and its button, the repair button; the alliance area's
    // shapes.
    public static partial class ExampleStart
    {
        static partial void BuildAllianceObjects(GameStateManager manager)
        {
            // The map's background plane, which the map loader's camera ray hits: the camera's
            // centre on the map follows its pans.
            var background = new GameObject("GalaxyMapBackground");
            background.transform.SetParent(GameObject.Find("GalaxyMapContainer").transform);
            background.AddComponent<BoxCollider>().size = new Vector3(1e6f, 1e6f, 0.1f);


            new GameObject("AllianceStationManagementSubscriber").AddComponent<LpClient.AllianceStation.AllianceStationManagementSubscriber>();

            // The create alliance popup: title, name input and label, cost, the invalid name fade.
            var createAlliance = (GameObject)Resources.Load("Prefabs/UI/CreateAlliancePopup");
            createAlliance.SetActive(false);
            var popup = createAlliance.AddComponent<LpClient.UIRevamped.CreateAlliancePopupDisplayer>();
            popup.TitleLabel = Child(createAlliance, "Title").AddComponent<UILabel>();
            popup.AllianceNameInput = Child(createAlliance, "AllianceNameInput").AddComponent<UIInput>();
            popup.CreditAmount = Child(createAlliance, "CreditAmount").AddComponent<UILabel>();
            popup.AllianceNameLabel = Child(createAlliance, "AllianceNameLabel").AddComponent<UILabel>();
            var invalid = Child(createAlliance, "InvalidLabel");
            invalid.SetActive(false);
            invalid.AddComponent<UILabel>();
            popup.InvalidLabel = invalid.AddComponent<LpClient.BuildingSystem.UI.AutoFadeText>();
            popup.SpendGemUpgradeContainer = Child(createAlliance, "SpendGemUpgradeContainer");
            createAlliance.SetActive(true);
            UiPrefabs.Add(createAlliance);

            // The map's create alliance button (on a free alliance area's seed) that spawns it.
            var buttonObject = new GameObject("MapCreateAllianceButton");
            buttonObject.SetActive(false);
            var button = buttonObject.AddComponent<LpClient.GalaxyMap.UI.MapCreateAllianceButton>();
            button.CreateAlliancePopup = createAlliance;
            button.CreateAllianceButton = Child(buttonObject, "Button").AddComponent<UnityEngine.UI.Button>();
            Child(button.CreateAllianceButton.gameObject, "Text").AddComponent<UnityEngine.UI.Text>();
            buttonObject.SetActive(true);

            // The map's repair button (on a destroyed station of the own alliance).
            new GameObject("MapInitRepairButton").AddComponent<LpClient.GalaxyMap.UI.MapInitRepairButton>();
        }

        // The alliance (its sun), its stations (the relic station included), its relics and the seed
        // of a free alliance area: each unless another area built it (the shifter takes one shape a
        // type), with the fields the alliance's jobs read (selection, station icons).
        static partial void AllianceShapes(GameObject shifter)
        {
            var alliance = shifter.GetComponentInChildren<Shapes.AllianceShape>(true);
            if (alliance == null)
            {
                alliance = Shape<Shapes.AllianceShape>(shifter);
                alliance.Graphics = new[] { Graphics(0) };
            }
            alliance.ShowName = true;
            alliance.ShowLevel = true;
            alliance.IsSelectable = true;
            var station = shifter.GetComponentInChildren<Shapes.AllianceStationShape>(true);
            if (station == null)
            {
                station = Shape<Shapes.AllianceStationShape>(shifter);
                station.Graphics = ((CommonData.TypeEnums.AllianceStationType[])Enum.GetValues(typeof(CommonData.TypeEnums.AllianceStationType))).Distinct()
                    .Select(type => new Shapes.AllianceStationShape.StationGraphics { SubType = type, Graphics = new[] { Graphics(0) }, AllianceRingEffectTexture = new Texture[0] })
                    .ToArray();
                station.BrokenGraphics = Graphics(0);
            }
            station.ShowLevel = true;
            station.IsSelectable = true;
            station.ConstructingIcon = Child(station.gameObject, "ConstructingIcon");
            station.UnderRepairIcon = Child(station.gameObject, "UnderRepairIcon");
            station.OwnStationUnderRaidSprite = Resources.Load<Sprite>("Sprites/GalaxyMap/OwnStationUnderRaid");
            var relic = shifter.GetComponentInChildren<Shapes.RelicShape>(true);
            if (relic == null)
            {
                relic = Shape<Shapes.RelicShape>(shifter);
                relic.Graphics = ((CommonData.TypeEnums.RelicType[])Enum.GetValues(typeof(CommonData.TypeEnums.RelicType))).Distinct()
                    .Select(type => new Shapes.RelicShape.RelicGraphics { SubType = type, Graphics = new[] { Graphics(0) } })
                    .ToArray();
                relic.RelicRarityGraphics = new Shapes.RelicShape.RelicRarityGraphic[0];
            }
            relic.ShowLevel = true;
            relic.IsSelectable = true;
            if (shifter.GetComponentInChildren<Shapes.AllianceFreeSlotShape>(true) == null)
            {
                var seed = Shape<Shapes.AllianceFreeSlotShape>(shifter);
                seed.IsSelectable = true;
                seed.Graphics = new[] { Graphics(0) };
            }
        }
    }
}
