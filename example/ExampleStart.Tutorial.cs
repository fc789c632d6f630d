using System.Linq;
using LpClient.GalaxyMap.GameController;
using LpClient.GalaxyMap.Objects.GalaxyObject.GalaxyObjectShapes;
using Common.Tutorial;
using LpClient.GameEvents;
using LpClient.GameState;
using LpClient.GameState.GalaxyMapState;
using LpClient.Tutorial;
using LpClient.Tutorial.TutorialChecker;
using UnityEngine;
using CommonData.TypeEnums;

namespace Example
{
    // The tutorial's objects in "_MergeScene": the map state's tutorial checker with its tutorials
    // (each a GenericTutorialManager with its chain of steps), the guide characters, the skip
    // button, the alliance shapes, rings and slots of the tutorial's map; the scene's music; and
    // a new device's way through the tutorial (FollowTutorial).
    public static partial class ExampleStart
    {
        // The shapes of the tutorial's alliance area (its alliance, station and relic slots), unless
        // another area built them: the shifter takes its shapes at its Awake, one a type.
        static void TutorialShapes(GameObject shifter)
        {
            if (shifter.GetComponentInChildren<AllianceShape>() == null)
            {
                var alliance = Shape<AllianceShape>(shifter);
                alliance.ShowName = true;
                alliance.ShowLevel = true;
                alliance.Graphics = new[] { Graphics(0) };
            }
            if (shifter.GetComponentInChildren<AllianceStationShape>() == null)
            {
                var station = Shape<AllianceStationShape>(shifter);
                station.Graphics = ((CommonData.TypeEnums.AllianceStationType[])System.Enum.GetValues(typeof(CommonData.TypeEnums.AllianceStationType))).Distinct()
                    .Select(type => new AllianceStationShape.StationGraphics { SubType = type, Graphics = new[] { Graphics(0) }, AllianceRingEffectTexture = new Texture[0] })
                    .ToArray();
                station.BrokenGraphics = Graphics(0);
            }
            // An alliance's relic orbit shows its free relic slots in the relic's graphics.
            if (shifter.GetComponentInChildren<RelicShape>() == null)
            {
                var relic = Shape<RelicShape>(shifter);
                relic.Graphics = ((CommonData.TypeEnums.RelicType[])System.Enum.GetValues(typeof(CommonData.TypeEnums.RelicType))).Distinct()
                    .Select(type => new RelicShape.RelicGraphics { SubType = type, Graphics = new[] { Graphics(0) } })
                    .ToArray();
                relic.RelicRarityGraphics = new RelicShape.RelicRarityGraphic[0];
            }
        }

        // An alliance's orbit rings on the map (the tutorial's bots alliance is the first the player
        // sees), one prefab an orbit, each with its ring graphic.
        static GameObject[] AllianceRingPrefabs()
        {
            return Enumerable.Range(0, 7).Select(orbit =>
            {
                var prefab = (GameObject)Resources.Load("Prefabs/GalaxyMap/AllianceRing" + orbit);
                var ring = prefab.AddComponent<LpClient.GalaxyMap.Objects.Alliance.OrbitRing>();
                ring.RingGraphic = Child(prefab, "RingGraphic").transform;
                // Its mesh (and each slot's), whose material the build mode makes faint on the next level's orbit.
                Mesh(Child(ring.RingGraphic.gameObject, "default"));
                return prefab;
            }).ToArray();
        }

        // A slot on an alliance's orbit: its graphics, mask, free-slot mark and locked icon.
        static GameObject OrbitSlotPrefab()
        {
            var prefab = (GameObject)Resources.Load("Prefabs/GalaxyMap/OrbitSlot");
            prefab.AddComponent<BoxCollider2D>();
            var slot = prefab.AddComponent<LpClient.GalaxyMap.Objects.Alliance.OrbitSlot>();
            slot.GraphicContainer = Child(prefab, "GraphicContainer").transform;
            Mesh(Child(slot.GraphicContainer.gameObject, "default"));
            slot.MaskObject = Child(prefab, "Mask").transform;
            slot.FreeSlotIndicator = Child(prefab, "FreeSlotIndicator").transform;
            slot.LockedSlotIconPrefab = (GameObject)Resources.Load("Prefabs/GalaxyMap/LockedSlotIcon");
            return prefab;
        }

