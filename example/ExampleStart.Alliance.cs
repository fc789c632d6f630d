/*
 * Builds the alliance objects of the merged scene at startup. BuildAllianceObjects creates the
 * map's background plane, a station event subscriber, the create-alliance popup and its map
 * button, and the repair button. It then calls the station builders in a set order.
 * BuildStationView takes the view scene's starter, builds the station interaction handler with its
 * info, relation, actions and state displays, connects their buttons to handler methods, and adds
 * the core building to the view's building prefabs. AllianceShapes makes sure each alliance shape
 * exists on the shifter, creating a shape only when it is missing, and then sets its display
 * flags.
 */
using System;
using System.Linq;
using LpClient.GameState;
using UnityEngine;
using Shapes = LpClient.GalaxyMap.Objects.GalaxyObject.GalaxyObjectShapes;

namespace Example
{
    // "_MergeScene"'s alliance objects: the map's background plane, the alliance station events'
    // subscriber, the create alliance popup (its confirm button) and its button, the repair button;
    // the alliance area's shapes.
    public static partial class ExampleStart
    {
        static partial void BuildAllianceObjects(GameStateManager manager)
        {
            // The map's background plane, which the map loader's camera ray hits: the camera's
            // centre on the map follows its pans.
            var background = new GameObject("GalaxyMapBackground");
            // Calling .transform on the result of Find throws if no object named
            // GalaxyMapContainer exists, so the map must already be in the scene.
            background.transform.SetParent(GameObject.Find("GalaxyMapContainer").transform);
            // The box is huge in x and y but only 0.1 deep, so a ray from the map camera hits it
            // wherever the camera points.
            background.AddComponent<BoxCollider>().size = new Vector3(1e6f, 1e6f, 0.1f);


            // Only the component matters for this object. Nothing else here keeps a reference to
            // it.
            new GameObject("AllianceStationManagementSubscriber").AddComponent<LpClient.AllianceStation.AllianceStationManagementSubscriber>();

            // The create alliance popup: title, name input and label, cost, the invalid name fade.
            var createAlliance = (GameObject)Resources.Load("Prefabs/UI/CreateAlliancePopup");
            // The popup is made inactive so its components are added and wired before their Awake
            // and OnEnable run, which happens when it is reactivated at the end of this block.
            createAlliance.SetActive(false);
            var popup = createAlliance.AddComponent<LpClient.UIRevamped.CreateAlliancePopupDisplayer>();
            popup.TitleLabel = Child(createAlliance, "Title").AddComponent<UILabel>();
            popup.AllianceNameInput = Child(createAlliance, "AllianceNameInput").AddComponent<UIInput>();
            popup.CreditAmount = Child(createAlliance, "CreditAmount").AddComponent<UILabel>();
            popup.AllianceNameLabel = Child(createAlliance, "AllianceNameLabel").AddComponent<UILabel>();
            var invalid = Child(createAlliance, "InvalidLabel");
            // The child stays inactive even after the popup is reactivated, so the invalid-name
            // text is hidden at first.
            invalid.SetActive(false);
            invalid.AddComponent<UILabel>();
            popup.InvalidLabel = invalid.AddComponent<LpClient.BuildingSystem.UI.AutoFadeText>();
            popup.SpendGemUpgradeContainer = Child(createAlliance, "SpendGemUpgradeContainer");
            // Its confirm button: the name checked, the alliance created.
            Child(createAlliance, "ConfirmButton").AddComponent<UIButton>().onClick.Add(new EventDelegate(popup.CreateAllianceConfirm));
            createAlliance.SetActive(true);
            // The popup is activated before it is added to UiPrefabs.
            UiPrefabs.Add(createAlliance);

            // The map's create alliance button (on a free alliance area's seed) that spawns it.
            var buttonObject = new GameObject("MapCreateAllianceButton");
            // The button object follows the same inactive-while-wiring pattern as the popup.
            buttonObject.SetActive(false);
            var button = buttonObject.AddComponent<LpClient.GalaxyMap.UI.MapCreateAllianceButton>();
            // The popup is built first, so the button can keep a reference to the finished popup.
            button.CreateAlliancePopup = createAlliance;
            // This button is a Unity UI Button, not the UIButton used by the other panels, and its
            // Text sits on a child of the button itself.
            button.CreateAllianceButton = Child(buttonObject, "Button").AddComponent<UnityEngine.UI.Button>();
            Child(button.CreateAllianceButton.gameObject, "Text").AddComponent<UnityEngine.UI.Text>();
            buttonObject.SetActive(true);

            // The map's repair button (on a destroyed station of the own alliance).
            new GameObject("MapInitRepairButton").AddComponent<LpClient.GalaxyMap.UI.MapInitRepairButton>();

            // The view is built here, and BuildStationView in turn builds the heal parts, which
            // need the relation manager it creates.
            BuildStationView(manager);
            // The stations' donation panel and its map button (ExampleStart.AllianceStations.cs).
            BuildStationDonation(manager);
            // The map's info windows of a station and a warp gate (ExampleStart.AllianceStations.cs).
            BuildStationInfo();
            // The build mode's station build menu (ExampleStart.AllianceStationBuild.cs).
            BuildStationBuildMenu();
        }

