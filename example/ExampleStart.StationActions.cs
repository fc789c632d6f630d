using System;
using System.Linq;
using CommonData.TypeEnums;
using LpClient.GameState.BuildState;
using LpClient.UIRevamped.UnitTrain;
using UnityEngine;

namespace Example
{
    // The station's building actions as a player presses them: the selected building's info window
    // and floating info, its speed-up, the portal's manage and training speed-up buttons, the
    // station UI's unit button, the unit-training window's buttons, the upgrade panel's unlock rows
    // and the station's boon bar.
    public static partial class ExampleStart
    {
        // The building info window, closed until the info button opens it.
        public static LpClient.UIRevamped.BuildingInfo.BuildingInfoDisplayer BuildingInfoWindow { get; private set; }

        // The selected building's floating info (name, level, health, damage).
        public static LpClient.BuildingSystem.Building.BuildingInfo StationBuildingInfo { get; private set; }

        static void StationActions(BuildStateController build, GameObject container)
        {
            var actions = StationBuildingActions;
            var info = Child(container, "BuildingInfo");
            info.SetActive(false);
            BuildingInfoWindow = info.AddComponent<LpClient.UIRevamped.BuildingInfo.BuildingInfoDisplayer>();
            BuildingInfoWindow.BuildingName = Child(info, "Name").AddComponent<UILabel>();
            BuildingInfoWindow.IconSprite = BuildingIcon(info);
            BuildingInfoWindow.InfoEntries = Child(info, "InfoEntries").AddComponent<LpClient.GUI.Generic.CollectionEntries.ListEntries>();
            BuildingInfoWindow.InfoEntries.EntryPrefab = InfoLineEntryPrefab();
            BuildingInfoWindow.ShortDescription = Child(info, "ShortDescription").AddComponent<UILabel>();
            BuildingInfoWindow.LongDescription = Child(info, "LongDescription").AddComponent<UILabel>();
            Click(actions.InfoButton, () => info.SetActive(true));

            // The floating info follows the selected building, shown by its manager while one is.
            var worldSpaceUi = actions.transform.parent.gameObject;
            var floating = Child(worldSpaceUi, "BuildingInfoUI");
            floating.SetActive(false);
            floating.AddComponent<LpClient.WorldSpaceUI.TransformFollowing>();
            StationBuildingInfo = floating.AddComponent<LpClient.BuildingSystem.Building.BuildingInfo>();
            StationBuildingInfo.NameText = Child(floating, "Name").AddComponent<UnityEngine.UI.Text>();
            StationBuildingInfo.LevelText = Child(floating, "Level").AddComponent<UnityEngine.UI.Text>();
            StationBuildingInfo.HealthText = Child(floating, "Health").AddComponent<UnityEngine.UI.Text>();
            StationBuildingInfo.HealthBonusText = Child(floating, "HealthBonus").AddComponent<UnityEngine.UI.Text>();
            StationBuildingInfo.DamageText = Child(floating, "Damage").AddComponent<UnityEngine.UI.Text>();
            StationBuildingInfo.DamageBonusText = Child(floating, "DamageBonus").AddComponent<UnityEngine.UI.Text>();
            Child(worldSpaceUi, "BuildingInfoManager").AddComponent<LpClient.BuildingSystem.Building.BuildingInfoManager>().BuildingInfoUI = floating;

            // The speed-up of a construction, the portal's manage button (its training window) and
            // its training speed-up; the station UI's unit button opens the same window.
            Click(actions.SpeedUpButton, actions.SpeedUpButton.GetComponent<LpClient.UIRevamped.BuildingUpgrade.BuildingUpgradeSpeedUpButton>().ShowSpeedupConfirm);
            var manage = actions.BarrackManageButton.gameObject.AddComponent<UnitManageButton>();
            manage.UnitTrainDisplayerPrefab = StationUnitButton.UnitTrainDisplayerPrefab;
            Click(manage.transform, manage.ShowTrainUi);
            Click(actions.UnitTrainSpeedupButton, actions.UnitTrainSpeedupButton.gameObject.AddComponent<UnitTrainSpeedupButton>().ShowSpeedupConfirm);
            Click(StationUnitButton.transform, StationUnitButton.ShowTrainUi);
            UnitTrainButtons(StationUnitButton.UnitTrainDisplayerPrefab);

            // The upgrade panel's unlock rows: a building type with its added amount, or a resource.
            var unlock = (GameObject)Resources.Load("Prefabs/UI/UpgradeUnlockEntry");
            var unlockEntry = unlock.AddComponent<LpClient.UIRevamped.BuildingUpgrade.UpgradeUnlockEntry>();
            unlockEntry.Icon = BuildingIcon(unlock);
            unlockEntry.ResourceIcon = CurrencyIcon(unlock, "ResourceIcon");
            unlockEntry.AmountContainer = Child(unlock, "Amount").transform;
            unlockEntry.AmountLabel = unlockEntry.AmountContainer.gameObject.AddComponent<UILabel>();
            BuildingUpgrade.UpgradeUnlockEntries.EntryPrefab = unlock;

            BoonBar(((LpClient.GameEvents.Subscribers.Scene.BuildSceneStart)build.SceneStarter).PlayerSystems[0].gameObject);
        }