        static partial void BuildTutorialObjects(GameStateManager manager)
        {
            TutorialChecker(manager);
            Music();
            // The first overseer's station that the tutorial views and attacks: its headquarters.
            var target = manager.ViewStateController.GetComponent<LpClient.GameState.ViewState.ViewStateController>().SceneContainers[1]
                .Find("BuildingManager").GetComponent<LpClient.BuildingSystem.Building.BuildingManager>();
            // The attack tutorial's buildings around it: a collector, a turret with a gun beside it
            // (which shoots), a power building and the planet's core.
            var buildings = new[] { BuildingType.OverseerHQ, BuildingType.Collector, BuildingType.ArmyBuilding, BuildingType.Gun, BuildingType.Power, BuildingType.PlanetCore, BuildingType.CampaignPlanet }.Select(type =>
            {
                var prefab = BuildingPrefab(type);
                CombatBuilding(prefab);
                return prefab.transform;
            }).ToArray();
            buildings[3].gameObject.AddComponent<LpClient.Combat.Shoot.ShootComponent>().ProjectilePrefab = ProjectilePrefab();
            target.BuildingVisualPrefabArray = target.BuildingVisualPrefabArray.Concat(buildings).ToArray();
            CombatTutorials(manager);
            TutorialChestSubscriber();
            // The states' objects stand under the scene's UI root, as NGUI's widgets do: an arrow that
            // the attack's tutorial points at a button of the attack's UI finds its way up to the root.
            manager.transform.SetParent(Object.FindObjectOfType<UIRoot>().transform);
        }

        const float TutorialDeployX = 11.5f;

        // The combat prefab's tutorials: the attack on the first overseer's station (its steps on
        // the tutorial's object), with the arrows that the steps point with.
        static void CombatTutorials(GameStateManager manager)
        {
            var combat = manager.AttackStateController.GetComponent<LpClient.GameState.AttackState.AttackStateController>().AttackScene;
            var checker = combat.transform.Find("AttackTutorial").GetComponent<AttackStateTutorialChecker>();
            var botsLab = Child(checker.gameObject, "AttackAllianceBotsLab").AddComponent<LpClient.Combat.Tutorial.CombatTutorial.BotsLabCombatTutorial>();
            botsLab.MetricCategoryName = "AttackAllianceBotsLab";
            botsLab.TutorialArrowPrefab = (GameObject)Resources.Load("Prefabs/Tutorial/AttackTutorialArrow");
            botsLab.TutorialArrowNguiPrefab = (GameObject)Resources.Load("Prefabs/Tutorial/AttackTutorialArrowNgui");
            // The arrow on a button follows it once a step points it there.
            botsLab.TutorialArrowNguiPrefab.AddComponent<LpClient.NewInputSystem.InputProcessingWrapper.UI.NGUIWidgetFollowing>().enabled = false;
            // Its steps in their order; the deploy step points at the deployment ring's right side
            // (the tutorial's asteroid ring, 10, and the ring's distance from it, 1), the planet's
            // step looks at the core from a little below it.
            var deploy = botsLab.gameObject.AddComponent<LpClient.Combat.Tutorial.DeployStep>();
            deploy.TutorialArrowPos = new Vector2(TutorialDeployX, 0f);
            deploy.CameraPos = new Vector2(TutorialDeployX, 0f);
            botsLab.gameObject.AddComponent<LpClient.Combat.Tutorial.WaypointStep>();
            botsLab.gameObject.AddComponent<LpClient.Combat.Tutorial.TapCollectorStep>();
            botsLab.gameObject.AddComponent<LpClient.Combat.Tutorial.TapTurretStep>();
            botsLab.gameObject.AddComponent<LpClient.Combat.Tutorial.TapEmpModifierStep>();
            botsLab.gameObject.AddComponent<LpClient.Combat.Tutorial.PlaceEmpModifierStep>();
            botsLab.gameObject.AddComponent<LpClient.Combat.Tutorial.ExplainPowerStep>();
            botsLab.gameObject.AddComponent<LpClient.Combat.Tutorial.TapPlanetStep>().CameraPositionOffset = new Vector2(0f, -2f);
            foreach (var step in botsLab.GetComponents<LpClient.Combat.Tutorial.CombatTutorialStepBase>())
            {
                step.MetricName = step.GetType().Name;
            }
            checker.AttackAllianceBotsLab = botsLab;
            checker.SecondOverseer = SecondOverseerTutorial(checker, botsLab, combat);
            // The tutorial's unit subscriber, which confirms the units that the player trains
            // before the player is created, and the spend-gems popup of their speed-up.
            var unitSubscribers = Child(LpClient.GameEvents.Subscribers.SubscribersManager.Instance.Tutorial, "TutorialUnitSubscribers");
            unitSubscribers.AddComponent<LpClient.GameEvents.Subscribers.UnitManagementTutorialSubscriber>();
            unitSubscribers.AddComponent<LpClient.GameEvents.Subscribers.SpendGemUISubscriber>();
            WaypointMarks(combat.transform.Find("Waypoints").GetComponent<LpClient.Combat.Waypoint.WaypointManagerComponent>());
            EmpParts(combat.transform.Find("ModifierManager").GetComponent<LpClient.Combat.CombatModifiers.ModifierManagerComponent>());
        }

