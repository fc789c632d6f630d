using System.Linq;
using LpClient.GameState;
using LpClient.GameState.ViewState;
using UnityEngine;

namespace Example
{
    // Events: the event objects on the map (their shape, timer, health bar and portal orbits), the
    // event's view (its interaction handler and buttons, its main building, its squads' buttons), the
    // event attack's end, the station's loot ships with the event rewards' window (the raid rewards'
    // window in ExampleStart.RaidReward.cs), and the radar.
    public static partial class ExampleStart
    {
        static partial void BuildEventObjects(GameStateManager manager)
        {
            var view = manager.ViewStateController.GetComponent<ViewStateController>();
            // An event's view: its building handler with the event's active players and its buttons,
            // among the view's event parts (woken with its invite button when an event is viewed).
            var viewStart = (LpClient.GameEvents.Subscribers.Scene.ViewSceneStart)view.SceneStarter;
            var eventHandlerObject = Child(viewStart.EventSystems[0].gameObject, "EventInteractionHandler");
            eventHandlerObject.SetActive(false);
            var eventHandler = eventHandlerObject.AddComponent<LpClient.NewInputSystem.SceneHandlers.EventInteractionHandler>();
            // The event's push channels are followed from the switch into the view or attack on, so
            // their controller stands outside the view's scene.
            eventHandler.EventActiveController = new GameObject("EventActiveController").AddComponent<LpClient.Event.EventActiveController>();
            // The view's own attack button, shown while the event's main building stands.
            eventHandler.AttackButton = ((LpClient.GameEvents.Subscribers.Scene.ViewSceneStart)view.SceneStarter).AttackButton;
            eventHandler.EventCompleted = Child(view.UiContainer, "EventCompleted").transform;
            // The invite button, among the view's event parts, opens the event's friend invite dialog
            // (in the chat).
            var inviteButton = Child(viewStart.EventSystems[0].gameObject, "EventInviteButton").AddComponent<UIButton>();
            var inviteDialog = Object.FindObjectOfType<LpClient.ChatSystem.ChatSystemCompositionRoot>().GetComponentInChildren<LpClient.Event.EventFriendInvitation.EventFriendInviteController>(true);
            inviteButton.onClick.Add(new EventDelegate(() => inviteDialog.gameObject.SetActive(true)));
            eventHandler.EventInviteButton = inviteButton.transform;
            Child(eventHandler.EventInviteButton.gameObject, "Label").AddComponent<UILabel>();
            eventHandlerObject.SetActive(true);
            // The players attacking the event (its instance's presence channel, as the event's
            // controller follows it), among the view's event parts.
            var activeObject = Child(viewStart.EventSystems[0].gameObject, "EventActivePlayers");
            activeObject.SetActive(false);
            var activePlayers = activeObject.AddComponent<LpClient.UIRevamped.EventActivePlayersDisplayer>();
            activePlayers.AttackingContainer = Child(activeObject, "Attacking").transform;
            activePlayers.AttackingCount = Label(activePlayers.AttackingContainer.gameObject, "AttackingCount");
            activePlayers.AttackingPlayerNames = Label(activeObject, "AttackingPlayerNames");
            activePlayers.Controller = eventHandler.EventActiveController;
            activeObject.SetActive(true);
            // The event's main building in the view's building manager, with its combat parts.
            var target = view.SceneContainers[1].Find("BuildingManager").GetComponent<LpClient.BuildingSystem.Building.BuildingManager>();
            var main = BuildingPrefab(CommonData.TypeEnums.BuildingType.EventMainBuildingExposedShipment);
            CombatBuilding(main);
            target.BuildingVisualPrefabArray = target.BuildingVisualPrefabArray.Concat(new[] { main.transform }).ToArray();
            // The event's squads (the event's own units) have their buttons, in the view and in the attack.
            var eventSquadButton = EventSquadButtonPrefab();
            ((LpClient.GameEvents.Subscribers.Scene.ViewSceneStart)view.SceneStarter).SquadButtonManager.EventSquadButton = eventSquadButton;
            manager.AttackStateController.GetComponent<LpClient.GameState.AttackState.AttackStateController>().AttackScene
                .GetComponentInChildren<LpClient.Combat.UI.SquadButtonManager>(true).EventSquadButton = eventSquadButton;
            // The event tutorial's attack times its toasts and the other players' damage through the
            // attack scene's trigger handler.
            Child(manager.AttackStateController.GetComponent<LpClient.GameState.AttackState.AttackStateController>().AttackScene.gameObject, "EventTutorialTriggerHandler")
                .AddComponent<LpClient.Event.EventTutorialTriggerHandler>();
            // The event attack's end: the medal and rewards the damage earned, the casualties, claim.
            var progress = (GameObject)Resources.Load("Prefabs/UI/EventAttackProgressUi");
            progress.SetActive(false);
            var progressUi = progress.AddComponent<LpClient.Combat.UI.EventAttackProgressUi>();
            progressUi.Medal = Child(progress, "Medal").AddComponent<LpClient.UIRevamped.MedalIcon>();
            progressUi.Medal.Sprites = new System.Collections.Generic.List<LpClient.UIRevamped.MedalIcon.IconSprite>();
            progressUi.Medal.Sprite = progressUi.Medal.gameObject.AddComponent<UI2DSprite>();
            progressUi.NoMedalContainer = Child(progress, "NoMedal").transform;
            progressUi.RewardEntries = Entries(progress, "RewardEntries", RewardEntryPrefab());
            progressUi.UnitCasualtyEntries = Entries(progress, "UnitCasualtyEntries", UnitCasualtyEntryPrefab());
            progressUi.HeaderLabel = Child(progress, "Header").AddComponent<UILabel>();
            progressUi.RewardLabel = Child(progress, "RewardLabel").AddComponent<UILabel>();
            progressUi.CasualtyLabel = Child(progress, "CasualtyLabel").AddComponent<UILabel>();
            progressUi.NoMedalLabel = Child(progress, "NoMedalLabel").AddComponent<UILabel>();
            progressUi.ClaimButton = Child(progress, "ClaimButton").AddComponent<UIButton>();
            progressUi.ClaimLabel = Child(progressUi.ClaimButton.gameObject, "Label").AddComponent<UILabel>();
            progress.SetActive(true);
            UiPrefabs.Add(progress);
            // The own station's loot ships: the event's ship with its delivery button, and the window
            // of the event rewards that it brings.
            BuildLootDelivery(manager.BuildStateController.GetComponent<LpClient.GameState.BuildState.BuildStateController>().SceneContainers[0].gameObject);
            // The own station shows its radar.
            var station = manager.BuildStateController.GetComponent<LpClient.GameState.BuildState.BuildStateController>().SceneContainers[0]
                .Find("BuildingManager").GetComponent<LpClient.BuildingSystem.Building.BuildingManager>();
            station.BuildingVisualPrefabArray = station.BuildingVisualPrefabArray.Concat(new[] { BuildingPrefab(CommonData.TypeEnums.BuildingType.Radar).transform }).ToArray();
        }

