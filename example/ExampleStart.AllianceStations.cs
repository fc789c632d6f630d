using LpClient.GameState;
using LpClient.GameState.GalaxyMapState;
using LpClient.UIRevamped._Generic;
using LpClient.UIRevamped.StationUpgrade;
using UnityEngine;

namespace Example
{
    // "_MergeScene"'s alliance station objects: the map's donate button on a station of the own
    // alliance under construction and the donation panel that it opens (its three resource bars,
    // their buttons and the confirm popup); the station's alliance boost button; the map's donate
    // repair button and its repair panel.
    public static partial class ExampleStart
    {
        static void BuildStationDonation(GameStateManager manager)
        {
            var galaxyMap = manager.GalaxyMapStateController.GetComponent<GalaxyMapStateController>();
            var panel = Child(galaxyMap.UiContainer, "StationUpgradeDonation");
            panel.SetActive(false);
            var donation = panel.AddComponent<StationUpgradeDonationDisplayer>();
            donation.HeaderLabel = Child(panel, "Header").AddComponent<UILabel>();
            donation.DonationCooldownBubbleText = Child(panel, "CooldownBubble").AddComponent<UILabel>();
            donation.PlasticToAlloyBubbleText = Child(panel, "PlasticToAlloyBubble").AddComponent<UILabel>();
            donation.AlloyToExoBubbleText = Child(panel, "AlloyToExoBubble").AddComponent<UILabel>();
            donation.PlasticToAlloy = Child(panel, "PlasticToAlloy").AddComponent<UILabel>();
            donation.PlasticToAlloyEffect = donation.PlasticToAlloy.gameObject.AddComponent<TweenScale>();
            donation.AlloyToExo = Child(panel, "AlloyToExo").AddComponent<UILabel>();
            donation.AlloyToExoEffect = donation.AlloyToExo.gameObject.AddComponent<TweenScale>();
            donation.TimerContainer = Child(panel, "Cooldown").transform;
            donation.CooldownTimer = Timer(donation.TimerContainer.gameObject, "Timer");
            donation.InfoButton = Child(panel, "InfoButton").AddComponent<UIButton>();
            donation.PlasticResource = ResourceDonation(donation, CommonData.TypeEnums.CurrencyType.Plastic);
            donation.AlloyResource = ResourceDonation(donation, CommonData.TypeEnums.CurrencyType.Alloy);
            donation.ExoResource = ResourceDonation(donation, CommonData.TypeEnums.CurrencyType.Exo);

            var confirmObject = Child(panel, "ConfirmPopup");
            confirmObject.SetActive(false);
            var confirm = confirmObject.AddComponent<ResourceContributionConfirmPopup>();
            confirm.Displayer = donation;
            confirm.Message = Child(confirmObject, "Message").AddComponent<UILabel>();
            confirm.CompensatedEntries = Child(confirmObject, "Compensated").AddComponent<LpClient.UIRevamped.Currency.CurrencyGroupDisplayer>();
            confirm.CompensatedEntries.CurrencyEntries = Child(confirm.CompensatedEntries.gameObject, "Entries").AddComponent<LpClient.GUI.Generic.CollectionEntries.ListEntries>();
            confirm.NormalOkButton = Child(confirmObject, "NormalOkButton").transform;
            confirm.SpendGemOkButton = Child(confirmObject, "SpendGemOkButton").transform;
            confirm.GemAmount = Child(confirmObject, "GemAmount").AddComponent<UILabel>();
            donation.ConfirmPopup = confirm;

            // The station's alliance boost button (the station's file builds its container): it speeds
            // up the planet's construction with a booster station's boost.
            var build = (LpClient.GameEvents.Subscribers.Scene.BuildSceneStart)manager.BuildStateController.GetComponent<LpClient.GameState.BuildState.BuildStateController>().SceneStarter;
            var speedUp = build.AllianceSpeedupController.speedUpButtonContainer.gameObject.AddComponent<UIButton>();
            speedUp.onClick.Add(new EventDelegate(() => LpClient.NewInputSystem.SceneHandlers.PlayerOwnManagementHandler.instance.ConfirmAllianceBoostSpeedupBuilding()));

            // The selection's donate button (the map's actions take it among their buttons).
            var button = new GameObject("MapDonateUpgradeButton").AddComponent<LpClient.GalaxyMap.UI.MapDonateUpgradeButton>();
            button.DonationDisplayer = donation;
            BuildStationRepair(galaxyMap);
        }

