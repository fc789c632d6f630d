using System;
using System.Linq;
using Example;
using LpClient.GalaxyMap.Manager.MapCameraHandler;
using LpClient.GameEvents;
using LpClient.GameState;
using UnityEngine;
using Xunit;

namespace LpClient.Tests
{
    // Viewing the other players on the map and attacking one of them to the end, from the galaxy
    // map, through the map's view button and the view's attack button.
    [Collection("Start")]
    public class PlayerAttackJobTests
    {
        readonly GalaxyMapStart _start;

        public PlayerAttackJobTests(GalaxyMapStart start)
        {
            _start = start;
        }

        // Ticks until the state shows, loaded or shown again at once, its loading cover gone.
        static bool Shown(GameState.GameState state)
        {
            return ExampleStart.TickUntil(() => GameStateManager.Instance.CurrentState() == state && !GameStateManager.Instance.LoadingManager.IsShowingLoading(), 600);
        }

        // The player's map object where the map draws him.
        static GalaxyMap.Objects.GalaxyObject.GalaxyObject Drawn(CommonData.EntityCommons.PlayerCommon player)
        {
            return BattleJobTests.InArea(player.ClusterId, (byte)player.AreaId, o => o.Data.TargetId == player.Id);
        }

        // The view shows the player's station as the server keeps it, his attack button shown.
        static void ShowsStationOf(CommonData.EntityCommons.PlayerCommon player)
        {
            Assert.Equal(player.Name, ClientCache.CurrentSelectedPlayer.Name);
            Assert.Equal(player.Id, ClientCache.AttackCache.TargetId);
            Assert.Equal(ExampleStart.Server.StationOf(player.Id).Select(b => b.Id).OrderBy(id => id),
                BuildingSystem.Building.BuildingManager.instance.Buildings.Where(b => b.PlayerId == player.Id).Select(b => b.Id).OrderBy(id => id));
            Assert.True(BattleJobTests.ViewAttackButton().activeInHierarchy);
        }

        // The player's squads, known to the client once the station was entered, then at the map.
        void WithSquadsAtGalaxyMap()
        {
            BattleJobTests.AtGalaxyMap(_start);
            ExampleStart.StationHomeButton.GetComponent<GUI.SceneFlow.HomeButton>().SetHomeGalaxyObject();
            ExampleStart.StationHomeButton.GetComponent<GUI.SceneFlow.LoadSceneOnClickGUI>().OnClick();
            Assert.True(Shown(GameState.GameState.Build), "the station did not show");
            BattleJobTests.AtGalaxyMap(_start);
        }