        // The EMP that a destroyed collector leaves in the tutorial: its pickup flies to its button,
        // and the EMP placed shows its effect for its duration.
        static void EmpParts(LpClient.Combat.CombatModifiers.ModifierManagerComponent modifiers)
        {
            var pickup = modifiers.PickupEffectEMP.AddComponent<LpClient.Effects.Bezier>();
            pickup.VelocityCurve = AnimationCurve.Linear(0f, 0f, 1f, 1f);
            pickup.AlphaCurve = AnimationCurve.Linear(0f, 1f, 1f, 1f);
            pickup.SizeCurve = AnimationCurve.Linear(0f, 1f, 1f, 1f);
            var emp = modifiers.EmpPrefab.AddComponent<LpClient.Combat.CombatModifiers.EmpModifierComponent>();
            emp.ModifierType = CombatModifierType.EMP;
            emp.EffectPrefab = (GameObject)Resources.Load("Prefabs/Attack/EmpArea");
            emp.EffectPrefab.AddComponent<LpClient.Effects.DestroyAfterTime>();
            // A building hit by the EMP blinks while its defence is off.
            Object.FindObjectOfType<LpClient.Combat.CombatPrefabContainer>().EmpPrefab.AddComponent<LpClient.Combat.Buildings.DefenceDeactivationComponent>();
        }

        // The second overseer's attack tutorial: its steps (the deploy's arrow on the ring's right
        // side, 25: the planet's asteroid ring, 24, and the ring's distance from it), the end panel
        // it hides, the player's creation popup it opens with its name input, and the creation's
        // confirm subscriber that it turns on.
        static LpClient.Combat.Tutorial.CombatTutorial.SecondOverseerCombatTutorial SecondOverseerTutorial(AttackStateTutorialChecker checker, LpClient.Combat.Tutorial.CombatTutorial.CombatTutorialManager botsLab, GameObject combat)
        {
            var tutorialObject = Child(checker.gameObject, "SecondOverseer");
            var subscriber = tutorialObject.AddComponent<LpClient.GameEvents.Subscribers.UserCreateConfirmSubscriber>();
            subscriber.enabled = false;
            var tutorial = tutorialObject.AddComponent<LpClient.Combat.Tutorial.CombatTutorial.SecondOverseerCombatTutorial>();
            tutorial.MetricCategoryName = "SecondOverseer";
            tutorial.TutorialArrowPrefab = botsLab.TutorialArrowPrefab;
            tutorial.TutorialArrowNguiPrefab = botsLab.TutorialArrowNguiPrefab;
            tutorial.LoadingContainerPrefab = (GameObject)Resources.Load("Prefabs/UI/SynchronousLoadingContainer");
            tutorial.AttackEndingPanel = combat.GetComponentInChildren<LpClient.Combat.UI.EndUi>(true);
            tutorial.UserCreationPopup = UserCreationPopup();
            tutorialObject.AddComponent<LpClient.Combat.Tutorial.SecondOverseerDeploy>().ArrowPosition = new Vector2(SecondOverseerDeployX, 0f);
            tutorialObject.AddComponent<LpClient.Combat.Tutorial.SecondOverseerTapTurret>();
            tutorialObject.AddComponent<LpClient.Combat.Tutorial.SecondOverseerTapPlanet>();
            foreach (var step in tutorialObject.GetComponents<LpClient.Combat.Tutorial.CombatTutorialStepBase>())
            {
                step.MetricName = step.GetType().Name;
            }
            return tutorial;
        }

        const float SecondOverseerDeployX = 25.5f;

        // The popup where the player names himself: its title, name input and label, and the
        // fading message that tells why a name is refused.
        static GameObject UserCreationPopup()
        {
            var prefab = (GameObject)Resources.Load("Prefabs/UI/UserCreationPopup");
            var view = prefab.AddComponent<LpClient.Mvc.UserCreateView>();
            view.TitleLabel = Child(prefab, "Title").AddComponent<UILabel>();
            view.UserNameInput = Child(prefab, "NameInput").AddComponent<UIInput>();
            view.UserNameLabel = Child(view.UserNameInput.gameObject, "Label").AddComponent<UILabel>();
            var invalid = Child(prefab, "Invalid");
            invalid.AddComponent<UILabel>();
            view.InvalidLabel = invalid.AddComponent<LpClient.BuildingSystem.UI.AutoFadeText>();
            return prefab;
        }