        static void BuildLootDelivery(GameObject station)
        {
            var lootObject = Child(station, "LootDeliveryManager");
            lootObject.SetActive(false);
            var loot = lootObject.AddComponent<LpClient.LootDelivery.LootDeliveryManager>();
            loot.LootShipPrefab = (GameObject)Resources.Load("Prefabs/LootDelivery/LootShip");
            loot.LootShipPrefab.AddComponent<LpClient.LootDelivery.LootDeliveryShip>();
            var button = (GameObject)Resources.Load("Prefabs/LootDelivery/LootDeliveryButton");
            var deliveryButton = button.AddComponent<LpClient.LootDelivery.LootDeliveryButton>();
            button.AddComponent<LpClient.WorldSpaceUI.TransformFollowing>();
            deliveryButton.CaptureLoot = Child(button, "CaptureLoot").transform;
            deliveryButton.EventLoot = Child(button, "EventLoot").transform;
            deliveryButton.RaidLoot = Child(button, "RaidLoot").transform;
            deliveryButton.ResourceIcon = Child(button, "ResourceIcon").AddComponent<LpClient.UIRevamped.Currency.CurrencyIcon>();
            deliveryButton.ResourceIcon.SpriteImage = deliveryButton.ResourceIcon.gameObject.AddComponent<UnityEngine.UI.Image>();
            deliveryButton.CollectButton = button.AddComponent<UnityEngine.UI.Button>();
            loot.LootDeliveryButtonPrefab = button;
            loot.WorldSpaceRoot = Child(lootObject, "WorldSpaceRoot").transform;

            var rewardsObject = Child(lootObject, "EventRewards");
            rewardsObject.SetActive(false);
            var rewards = rewardsObject.AddComponent<LpClient.UIRevamped.EventReward.EventRewardDisplayer>();
            rewards.HeaderLabel = Child(rewardsObject, "Header").AddComponent<UILabel>();
            rewards.EventEntriesScrollview = Child(rewardsObject, "ScrollView").AddComponent<UIScrollView>();
            var entry = (GameObject)Resources.Load("Prefabs/LootDelivery/EventRewardEntry");
            entry.SetActive(false);
            var rewardEntry = entry.AddComponent<LpClient.UIRevamped.EventReward.EventRewardEntry>();
            rewardEntry.Icon = Child(entry, "Icon").AddComponent<LpClient.UIRevamped.EventIcon>();
            rewardEntry.Icon.Sprites = new System.Collections.Generic.List<LpClient.UIRevamped.EventIcon.EventIconSprite>();
            rewardEntry.Icon.Sprite = rewardEntry.Icon.gameObject.AddComponent<UI2DSprite>();
            rewardEntry.SuccessContainer = Child(entry, "Success").transform;
            rewardEntry.FailureContainer = Child(entry, "Failure").transform;
            rewardEntry.Name = Child(entry, "Name").AddComponent<UILabel>();
            rewardEntry.TimeLeft = Child(entry, "TimeLeft").AddComponent<LpClient.NewInputSystem.InputProcessingWrapper.UI.TimerDisplay>();
            rewardEntry.TimeLeft._timerText = rewardEntry.TimeLeft.gameObject.AddComponent<UILabel>();
            rewardEntry.ExpiringLabel = Child(entry, "ExpiringLabel").AddComponent<UILabel>();
            rewardEntry.ClaimLabel = Child(entry, "ClaimLabel").AddComponent<UILabel>();
            rewardEntry.SucceededLabel = Child(entry, "SucceededLabel").AddComponent<UILabel>();
            rewardEntry.FailedLabel = Child(entry, "FailedLabel").AddComponent<UILabel>();
            rewardEntry.ChestIcon = Child(entry, "ChestIcon").AddComponent<LpClient.UIRevamped.ChestTypeIcons>();
            rewardEntry.ChestIcon.ChestIcons = new LpClient.UIRevamped.ChestTypeIcons.EventChestRewardIcon[0];
            rewardEntry.ChestIcon.Sprite = rewardEntry.ChestIcon.gameObject.AddComponent<UI2DSprite>();
            entry.SetActive(true);
            rewards.EventRewardEntries = Entries(rewards.EventEntriesScrollview.gameObject, "Entries", entry);
            loot.EventReward = rewards;
            loot.RaidReward = RaidRewardWindow(lootObject);
            lootObject.SetActive(true);
        }