        // The unit-training window's buttons: each row's train button, the speed-up of the queue,
        // and the clear-units button with its confirmation (the window's message, OK and cancel).
        static void UnitTrainButtons(GameObject prefab)
        {
            var window = prefab.GetComponent<UnitTrainDisplayer>();
            foreach (var row in window.UnitTrainEntries)
            {
                row.TrainButton.onClick.Add(new EventDelegate(row.Train));
            }
            window.SpeedupButton.onClick.Add(new EventDelegate(window.SpeedupTrainings));
            var clear = Child(prefab, "ClearUnitsButton");
            var confirm = Child(prefab, "ClearUnitConfirm");
            confirm.SetActive(false);
            // Each shows itself and hides the other.
            var showConfirm = confirm.AddComponent<LpClient.GUI.Generic.SelectDisableOther>();
            showConfirm.all = new[] { clear.transform };
            var showClear = clear.AddComponent<LpClient.GUI.Generic.SelectDisableOther>();
            showClear.all = new[] { confirm.transform };
            clear.AddComponent<UIButton>().onClick.Add(new EventDelegate(showConfirm.select));
            foreach (var label in new[] { window.ClearUnitMessage, window.ClearUnitOk, window.ClearUnitCancel })
            {
                label.transform.SetParent(confirm.transform);
            }
            var ok = window.ClearUnitOk.gameObject.AddComponent<UIButton>().onClick;
            ok.Add(new EventDelegate(window.ClearUnits));
            ok.Add(new EventDelegate(showClear.select));
            window.ClearUnitCancel.gameObject.AddComponent<UIButton>().onClick.Add(new EventDelegate(showClear.select));
        }

        // A boon bar in the given systems: its width split in a slot a boon, a boon's unit filling
        // its slot, a divider at each slot's edge.
        static void BoonBar(GameObject systems)
        {
            var bar = Child(systems, "BoonBar");
            bar.AddComponent<UIWidget>().SetDimensions(200, 20);
            var manager = bar.AddComponent<LpClient.GUI.BoonBarManager>();
            manager.boonUnitPrefab = (GameObject)Resources.Load("Prefabs/UI/BoonUnit");
            manager.boonUnitPrefab.AddComponent<UISprite>();
            manager.boonDivider = (GameObject)Resources.Load("Prefabs/UI/BoonDivider");
            manager.boonDivider.AddComponent<UISprite>().SetDimensions(4, 20);
        }

        static LpClient.UIRevamped.BuildingIcon BuildingIcon(GameObject parent)
        {
            var icon = Child(parent, "Icon").AddComponent<LpClient.UIRevamped.BuildingIcon>();
            icon.Sprites = Enum.GetValues(typeof(BuildingType)).Cast<BuildingType>()
                .Select(type => new LpClient.UIRevamped.BuildingIcon.BuildingIconSprite { Type = type }).ToList();
            icon.Sprites3D = new System.Collections.Generic.List<LpClient.UIRevamped.BuildingIcon.BuildingIcon3D>();
            icon.Sprite = Child(icon.gameObject, "Sprite").AddComponent<UI2DSprite>();
            icon.SpriteMasked = Child(icon.gameObject, "SpriteMasked").AddComponent<UI2DSprite>();
            icon.SpriteMaskedBottom = Child(icon.gameObject, "SpriteMaskedBottom").AddComponent<UI2DSprite>();
            return icon;
        }

        static void Click(Transform button, EventDelegate.Callback call)
        {
            button.gameObject.AddComponent<UIButton>().onClick.Add(new EventDelegate(call));
        }
    }
}