        // The marks of the squad's waypoint (its circle's animation and timer) and of its target
        // (the target's timer), which the tutorial's steps set first.
        static void WaypointMarks(LpClient.Combat.Waypoint.WaypointManagerComponent waypoints)
        {
            var circle = waypoints.Waypoint.AddComponent<LpClient.Combat.Waypoint.WaypointCircleAnimator>();
            circle.Wrapper = Child(waypoints.Waypoint, "Wrapper").transform;
            circle.ArrowPointer = Child(circle.Wrapper.gameObject, "ArrowPointer").AddComponent<MeshRenderer>();
            circle.ArrowPointer.material = new Material(Shader.Find("Unlit/Transparent Colored"));
            circle.RippleEffect = Child(circle.Wrapper.gameObject, "Ripple");
            circle.AreaAnimationPrefab = (GameObject)Resources.Load("Prefabs/Attack/WaypointArea");
            circle.AreaAnimationCurve = AnimationCurve.Linear(0f, 0f, 0.5f, 1f);
            circle.InvalidColor = Color.red;
            Child(waypoints.Waypoint, "Timer").AddComponent<LpClient.Combat.Waypoint.WaypointTargetTimer>();
            Child(waypoints.Target, "Timer").AddComponent<LpClient.Combat.Waypoint.TargetTimer>();
        }

        // The scene's music: the music source loops, the blank clips are silent (a sound a
        // second, a music a minute), and the scene's music starter plays the theme unless the
        // player muted the music.
        static void Music()
        {
            var audio = LpClient.Audio.AudioManager.Instance;
            audio.MusicAudioSource.loop = true;
            foreach (var sound in audio.Sounds)
            {
                sound.Audio.length = 1f;
            }
            foreach (var music in audio.Musics)
            {
                music.Audio.length = 60f;
            }
            new GameObject("GameStartMusic").AddComponent<LpClient.Audio.GameStartMusic>();
        }

        // The guide characters that the steps show or clear, the arrow the steps point with, the
        // galaxy map state's tutorial checker with its tutorials and the skip button.
        static void TutorialChecker(GameStateManager manager)
        {
            new GameObject("Sini").AddComponent<LpClient.Tutorial.PopupSystem.Sini>().CharacterPrefab = CharacterPopup("SiniPopup");
            new GameObject("Overseer").AddComponent<LpClient.Tutorial.PopupSystem.Overseer>().CharacterPrefab = CharacterPopup("OverseerPopup");
            var arrow = new GameObject("TutorialArrow");
            arrow.SetActive(false);
            Child(arrow, "Panel").AddComponent<UIPanel>();
            var arrowComponent = arrow.AddComponent<TutorialArrow>();

            var checkerObject = Child(manager.GalaxyMapStateController.gameObject, "MapStateTutorialChecker");
            var checker = checkerObject.AddComponent<MapStateTutorialChecker>();
            // A new player's prologue on the map: the bots alliance is introduced, then the player
            // goes on.
            checker.Prologue = Tutorial(checkerObject, "Prologue", arrowComponent, Common.Enum.SiniHelp.TutorialIntroduceMap, TutorialCheckpoint.IntroducedBotsAlliance);
            // A returning player's soft tutorial: a bots planet to scout; the step after the player's
            // tap searches the nearest bots and hands them to the tutorial's module.
            checker.SoftBotsAttack = Tutorial(checkerObject, "SoftBotsAttack", arrowComponent, Common.Enum.SiniHelp.TutorialIntroduceBotsPlanet, TutorialCheckpoint.ScoutedBotsPlanet);
            checker.SoftBotsAttack.gameObject.AddComponent<LpClient.Tutorial.TutorialModules.MapSoftBotsTutorialModule>();
            Step<LpClient.Tutorial.TUT_Extensions.TUT_IntroduceBots>(checker.SoftBotsAttack, "IntroduceBots", checker.SoftBotsAttack.GetComponentInChildren<TutorialConstraintStep>(true));
            manager.GalaxyMapStateController.GetComponent<GalaxyMapStateController>().Tutorial = checker;
            MapTutorials(manager, checkerObject, arrowComponent);

            new GameObject("TutorialSkipButton").AddComponent<TutorialSkipButton>();
        }

        // A guide character's message popup: the character rises from below the screen (its widget
        // anchored to the UI root), the message, the player's next button and the background.
        static GameObject CharacterPopup(string name)
        {
            var prefab = (GameObject)Resources.Load("Prefabs/Tutorial/" + name);
            prefab.AddComponent<UIWidget>();
            var popup = prefab.AddComponent<LpClient.Tutorial.PopupSystem.CharacterPopup>();
            popup.VelocityCurve = AnimationCurve.Linear(0f, 0f, 0.5f, 1f);
            popup.Next = Child(prefab, "Next").AddComponent<UIButton>();
            popup.Message = Child(prefab, "Message").AddComponent<UILabel>();
            popup.BackgroundOverlay = Child(prefab, "BackgroundOverlay").transform;
            popup.Renderer = Mesh(Child(prefab, "Character"));
            return prefab;
        }