        // The map's donate repair button on a station of the own alliance under repair and the
        // repair panel that it opens (its amount box, its contribution UI and its bar).
        static void BuildStationRepair(GalaxyMapStateController galaxyMap)
        {
            var panel = Child(galaxyMap.UiContainer, "StationRepair");
            panel.SetActive(false);
            var repair = panel.AddComponent<LpClient.GUI.StationRepairUI.StationRepairDisplayer>();
            repair.StationRepairController = panel.AddComponent<LpClient.GUI.StationRepairUI.StationRepairController>();
            repair.PanelHeader = Child(panel, "Header").AddComponent<UILabel>();
            repair.Timeleft = Child(panel, "TimeLeft").AddComponent<UILabel>();
            repair.RepairAmount = Child(panel, "RepairAmount").AddComponent<UILabel>();
            repair.ExplanationText = Child(panel, "Explanation").AddComponent<UILabel>();
            repair.ContributionUi = Child(panel, "Contribution");
            var amount = Child(repair.ContributionUi, "AmountBox");
            amount.SetActive(false);
            repair.AmountBox = amount.AddComponent<LpClient.GUI.StationRepairUI.AmountBox>();
            repair.AmountBox.AmountLabel = Child(amount, "Amount").AddComponent<UILabel>();
            repair.AmountBox.DecreaseButton = Child(amount, "Decrease").AddComponent<UIButton>();
            repair.AmountBox.DecreaseButton.gameObject.AddComponent<LpClient.GUI.StationRepairUI.ButtonPressedListener>();
            repair.AmountBox.IncreaseButton = Child(amount, "Increase").AddComponent<UIButton>();
            repair.AmountBox.IncreaseButton.gameObject.AddComponent<LpClient.GUI.StationRepairUI.ButtonPressedListener>();
            amount.SetActive(true);
            var bar = Child(panel, "Bar");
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
            var resource = Child(donation.gameObject, type.ToString()).AddComponent<ResourceDonationDisplayer>();
            resource.Type = type;
            resource.Displayer = donation;
            var bar = Child(resource.gameObject, "Bar");
            var fill = bar.AddComponent<BarScaleInstaFill>();
            fill.BarGraphic = Child(bar, "Graphic").AddComponent<UI2DSprite>();
            resource.ResourceBar = fill;
            resource.BarChanger = bar.AddComponent<BarChangeEffect>();
            resource.BarChanger.ChangeCurve = AnimationCurve.Linear(0f, 0f, 1f, 1f);
            resource.BarColorChanger = ColorEffect(bar);
            resource.ContributionMax = Child(resource.gameObject, "ContributionMax").AddComponent<UIWidget>();
            resource.ContributionContainer = Child(resource.gameObject, "Contribution").AddComponent<UI2DSprite>();
            resource.ContributionColorChanger = ColorEffect(resource.ContributionContainer.gameObject);
            resource.ButtonContainer = Child(resource.gameObject, "Buttons").transform;
            resource.CompletedContainer = Child(resource.gameObject, "Completed").transform;
            resource.ContributeResourceButton = Child(resource.ButtonContainer.gameObject, "ContributeResource").AddComponent<UIButton>();
            resource.ResourceCost = Child(resource.ContributeResourceButton.gameObject, "Cost").AddComponent<UILabel>();
            resource.ContributeGemButton = Child(resource.ButtonContainer.gameObject, "ContributeGem").AddComponent<UIButton>();
            resource.GemCost = Child(resource.ContributeGemButton.gameObject, "Cost").AddComponent<UILabel>();
            return resource;
        }

        static ColorChangeEffect ColorEffect(GameObject target)
        {
            var effect = target.AddComponent<ColorChangeEffect>();
            effect.Sprite = target.GetComponent<UI2DSprite>() ?? target.AddComponent<UI2DSprite>();
            effect.ChangeCurve = AnimationCurve.Linear(0f, 0f, 1f, 1f);
            return effect;
        }
    }
}
