using System.Collections.Generic;
using Common.Enum;
using Common.Tutorial;
using LpClient.GalaxyMap.Manager.MapSystem;
using LpClient.GameEvents;
using LpClient.GameState;
using LpClient.GameState.BuildState;
using LpClient.GUI.GalaxyMap;
using LpClient.NewInputSystem.InputProcessingWrapper.UI;
using LpClient.Tutorial;
using LpClient.Tutorial.PopupSystem;
using LpClient.Tutorial.TUT_Extensions;
using LpClient.Tutorial.TutorialChecker;
using LpClient.Tutorial.TutorialModules;
using UnityEngine;

namespace Example
{
    // The tutorial between the two overseers' attacks, in "_MergeScene": on the map the bots
    // alliance blows up (ExplodingBotsAlliance), the galaxy is shown and the player settles anew
    // (ShowGalaxy), and the player looks for the second overseer (BrowseMapForSecondOverseer); in
    // the station the corruptors take it over (BotsTakingOver), the player settles in (SettleIn)
    // and learns to build (TeachBaseBuilding). Each a GenericTutorialManager with its chain of
    // steps. FollowMapTutorials takes a new device through them.
    public static partial class ExampleStart
    {
        // The galaxy map button of the station's UI, which the escape step points at.
        static GalaxyMapButton s_StationMapButton;
        // The tutorials built here, by name.
        static readonly Dictionary<string, GenericTutorialManager> s_Tutorials = new Dictionary<string, GenericTutorialManager>();

        static void MapTutorials(GameStateManager manager, GameObject mapCheckerObject, TutorialArrow arrow)
        {
            // The arrow follows a world object or a UI widget.
            arrow.gameObject.AddComponent<UIBuildingFollowing>();
            arrow.gameObject.AddComponent<NGUIWidgetFollowing>();
            var mapChecker = mapCheckerObject.GetComponent<MapStateTutorialChecker>();

            // The bots lab is focused and the bots alliance blows up, then Sini sends the player home.
            var exploding = TutorialManager(mapCheckerObject, "ExplodingBotsAlliance", arrow);
            var trash = exploding.gameObject.AddComponent<TutorialTrashManager>();
            var focus = Step<FocusBotsLabStep>(exploding, "FocusBotsLab", null);
            var blowUp = Step<BlowUpOverseerStep>(exploding, "BlowUpBotsAlliance", focus);
            blowUp.ExplosionPrefab = (GameObject)Resources.Load("Prefabs/Tutorial/Explosion");
            blowUp.RuinsPrefab = (GameObject)Resources.Load("Prefabs/Tutorial/Ruins");
            blowUp.TutorialTrashManager = trash;
            Message(Step<MessageStep>(exploding, "BotsLabExploded", blowUp), SiniHelp.TutorialWaitForHome, TutorialCheckpoint.ExplodedBotsLab);
            mapChecker.ExplodingBotsAlliance = exploding;

            // The galaxy beyond the bots' area: the camera is freed and zooms out, Sini shows it,
            // the camera comes back to the player's new planet and the player settles in there.
            var galaxy = TutorialManager(mapCheckerObject, "ShowGalaxy", arrow);
            galaxy.gameObject.AddComponent<ShowGalaxyMapModule>();
            var unbound = Step<TUT_UnboundCamera>(galaxy, "UnboundCamera", null);
            var zoom = Step<TUT_ZoomCamera>(galaxy, "ZoomOut", unbound);
            zoom.TargetZoom = 300f;
            zoom.ZoomSpeed = 300f;
            var introduce = Message(Step<MessageStep>(galaxy, "IntroduceGalaxy", zoom), SiniHelp.TutorialTapPlanet, TutorialCheckpoint.Invalid);
            var focusHome = Step<TUT_FocusHomeStep>(galaxy, "FocusNewHome", introduce);
            var settle = Step<SettleInStep>(galaxy, "SettleIn", focusHome);
            // The tutorial's buttons stand in the UI root (the arrow points at them from there).
            var settleButton = Child(Object.FindObjectOfType<UIRoot>().gameObject, "SettleInButton");
            settle.NGUITarget = settleButton.AddComponent<UIWidget>();
            settleButton.AddComponent<UIButton>();
            settle.SettleInButtonText = Child(settleButton, "Label").AddComponent<UILabel>();
            settle.KeepTargetVisibleAfterStepDone = false;
            settle.CheckpointOnSuccess = TutorialCheckpoint.ShowedGalaxy;
            mapChecker.ShowGalaxy = galaxy;

            // The second overseer: the player's campaign beacon, then Sini points at the overseer.
            var browse = TutorialManager(mapCheckerObject, "BrowseMapForSecondOverseer", arrow);
            browse.gameObject.AddComponent<MapBrowseForSecondOverseer>();
            var beacon = Step<TUT_TapCampaignBeacon>(browse, "TapCampaignBeacon", null);
            Message(Step<TUT_GoToOverseer>(browse, "FoundOverseer", beacon), SiniHelp.TutorialFoundOverseer, TutorialCheckpoint.BrowsedMapForSecondOverseer);
            mapChecker.BrowseMapForSecondOverseer = browse;

            StationTutorials(manager, arrow);
        }

