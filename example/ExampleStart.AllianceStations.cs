/*
 * Builds the map UI for stations of the own alliance. BuildStationDonation fills a donation panel
 * using ResourceDonation once per currency, links the panel with its confirm popup, adds the boost
 * button and the move notifier to the build scene, builds the upgrade panel, and ends by calling
 * BuildStationRepair. Each map button object holds a reference to the panel it opens.
 * BuildStationInfo adds info displayers to loaded prefabs and hands them to the station shape.
 * ColorEffect and ExtraInfoPopup are small helpers for these panels.
 */
using LpClient.GameState;
using LpClient.GameState.GalaxyMapState;
using LpClient.UIRevamped._Generic;
using LpClient.UIRevamped.StationUpgrade;
using UnityEngine;

namespace Example
{
    // "_MergeScene"'s alliance station objects: the map's donate button on a station of the own
    // alliance under construction and the donation panel that it opens (its three resource bars,
    // their buttons and the confirm popup); the map's upgrade button and its upgrade panel; the
    // station's alliance boost button and its building move notifier; the map's donate repair
    // button and its repair panel; the map's info windows of a station and a warp gate; an inactive
    // station's icon.
    public static partial class ExampleStart
    {
        static void BuildStationDonation(GameStateManager manager)
        {
            // The galaxy map controller supplies the UiContainer that the map panels are placed
            // under.
            var galaxyMap = manager.GalaxyMapStateController.GetComponent<GalaxyMapStateController>();
            var panel = Child(galaxyMap.UiContainer, "StationUpgradeDonation");
            // The donation panel is never activated here. It stays hidden until it is opened.
            panel.SetActive(false);
            var donation = panel.AddComponent<StationUpgradeDonationDisplayer>();
            donation.HeaderLabel = Child(panel, "Header").AddComponent<UILabel>();
            donation.DonationCooldownBubbleText = Child(panel, "CooldownBubble").AddComponent<UILabel>();
            donation.PlasticToAlloyBubbleText = Child(panel, "PlasticToAlloyBubble").AddComponent<UILabel>();
            donation.AlloyToExoBubbleText = Child(panel, "AlloyToExoBubble").AddComponent<UILabel>();
            donation.PlasticToAlloy = Child(panel, "PlasticToAlloy").AddComponent<UILabel>();
            // Each exchange label gets a scale tween on its own object.
            donation.PlasticToAlloyEffect = donation.PlasticToAlloy.gameObject.AddComponent<TweenScale>();
            donation.AlloyToExo = Child(panel, "AlloyToExo").AddComponent<UILabel>();
            donation.AlloyToExoEffect = donation.AlloyToExo.gameObject.AddComponent<TweenScale>();
            donation.TimerContainer = Child(panel, "Cooldown").transform;
            donation.CooldownTimer = Timer(donation.TimerContainer.gameObject, "Timer");
            donation.InfoButton = Child(panel, "InfoButton").AddComponent<UIButton>();
            // There is one section per currency, each under a child named after the enum value,
            // for example "Plastic".
            donation.PlasticResource = ResourceDonation(donation, CommonData.TypeEnums.CurrencyType.Plastic);
            donation.AlloyResource = ResourceDonation(donation, CommonData.TypeEnums.CurrencyType.Alloy);
            donation.ExoResource = ResourceDonation(donation, CommonData.TypeEnums.CurrencyType.Exo);

            var confirmObject = Child(panel, "ConfirmPopup");
            confirmObject.SetActive(false);
            var confirm = confirmObject.AddComponent<ResourceContributionConfirmPopup>();
            // The popup points back at the donation panel, and the panel points to the popup a few
            // lines below, so each can reach the other.
            confirm.Displayer = donation;
            confirm.Message = Child(confirmObject, "Message").AddComponent<UILabel>();
            confirm.CompensatedEntries = Child(confirmObject, "Compensated").AddComponent<LpClient.UIRevamped.Currency.CurrencyGroupDisplayer>();
            confirm.CompensatedEntries.CurrencyEntries = Child(confirm.CompensatedEntries.gameObject, "Entries").AddComponent<LpClient.GUI.Generic.CollectionEntries.ListEntries>();
            confirm.NormalOkButton = Child(confirmObject, "NormalOkButton").transform;
            confirm.SpendGemOkButton = Child(confirmObject, "SpendGemOkButton").transform;
            confirm.GemAmount = Child(confirmObject, "GemAmount").AddComponent<UILabel>();
            // Both OK buttons confirm the contribution shown.
            confirm.NormalOkButton.gameObject.AddComponent<UIButton>().onClick.Add(new EventDelegate(confirm.Confirm));
            confirm.SpendGemOkButton.gameObject.AddComponent<UIButton>().onClick.Add(new EventDelegate(confirm.Confirm));
            donation.ConfirmPopup = confirm;

            // The station's alliance boost button (the station's file builds its container): it speeds
            // up the planet's construction with a booster station's boost.
            var build = (LpClient.GameEvents.Subscribers.Scene.BuildSceneStart)manager.BuildStateController.GetComponent<LpClient.GameState.BuildState.BuildStateController>().SceneStarter;
            var speedUp = build.AllianceSpeedupController.speedUpButtonContainer.gameObject.AddComponent<UIButton>();
            // PlayerOwnManagementHandler.instance is read when the button is clicked, not now, so
            // the instance only has to exist at click time.
            speedUp.onClick.Add(new EventDelegate(() => LpClient.NewInputSystem.SceneHandlers.PlayerOwnManagementHandler.instance.ConfirmAllianceBoostSpeedupBuilding()));

            // The station's scene: a pan on its selected building that may not move shows why.
            var container = manager.BuildStateController.GetComponent<LpClient.GameState.BuildState.BuildStateController>().SceneContainers[0];
            var notifier = Child(container.gameObject, "StationBuildingMoveNotifier").AddComponent<LpClient.AllianceStation.StationBuildingMoveNotifier>();
            // Transform.Find searches this container's children by name, and GetComponent throws
            // if no child is found.
            notifier.BuildingManagementHandler = container.Find("BuildingManagementHandler").GetComponent<LpClient.NewInputSystem.BuildingManagementHandler>();
            // Object here is UnityEngine.Object, because this file imports UnityEngine and not
            // System. The call returns null if no such wrapper is active.
            notifier.ProcessingWrapper = Object.FindObjectOfType<LpClient.NewInputSystem.InputProcessingWrapper.GestureProcessingWrapper>();

            // The selection's donate button (the map's actions take it among their buttons).
            var button = new GameObject("MapDonateUpgradeButton").AddComponent<LpClient.GalaxyMap.UI.MapDonateUpgradeButton>();
            // The button keeps the donation panel it opens.
            button.DonationDisplayer = donation;

            // The selection's upgrade button on a built station of the own alliance and the upgrade
            // panel that it opens (what the next level brings, its cost, the upgrade button).
            var upgrade = Child(galaxyMap.UiContainer, "StationUpgradeInfo");
            // The upgrade panel is also left inactive.
            upgrade.SetActive(false);
            var info = upgrade.AddComponent<StationUpgradeInfoDisplayer>();
            info.UpgradeTitleLabel = Child(upgrade, "Title").AddComponent<UILabel>();
            info.IconSprite = StationBuildingIcon(upgrade, "Icon");
            info.UpgradeInfoEntries = Child(upgrade, "UpgradeInfoEntries").AddComponent<LpClient.GUI.Generic.CollectionEntries.ListEntries>();
            // Components are added to the loaded prefab itself, so entries the list spawns from it
            // later carry these components.
            var line = (GameObject)Resources.Load("Prefabs/UI/UpgradeInfoLineStationEntry");
            var entry = line.AddComponent<LpClient.UIRevamped.UpgradeInfoLineStationEntry>();
            entry.PreLabel = Child(line, "Pre").AddComponent<UILabel>();
            entry.InfoLabel = Child(line, "Info").AddComponent<UILabel>();
            entry.NextValueLabel = Child(line, "NextValue").AddComponent<UILabel>();
            entry.Icon = Child(line, "Icon").AddComponent<LpClient.UIRevamped.LineIcon>();
            // The line icon starts with an empty sprite list.
            entry.Icon.Sprites = new System.Collections.Generic.List<LpClient.UIRevamped.LineIcon.LineIconSprite>();
            entry.Icon.Sprite = entry.Icon.gameObject.AddComponent<UI2DSprite>();
            info.UpgradeInfoEntries.EntryPrefab = line;
            info.UpgradeUnlockContainer = Child(upgrade, "UpgradeUnlock").transform;
            info.UpgradeUnlockEntries = Child(info.UpgradeUnlockContainer.gameObject, "Entries").AddComponent<LpClient.GUI.Generic.CollectionEntries.TableEntries>();
            info.CostEntries = CurrencyGroup(upgrade, "Cost");
            info.UpgradableContainer = Child(upgrade, "Upgradable").transform;
            info.AllianceLevelRequireContainer = Child(upgrade, "AllianceLevelRequire").transform;
            info.AllianceLevelRequireLabel = info.AllianceLevelRequireContainer.gameObject.AddComponent<UILabel>();
            info.UpgradeButton = Child(upgrade, "UpgradeButton").AddComponent<UIButton>();
            Label(info.UpgradeButton.gameObject, "Label");
            // The upgrade button gets a label child, and its cost is shown in a separate label.
            info.UpgradeCostLabel = Child(upgrade, "UpgradeCost").AddComponent<UILabel>();
            // The upgrade button object holds the panel it opens.
            new GameObject("MapInitUpgradeButton").AddComponent<LpClient.GalaxyMap.UI.MapInitUpgradeButton>().AllianceStationUpgradeInfo = info;
            // The repair panel is built last and reuses the same galaxy map controller.
            BuildStationRepair(galaxyMap);
        }