        // A tutorial of one step: the guide's message, which waits for the player's tap and then
        // marks the step's checkpoint.
        static GenericTutorialManager Tutorial(GameObject parent, string name, TutorialArrow arrow, Common.Enum.SiniHelp message, TutorialCheckpoint checkpoint)
        {
            var tutorialObject = Child(parent, name);
            tutorialObject.SetActive(false);
            var tutorial = tutorialObject.AddComponent<GenericTutorialManager>();
            tutorial.MetricCategoryName = name;
            tutorial.TutorialArrowPrefab = arrow;
            var stepObject = Child(tutorialObject, name + "Step");
            stepObject.SetActive(false);
            var step = stepObject.AddComponent<LpClient.Tutorial.TUT_Extensions.MessageStep>();
            step.MetricName = name + "Step";
            step.TutorialMessage = message;
            step.SiniVoice = LpClient.Audio.SoundName.CharacterVoice_Random;
            step.CheckpointOnSuccess = checkpoint;
            return tutorial;
        }

        // A new device on its tutorial's map: the first step there (the original planet) is not
        // the map's, so the player skips it; the map's prologue then runs up to its step that
        // waits for the player, and the skip button goes on from there to the view of the first
        // overseer's station, whose attack the player starts. True when each came as the tutorial's
        // code has it, with no exception logged on the way.
        static bool FollowTutorial()
        {
            var exceptions = 0;
            Application.logMessageReceived += (message, stackTrace, type) => exceptions += type == LogType.Exception ? 1 : 0;
            var checker = (MapStateTutorialChecker)GameStateManager.Instance.GalaxyMapStateController.GetComponent<GalaxyMapStateController>().Tutorial;
            var skip = Object.FindObjectOfType<TutorialSkipButton>();
            Log("tutorial: next checkpoint " + checker.NextCheckpoint);
            if (checker.NextCheckpoint != TutorialCheckpoint.ShowedOriginalPlanet)
            {
                return false;
            }

            skip.SkipMapTutorial();
            if (!TickUntil(() => checker.Prologue.IsRunning, 300))
            {
                Log("tutorial: the map's prologue did not start");
                return false;
            }
            TickUntil(() => Object.FindObjectOfType<LpClient.Tutorial.PopupSystem.CharacterPopup>() != null, 300);
            Tick(SettleFrames);
            var step = checker.Prologue.GetComponentsInChildren<TutorialConstraintStep>().FirstOrDefault();
            var popup = Object.FindObjectOfType<LpClient.Tutorial.PopupSystem.CharacterPopup>();
            Log("tutorial: " + checker.Prologue.name + " waits at " + (step != null ? step.name : "no step") + " with Sini's message \"" + (popup != null ? popup.Message.text : "") + "\", next checkpoint " + checker.NextCheckpoint);
            if (step == null || popup == null || checker.NextCheckpoint != TutorialCheckpoint.IntroducedBotsAlliance)
            {
                return false;
            }

            var toView = false;
            LpClient.GameEvents.Events.AddListener<LpClient.GameEvents.InheritedGameEvents.GameStatePreSwitchEvent>(e => toView |= e.ToState == GameState.View);
            skip.SkipMapTutorial();
            if (!TickUntil(() => toView, 60))
            {
                Log("tutorial: the skip did not go on to the view");
                return false;
            }
            Log("tutorial: skipped on to the view, next checkpoint " + checker.NextCheckpoint + ", exceptions " + exceptions);
            if (!TickUntilLoaded(GameState.View, 300))
            {
                Log("tutorial: the view did not finish loading");
                return false;
            }
            Tick(SettleFrames);
            var attackButton = Object.FindObjectOfType<LpClient.GameEvents.Subscribers.Scene.ViewSceneStart>().AttackButton;
            Log("tutorial: the view of " + (GalaxyObjectType)ClientCache.AttackCache.GalaxyObject.Type + " level " + ClientCache.AttackCache.GalaxyObject.Level + " loaded, its attack button \"" + attackButton.Find("Label").GetComponent<UILabel>().text
                + "\" costing \"" + attackButton.GetComponent<LpClient.BuildingSystem.UI.AttackButton>().AttackCostLabel.text + "\", exceptions " + exceptions);
            if (checker.NextCheckpoint != TutorialCheckpoint.AttackedBotsLab || exceptions != 0)
            {
                return false;
            }

            // The player attacks the overseer's station from its view.
            Object.FindObjectOfType<LpClient.GameEvents.Subscribers.Scene.ViewSceneStart>().AttackButton.GetComponent<LpClient.BuildingSystem.UI.AttackButton>().AttackButtonPress();
            // The attack's tutorial starts: it weakens the overseer's turrets while the player learns.
            var started = TickUntil(() => GameStateManager.Instance.CurrentState() == GameState.Attack
                && Common.Constants.Conf.Instance.GetBuildingConstant(BuildingType.TurretT1).Damage[1] == 1, 300);
            Tick(SettleFrames);
            Log("tutorial: the attack on the first overseer began in mode " + ClientCache.CombatGameMode + (started ? ", its tutorial started" : ", no tutorial") + ", exceptions " + exceptions);
            return started && exceptions == 0 && FollowBotsLabAttack(() => exceptions) && FollowMapTutorials(() => exceptions) && FollowSecondOverseerView(() => exceptions)
                && FollowSecondOverseerAttack(() => exceptions) && FollowPlayerCreation(() => exceptions);
        }

