using LpClient.GameState;
using LpClient.GameState.AttackState;
using UnityEngine;

namespace Example
{
    // What the activity log's jobs need beside the log (ExampleStart.MergeScene.cs): the replay's
    // restart panel in the attack scene, and the created player's loot delivery subscriber.
    public static partial class ExampleStart
    {
        static partial void BuildActivityLogObjects(GameStateManager manager)
        {
            // The panel that shows when a replay ended: play it again, or go home.
            var attackScene = manager.AttackStateController.GetComponent<AttackStateController>().AttackScene;
            var panel = attackScene.GetComponentInChildren<LpClient.Combat.UI.CombatUiManager>(true).RestartUi;
            var restart = Child(panel, "RestartButton").AddComponent<LpClient.Combat.UI.GenericButton>();
            Child(restart.gameObject, "Label").AddComponent<UILabel>();
            panel.AddComponent<LpClient.Combat.UI.RestartUi>().RestartButton = restart;
            var home = Child(panel, "HomeButton");
            home.AddComponent<LpClient.GUI.SceneFlow.HomeButton>();
            home.AddComponent<LpClient.GUI.SceneFlow.LoadSceneOnClickGUI>().scene = new LpClient.Utility.UnityDataClasses.UnityScene { sceneName = "SpaceBodyBuild" };
            // The loot that captured planets yield, sent to the server as a ship brings it.
            Child(LpClient.GameEvents.Subscribers.SubscribersManager.Instance.Normal, "LootDeliverySubscriber").AddComponent<LpClient.LootDelivery.LootDeliveryEvents.LootDeliverySubscriber>();
        }
    }
}
