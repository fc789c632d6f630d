using LpClient.GalaxyMap.Objects.GalaxyObject;
using LpClient.GalaxyMap.Objects.GalaxyObject.GalaxyObjectShapes;
using LpClient.GalaxyMap.SearchSystem;
using LpClient.GameState;
using LpClient.GameState.GalaxyMapState;
using UnityEngine;

namespace Example
{
    // "_MergeScene": the galaxy map's shapes of browsed areas' objects, its camera's (absent) bounds, its
    // search manager and the campaign's dialogs and events, the mark that a player search's targets wear, and the
    // map UI's actions on the selected object (its buttons, which follow the selection).
    public static partial class ExampleStart
    {
        // The shapes that browsed areas' objects are drawn as (alliance seeds, relays), unless another
        // area built them: the shifter takes its shapes at its Awake, one a type.
        static void MapShapes(GameObject shifter)
        {
            if (shifter.GetComponentInChildren<AllianceFreeSlotShape>() == null)
            {
                Shape<AllianceFreeSlotShape>(shifter).Graphics = new[] { Graphics(0) };
            }
            if (shifter.GetComponentInChildren<RelayShape>() == null)
            {
                Shape<RelayShape>(shifter).Graphics = new[] { Graphics(0) };
            }
        }

        static partial void BuildMapObjects(GameStateManager manager)
        {
            var galaxyMap = manager.GalaxyMapStateController.GetComponent<GalaxyMapStateController>();
            // The galaxy map's camera pans and zooms without bounds (zero bounds turn them off).
            galaxyMap.CameraGestureInputHandler.boundWidth = 0f;
            galaxyMap.CameraGestureInputHandler.boundHeight = 0f;
            new GameObject("MapSearchManager").AddComponent<MapSearchManager>();
            // The campaign's dialogs, which a player search's spotted target asks for.
            new GameObject("DialogSystem").AddComponent<LpClient.GameSystems.Campaign.DialogSystem>();
            // The campaign's events (a campaign target scouted, won or lost): its dialogs and steps.
            new GameObject("CampaignEventHandler").AddComponent<LpClient.GameSystems.Campaign.CampaignEventHandler>();
            Mesh(Child(Object.FindObjectOfType<PlayerShape>().CampaignPlayerTargetIndicatorPrefab, "Mesh"));

            var actionsObject = Child(galaxyMap.UiContainer, "GalaxyObjectActions");
            actionsObject.SetActive(false);
            var actions = actionsObject.AddComponent<GalaxyObjectActions>();
            actions.Follower = Child(actionsObject, "Follower").AddComponent<LpClient.WorldSpaceUI.TransformFollowing>();
            actions.ButtonContainer = Child(actions.Follower.gameObject, "Buttons");
            // The view button (the view's file builds it with its scene loader).
            actions.ViewButton = GameObject.Find("MapViewButton").transform;
            actions.ViewButton.SetParent(actions.ButtonContainer.transform);
            actions.ManageButton = Child(actions.ButtonContainer, "ManageButton").transform;
            // The alliance area's create alliance button (the alliance's file builds it).
            actions.CreateAllianceButton = GameObject.Find("MapCreateAllianceButton").transform;
            actions.CreateAllianceButton.SetParent(actions.ButtonContainer.transform);
            actions.InfoButton = Child(actions.ButtonContainer, "InfoButton").transform;
            // The repair button of the own alliance's destroyed stations (the alliance's file builds it).
            actions.InitRepairButton = GameObject.Find("MapInitRepairButton").transform;
            actions.InitRepairButton.SetParent(actions.ButtonContainer.transform);
            // The upgrade button of the own alliance's built stations (the alliance stations' file builds it).
            actions.InitUpgradeButton = GameObject.Find("MapInitUpgradeButton").transform;
            actions.InitUpgradeButton.SetParent(actions.ButtonContainer.transform);
            // The donate repair button of the own alliance's stations under repair (the alliance stations' file builds it).
            actions.DonateRepairButton = GameObject.Find("MapDonateRepairButton").transform;
            actions.DonateRepairButton.SetParent(actions.ButtonContainer.transform);
            // The donate button of the own alliance's stations under construction (the alliance stations' file builds it).
            actions.DonateUpgradeButton = GameObject.Find("MapDonateUpgradeButton").transform;
            actions.DonateUpgradeButton.SetParent(actions.ButtonContainer.transform);
            // The find-new-target button (on a campaign target that beat the player): its button and
            // label, then the search it starts.
            var findNewTarget = Child(actions.ButtonContainer, "FindNewTargetButton");
            findNewTarget.AddComponent<UnityEngine.UI.Button>();
            Child(findNewTarget, "Text").AddComponent<UnityEngine.UI.Text>();
            findNewTarget.AddComponent<LpClient.GalaxyMap.UI.MapFindNewPlayerButton>();
            actions.FindNewTargetButton = findNewTarget.transform;
            // The popup on a captured player: his level, name, loot a second and its currency's icon,
            // following his planet.
            var lootInfo = Child(actions.Follower.gameObject, "LootInfoPopup");
            lootInfo.AddComponent<LpClient.NewInputSystem.InputProcessingWrapper.UI.UIBuildingFollowing>();
            var lootPopup = lootInfo.AddComponent<LpClient.GalaxyMap.UI.MapLootInfoPopup>();
            lootPopup.LevelLabel = Child(lootInfo, "Level").AddComponent<UILabel>();
            lootPopup.NameLabel = Child(lootInfo, "Name").AddComponent<UILabel>();
            lootPopup.LootAmountLabel = Child(lootInfo, "LootAmount").AddComponent<UILabel>();
            lootPopup.CurrencyIcon = CurrencyIcon(lootInfo, "CurrencyIcon");
            actions.LootInfoPopup = lootInfo.transform;
            actions.DroneIcon = Child(actions.Follower.gameObject, "DroneIcon").transform;
            // The bubble that a tap on an own alliance slot shows (the alliance stations' file builds it).
            actions.ExtraInfoPopupPrefab = ExtraInfoPopup();
            actionsObject.SetActive(true);
        }
    }
}