        // The station's tutorial checker: the corruptors take the station over and the player
        // escapes to the map; the player settles in on the new planet; base building.
        static void StationTutorials(GameStateManager manager, TutorialArrow arrow)
        {
            var build = manager.BuildStateController.GetComponent<BuildStateController>();
            // The new planet's command center that the player settles in.
            var station = build.SceneContainers[0].Find("BuildingManager").GetComponent<LpClient.BuildingSystem.Building.BuildingManager>();
            // The prologue's station holds one too, which the corruptors wreck (its captured
            // graphic, ruins).
            var commandCenter = BuildingPrefab(CommonData.TypeEnums.BuildingType.CommandCenter);
            CombatBuilding(commandCenter);
            station.BuildingVisualPrefabArray = System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Concat(station.BuildingVisualPrefabArray, new[] { commandCenter.transform }));
            var checkerObject = new GameObject("BuildStateTutorialChecker");
            var checker = checkerObject.AddComponent<BuildStateTutorialChecker>();
            build.Tutorial = checker;

            // The station's galaxy map button (it switches to the map unless a step holds it).
            var mapButtonObject = Child(Object.FindObjectOfType<UIRoot>().gameObject, "StationGalaxyMapButton");
            mapButtonObject.AddComponent<UIWidget>();
            var mapButton = mapButtonObject.AddComponent<UIButton>();
            s_StationMapButton = mapButtonObject.AddComponent<GalaxyMapButton>();
            mapButton.onClick.Add(new EventDelegate(s_StationMapButton.GalaxyMapButtonOnClick));

            var takingOver = TutorialManager(checkerObject, "BotsTakingOver", arrow);
            var trash = takingOver.gameObject.AddComponent<TutorialTrashManager>();
            var approach = Step<CorruptorsApproachingPartOneStep>(takingOver, "CorruptorsApproach", null);
            approach.Corruptor = (GameObject)Resources.Load("Prefabs/Tutorial/Corruptor");
            approach.Duration = 2f;
            approach.CorruptorsSettings = new[]
            {
                Corruptor(new Vector3(-80f, 60f, 0f), new Vector3(-10f, 5f, 0f)),
                Corruptor(new Vector3(80f, 60f, 0f), new Vector3(10f, 5f, 0f)),
            };
            approach.TutorialTrashManager = trash;
            var escape = Message(Step<EscapeStep>(takingOver, "Escape", approach), SiniHelp.TutorialGoToMap, TutorialCheckpoint.Invalid);
            escape.GalaxyMapButton = s_StationMapButton;
            escape.NGUITarget = mapButtonObject.GetComponent<UIWidget>();
            escape.KeepTargetVisibleAfterStepDone = true;
            escape.KeepTargetEnabledAfterStepDone = true;
            var takeOver = Step<CorruptorsApproachingPartTwoStep>(takingOver, "CorruptorsTakeOver", escape);
            takeOver.Duration = 1f;
            takeOver.CorruptorsSettings = new[]
            {
                Corruptor(new Vector3(-10f, 5f, 0f), new Vector3(0f, 0f, 0f)),
                Corruptor(new Vector3(10f, 5f, 0f), new Vector3(0f, 0f, 0f)),
            };
            takeOver.PartOne = approach;
            takeOver.GalaxyMapButton = s_StationMapButton;
            takeOver.CheckpointOnSuccess = TutorialCheckpoint.BotsTookOver;
            checker.BotsTakingOver = takingOver;