        // The first overseer's attack as the player plays its tutorial: each step shows Sini's
        // message, and the player does what it asks (a tap on the deployment ring, on the waypoint's
        // arrow, on the collector, on the turret, the EMP's button, a tap by the power building, the
        // message's next button, a tap on the headquarters); the tutorial then marks its checkpoint
        // and goes back to the map.
        static bool FollowBotsLabAttack(System.Func<int> exceptions)
        {
            var checker = (MapStateTutorialChecker)GameStateManager.Instance.GalaxyMapStateController.GetComponent<GalaxyMapStateController>().Tutorial;
            var tutorial = Object.FindObjectOfType<LpClient.Combat.Tutorial.CombatTutorial.BotsLabCombatTutorial>();
            System.Func<BuildingType, Vector3> at = type => LpClient.BuildingSystem.Building.BuildingManager.instance.BuildingVisualMap
                .First(b => b.Key.Type == (byte)type).Value.transform.position;
            var player = new System.Collections.Generic.List<System.Action>
            {
                () => CombatTap(new Vector3(TutorialDeployX, 0f, 0f)),
                () => CombatTap(tutorial.GetComponent<LpClient.Combat.Tutorial.WaypointStep>().TutorialArrowPosition.Value),
                () => CombatTap(at(BuildingType.Collector)),
                () => CombatTap(at(BuildingType.ArmyBuilding)),
                () => Object.FindObjectsOfType<LpClient.Combat.UI.ModifierButton>().First(b => b.Type == CombatModifierType.Emp).OnButtonPress(),
                () => CombatTap(at(BuildingType.Power)),
                () => EventDelegate.Execute(Object.FindObjectOfType<LpClient.Tutorial.PopupSystem.CharacterPopup>().Next.onClick),
                () => CombatTap(at(BuildingType.OverseerHQ)),
            };
            var steps = new[] { "Deploy", "Waypoint", "TapCollector", "TapTurret", "TapEmpModifier", "PlaceEmpModifier", "ExplainPower", "TapPlanet" };
            var parts = tutorial.GetComponents<LpClient.Combat.Tutorial.CombatTutorialStepBase>();
            var said = "";
            for (var i = 0; i < steps.Length; i++)
            {
                // The step's own message, which comes once the camera has reached the step's place.
                LpClient.Tutorial.PopupSystem.CharacterPopup popup = null;
                if (!TickUntil(() => (popup = Object.FindObjectOfType<LpClient.Tutorial.PopupSystem.CharacterPopup>()) != null && popup.Message.text != said
                    && LpClient.Localization.LocalizationManager.Instance.GetSiniHelpLocalizationData(parts[i].TutorialMessage).Messages.Contains(popup.Message.text), 1800))
                {
                    Log("tutorial: the attack's step " + steps[i] + " did not come, exceptions " + exceptions());
                    return false;
                }
                Tick(SettleFrames);
                said = popup.Message.text;
                Log("tutorial: the attack's step " + steps[i] + " with Sini's message \"" + said + "\"");
                player[i]();
            }
            var back = TickUntilLoaded(GameState.GalaxyMap, 1800);
            Tick(SettleFrames);
            // The player is not created yet: the tutorial's checkpoints stand in the client alone.
            var reached = ClientCache.CheckpointManager.CheckpointIsReached(TutorialCheckpoint.AttackedBotsLab);
            Log("tutorial: the attack's tutorial ended " + (back ? "back on the map" : "elsewhere") + (reached ? " with " : " without ") + TutorialCheckpoint.AttackedBotsLab
                + ", next checkpoint " + checker.NextCheckpoint + ", turret damage " + Common.Constants.Conf.Instance.GetBuildingConstant(BuildingType.TurretT1).Damage[1] + " again, exceptions " + exceptions());
            return back && reached && exceptions() == 0;
        }