        // The map's donate repair button on a station of the own alliance under repair and the
        // repair panel that it opens (its amount box, its contribution UI and its bar).
        static void BuildStationRepair(GalaxyMapStateController galaxyMap)
        {
            var panel = Child(galaxyMap.UiContainer, "StationRepair");
            // The repair panel stays inactive here, while its children are wired.
            panel.SetActive(false);
            var repair = panel.AddComponent<LpClient.GUI.StationRepairUI.StationRepairDisplayer>();
            // The controller and the displayer sit on the same panel object.
            repair.StationRepairController = panel.AddComponent<LpClient.GUI.StationRepairUI.StationRepairController>();
            repair.PanelHeader = Child(panel, "Header").AddComponent<UILabel>();
            repair.Timeleft = Child(panel, "TimeLeft").AddComponent<UILabel>();
            repair.RepairAmount = Child(panel, "RepairAmount").AddComponent<UILabel>();
            repair.ExplanationText = Child(panel, "Explanation").AddComponent<UILabel>();
            repair.ContributionUi = Child(panel, "Contribution");
            var amount = Child(repair.ContributionUi, "AmountBox");
            // The amount box is wired while inactive and reactivated afterwards, but it remains
            // hidden inside the inactive panel.
            amount.SetActive(false);
            repair.AmountBox = amount.AddComponent<LpClient.GUI.StationRepairUI.AmountBox>();
            repair.AmountBox.AmountLabel = Child(amount, "Amount").AddComponent<UILabel>();
            repair.AmountBox.DecreaseButton = Child(amount, "Decrease").AddComponent<UIButton>();
            // Each step button gets its own ButtonPressedListener.
            repair.AmountBox.DecreaseButton.gameObject.AddComponent<LpClient.GUI.StationRepairUI.ButtonPressedListener>();
            repair.AmountBox.IncreaseButton = Child(amount, "Increase").AddComponent<UIButton>();
            repair.AmountBox.IncreaseButton.gameObject.AddComponent<LpClient.GUI.StationRepairUI.ButtonPressedListener>();
            amount.SetActive(true);
            var bar = Child(panel, "Bar");
            // This is the same bar setup as DoubleBar, except the sprites are named Graphic and
            // SecondGraphic.
            bar.SetActive(false);
            repair.Bar = bar.AddComponent<LpClient.GUI.DoubleBarPanelClip>();
            repair.Bar.BarGraphic = Child(bar, "Graphic").AddComponent<UI2DSprite>();
            repair.Bar.SecondBarGraphic = Child(bar, "SecondGraphic").AddComponent<UI2DSprite>();
            bar.SetActive(true);

            // The selection's donate repair button (the map's actions take it among their buttons).
            new GameObject("MapDonateRepairButton").AddComponent<LpClient.GalaxyMap.UI.MapDonateRepairButton>().AllianceStationRepairPanel = repair;
        }