        // An event squad's button: the attack's squad button with the list of the squad's units
        // (a count and icon a unit type) and its view button.
        static GameObject EventSquadButtonPrefab()
        {
            var prefab = (GameObject)Resources.Load("Prefabs/Event/EventSquadButton");
            prefab.AddComponent<LpClient.Combat.UI.CombatButtonScale>().TweenTarget = prefab.transform;
            prefab.AddComponent<UIButton>();
            var button = prefab.AddComponent<LpClient.Combat.UI.SquadButton>();
            button.SquadLabel = Child(prefab, "SquadLabel").AddComponent<UILabel>();
            button.SquadNumberLabel = Child(prefab, "SquadNumber").AddComponent<UILabel>();
            var eventButton = prefab.AddComponent<LpClient.Event.EventSquadButton>();
            eventButton.ViewSceneSquadButton = Child(prefab, "ViewSceneSquadButton").transform;
            eventButton.ViewSceneDisplayContainer = Child(prefab, "ViewSceneDisplay").transform;
            eventButton.SquadUnitEntries = Child(eventButton.ViewSceneDisplayContainer.gameObject, "SquadUnits").AddComponent<LpClient.GUI.Generic.CollectionEntries.ListEntries>();
            var entry = (GameObject)Resources.Load("Prefabs/Event/SquadUnitEntry");
            var unitEntry = entry.AddComponent<LpClient.Combat.UI.UnitCasualtyEntry>();
            unitEntry.AmountLabel = Child(entry, "Amount").AddComponent<UILabel>();
            unitEntry.Icon = Child(entry, "Icon").AddComponent<LpClient.UIRevamped.UnitIcon>();
            unitEntry.Icon.Sprites = new System.Collections.Generic.List<LpClient.UIRevamped.UnitIcon.UnitIconSprite>();
            unitEntry.Icon.Sprite = unitEntry.Icon.gameObject.AddComponent<UI2DSprite>();
            eventButton.SquadUnitEntries.EntryPrefab = entry;
            return prefab;
        }