        // A new device from the map's browse on: the player trains units in the tutorial's portal,
        // selects the second overseer that the browse found and views it (a scout drone of the
        // tutorial's drone station goes).
        static bool FollowSecondOverseerView(System.Func<int> exceptions)
        {
            if (!FollowTutorialUnitTraining(exceptions))
            {
                return false;
            }
            // The map shows the scout drones that the browse gave the tutorial's drone station.
            var scouts = LpClient.Drone.DroneController.Instance.GetCount(DroneType.Scout);
            var found = s_Tutorials["BrowseMapForSecondOverseer"].GetComponent<LpClient.Tutorial.TutorialModules.MapBrowseForSecondOverseer>().BotsGalaxyPositionData;
            var target = LpClient.GalaxyMap.Manager.MapSystem.MapManager.Instance.ObjectRepository.GetMapObject(found.ClusterId, found.AreaId, found.Slot);
            LpClient.GalaxyMap.Manager.MapCameraHandler.MapTouchHandler.Instance.Select(target.transform);
            Tick(2);
            Object.FindObjectOfType<LpClient.GalaxyMap.UI.MapViewButton>().OnClick();
            var loaded = TickUntilLoaded(GameState.View, 600);
            Tick(SettleFrames);
            Log("tutorial: the view of the second overseer, " + (GalaxyObjectType)ClientCache.AttackCache.GalaxyObject.Type + " level " + ClientCache.AttackCache.GalaxyObject.Level
                + (loaded ? ", loaded" : ", not loaded") + ", scout drones " + scouts + " then " + LpClient.Drone.DroneController.Instance.GetCount(DroneType.Scout) + ", exceptions " + exceptions());
            return loaded && exceptions() == 0;
        }

        // The player attacks the second overseer from its view and plays its tutorial: each step
        // points where the player taps (the deployment ring's right side, the layout's lowest
        // turret, the campaign planet) and ends when the army has done it; the planet down, the
        // tutorial shows the overseer's chest with its arrow on the redeem button, and the army
        // takes the headquarters down: the attack is won. Ends there, before the player redeems.
        static bool FollowSecondOverseerAttack(System.Func<int> exceptions)
        {
            LpClient.GameEvents.InheritedGameEvents.SceneEvents.AttackSceneEndEvent ended = null;
            LpClient.GameEvents.Events.AddListener<LpClient.GameEvents.InheritedGameEvents.SceneEvents.AttackSceneEndEvent>(e => ended = e);
            var campaignStep = LpClient.GameSystems.Campaign.CampaignCache.CurrentCampaignStep;
            Object.FindObjectOfType<LpClient.GameEvents.Subscribers.Scene.ViewSceneStart>().AttackButton.GetComponent<LpClient.BuildingSystem.UI.AttackButton>().AttackButtonPress();
            LpClient.Combat.Tutorial.CombatTutorial.SecondOverseerCombatTutorial tutorial = null;
            var started = TickUntil(() => GameStateManager.Instance.CurrentState() == GameState.Attack
                && (tutorial = Object.FindObjectOfType<LpClient.Combat.Tutorial.CombatTutorial.SecondOverseerCombatTutorial>()) != null, 300);
            Log("tutorial: the attack on the second overseer " + (started ? "began" : "did not begin") + " in mode " + ClientCache.CombatGameMode + ", exceptions " + exceptions());
            if (!started || exceptions() != 0)
            {
                return false;
            }
            var steps = tutorial.GetComponents<LpClient.Combat.Tutorial.CombatTutorialStepBase>();
            var done = 0;
            foreach (var step in steps)
            {
                step.OnStepDone += () => done++;
            }
            System.Func<BuildingType, Vector3> at = type => LpClient.BuildingSystem.Building.BuildingManager.instance.BuildingVisualMap
                .First(b => b.Key.Type == (byte)type).Value.transform.position;
            var player = new System.Action[]
            {
                () => CombatTap(new Vector3(SecondOverseerDeployX, 0f, 0f)),
                () => CombatTap(at(BuildingType.ArmyBuilding)),
                () => CombatTap(at(BuildingType.CampaignPlanet)),
            };
            for (var i = 0; i < steps.Length; i++)
            {
                var count = i;
                // The step shows its arrow where the player is to tap, and Sini's message.
                GameObject arrow = null;
                if (!TickUntil(() => (arrow = GameObject.Find(tutorial.TutorialArrowPrefab.name + "(Clone)")) != null, 300))
                {
                    Log("tutorial: the second overseer's attack step " + steps[i].MetricName + " showed no arrow, exceptions " + exceptions());
                    return false;
                }
                Tick(SettleFrames);
                var popup = Object.FindObjectOfType<LpClient.Tutorial.PopupSystem.CharacterPopup>();
                Log("tutorial: the second overseer's attack step " + steps[i].MetricName + " with Sini's message \"" + (popup != null ? popup.Message.text : "") + "\", its arrow at "
                    + (Vector2)arrow.transform.position);
                player[i]();
                if (!TickUntil(() => done > count, 1800))
                {
                    Log("tutorial: the second overseer's attack step " + steps[i].MetricName + " did not end, exceptions " + exceptions());
                    return false;
                }
            }
            // The overseer's chest comes up to be redeemed, the tutorial's arrow on its redeem
            // button; the army goes on to the headquarters and wins the attack.
            LpClient.UIRevamped.RedeemChest.RedeemChestDisplayer chest = null;
            var won = TickUntil(() => (chest = Object.FindObjectOfType<LpClient.UIRevamped.RedeemChest.RedeemChestDisplayer>()) != null && ended != null, 1800);
            Tick(SettleFrames);
            var follower = Object.FindObjectsOfType<LpClient.NewInputSystem.InputProcessingWrapper.UI.NGUIWidgetFollowing>().FirstOrDefault(f => f.enabled);
            var redeem = chest != null ? chest.NoAllianceContainer.GetComponentInChildren<UIButton>() : null;
            Log("tutorial: the attack on the second overseer ended " + (ended != null && ended.DidAttackerWin ? "won" : "not won")
                + (ClientCache.CheckpointManager.CheckpointIsReached(TutorialCheckpoint.FinishedSecondOverseerAttack) ? " with " : " without ") + TutorialCheckpoint.FinishedSecondOverseerAttack
                + ", the overseer's chest " + (chest != null ? ClientCache.EndAiAttackResult.OverseerChest.ChestType + " level " + ClientCache.EndAiAttackResult.OverseerChest.PlanetLevel + " shown" : "not shown")
                + ", the tutorial's arrow " + (follower != null && redeem != null && follower.TargetWidget == redeem.transform ? "on its redeem button" : "elsewhere")
                + ", the end panel " + (tutorial.AttackEndingPanel.gameObject.activeInHierarchy ? "shown" : "hidden") + ", the campaign on from step " + campaignStep + " to "
                + LpClient.GameSystems.Campaign.CampaignCache.CurrentCampaignStep + ", exceptions " + exceptions());
            return won && ended.DidAttackerWin && follower != null && exceptions() == 0;
        }