        // A player's view (his victory loot, the scout drones left), its attack pressed (the battle's
        // loot info and his name shown), the squad deployed on the ring: the battle runs until
        // his command center falls (EndBattle); the loot goes from him to the player, who captures
        // him and wins the attack's points, and the day's WinAttack task is done on both sides;
        // tapped on the map, the captured player shows his capture's loot. Two
        // players on the map not below the player's level, so that the attack yields loot (the
        // rival's station is built as theirs; his loot stays for the battle tests' view). The
        // capture's loot comes later by the loot ship of its resource.
        [Fact]
        public void AttackingAPlayerToTheEndWinsHisLoot()
        {
            WithSquadsAtGalaxyMap();
            var tasks = Utility.Generic.Singleton<DailyTasks.DailyTaskController>.Instance;
            Assert.True(ExampleStart.TickUntil(() => tasks.CurrentDailyTasks.Length == 5, 90), "the daily tasks did not start");
            foreach (var defender in ExampleStart.Server.MapPlayerCommons.Where(p => p.Level >= ClientCache.OwnPlayer.Level).Take(2))
            {
                var exceptions = _start.Exceptions.Count;
                BattleJobTests.PressView(Drawn(defender));
                Assert.True(BattleJobTests.Loaded(GameState.GameState.View), "the view of " + defender.Name + " did not load");
                var loot = ClientCache.CurrentVictoryLoot;
                var credits = ClientCache.OwnPlayer.Credit;
                var serverCredits = ExampleStart.Server.State.Player.Credit;
                var defenderCredits = defender.Credit;
                var cost = Common.Constants.Conf.Instance.CombatConstant.AttackCostForPlayerLevel[ClientCache.OwnPlayer.Level];
                Assert.True(loot.Credit > 0);
                // The view shows his victory loot and the scout drones left.
                Assert.Equal(loot.Credit.ToString("0"), UnityEngine.Object.FindObjectOfType<GUI.ResourceGroupLabels>().CreditLabel.text);
                Assert.True(ExampleStart.TickUntil(() => UnityEngine.Object.FindObjectOfType<UIRevamped.DroneAmountContainer.DroneAmountDisplayer>().AmountLabel.text
                    == Drone.DroneController.Instance.GetCount(CommonData.TypeEnums.DroneType.Scout).ToString(), 60), "the view did not show the drones left");

                BattleJobTests.ViewAttackButton().GetComponent<BuildingSystem.UI.AttackButton>().AttackButtonPress();

                Combat.AttackScene scene = null;
                Assert.True(ExampleStart.TickUntil(() => (scene = UnityEngine.Object.FindObjectOfType<Combat.AttackScene>()) != null && scene.AttackComponentInitializerComponent.SquadButtonManager.SquadButtons.Count > 0, 600), "the attack did not load");
                ExampleStart.Tick(5);
                // Before the squad lands, the battle shows its loot info (his victory loot) and his name.
                var lootInfo = Combat.UI.CombatUiManager.Instance.LootInfo.GetComponent<UIRevamped.LootInfoDisplayer>();
                Assert.True(lootInfo.gameObject.activeSelf);
                Assert.Equal("Victory reward", lootInfo.VictoryRewardLabel.text);
                Assert.Contains(lootInfo.LootGroupDisplayer.GetComponentsInChildren<UIRevamped.Currency.CurrencyInfoEntry>(), e => e.Icon.CurrentType == CommonData.TypeEnums.CurrencyType.Credit && e.AmountLabel.text == loot.Credit.ToString("0"));
                Assert.Equal(defender.Name, scene.GetComponentInChildren<Combat.UI.EnemyNameSetter>().EnemyNameLabel.text);
                BattleJobTests.Tap(new Vector3(26f, 0f, 0f));
                ClientCache.EndAttackResponse = null;
                Assert.True(ExampleStart.TickUntil(() => ClientCache.EndAttackResponse != null, 3600), "the battle did not end");

                var end = UnityEngine.Object.FindObjectOfType<Combat.UI.EndUi>();
                Assert.True(end.WinEffect.gameObject.activeSelf);
                Assert.Equal("Victory", end.ResultLabel.text);
                Assert.Contains(end.RewardEntries.GetComponentsInChildren<Combat.UI.RewardEntry>(), e => e.Type == CommonData.TypeEnums.RewardType.Credit && e.Amount == loot.Credit);
                Assert.Equal(serverCredits - cost + loot.Credit, ExampleStart.Server.State.Player.Credit);
                // The client's credits hold the loot too (and may hold a daily task's reward as well).
                Assert.True(ClientCache.OwnPlayer.Credit >= credits - cost + loot.Credit);
                Assert.Equal(defenderCredits - loot.Credit, defender.Credit);
                var captured = ClientCache.EndAttackResponse.PlayerCaptured;
                Assert.Equal(defender.Id, captured.CapturedPlayerId);
                Assert.True(ClientCache.OwnCapturedPlanets.IsPlayerCaptured(defender.Id));
                Assert.Contains(LootDelivery.LootDeliveryController.Instance.CapturedData.PlayerCaptureds, c => c.BattleId == captured.BattleId);
                Assert.Contains(ExampleStart.Server.State.Captured.PlayerCaptureds, c => c.BattleId == captured.BattleId && c.CaptureLoot == captured.CaptureLoot && c.CaptureLootType == captured.CaptureLootType);
                Assert.Contains(end.RewardEntries.GetComponentsInChildren<Combat.UI.RewardEntry>(), e => e.Type == CommonData.TypeEnums.RewardType.AchievementPoint && e.Amount == Common.Constants.Conf.Instance.PlayerConstant.AchievementPointsFromAttack);
                Assert.Equal(ClientCache.OwnPlayer.AllianceId != Guid.Empty, ClientCache.EndAttackResponse.AllianceCreditWon);
                Assert.True(tasks.CurrentDailyTasks.Single(t => t.TaskConstant.DailyTaskType == CommonData.TypeEnums.DailyTasks.DailyTaskType.WinAttack).IsCompleted);
                Assert.True(ExampleStart.TickUntil(() => ExampleStart.Server.DailyTasks.Any(t => t.Date == Common.Logic.DailiesLogic.GetGameDay(DateTime.UtcNow) && t.TaskType == (int)CommonData.TypeEnums.DailyTasks.DailyTaskType.WinAttack && t.CompletionCount > 0), 30), "the server did not count the won attack");
                // The attack's tasks and points counted alike: the client's score is the server's; the
                // base defence achievement alike.
                Assert.Equal(ExampleStart.Server.State.Player.Score, ClientCache.OwnPlayer.Score);
                RewardWindowJobTests.SameAchievement(CommonData.TypeEnums.AchievementType.BaseDefence);
                EventDelegate.Execute(end.HomeButton.onClick);
                Assert.True(Shown(GameState.GameState.Build), "the station did not show");
                BattleJobTests.AtGalaxyMap(_start);
                // Tapped on the map, the captured player shows his capture's loot a second in its currency.
                MapTouchHandler.Instance.Select(Drawn(defender).transform);
                ExampleStart.Tick(2);
                var popup = UnityEngine.Object.FindObjectOfType<GalaxyMap.UI.MapLootInfoPopup>();
                Assert.True(popup != null && popup.gameObject.activeInHierarchy, "no loot popup on the captured player");
                Assert.Equal((defender.Name, "+" + (int)(captured.CaptureLoot / Common.Constants.Conf.Instance.LootSystemConstant.CaptureDuration)), (popup.NameLabel.text, popup.LootAmountLabel.text));
                Assert.Equal(Utility.EnumUtils.ToCurrencyType((CommonData.TypeEnums.LootShipType)captured.CaptureLootType), popup.CurrencyIcon.CurrentType);
                MapTouchHandler.Instance.CancelSelecting();
                Assert.Equal(exceptions, _start.Exceptions.Count);
            }
            RedeemingTheLastCapturesLoot();
        }