        // The event object's shape on the map, one graphics a sub type.
        static partial void EventShapes(GameObject shifter)
        {
            var shape = Shape<LpClient.GalaxyMap.Objects.GalaxyObject.GalaxyObjectShapes.EventShape>(shifter);
            shape.ShowName = true;
            shape.IsSelectable = true;
            shape.ShowHighlightRing = true;
            shape.Graphics = ((CommonData.TypeEnums.Events.EventSubType[])System.Enum.GetValues(typeof(CommonData.TypeEnums.Events.EventSubType))).Distinct()
                .Select(type => new LpClient.GalaxyMap.Objects.GalaxyObject.GalaxyObjectShapes.EventShape.EventGraphics { SubType = type, Graphics = new[] { Graphics(0) } })
                .ToArray();
            shape.DoneGraphics = new LpClient.GalaxyMap.Objects.GalaxyObject.GalaxyObjectShapes.EventShape.EventDoneGraphics[0];
            shape.EventInfoContainer = EventInfoPrefab();
            // The event's portals are player objects of sub type 1.
            var player = shifter.GetComponentInChildren<LpClient.GalaxyMap.Objects.GalaxyObject.GalaxyObjectShapes.PlayerShape>(true);
            player.Graphics = player.Graphics.Concat(new[] { new LpClient.GalaxyMap.Objects.GalaxyObject.GalaxyObjectShapes.PlayerShape.PlayerGraphics { SubType = 1, Graphics = new[] { Graphics(0) } } }).ToArray();
            // The beacon that the event's portals (player objects of a sub type) wear.
            var beacon = shifter.GetComponentInChildren<LpClient.GalaxyMap.Objects.GalaxyObject.Module.BeaconHandler.CampaignBeaconModule>(true).BeaconPrefab;
            if (beacon.GetComponent<LpClient.GalaxyMap.Objects.GalaxyObject.Module.BeaconHandler.BeaconObject>() == null)
            {
                var beaconObject = beacon.AddComponent<LpClient.GalaxyMap.Objects.GalaxyObject.Module.BeaconHandler.BeaconObject>();
                beacon.AddComponent<Animator>();
                beaconObject.BeaconTransform = Child(beacon, "Beacon").transform;
                beaconObject.BeaconNotifier = Child(beacon, "Notifier");
                beaconObject.BeaconButton = Child(beacon, "Button");
                beaconObject.BeaconIdleRipple = Child(beacon, "IdleRipple");
                beaconObject.OverseerIcon = Child(beacon, "OverseerIcon");
                beaconObject.PlayerIcon = Child(beacon, "PlayerIcon");
            }
        }

        // The event's info window that the map's info button spawns: the event's name and
        // description, its participants (a row each, which opens the add-as-friend popup), its chest
        // track (a row a chest, which opens the chest's bubble; the dividers and the progress bar)
        // and, once the event ended, its final chest.
        static GameObject EventInfoPrefab()
        {
            var prefab = (GameObject)Resources.Load("Prefabs/GalaxyMap/EventInfoContainer");
            prefab.SetActive(false);
            var window = prefab.AddComponent<LpClient.UIRevamped.EventInfo.EventInfoDisplayerRevamped>();
            window.ParticipantLabel = Label(prefab, "ParticipantLabel");
            window.RewardEndedLabel = Label(prefab, "RewardEndedLabel");
            window.RewardOnGoingLabel = Label(prefab, "RewardOnGoingLabel");
            window.EventStatusLabel = Label(prefab, "EventStatus");
            window.EventLostLabel = Label(prefab, "EventLostLabel");
            window.EventNameLabel = Label(prefab, "EventName");
            window.EventDescriptionLabel = Label(prefab, "EventDescription");
            window.ParticipantsInfo = Label(prefab, "ParticipantsInfo");
            window.ParticipantEntries = Child(prefab, "ParticipantEntries").AddComponent<LpClient.GUI.Generic.CollectionEntries.TableEntries>();
            window.ParticipantEntries.ColumnCount = 1;
            window.ParticipantEntries.CellHeight = 60;
            window.ParticipantEntries.IsVerticallyInversed = true;
            window.ParticipantEntries.EntryPrefab = EventParticipantEntryPrefab();

            var chestPopup = (GameObject)Resources.Load("Prefabs/GalaxyMap/EventChestPopup");
            chestPopup.AddComponent<LpClient.GUI.Generic.TouchClose>();
            chestPopup.AddComponent<LpClient.UIRevamped.EventInfo.PopupExtraInfo>().Message = Label(chestPopup, "Message");
            var chestRow = (GameObject)Resources.Load("Prefabs/GalaxyMap/EventChestRewardEntry");
            EventChestReward(chestRow, chestPopup);
            window.EventOnGoingRewardsContainer = Child(prefab, "OnGoingRewards");
            window.ChestRewardEntries = Entries(window.EventOnGoingRewardsContainer, "ChestRewardEntries", chestRow);
            window.ChestRewardEntries.gameObject.AddComponent<UIWidget>().width = 600;
            window.ChestRewardEntries.Interval = new Vector3(200, 0, 0);
            window.ChestRewardDividers = Entries(window.EventOnGoingRewardsContainer, "ChestRewardDividers", (GameObject)Resources.Load("Prefabs/GalaxyMap/EventChestDivider"));
            window.ChestRewardProgressBar = Bar(window.EventOnGoingRewardsContainer, "ProgressBar");
            window.EventEndedRewardsContainer = Child(prefab, "EndedRewards");
            window.EventFinalChestReward = EventChestReward(Child(window.EventEndedRewardsContainer, "FinalChest"), chestPopup);
            window.EventWinContainer = Child(prefab, "Win").transform;
            window.EventLostContainer = Child(prefab, "Lost").transform;
            prefab.SetActive(true);
            return prefab;
        }