        // A resource's bar (it fills over its effects' curves) and its contribute buttons.
        static ResourceDonationDisplayer ResourceDonation(StationUpgradeDonationDisplayer donation, CommonData.TypeEnums.CurrencyType type)
        {
            // Each currency section knows its type and refers back to the donation panel.
            var resource = Child(donation.gameObject, type.ToString()).AddComponent<ResourceDonationDisplayer>();
            resource.Type = type;
            resource.Displayer = donation;
            var bar = Child(resource.gameObject, "Bar");
            var fill = bar.AddComponent<BarScaleInstaFill>();
            fill.BarGraphic = Child(bar, "Graphic").AddComponent<UI2DSprite>();
            resource.ResourceBar = fill;
            resource.BarChanger = bar.AddComponent<BarChangeEffect>();
            // This linear curve from (0,0) to (1,1) returns its input unchanged. For example,
            // halfway through, at t = 0.5, it gives 0.5, so the bar changes at an even pace.
            resource.BarChanger.ChangeCurve = AnimationCurve.Linear(0f, 0f, 1f, 1f);
            // The bar object has no UI2DSprite of its own (its sprite is on the Graphic child), so
            // ColorEffect adds one to it.
            resource.BarColorChanger = ColorEffect(bar);
            resource.ContributionMax = Child(resource.gameObject, "ContributionMax").AddComponent<UIWidget>();
            resource.ContributionContainer = Child(resource.gameObject, "Contribution").AddComponent<UI2DSprite>();
            // The contribution container already has the UI2DSprite added just above, so
            // ColorEffect reuses it.
            resource.ContributionColorChanger = ColorEffect(resource.ContributionContainer.gameObject);
            resource.ButtonContainer = Child(resource.gameObject, "Buttons").transform;
            resource.CompletedContainer = Child(resource.gameObject, "Completed").transform;
            resource.ContributeResourceButton = Child(resource.ButtonContainer.gameObject, "ContributeResource").AddComponent<UIButton>();
            resource.ResourceCost = Child(resource.ContributeResourceButton.gameObject, "Cost").AddComponent<UILabel>();
            resource.ContributeGemButton = Child(resource.ButtonContainer.gameObject, "ContributeGem").AddComponent<UIButton>();
            resource.GemCost = Child(resource.ContributeGemButton.gameObject, "Cost").AddComponent<UILabel>();
            // The resource button calls Contribute and the gem button calls ContributeUseGem.
            resource.ContributeResourceButton.onClick.Add(new EventDelegate(resource.Contribute));
            resource.ContributeGemButton.onClick.Add(new EventDelegate(resource.ContributeUseGem));
            return resource;
        }

