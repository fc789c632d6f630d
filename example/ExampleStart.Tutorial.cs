using System.Linq;
using LpClient.GalaxyMap.GameController;
using LpClient.GalaxyMap.Objects.GalaxyObject.GalaxyObjectShapes;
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
            // A new player's map runs the tutorial subscriber (until the shared SubscribersManager
            // switches it).
            if (!ClientCache.IsPlayerCreated)
            {
                LpClient.Initialization.MergeSceneInstaller.Instance.NormalSubscriber.gameObject.SetActive(false);
                LpClient.Initialization.MergeSceneInstaller.Instance.TutorialSubscriber.gameObject.SetActive(true);
            }
        }
    }
}
