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
                prefab.AddComponent<LpClient.GalaxyMap.Objects.Alliance.OrbitRing>().RingGraphic = Child(prefab, "RingGraphic").transform;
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
            var headquarters = BuildingPrefab(BuildingType.OverseerHQ);
            CombatBuilding(headquarters);
            target.BuildingVisualPrefabArray = target.BuildingVisualPrefabArray.Concat(new[] { headquarters.transform }).ToArray();
            CombatTutorials(manager);
        }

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
            botsLab.gameObject.AddComponent<LpClient.Combat.Tutorial.DeployStep>();
            checker.AttackAllianceBotsLab = botsLab;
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
            // A returning player's soft tutorial: a bots planet to scout.
            checker.SoftBotsAttack = Tutorial(checkerObject, "SoftBotsAttack", arrowComponent, Common.Enum.SiniHelp.TutorialIntroduceBotsPlanet, TutorialCheckpoint.ScoutedBotsPlanet);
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
            popup.Renderer = Child(prefab, "Character").AddComponent<MeshRenderer>();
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
            Log("tutorial: the view of " + (GalaxyObjectType)ClientCache.AttackCache.GalaxyObject.Type + " level " + ClientCache.AttackCache.GalaxyObject.Level + " loaded, exceptions " + exceptions);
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
            return started && exceptions == 0 && FollowMapTutorials();
        }
    }
}