        // The player goes home, trains two units in the tutorial's portal (the tutorial's unit
        // subscriber confirms them in the client), speeds them up and goes back to the map.
        static bool FollowTutorialUnitTraining(System.Func<int> exceptions)
        {
            var home = StationHomeButton;
            if (!GoTo(GameState.Build, () => { home.GetComponent<LpClient.GUI.SceneFlow.HomeButton>().SetHomeGalaxyObject(); home.GetComponent<LpClient.GUI.SceneFlow.LoadSceneOnClickGUI>().OnClick(); }))
            {
                return false;
            }
            var portal = LpClient.BuildingSystem.Building.BuildingManager.instance.BuildingVisualMap.First(b => b.Key.Type == (byte)BuildingType.Portal);
            LpClient.NewInputSystem.BuildingManagementHandler.Instance.CurrentSelectedBuilding = portal.Value.transform;
            StationUnitButton.ShowTrainUi();
            LpClient.NewInputSystem.BuildingManagementHandler.Instance.CancelSelectingBuilding();
            var window = Object.FindObjectOfType<LpClient.UIRevamped.UnitTrain.UnitTrainDisplayer>();
            window.EnqueueTroop(UnitType.DamageDealer1);
            window.EnqueueTroop(UnitType.DamageDealer1);
            window.SpeedupTrainings();
            if (!TickUntil(() => Object.FindObjectOfType<LpClient.UIRevamped.SpendGemDisplayer>() != null, 60))
            {
                Log("tutorial: the speed-up asked for no gems");
                return false;
            }
            Object.FindObjectOfType<LpClient.UIRevamped.SpendGemDisplayer>().Confirm();
            var units = LpClient.BuildingSystem.UnitTrainedManager.Instance;
            var trained = TickUntil(() => units.GetTrainedUnits(portal.Key.Id).Count() == 2, 300);
            window.gameObject.SetActive(false);
            Log("tutorial: the player trained " + units.GetTrainedUnits(portal.Key.Id).Count() + " units in the tutorial's portal, exceptions " + exceptions());
            return trained && exceptions() == 0 && GoTo(GameState.GalaxyMap, s_StationMapButton.GalaxyMapButtonOnClick);
        }

        // A tap on the battlefield at a world position, as the attack's gesture handler hands it on.
        static void CombatTap(Vector3 world)
        {
            var listener = Object.FindObjectOfType<LpClient.Combat.DeterministicSimulation.CombatActionListener>();
            var tap = new LpClient.NewInputSystem.InputProcessingWrapper.GestureInfo { touchLocation = Camera.main.WorldToScreenPoint(world) };
            typeof(LpClient.Combat.DeterministicSimulation.CombatActionListener).GetMethod("HandleTap", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(listener, new object[] { tap });
        }
    }
}