        // The captures' duration later (their times set back on both sides; the captured players are
        // free again), the loot ship of the last capture's resource comes to the station; its button
        // brings the loot, the server adding the same.
        void RedeemingTheLastCapturesLoot()
        {
            var exceptions = _start.Exceptions.Count;
            var capture = ClientCache.EndAttackResponse.PlayerCaptured;
            var type = (CommonData.TypeEnums.LootShipType)capture.CaptureLootType;
            var past = DateTime.UtcNow.AddHours(-Common.Constants.Conf.Instance.LootSystemConstant.CaptureDuration);
            var controller = LootDelivery.LootDeliveryController.Instance;
            var server = ExampleStart.Server.State.Captured;
            foreach (var c in controller.CapturedData.PlayerCaptureds.Concat(server.PlayerCaptureds))
            {
                c.CaptureTime = past;
            }
            foreach (var ship in controller.CapturedLootShips.Concat(server.LootShips).Where(s => s.LootShipType == (int)type))
            {
                ship.LastDelivered = past;
            }
            ActivityLogJobTests.GoHome();
            var manager = LootDelivery.LootDeliveryManager.Instance;
            Assert.True(ExampleStart.TickUntil(() => manager.GetLootShip(type) != null, 150), "no " + type + " ship");
            var before = ResourceLogic.GetResource(ClientCache.OwnPlayer.GetResources(), type);
            var serverBefore = ResourceLogic.GetResource(ExampleStart.Server.State.Player.GetResources(), type);
            var room = ResourceLogic.GetResource(ClientCache.OwnBuildingManager.OwnPlayerMaxStorage, type) - before;

            manager.GetLootShip(type).GetComponent<LootDelivery.LootDeliveryShip>().DeliveryButton.Deliver();
            ExampleStart.Tick(10);

            Assert.Null(manager.GetLootShip(type));
            var gained = ResourceLogic.GetResource(ClientCache.OwnPlayer.GetResources(), type) - before;
            Assert.True(gained >= Math.Min(capture.CaptureLoot, room));
            Assert.Equal(gained, ResourceLogic.GetResource(ExampleStart.Server.State.Player.GetResources(), type) - serverBefore);
            Assert.Equal(exceptions, _start.Exceptions.Count);
            BattleJobTests.AtGalaxyMap(_start);
        }