        static LpClient.UIRevamped.EventInfo.EventChestRewardEntry EventChestReward(GameObject row, GameObject popup)
        {
            var entry = row.AddComponent<LpClient.UIRevamped.EventInfo.EventChestRewardEntry>();
            entry.ChestIcon = ChestIcon(row, "ChestIcon");
            entry.CurrentChestEffect = Child(row, "CurrentChestEffect").transform;
            entry.PopupPrefab = popup;
            row.AddComponent<UIButton>().onClick.Add(new EventDelegate(entry.ShowChestPopup));
            return entry;
        }

        // A participant's row (name, level, achievement points), whose press opens the popup that
        // adds him as a friend (or says how he stands to the player).
        static GameObject EventParticipantEntryPrefab()
        {
            var popup = (GameObject)Resources.Load("Prefabs/GalaxyMap/PopupAddParticipantAsFriend");
            popup.AddComponent<LpClient.GUI.Generic.TouchClose>();
            var friend = popup.AddComponent<LpClient.UIRevamped.EventInfo.PopupAddParticipantAsFriendDisplayer>();
            friend.FriendshipStatus = Label(popup, "FriendshipStatus");
            friend.AddFriendButton = Child(popup, "AddFriendButton");
            friend.AddFriendButton.AddComponent<UIButton>().onClick.Add(new EventDelegate(friend.AddFriend));
            Label(friend.AddFriendButton, "Label");

            var row = (GameObject)Resources.Load("Prefabs/GalaxyMap/EventParticipantEntry");
            var participant = row.AddComponent<LpClient.UIRevamped.EventInfo.SharedEventParticipantEntry>();
            participant.NameLabel = Label(row, "Name");
            participant.LevelLabel = Label(row, "Level");
            participant.AchievementPointsLabel = Label(row, "AchievementPoints");
            participant.PopupPrefab = popup;
            row.AddComponent<UIButton>().onClick.Add(new EventDelegate(participant.ShowParticipantPopup));
            return row;
        }

        // The map object's event timer and health bar prefabs (their labels and bars) and its event slots.
        static partial void EventObjectPrefabs(LpClient.GalaxyMap.Objects.GalaxyObject.GalaxyObject galaxyObject)
        {
            var timer = galaxyObject.EventTimerPrefab.AddComponent<LpClient.GalaxyMap.Objects.GalaxyObject.EventObject.EventTimerMapState>();
            timer.Timer = Child(galaxyObject.EventTimerPrefab, "Timer").AddComponent<UnityEngine.UI.Text>();
            var bar = galaxyObject.EventHealthBarPrefab.AddComponent<LpClient.GalaxyMap.Objects.GalaxyObject.EventObject.EventHealthBar>();
            bar.Frame = Child(galaxyObject.EventHealthBarPrefab, "Frame").AddComponent<UnityEngine.UI.Image>();
            bar.HealthBar = Child(galaxyObject.EventHealthBarPrefab, "HealthBar").AddComponent<UnityEngine.UI.Image>();
            bar.AllianceEventText = Child(galaxyObject.EventHealthBarPrefab, "AllianceEventText").AddComponent<UnityEngine.UI.Text>();
            // The orbits of portals around the event: a ring prefab an orbit radius of the configuration.
            var slots = galaxyObject.EventSlotManager;
            slots.RingContainer = Child(slots.gameObject, "Rings").transform;
            slots.EventRingPrefabs = new GameObject[4];
            for (int i = 0; i < slots.EventRingPrefabs.Length; i++)
            {
                var ring = (GameObject)Resources.Load("Prefabs/GalaxyMap/EventRing" + i);
                ring.AddComponent<LpClient.GalaxyMap.Objects.Alliance.OrbitRing>().RingGraphic = Child(ring, "RingGraphic").transform;
                slots.EventRingPrefabs[i] = ring;
            }
        }
    }
}