            var settleIn = TutorialManager(checkerObject, "SettleIn", arrow);
            Message(Step<MessageStep>(settleIn, "WelcomeHome", null), SiniHelp.TutorialWelcome, TutorialCheckpoint.SettledOnNewPlanet);
            checker.SettleIn = settleIn;

            var teach = TutorialManager(checkerObject, "TeachBaseBuilding", arrow);
            var buildTurret = Message(Step<MessageStep>(teach, "BuildTurret", null), SiniHelp.TutorialBuildTurret, TutorialCheckpoint.Invalid);
            // The player then opens the build menu through the station's build button.
            var buildButton = Step<TUT_BuildButton>(teach, "TapBuildButton", buildTurret);
            buildButton.CheckpointOnSuccess = TutorialCheckpoint.TaughtBaseBuilding;
            buildButton.BuildButton = StationBuildButton;
            buildButton.BuildingToBuild = CommonData.TypeEnums.BuildingType.DefensiveLaser;
            buildButton.NGUITarget = StationBuildButton.GetComponent<UIWidget>();
            buildButton.KeepTargetVisibleAfterStepDone = true;
            buildButton.KeepTargetEnabledAfterStepDone = true;
            checker.TeachBaseBuilding = teach;
        }

        static CorruptorSettings Corruptor(Vector3 from, Vector3 to)
        {
            return new CorruptorSettings { StartPosition = from, TargetPosition = to, Curve = AnimationCurve.Linear(0f, 0f, 1f, 1f) };
        }

        // A tutorial's manager, inactive until its checker starts it.
        static GenericTutorialManager TutorialManager(GameObject parent, string name, TutorialArrow arrow)
        {
            var tutorialObject = Child(parent, name);
            tutorialObject.SetActive(false);
            var tutorial = tutorialObject.AddComponent<GenericTutorialManager>();
            tutorial.MetricCategoryName = name;
            tutorial.TutorialArrowPrefab = arrow;
            s_Tutorials[name] = tutorial;
            return tutorial;
        }

        // A step of the tutorial, inactive until the step before it goes on to it; with no
        // message of its own.
        static T Step<T>(GenericTutorialManager tutorial, string name, TutorialConstraintStep previous) where T : TutorialConstraintStep
        {
            var stepObject = Child(tutorial.gameObject, name);
            stepObject.SetActive(false);
            var step = stepObject.AddComponent<T>();
            step.MetricName = name;
            step.TutorialMessage = SiniHelp.None;
            step.CheckpointOnSuccess = TutorialCheckpoint.Invalid;
            step.SiniVoice = LpClient.Audio.SoundName.CharacterVoice_Random;
            var tap = step as TUT_TapNGUIElement;
            if (tap != null)
            {
                tap.AdditionalNGUIButtonsToDisable = new List<UIButton>();
                tap.AdditionalNGUIButtonsToHide = new List<UIButton>();
                tap.ExceptionInDisablingContainer = new List<UIButton>();
                tap.ExceptionInHidingContainer = new List<UIButton>();
            }
            if (previous != null)
            {
                previous.NextStep = stepObject.transform;
            }
            return step;
        }