        [Fact]
        public void ViewingEachPlayerOnTheMapShowsHisStation()
        {
            foreach (var player in ExampleStart.Server.MapPlayerCommons.Take(2))
            {
                BattleJobTests.AtGalaxyMap(_start);
                var exceptions = _start.Exceptions.Count;
                var drawn = Drawn(player);

                BattleJobTests.PressView(drawn);

                Assert.True(BattleJobTests.Loaded(GameState.GameState.View), "the view of " + player.Name + " did not load");
                ShowsStationOf(player);
                Assert.Equal(player.Credit, ClientCache.CurrentSelectedPlayer.Credit);
                Assert.Equal(exceptions, _start.Exceptions.Count);
                // The scout is kept: the map loaded again still knows it (GetScouts).
                BattleJobTests.AtGalaxyMap(_start);
                Assert.True(ClientCache.OwnScoutedObjects.IsScouted(Drawn(player)));
            }
        }

        // Back on the map from a view and the same target's view again: it shows as before, at once
        // straight from the map, loaded again after the station.
        [Fact]
        public void ViewingTheSameTargetAgainShowsItAgain()
        {
            BattleJobTests.AtGalaxyMap(_start);
            var exceptions = _start.Exceptions.Count;
            var player = ExampleStart.Server.MapPlayerCommons[0];
            BattleJobTests.PressView(Drawn(player));
            Assert.True(BattleJobTests.Loaded(GameState.GameState.View), "the view did not load");

            var mapButton = UnityEngine.Object.FindObjectOfType<GUI.GalaxyMap.GalaxyMapButton>();
            // Straight back from the map, the view shows again at once, with no loading cover.
            mapButton.GalaxyMapButtonOnClick();
            Assert.True(Shown(GameState.GameState.GalaxyMap), "the map did not show");
            BattleJobTests.PressView(Drawn(player));
            var covered = false;
            Assert.True(ExampleStart.TickUntil(() => (covered |= GameStateManager.Instance.LoadingManager.IsShowingLoading()) || GameStateManager.Instance.CurrentState() == GameState.GameState.View, 600), "the view did not show again");
            Assert.False(covered);
            ShowsStationOf(player);
            // By the station, which selects the own player, the view loads again.
            mapButton.GalaxyMapButtonOnClick();
            Assert.True(Shown(GameState.GameState.GalaxyMap), "the map did not show");
            ExampleStart.StationHomeButton.GetComponent<GUI.SceneFlow.HomeButton>().SetHomeGalaxyObject();
            ExampleStart.StationHomeButton.GetComponent<GUI.SceneFlow.LoadSceneOnClickGUI>().OnClick();
            Assert.True(Shown(GameState.GameState.Build), "the station did not show");
            mapButton.GalaxyMapButtonOnClick();
            Assert.True(Shown(GameState.GameState.GalaxyMap), "the map did not show");
            BattleJobTests.PressView(Drawn(player));

            Assert.True(Shown(GameState.GameState.View), "the view did not show again");
            ShowsStationOf(player);
            Assert.Equal(exceptions, _start.Exceptions.Count);
            BattleJobTests.AtGalaxyMap(_start);
        }
    }
}
