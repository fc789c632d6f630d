using System.Linq;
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
            // No code sets the home button's label: the prefab's own text.
            Child(home, "Label").AddComponent<UILabel>().text = "Home";
            home.AddComponent<LpClient.GUI.SceneFlow.LoadSceneOnClickGUI>().scene = new LpClient.Utility.UnityDataClasses.UnityScene { sceneName = "SpaceBodyBuild" };
            // A replay of an attack on the player shows his own station in the view's station: its
            // building types that the view lacks, with their combat parts, and the world-space UI root
            // that its collectors' popups hang on.
            var view = manager.ViewStateController.GetComponent<LpClient.GameState.ViewState.ViewStateController>();
            var target = view.SceneContainers[1].GetComponentInChildren<LpClient.BuildingSystem.Building.BuildingManager>(true);
            var own = manager.BuildStateController.GetComponent<LpClient.GameState.BuildState.BuildStateController>().SceneContainers[0]
                .Find("BuildingManager").GetComponent<LpClient.BuildingSystem.Building.BuildingManager>();
            var types = target.BuildingVisualPrefabArray.Select(p => p.GetComponent<LpClient.BuildingSystem.Building.BuildingProperties>().Type).ToList();
            foreach (var type in own.BuildingVisualPrefabArray.Select(p => p.GetComponent<LpClient.BuildingSystem.Building.BuildingProperties>().Type).Where(t => !types.Contains(t)).ToList())
            {
                var prefab = BuildingPrefab(type);
                CombatBuilding(prefab);
                target.BuildingVisualPrefabArray = target.BuildingVisualPrefabArray.Concat(new[] { prefab.transform }).ToArray();
            }
            Child(view.SceneContainers[1].gameObject, "PlayerOwnManageWorldSpaceUI");
            // The loot ship's button: its resource's icon, and the amount it brought floating up; the
            // ship's collected icons flying to the resource bar.
            var loot = own.transform.parent.GetComponentInChildren<LpClient.LootDelivery.LootDeliveryManager>(true);
            var lootButton = loot.LootDeliveryButtonPrefab.GetComponent<LpClient.LootDelivery.LootDeliveryButton>();
            lootButton.ResourceIcon.Sprites = new System.Collections.Generic.List<LpClient.UIRevamped.Currency.CurrencyIcon.CurrencyIconSprite>();
            var floating = (GameObject)Resources.Load("Prefabs/LootDelivery/FloatingText");
            lootButton.FloatingText = floating.AddComponent<LpClient.WorldSpaceUI.FloatingText>();
            lootButton.FloatingText.Text = Child(floating, "Text").AddComponent<UnityEngine.UI.Text>();
            loot.LootShipPrefab.GetComponent<LpClient.LootDelivery.LootDeliveryShip>().CollectingEffectPrefab = CollectingParticlePrefab();
            // The loot that captured planets yield, sent to the server as a ship brings it.
            Child(LpClient.GameEvents.Subscribers.SubscribersManager.Instance.Normal, "LootDeliverySubscriber").AddComponent<LpClient.LootDelivery.LootDeliveryEvents.LootDeliverySubscriber>();
        }
    }
}