        static T Message<T>(T step, SiniHelp message, TutorialCheckpoint checkpoint) where T : TutorialConstraintStep
        {
            step.TutorialMessage = message;
            step.CheckpointOnSuccess = checkpoint;
            return step;
        }

        // A new device from the first overseer's attack on: the player leaves the attack (or comes
        // back from it), the bots alliance blows up on the map, the player goes home, where the
        // corruptors take the station over, escapes to the map, is shown the galaxy and settles in
        // on a new planet, is welcomed there and taught to build, goes back to the map and browses
        // it for the second overseer. True when each tutorial came as its code has it and no
        // exception was logged.
        static bool FollowMapTutorials(System.Func<int> exceptions)
        {
            var checkpoints = ClientCache.CheckpointManager;
            if (checkpoints.GetNextCheckPoint() == TutorialCheckpoint.AttackedBotsLab)
            {
                Object.FindObjectOfType<TutorialSkipButton>().SkipAttackTutorial();
            }
            // The map's home button, the station's galaxy map button (whose handler the player calls
            // once the escape step hid it) and the settle-in button.
            var home = StationHomeButton;
            var mapButton = s_StationMapButton.GetComponent<UIButton>();
            var settleButton = Object.FindObjectOfType<UIRoot>().transform.Find("SettleInButton").GetComponent<UIButton>();
            return TutorialPart(GameState.GalaxyMap, "ExplodingBotsAlliance", TutorialCheckpoint.ExplodedBotsLab, null, exceptions)
                && Seen("ruins of " + System.Linq.Enumerable.Count(Object.FindObjectsOfType<Transform>(), t => t.name.StartsWith("Ruins")) + " of the bots alliance's objects stand on the map")
                && GoTo(GameState.Build, () => { home.GetComponent<LpClient.GUI.SceneFlow.HomeButton>().SetHomeGalaxyObject(); home.GetComponent<LpClient.GUI.SceneFlow.LoadSceneOnClickGUI>().OnClick(); })
                && TutorialPart(GameState.Build, "BotsTakingOver", TutorialCheckpoint.BotsTookOver, mapButton, exceptions)
                && Seen("the player left the bots alliance for area " + ClientCache.OwnPlayer.AreaId + " of the third cluster, " + (ClientCache.OwnPlayer.ClusterId == MapManager.Instance.CacheRepository.GetClusterCacheAt(2).ClusterId ? "in" : "not in") + " its cache")
                && TutorialPart(GameState.GalaxyMap, "ShowGalaxy", TutorialCheckpoint.ShowedGalaxy, settleButton, exceptions)
                && TutorialPart(GameState.Build, "SettleIn", TutorialCheckpoint.SettledOnNewPlanet, null, exceptions, true)
                && Seen("the new station holds " + string.Join(", ", System.Linq.Enumerable.Select(ClientCache.OwnBuildings, b => (CommonData.TypeEnums.BuildingType)b.Type + " level " + b.Level)))
                && GoTo(GameState.GalaxyMap, s_StationMapButton.GalaxyMapButtonOnClick)
                && GoTo(GameState.Build, () => { home.GetComponent<LpClient.GUI.SceneFlow.HomeButton>().SetHomeGalaxyObject(); home.GetComponent<LpClient.GUI.SceneFlow.LoadSceneOnClickGUI>().OnClick(); })
                && TutorialPart(GameState.Build, "TeachBaseBuilding", TutorialCheckpoint.TaughtBaseBuilding, StationBuildButton.GetComponent<UIButton>(), exceptions)
                && GoTo(GameState.GalaxyMap, s_StationMapButton.GalaxyMapButtonOnClick)
                && TutorialPart(GameState.GalaxyMap, "BrowseMapForSecondOverseer", TutorialCheckpoint.BrowsedMapForSecondOverseer, null, exceptions)
                && Seen(SecondOverseer())
                && exceptions() == 0;
        }

        static bool Seen(string what)
        {
            Log("tutorial: " + what);
            return true;
        }