        // The view's systems of an alliance station (another alliance's, a raid's target): its
        // interaction handler with the relation's buttons (raid, attack, activation), its state, its
        // raid's timer; the station's core building among the view's buildings.
        static void BuildStationView(GameStateManager manager)
        {
            // The cast throws if the view controller's scene starter is not a ViewSceneStart.
            var start = (LpClient.GameEvents.Subscribers.Scene.ViewSceneStart)manager.ViewStateController.GetComponent<LpClient.GameState.ViewState.ViewStateController>().SceneStarter;
            // The handler is placed under the first station system, so StationSystems must have at
            // least one entry.
            var handlerObject = Child(start.StationSystems[0].gameObject, "AllianceStationInteractionHandler");
            // The handler object stays inactive until every field is set, and it is reactivated
            // near the end of this method.
            handlerObject.SetActive(false);
            var info = handlerObject.AddComponent<LpClient.AllianceStation.StationStateInfoView>();
            info.DeactivatedContainer = Child(handlerObject, "DeactivatedContainer").transform;
            info.DeactivatedLabel = Child(info.DeactivatedContainer.gameObject, "Label").AddComponent<UILabel>();
            info.DeactivatedCostLabel = Child(info.DeactivatedContainer.gameObject, "Cost").AddComponent<UILabel>();
            info.DeactivatedToolTipText = Child(info.DeactivatedContainer.gameObject, "ToolTip").AddComponent<UILabel>();
            info.InfoContainer = Child(handlerObject, "InfoContainer").transform;
            info.Text = Child(info.InfoContainer.gameObject, "Text").AddComponent<UILabel>();
            info.ToolTipText = Child(info.InfoContainer.gameObject, "ToolTip").AddComponent<UILabel>();
            info.UnderAttackFist = Child(handlerObject, "UnderAttackFist").transform;
            info.DeactivatedIcon = Child(handlerObject, "DeactivatedIcon").transform;
            // The interaction handler sits on the same object as the info view, and the relation's
            // buttons call its methods.
            var handler = handlerObject.AddComponent<LpClient.NewInputSystem.SceneHandlers.AllianceStationInteractionHandler>();

            var relation = Child(handlerObject, "Relation").AddComponent<LpClient.GUI.AllianceStationUI.UIPlayerStationRelationManager>();
            relation.ActivateButton = Child(relation.gameObject, "ActivateButton").transform;
            relation.DeactivateButton = Child(relation.gameObject, "DeactivateButton").transform;
            // Deactivate and activate call the handler directly. Each button object also gets a
            // label of its own.
            relation.DeactivateButton.gameObject.AddComponent<UIButton>().onClick.Add(new EventDelegate(handler.DeactivateStation));
            relation.ActivateButton.gameObject.AddComponent<UIButton>().onClick.Add(new EventDelegate(handler.ActivateStation));
            relation.ActivateButton.gameObject.AddComponent<UILabel>();
            relation.DeactivateButton.gameObject.AddComponent<UILabel>();
            relation.ProgressButton = Child(relation.gameObject, "ProgressButton").transform;
            relation.RaidCountLabel = Child(relation.gameObject, "RaidCount").AddComponent<UILabel>();
            var raid = Child(relation.gameObject, "StartRaidButton").AddComponent<LpClient.GUI.AllianceStationUI.StartRaidButton>();
            raid.Button = raid.gameObject.AddComponent<UIButton>();
            raid.StartRaidCostLabel = Child(raid.gameObject, "Cost").AddComponent<UILabel>();
            raid.ButtonLabel = Child(raid.gameObject, "Label").AddComponent<UILabel>();
            raid.RaidCost = Child(raid.gameObject, "RaidCost").transform;
            // The raid button's charge timer is a TimerDisplay with its own label (see Timer).
            raid.TimeTillCharged = Timer(raid.gameObject, "TimeTillCharged");
            var attack = Child(relation.gameObject, "AttackRaidButton").AddComponent<LpClient.GUI.AllianceStationUI.AttackRaidButton>();
            attack.Button = attack.gameObject.AddComponent<UIButton>();
            attack.ButtonLabel = Child(attack.gameObject, "Label").AddComponent<UILabel>();
            attack.StartAttackCostLabel = Child(attack.gameObject, "Cost").AddComponent<UILabel>();
            attack.AttackCooldownContainer = Child(attack.gameObject, "Cooldown").transform;
            attack.AttackCooldownTimer = Timer(attack.AttackCooldownContainer.gameObject, "Timer");
            attack.AttackCost = Child(attack.gameObject, "AttackCost").transform;
            // The relation is given both buttons only after each one is fully wired.
            relation.StartRaidButton = raid;
            relation.AttackRaidButton = attack;
            raid.Button.onClick.Add(new EventDelegate(handler.StartRaid));
            attack.Button.onClick.Add(new EventDelegate(handler.Attack));
            relation.BecomingInactiveContainer = Child(relation.gameObject, "BecomingInactive").transform;
            relation.BecomingInactiveText = Child(relation.BecomingInactiveContainer.gameObject, "Text").AddComponent<UILabel>();
            relation.BecomingInactiveTimer = Timer(relation.BecomingInactiveContainer.gameObject, "Timer");
            var actions = Child(handlerObject, "StationBuildingActions").AddComponent<LpClient.GUI.AllianceStationUI.UIStationBuildingActions>();
            actions.InfoButton = Child(actions.gameObject, "InfoButton").transform;
            actions.HealStartButton = Child(actions.gameObject, "HealStartButton").transform;
            actions.HealButton = Child(actions.gameObject, "HealButton").transform;
            // The actions (beside the relation's buttons, which it hides on showing) follow the
            // selected building, offset by its size.
            actions.Follower = Child(actions.gameObject, "Follower").AddComponent<LpClient.WorldSpaceUI.TransformFollowing>();
            actions.Offseter = Child(actions.Follower.gameObject, "Offset").AddComponent<LpClient.WorldSpaceUI.BuildingFollowingOffseter>();
            // The offsetter targets its own transform, which is a child of the follower, so the
            // offset is applied on top of the follower's movement.
            actions.Offseter.target = actions.Offseter.transform;
            relation.stationBuildingActions = actions;
            // The relation manager becomes the handler's UI. BuildStationHeal reads
            // relation.stationBuildingActions, so it has to run after that field is set.
            handler.UIHandler = relation;
            // Its heal buttons and raid progress panel (ExampleStart.AllianceHeal.cs).
            BuildStationHeal(relation, handler);

            var state = Child(handlerObject, "StateDisplay").AddComponent<LpClient.AllianceStation.AllianceStationStateDisplay>();
            state.BecomingInactiveIcon = Child(state.gameObject, "BecomingInactiveIcon").transform;
            state.BrokenPrefab = (GameObject)Resources.Load("Prefabs/View/StationBroken");
            state.Timer = Timer(state.gameObject, "Timer");
            state.UnderAttackIcon = Child(state.gameObject, "UnderAttackIcon").transform;
            handler.StateDisplay = state;
            handler.StartRaidAnimation = Child(handlerObject, "StartRaidAnimation").transform;
            handler.DroneAmountContainer = Child(handlerObject, "DroneAmount").transform;
            handler.RaidTimer = Child(handlerObject, "RaidTimer").AddComponent<LpClient.GUI.AllianceStationUI.AllianceRaidTimer>();
            handler.RaidTimer.TimerContainer = Child(handler.RaidTimer.gameObject, "Container").transform;
            handler.RaidTimer.Timer = Timer(handler.RaidTimer.TimerContainer.gameObject, "Timer");
            handler.OverlayDeactivate = Child(handlerObject, "OverlayDeactivate").transform;
            // The handler is activated only after all its children are wired, and then the scene
            // starter is given the handler.
            handlerObject.SetActive(true);
            start.StationInteractionHandler = handler;

            var view = manager.ViewStateController.GetComponent<LpClient.GameState.ViewState.ViewStateController>();
            // The view's building manager is found in its second scene container. If Find returns
            // null, GetComponent throws.
            var buildings = view.SceneContainers[1].Find("BuildingManager").GetComponent<LpClient.BuildingSystem.Building.BuildingManager>();
            var core = BuildingPrefab(CommonData.TypeEnums.BuildingType.CommandCenter1);
            CombatBuilding(core);
            // Concat builds a new array with the core appended and every existing entry kept, so
            // each run adds exactly one more entry.
            buildings.BuildingVisualPrefabArray = buildings.BuildingVisualPrefabArray.Concat(new[] { core.transform }).ToArray();
        }