        // The map's info windows that the station shape's info button spawns: a station's (its
        // name, icon, descriptions and lines) and the own alliance's warp gate's (its charging and
        // charged views); the bubble that a tap on an own alliance slot shows.
        static void BuildStationInfo()
        {
            // FindObjectOfType finds active objects only, so an active AllianceStationShape must
            // be in the scene. If none is found, the next line throws.
            var shape = Object.FindObjectOfType<LpClient.GalaxyMap.Objects.GalaxyObject.GalaxyObjectShapes.AllianceStationShape>();
            // The icon that an inactive station wears is a sprite, greyed with the station.
            shape.DisabledPrefab.AddComponent<SpriteRenderer>();
            var info = (GameObject)Resources.Load("Prefabs/UI/StationBuildingInfoDisplayer");
            // Components are added to the loaded prefab while it is inactive, and it is
            // reactivated before the shape receives it.
            info.SetActive(false);
            var station = info.AddComponent<LpClient.UIRevamped.StationBuildingInfo.StationBuildingInfoDisplayer>();
            station.BuildingName = Child(info, "BuildingName").AddComponent<UILabel>();
            station.IconSprite = StationBuildingIcon(info, "Icon");
            station.ShortDescription = Child(info, "ShortDescription").AddComponent<UILabel>();
            station.LongDescription = Child(info, "LongDescription").AddComponent<UILabel>();
            station.InfoEntries = Child(info, "InfoEntries").AddComponent<LpClient.GUI.Generic.CollectionEntries.ListEntries>();
            station.InfoEntries.EntryPrefab = InfoLineEntryPrefab();
            info.SetActive(true);
            shape.AllianceStationInfoContainer = info;

            var gateObject = (GameObject)Resources.Load("Prefabs/UI/WarpGateInfoDisplayer");
            gateObject.SetActive(false);
            var gate = gateObject.AddComponent<LpClient.UIRevamped.WarpGate.WarpGateInfoDisplayer>();
            gate.Header = Child(gateObject, "Header").AddComponent<UILabel>();
            gate.WarpGateChargedViewDisplayer = Child(gateObject, "ChargedView").AddComponent<LpClient.UIRevamped.WarpGate.WarpGateChargedViewDisplayer>();
            gate.WarpGateChargedHeader = Child(gate.WarpGateChargedViewDisplayer.gameObject, "Header").AddComponent<UILabel>();
            gate.WarpGateChargedContent = Child(gate.WarpGateChargedViewDisplayer.gameObject, "Content").AddComponent<UILabel>();
            var charging = Child(gateObject, "ChargingView").AddComponent<LpClient.UIRevamped.WarpGate.WarpGateChargingViewDisplayer>();
            charging.ChargeStatusHeader = Child(charging.gameObject, "Header").AddComponent<UILabel>();
            charging.ChargeStatusInfo = Child(charging.gameObject, "Info").AddComponent<UILabel>();
            charging.ChargeTimeLeftLabel = Child(charging.gameObject, "TimeLeftLabel").AddComponent<UILabel>();
            charging.CountDownTimer = Child(charging.gameObject, "CountDownTimer").AddComponent<UILabel>();
            charging.CountDownBar = Child(charging.gameObject, "CountDownBar").AddComponent<UI2DSprite>();
            // The count-down bar sprite gets a fixed width of 200 at setup.
            charging.CountDownBar.width = 200;
            gate.WarpGateChargingViewDisplayer = charging;
            // Both gate views are switched off before the root is activated, so neither view shows
            // until one of them is turned on.
            gate.WarpGateChargedViewDisplayer.gameObject.SetActive(false);
            charging.gameObject.SetActive(false);
            gateObject.SetActive(true);
            shape.WarpGateInfoContainer = gateObject;
        }

