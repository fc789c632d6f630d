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

namespace Example
{
    // The tutorial's objects in "_MergeScene": the map state's tutorial checker with its tutorials
    // (each a GenericTutorialManager with its chain of steps) and the skip button.
    public static partial class ExampleStart
    {
        // The shapes of the tutorial's alliance area (its alliance and station), unless another area
        // built them: the shifter takes its shapes at its Awake, one a type.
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
        }

        static partial void BuildTutorialObjects(GameStateManager manager)
        {
            TutorialChecker(manager);
        }

        // The guide characters that the steps show or clear, the arrow the steps point with, the
        // galaxy map state's tutorial checker with its tutorials and the skip button.
        static void TutorialChecker(GameStateManager manager)
        {
            new GameObject("Sini").AddComponent<LpClient.Tutorial.PopupSystem.Sini>().CharacterPrefab = (GameObject)Resources.Load("Prefabs/Tutorial/SiniPopup");
            new GameObject("Overseer").AddComponent<LpClient.Tutorial.PopupSystem.Overseer>().CharacterPrefab = (GameObject)Resources.Load("Prefabs/Tutorial/OverseerPopup");
            var arrow = new GameObject("TutorialArrow");
            arrow.SetActive(false);
            Child(arrow, "Panel").AddComponent<UIPanel>();
            var arrowComponent = arrow.AddComponent<TutorialArrow>();

            var checkerObject = Child(manager.GalaxyMapStateController.gameObject, "MapStateTutorialChecker");
            var checker = checkerObject.AddComponent<MapStateTutorialChecker>();
            // A new player's prologue on the map: the bots alliance is introduced, then the player
            // goes on.
            checker.Prologue = Tutorial(checkerObject, "Prologue", arrowComponent, TutorialCheckpoint.IntroducedBotsAlliance);
            // A returning player's soft tutorial: a bots planet to scout.
            checker.SoftBotsAttack = Tutorial(checkerObject, "SoftBotsAttack", arrowComponent, TutorialCheckpoint.ScoutedBotsPlanet);
            manager.GalaxyMapStateController.GetComponent<GalaxyMapStateController>().Tutorial = checker;

            new GameObject("TutorialSkipButton").AddComponent<TutorialSkipButton>();
        }

        // A tutorial of one step that waits for the player and, done, marks its checkpoint.
        static GenericTutorialManager Tutorial(GameObject parent, string name, TutorialArrow arrow, TutorialCheckpoint checkpoint)
        {
            var tutorialObject = Child(parent, name);
            tutorialObject.SetActive(false);
            var tutorial = tutorialObject.AddComponent<GenericTutorialManager>();
            tutorial.MetricCategoryName = name;
            tutorial.TutorialArrowPrefab = arrow;
            var stepObject = Child(tutorialObject, name + "Step");
            stepObject.SetActive(false);
            var step = stepObject.AddComponent<TutorialConstraintStep>();
            step.MetricName = name + "Step";
            step.TutorialMessage = Common.Enum.SiniHelp.None;
            step.CheckpointOnSuccess = checkpoint;
            return tutorial;
        }
    }
}