        /// <summary>
        /// Adds a TimerDisplay to the named child and puts a UILabel on the same object as its text
        /// target, so the timer's text shows on that label.
        /// </summary>
        static LpClient.NewInputSystem.InputProcessingWrapper.UI.TimerDisplay Timer(GameObject parent, string name)
        {
            var timer = Child(parent, name).AddComponent<LpClient.NewInputSystem.InputProcessingWrapper.UI.TimerDisplay>();
            timer._timerText = timer.gameObject.AddComponent<UILabel>();
            return timer;
        }

        // The alliance (its sun), its stations (the relic station included), its relics and the seed
        // of a free alliance area: each unless another area built it (the shifter takes one shape a
        // type), with the fields the alliance's jobs read (selection, station icons).
        static partial void AllianceShapes(GameObject shifter)
        {
            // The search includes inactive children (the true argument). A shape is created only
            // when the search finds none, so a shape that is already there keeps its graphics.
            var alliance = shifter.GetComponentInChildren<Shapes.AllianceShape>(true);
            if (alliance == null)
            {
                alliance = Shape<Shapes.AllianceShape>(shifter);
                // A newly created alliance shape gets a single graphic, Graphics(0).
                alliance.Graphics = new[] { Graphics(0) };
            }
            // These flags are set on both paths, whether the shape was found or created.
            alliance.ShowName = true;
            alliance.ShowLevel = true;
            alliance.IsSelectable = true;
            var station = shifter.GetComponentInChildren<Shapes.AllianceStationShape>(true);
            if (station == null)
            {
                station = Shape<Shapes.AllianceStationShape>(shifter);
                // There is one StationGraphics per distinct station type value. Enum.GetValues
                // returns every named member, so two names that share a value would appear twice,
                // and Distinct keeps only one entry per value. Each entry has one graphic and no
                // ring textures.
                station.Graphics = ((CommonData.TypeEnums.AllianceStationType[])Enum.GetValues(typeof(CommonData.TypeEnums.AllianceStationType))).Distinct()
                    .Select(type => new Shapes.AllianceStationShape.StationGraphics { SubType = type, Graphics = new[] { Graphics(0) }, AllianceRingEffectTexture = new Texture[0] })
                    .ToArray();
                // A new station uses the same Graphics(0) for its broken look.
                station.BrokenGraphics = Graphics(0);
            }
            station.ShowLevel = true;
            station.IsSelectable = true;
            // Its ring effect that a running station of the own alliance shows when selected.
            if (station.GetComponent<LpClient.GalaxyMap.Objects.GalaxyObject.Module.StationEffectHandler>() == null)
            {
                station.gameObject.AddComponent<LpClient.GalaxyMap.Objects.GalaxyObject.Module.StationEffectHandler>();
            }
            // Unlike the graphics, the icon children and the under-raid sprite are assigned on
            // every call.
            station.ConstructingIcon = Child(station.gameObject, "ConstructingIcon");
            station.UnderRepairIcon = Child(station.gameObject, "UnderRepairIcon");
            // The icons are sprites, tinted with the station (a station under construction wears its icon).
            station.ConstructingIcon.AddComponent<SpriteRenderer>();
            station.UnderRepairIcon.AddComponent<SpriteRenderer>();
            station.OwnStationUnderRaidSprite = Resources.Load<Sprite>("Sprites/GalaxyMap/OwnStationUnderRaid");
            var relic = shifter.GetComponentInChildren<Shapes.RelicShape>(true);
            if (relic == null)
            {
                relic = Shape<Shapes.RelicShape>(shifter);
                // Relics get one RelicGraphics per distinct relic type, built the same way as the
                // station graphics, and an empty rarity array.
                relic.Graphics = ((CommonData.TypeEnums.RelicType[])Enum.GetValues(typeof(CommonData.TypeEnums.RelicType))).Distinct()
                    .Select(type => new Shapes.RelicShape.RelicGraphics { SubType = type, Graphics = new[] { Graphics(0) } })
                    .ToArray();
                relic.RelicRarityGraphics = new Shapes.RelicShape.RelicRarityGraphic[0];
            }
            relic.ShowLevel = true;
            relic.IsSelectable = true;
            // When a free-slot shape already exists, it is left untouched and none of its flags
            // are set, unlike the shapes above.
            if (shifter.GetComponentInChildren<Shapes.AllianceFreeSlotShape>(true) == null)
            {
                var seed = Shape<Shapes.AllianceFreeSlotShape>(shifter);
                seed.IsSelectable = true;
                seed.Graphics = new[] { Graphics(0) };
            }
        }
    }
}