        static GameObject ExtraInfoPopup()
        {
            // Components are added directly to the loaded popup prefab: a message label, a
            // background sprite, TouchClose and UIBuildingFollowing. The prefab is then returned.
            var prefab = (GameObject)Resources.Load("Prefabs/UI/PopupExtraInfo");
            var popup = prefab.AddComponent<LpClient.UIRevamped.EventInfo.PopupExtraInfo>();
            popup.Message = Child(prefab, "Message").AddComponent<UILabel>();
            popup.UiSprite = Child(prefab, "Background").AddComponent<UISprite>();
            prefab.AddComponent<LpClient.GUI.Generic.TouchClose>();
            prefab.AddComponent<LpClient.NewInputSystem.InputProcessingWrapper.UI.UIBuildingFollowing>();
            return prefab;
        }

        static ColorChangeEffect ColorEffect(GameObject target)
        {
            var effect = target.AddComponent<ColorChangeEffect>();
            // An existing UI2DSprite on the target is reused, and one is added only when none is
            // found.
            effect.Sprite = target.GetComponent<UI2DSprite>() ?? target.AddComponent<UI2DSprite>();
            // The color change follows a linear curve, so its output equals the time passed in.
            effect.ChangeCurve = AnimationCurve.Linear(0f, 0f, 1f, 1f);
            return effect;
        }
    }
}