        // Where the map's browse for the second overseer found it, and what stands there.
        static string SecondOverseer()
        {
            var found = s_Tutorials["BrowseMapForSecondOverseer"].GetComponent<MapBrowseForSecondOverseer>().BotsGalaxyPositionData;
            if (found == null)
            {
                return "the second overseer was not found";
            }
            var target = MapManager.Instance.ObjectRepository.GetMapObject(found.ClusterId, found.AreaId, found.Slot);
            return "the second overseer found " + (found.ClusterId == ClientCache.OwnPlayer.ClusterId ? "in the player's cluster" : "in another cluster")
                + (target != null ? ", where a " + (CommonData.TypeEnums.GalaxyObjectType)target.Data.Type + " of level " + target.Data.Level + " stands" : ", where nothing stands");
        }

        // The player's way to another state (a button's handler), until it finished loading.
        static bool GoTo(GameState state, System.Action tap)
        {
            tap();
            var loaded = TickUntilLoaded(state, 600);
            Tick(SettleFrames);
            Log("tutorial: the player went to " + state + (loaded ? "" : ", which did not load"));
            return loaded;
        }

        // One tutorial of the state's checker as the player goes through it: Sini's message is
        // tapped on, and the button that the step waits for (if any) is tapped, until its
        // checkpoint is reached and the tutorial ends (or its last step switched the state).
        // With trySkip the player first taps the skip button, where the tutorial has no skip.
        static bool TutorialPart(GameState state, string name, TutorialCheckpoint checkpoint, UIButton button, System.Func<int> exceptions, bool trySkip = false)
        {
            var tutorial = s_Tutorials[name];
            if (!TickUntil(() => GameStateManager.Instance.CurrentState() == state && tutorial.IsRunning, 600))
            {
                Log("tutorial: " + name + " did not start in " + GameStateManager.Instance.CurrentState() + ", next checkpoint " + ClientCache.CheckpointManager.GetNextCheckPoint());
                return false;
            }
            if (trySkip)
            {
                Object.FindObjectOfType<TutorialSkipButton>().SkipBuildTutorial();
                Tick(15);
                Log("tutorial: the skip button left " + name + (tutorial.IsRunning ? " running" : " stopped") + " in " + GameStateManager.Instance.CurrentState() + ", next checkpoint " + ClientCache.CheckpointManager.GetNextCheckPoint());
            }
            var messages = new List<string>();
            for (int frame = 0; frame < 1800 && !ClientCache.CheckpointManager.CheckpointIsReached(checkpoint); frame++)
            {
                Tick(1);
                var popup = Object.FindObjectOfType<CharacterPopup>();
                if (popup != null && popup.Message.text.Length > 0 && (messages.Count == 0 || messages[messages.Count - 1] != popup.Message.text))
                {
                    // The player reads Sini's message and taps on (then taps the button that the
                    // step's arrow points at, if it waits for one).
                    Tick(10);
                    messages.Add(popup.Message.text);
                    EventDelegate.Execute(popup.Next.onClick);
                }
                else if (button != null && tutorial.GetComponentInChildren<TUT_TapNGUIElement>() != null && popup == null && frame % 10 == 9)
                {
                    EventDelegate.Execute(button.onClick);
                }
            }
            Tick(10);
            Log("tutorial: " + name + " in " + state + " with Sini's messages \"" + string.Join("\", \"", messages) + "\", checkpoint " + checkpoint
                + (ClientCache.CheckpointManager.CheckpointIsReached(checkpoint) ? " reached" : " not reached")
                + (LpClient.Utility.Generic.PersistentData.LoadData<bool>(CheckpointManager.GetLocalCheckpointTag(checkpoint)) ? " (saved on the device)" : "") + ", next checkpoint " + ClientCache.CheckpointManager.GetNextCheckPoint() + ", exceptions " + exceptions());
            return ClientCache.CheckpointManager.CheckpointIsReached(checkpoint) && exceptions() == 0;
        }
    }
}
