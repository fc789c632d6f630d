/*
 * Drives the running client through the galaxy map, target views, attacks, retreats, a replay and
 * the player's station. It compares the client's caches with the state held by
 * ExampleStart.Server. Each step ticks the game with ExampleStart helpers until a condition holds
 * or a tick limit runs out, then asserts on what the screens and caches show. Every test records
 * the fixture's exception count first and expects it unchanged at the end. Every test finishes
 * back at the map, because one game instance is shared and each test starts where the previous one
 * stopped. The helpers are internal so other test classes can reuse them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Example;
using LpClient.GalaxyMap.Manager.MapCameraHandler;
using LpClient.GalaxyMap.Manager.MapSystem;
using LpClient.GalaxyMap.Objects.GalaxyObject;
using LpClient.GalaxyMap.UI;
using LpClient.GameEvents;
using LpClient.GameState;
using UnityEngine;
using Xunit;

namespace LpClient.Tests
{
    /// <summary>
    /// The "Start" collection shares one GalaxyMapStart between its classes and runs them one at a
    /// time. The game state one test leaves behind is the next test's starting point.
    /// </summary>
    [Collection("Start")]
    public class BattleJobTests
    {
        /// <summary>
        /// This is the shared fixture. It collects the game's exceptions and can move the game back
        /// to the galaxy map.
        /// </summary>
        readonly GalaxyMapStart _start;

        /// <summary>
        /// xUnit passes in the collection's single fixture instance.
        /// </summary>
        public BattleJobTests(GalaxyMapStart start)
        {
            _start = start;
        }

        // An object that the map draws in the rival's area (the player's first home area) and that
        // matches, the map's camera moved there (as its gesture handler does).
        static GalaxyObject InRivalsArea(Func<GalaxyObject, bool> match, bool last = false)
        {
            // AreaId is narrowed to a byte because the map's repository keys areas by byte.
            var rival = ExampleStart.Server.Rival;
            return InArea(rival.ClusterId, (byte)rival.AreaId, match, last);
        }

        // An object that the map draws in the given area and that matches, the camera moved there.
        internal static GalaxyObject InArea(Guid clusterId, byte areaId, Func<GalaxyObject, bool> match, bool last = false)
        {
            var rival = new { ClusterId = clusterId, AreaId = areaId };
            // The universal coordinate is the area's position on the map grid. Multiplying it by
            // AreaSize_UnityUnit turns it into world units.
            var area = Common.Logic.ClusterLogic.GetUniversalCoordinateForArea(MapManager.Instance.CacheRepository, rival.ClusterId, (byte)rival.AreaId);
            var size = Common.Configurations.GalaxyMapConfig.Instance.AreaSize_UnityUnit;
            // Adding 0.5 centres the camera on the area. For example, area (2, 3) with size 10
            // puts the camera at (25, 35). The z value is kept, so the camera's distance doesn't
            // change.
            Camera.main.transform.position = new Vector3((area.x + 0.5f) * size, (area.y + 0.5f) * size, Camera.main.transform.position.z);
            GalaxyObject drawn = null;
            // The area's objects appear only after the map has drawn it, so the lookup is repeated
            // every tick, up to 150 ticks, instead of being done once.
            Assert.True(ExampleStart.TickUntil(() =>
            {
                Dictionary<byte, Dictionary<byte, GalaxyObject>> cluster;
                Dictionary<byte, GalaxyObject> objects;
                // If the cluster or area isn't drawn yet, the result is null and another tick
                // follows. Among matching objects the lowest slot wins. With last set, the highest
                // slot wins, because negating the index reverses the order.
                drawn = MapManager.Instance.ObjectRepository.GetAllClusters().TryGetValue(rival.ClusterId, out cluster) && cluster.TryGetValue((byte)rival.AreaId, out objects)
                    ? objects.Values.Where(o => o.Data.NewGalaxyObjectCommon != null && match(o)).OrderBy(o => last ? -o.Data.SlotIndex : o.Data.SlotIndex).FirstOrDefault()
                    : null;
                return drawn != null;
            }, 150), "no such object drawn in the rival's area");
            // drawn holds the last lookup's result, which is not null because the assertion
            // passed.
            return drawn;
        }

        static GalaxyObject Bots(bool unscouted)
        {
            // With unscouted set, bots that are already scouted are skipped, so the caller gets a
            // target that hasn't been viewed yet.
            return InRivalsArea(o => o.Data.Type == (byte)CommonData.TypeEnums.GalaxyObjectType.Bots && !(unscouted && ClientCache.OwnScoutedObjects.IsScouted(o)));
        }

        // The view's attack button.
        internal static GameObject ViewAttackButton()
        {
            // The button is reached through the view scene's start component. The GameObject is
            // returned so callers can check it is active or get its components.
            return UnityEngine.Object.FindObjectOfType<GameEvents.Subscribers.Scene.ViewSceneStart>().AttackButton.gameObject;
        }

        // Selects the object on the map and presses the map's view button.
        internal static void PressView(GalaxyObject target)
        {
            // Two ticks pass between selecting and clicking, so the click comes after the
            // selection has been handled.
            MapTouchHandler.Instance.Select(target.transform);
            ExampleStart.Tick(2);
            UnityEngine.Object.FindObjectOfType<MapViewButton>().OnClick();
        }

        // At the galaxy map, its loading cover gone (as a player sees it before pressing anything).
        internal static void AtGalaxyMap(GalaxyMapStart start)
        {
            // This first wait is not asserted. It only lets a loading cover left by the previous
            // step clear. The second wait, after AtGalaxyMap, must succeed.
            ExampleStart.TickUntil(() => !GameStateManager.Instance.LoadingManager.IsShowingLoading(), 300);
            start.AtGalaxyMap();
            Assert.True(ExampleStart.TickUntil(() => !GameStateManager.Instance.LoadingManager.IsShowingLoading(), 300));
        }

        // Ticks until the state finished loading and the loading cover is gone again.
        internal static bool Loaded(GameState.GameState state)
        {
            // Both waits must pass: the state loads within 600 ticks, then its cover clears within
            // 300 ticks.
            return ExampleStart.TickUntilLoaded(state, 600)
                && ExampleStart.TickUntil(() => !GameStateManager.Instance.LoadingManager.IsShowingLoading(), 300);
        }

        [Fact]
        public void ViewingABotsTargetScoutsItAndShowsItsStation()
        {
            AtGalaxyMap(_start);
            // This is the baseline for the final check that the test caused no new exceptions.
            var exceptions = _start.Exceptions.Count;
            var bots = Bots(false);

            PressView(bots);

            Assert.True(Loaded(GameState.GameState.View), "the view did not load");
            Assert.True(ClientCache.OwnScoutedObjects.IsScouted(bots));
            // AttackCache now holds the viewed bots' target, which is what the attack button would
            // attack.
            Assert.Equal(bots.Data.TargetId, ClientCache.AttackCache.TargetId);
            Assert.Equal(bots.Data.Name, ClientCache.CurrentSelectedPlayer.Name);
            Assert.True(ViewAttackButton().activeInHierarchy);
            Assert.Equal(exceptions, _start.Exceptions.Count);
        }
    
        [Fact]
        public void ViewingAnotherPlayerScoutsHimAndShowsHisStation()
        {
            AtGalaxyMap(_start);
            var exceptions = _start.Exceptions.Count;
            var rival = InRivalsArea(o => o.Data.TargetId == ExampleStart.Server.Rival.Id);

            PressView(rival);

            Assert.True(Loaded(GameState.GameState.View), "the view did not load");
            Assert.True(ClientCache.OwnScoutedObjects.IsScouted(rival));
            Assert.Equal("Rival", ClientCache.CurrentSelectedPlayer.Name);
            Assert.True(ClientCache.CurrentVictoryLoot.Credit > 0);
            Assert.Equal(ExampleStart.Server.StationOf(ExampleStart.Server.Rival.Id).Length,
                BuildingSystem.Building.BuildingManager.instance.Buildings.Count(b => b.PlayerId == ExampleStart.Server.Rival.Id));
            Assert.True(ViewAttackButton().activeInHierarchy);
            Assert.Equal(exceptions, _start.Exceptions.Count);
        }

        // With no drone left, an unscouted target can't be viewed: the map says so and stays.
        [Fact]
        public void ViewingAnUnscoutedTargetWithNoDroneLeftShowsThePopup()
        {
            AtGalaxyMap(_start);
            var exceptions = _start.Exceptions.Count;
            // These are bots not yet scouted, the case where viewing needs a drone.
            var bots = Bots(true);
            var drones = Drone.DroneController.Instance;
            // Every Normal drone is spent through the controller, so the count is zero when the
            // view is pressed.
            while (drones.GetCount(CommonData.TypeEnums.DroneType.Normal) > 0)
            {
                drones.TryExpend(CommonData.TypeEnums.DroneType.Normal);
            }

            PressView(bots);

            // Five ticks give the popup time to appear.
            ExampleStart.Tick(5);
            var popup = UnityEngine.Object.FindObjectOfType<UIRevamped.GenericPopupOneButton>();
            Assert.NotNull(popup);
            Assert.Equal(GameState.GameState.GalaxyMap, GameStateManager.Instance.CurrentState());
            Assert.False(ClientCache.OwnScoutedObjects.IsScouted(bots));
            Assert.Equal(exceptions, _start.Exceptions.Count);
            // The popup is closed and the selection cancelled, so the map is free of both for
            // later tests.
            popup.DestroyPopup();
            MapTouchHandler.Instance.CancelSelecting();
            // Normal drones come back after their build time.
            Assert.True(ExampleStart.TickUntil(() => drones.GetCount(CommonData.TypeEnums.DroneType.Normal) > 0, 300));
        }
    
        // A tap on the battlefield at a world position, as the attack's gesture handler gets it.
        internal static void Tap(Vector3 world)
        {
            // This is the battle's input listener. It exists only while the attack scene is
            // loaded.
            var listener = UnityEngine.Object.FindObjectOfType<Combat.DeterministicSimulation.CombatActionListener>();
            // The world point becomes a screen point through the main camera, as a real touch
            // would report it.
            var tap = new NewInputSystem.InputProcessingWrapper.GestureInfo { touchLocation = Camera.main.WorldToScreenPoint(world) };
            // HandleTap is non-public, so reflection calls it on the listener with the built
            // gesture.
            typeof(Combat.DeterministicSimulation.CombatActionListener).GetMethod("HandleTap", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(listener, new object[] { tap });
        }

        // The player's squads, known to the client once the station was entered (its scene start
        // hands the units on), then back at the map.
        void WithSquadsAtGalaxyMap()
        {
            AtGalaxyMap(_start);
            // The home button's target is set before its click loads the station.
            ExampleStart.StationHomeButton.GetComponent<GUI.SceneFlow.HomeButton>().SetHomeGalaxyObject();
            ExampleStart.StationHomeButton.GetComponent<GUI.SceneFlow.LoadSceneOnClickGUI>().OnClick();
            // The station loads the first time; later it is shown again at once.
            Assert.True(GameStateManager.Instance.CurrentState() == GameState.GameState.Build || Loaded(GameState.GameState.Build), "the station did not load");
            AtGalaxyMap(_start);
        }

        [Fact]
        public void AttackingABotsTargetRunsTheBattleAndItsReplayEndsTheSame()
        {
            WithSquadsAtGalaxyMap();
            var exceptions = _start.Exceptions.Count;
            PressView(Bots(false));
            Assert.True(Loaded(GameState.GameState.View), "the view did not load");
            // Client credits, server credits and the attack cost for the player's level are taken
            // before the attack starts.
            var credits = ClientCache.OwnPlayer.Credit;
            var serverCredits = ExampleStart.Server.State.Player.Credit;
            var cost = Common.Constants.Conf.Instance.CombatConstant.AttackCostForPlayerLevel[ClientCache.OwnPlayer.Level];

            Assert.True(ViewAttackButton().activeInHierarchy);
            ViewAttackButton().GetComponent<BuildingSystem.UI.AttackButton>().AttackButtonPress();

            Assert.True(ExampleStart.TickUntilLoaded(GameState.GameState.Attack, 600), "the attack did not load");
            // Once the attack has loaded, the cost has already been taken from the client's
            // credits.
            Assert.Equal(credits - cost, ClientCache.OwnPlayer.Credit);
            // The portal's squad (fighters and tanks) stands chosen first; a tap on the deployment
            // ring deploys it.
            var squads = UnityEngine.Object.FindObjectOfType<Combat.AttackScene>().AttackComponentInitializerComponent.SquadButtonManager;
            // The squad buttons appear some ticks after loading. The wait's result is ignored here
            // and checked by the next assertion instead.
            ExampleStart.TickUntil(() => squads.SquadButtons.Count > 0, 300);
            Assert.True(squads.SquadButtons.Count > 0, "no squad buttons");
            ExampleStart.Tick(5);
            Tap(new Vector3(26f, 0f, 0f));
            // The result is cleared after the tap, so the wait below sees only this battle's
            // result.
            ClientCache.EndAiAttackResult = null;
            Assert.True(ExampleStart.TickUntil(() => ClientCache.EndAiAttackResult != null, 1800), "the battle did not end");

            // Won: the result shows the bots' loot, which the player has on the server too (the
            // client's credits may hold a daily task's reward as well).
            var loot = LootCalculator.GetTotalLootFromBots(Common.Constants.Conf.Instance.BotsConstant.BotsLayouts[0], ClientCache.OwnBuildingCommonPlanet.Level);
            Assert.True(loot.Credit > 0);
            var end = UnityEngine.Object.FindObjectOfType<Combat.UI.EndUi>();
            Assert.True(end.WinEffect.gameObject.activeSelf);
            Assert.Contains(end.RewardEntries.GetComponentsInChildren<Combat.UI.RewardEntry>(), e => e.Type == CommonData.TypeEnums.RewardType.Credit && e.Amount == loot.Credit);
            Assert.True(ClientCache.OwnPlayer.Credit >= credits - cost + loot.Credit);
            // Unlike the client, the server's credits must come out exactly: the cost paid and the
            // loot added.
            Assert.Equal(serverCredits - cost + loot.Credit, ExampleStart.Server.State.Player.Credit);
            Assert.Equal(("Victory", "Rewards", "Units lost", "No units lost"), (end.ResultLabel.text, end.RewardLabel.text, end.CasualtyLabel.text, end.NoCasualtyLabel.text));
            Assert.Equal("Home", end.HomeButton.GetComponentInChildren<UILabel>().text);
            // Home goes to the station.
            var attackId = ClientCache.AiAttackStartCommon.AttackId;
            EventDelegate.Execute(end.HomeButton.onClick);
            Assert.True(ExampleStart.TickUntil(() => GameStateManager.Instance.CurrentState() == GameState.GameState.Build, 600), "the station did not show");
            Assert.Equal(exceptions, _start.Exceptions.Count);
            AtGalaxyMap(_start);

            // Its replay, started as a replay button starts one: the recorded inputs (GetReplay) play
            // back to the same end, the bots' headquarters destroyed.
            var player = ClientCache.OwnPlayer;
            // The player is the attacker, as type Player. These cache fields are the ones the
            // replay setup reads.
            var attacker = new CommonData.EntityCommons.NewGalaxyObjectCommon { TargetId = player.Id, Type = (byte)CommonData.TypeEnums.GalaxyObjectType.Player };
            ClientCache.LastAttackCommon = new CommonData.EntityCommons.AttackCommon { AttackerId = player.Id, BattleId = attackId, AttackerName = player.Name };
            ClientCache.CurrentSelectedNewGalaxyObjectCommon = attacker;
            ClientCache.AttackCache.GalaxyObject = attacker;
            ClientCache.CombatGameMode = global::Combat.GameMode.Replay;
            // With CombatGameMode set to Replay, switching to Attack plays back the recorded
            // battle instead of starting a new one.
            GameStateManager.Instance.SwitchState(GameState.GameState.Attack);
            Assert.True(ExampleStart.TickUntil(() => Combat.UI.CombatUiManager.Instance != null && Combat.UI.CombatUiManager.Instance.RestartUi.activeSelf, 1800), "the replay did not end");
            // Single requires exactly one bot headquarters in the replayed layout.
            var headquarters = BuildingSystem.Building.BuildingManager.instance.BuildingVisualMap.Single(b => b.Key.Type == (byte)CommonData.TypeEnums.BuildingType.BotHQ).Value;
            // Health at or below zero means the headquarters fell, the same end as the live
            // battle.
            Assert.True(headquarters.GetComponent<Combat.Buildings.BuildingHealthComponent>().CurrentHealth <= 0);
            Assert.Equal("Play again", Combat.UI.CombatUiManager.Instance.RestartUi.GetComponentInChildren<UILabel>().text);
            Assert.Equal(exceptions, _start.Exceptions.Count);
            AtGalaxyMap(_start);
        }
    
        // The campaign at its overseer step on both sides (where its last player target won leaves
        // it): the overseer stands where the campaign's finder puts it; its view's attack, retreated
        // from, is lost and leaves the campaign at its step; attacked again and won, it moves the
        // campaign on to its next step on both sides (EndAiBattle), and the step's chest that the win
        // brings is opened on the server.
        [Fact]
        public void WinningTheCampaignsOverseerMovesTheCampaignOn()
        {
            // The step after the current one is expected to be the overseer step. Server and
            // client are both moved to it, so they agree before the map is drawn.
            var overseerStep = GameSystems.Campaign.CampaignCache.CurrentCampaignStepConstant.NextStepId;
            ExampleStart.Server.State.Player.CurrentCampaignStep = overseerStep;
            ClientCache.OwnPlayer.CurrentCampaignStep = overseerStep;
            WithSquadsAtGalaxyMap();
            var exceptions = _start.Exceptions.Count;
            var step = GameSystems.Campaign.CampaignCache.CurrentCampaignStepConstant;
            Assert.Equal(Common.Constants.Campaign.Enum.CampaignTargetType.Overseer, step.TargetType);
            // The campaign overseer finder lives on the normal area handler, so the general
            // handler is cast to that type.
            var finder = ((GalaxyMap.Manager.MapSystem.Handler.AreaType.NormalAreaHandler)MapManager.Instance.AreaHandler.GetAreaTypeHandler(CommonData.TypeEnums.AreaType.Normal)).CampaignOverseerFinder;
            // The finder places the overseer relative to the player's galaxy position.
            var at = finder.GetTargetLocation(ClientCache.OwnPlayer.GalaxyPositionData);
            // The overseer's area, drawn before the step came, is drawn anew once the player panned away from it.
            Camera.main.transform.position += new Vector3(10 * Common.Configurations.GalaxyMapConfig.Instance.AreaSize_UnityUnit, 0f, 0f);
            Assert.True(ExampleStart.TickUntil(() => !MapManager.Instance.ObjectRepository.GetAllClusters()[at.ClusterId].ContainsKey((byte)at.AreaId), 300), "the overseer's area stayed");
            // Both attacks run the same way. With retreat set, the battle is ended by retreating
            // instead of fighting it out.
            void AttackTheOverseer(bool retreat)
            {
                PressView(InArea(at.ClusterId, (byte)at.AreaId, o => GameSystems.Campaign.CampaignCache.IsOverseer(o.Data.NewGalaxyObjectCommon)));
                Assert.True(Loaded(GameState.GameState.View), "the overseer's view did not load");
                ViewAttackButton().GetComponent<BuildingSystem.UI.AttackButton>().AttackButtonPress();
                Combat.AttackScene scene = null;
                Assert.True(ExampleStart.TickUntil(() => (scene = UnityEngine.Object.FindObjectOfType<Combat.AttackScene>()) != null && scene.AttackComponentInitializerComponent.SquadButtonManager.SquadButtons.Count > 0, 600), "the attack did not load");
                ExampleStart.Tick(5);
                Tap(new Vector3(26f, 0f, 0f));
                ClientCache.EndAiAttackResult = null;
                if (retreat)
                {
                    // After 30 ticks a squad is down. The first press asks for confirmation, and
                    // the second, five ticks later, retreats.
                    ExampleStart.Tick(30);
                    var button = Combat.UI.CombatUiManager.Instance.RetreatButton.GetComponent<Combat.UI.GenericButton>();
                    button.OnButtonPress();
                    ExampleStart.Tick(5);
                    button.OnButtonPress();
                }
                Assert.True(ExampleStart.TickUntil(() => ClientCache.EndAiAttackResult != null, 1800), "the battle did not end");
            }

            AttackTheOverseer(true);
            // A lost battle brings no overseer chest.
            Assert.Null(ClientCache.EndAiAttackResult.OverseerChest);
            // After the loss, client and server are both still at the overseer step.
            Assert.Equal((step.StepId, overseerStep), (GameSystems.Campaign.CampaignCache.CurrentCampaignStep, ExampleStart.Server.State.Player.CurrentCampaignStep));
            Combat.UI.EndUi end = null;
            Assert.True(ExampleStart.TickUntil(() => (end = UnityEngine.Object.FindObjectOfType<Combat.UI.EndUi>()) != null, 300), "no end panel");
            Assert.Equal("Defeat", end.ResultLabel.text);
            EventDelegate.Execute(end.HomeButton.onClick);
            Assert.True(ExampleStart.TickUntil(() => GameStateManager.Instance.CurrentState() == GameState.GameState.Build, 600), "the station did not show");
            AtGalaxyMap(_start);
            Assert.Equal(exceptions, _start.Exceptions.Count);

            AttackTheOverseer(false);

            // Won: the campaign's dialog over, the step's chest shows; claimed, home to the station.
            UIRevamped.RedeemChest.RedeemChestDisplayer chest = null;
            Assert.True(ExampleStart.TickUntil(() => (chest = UnityEngine.Object.FindObjectOfType<UIRevamped.RedeemChest.RedeemChestDisplayer>()) != null && chest.gameObject.activeInHierarchy, 300), "no chest shown");
            var won = ClientCache.EndAiAttackResult.OverseerChest;
            // The chest won must be of the type the step lists as the overseer's reward.
            Assert.Equal(step.OverseerTarget.Reward, won.ChestType);
            // Credits are taken just before the chest is opened, so the next checks measure only
            // its reward.
            var credits = ClientCache.OwnPlayer.Credit;
            var serverCredits = ExampleStart.Server.State.Player.Credit;
            chest.Confirm();
            // The wait needs both conditions: back at the station, and the chest marked redeemed.
            Assert.True(ExampleStart.TickUntil(() => GameStateManager.Instance.CurrentState() == GameState.GameState.Build && won.IsRedeemed, 600), "the chest was not opened");
            Assert.Equal(step.NextStepId, GameSystems.Campaign.CampaignCache.CurrentCampaignStep);
            Assert.Equal(step.NextStepId, ExampleStart.Server.State.Player.CurrentCampaignStep);
            // The server's record of this chest must be redeemed too.
            Assert.True(ExampleStart.Server.Chests.Single(c => c.ChestId == won.ChestId).IsRedeemed);
            Assert.True(ClientCache.OwnPlayer.Credit > credits);
            // Both sides must have gained the same amount from the chest.
            Assert.Equal(ClientCache.OwnPlayer.Credit - credits, ExampleStart.Server.State.Player.Credit - serverCredits);
            Assert.Equal(exceptions, _start.Exceptions.Count);
            AtGalaxyMap(_start);
        }

        // Attacking the rival: his station comes into the battle (StartPlayerAttack); after the
        // squad is down, retreat (pressed and confirmed) ends it lost (EndBattle), the cost paid.
        [Fact]
        public void AttackingAPlayerAndRetreatingEndsTheBattleLost()
        {
            WithSquadsAtGalaxyMap();
            var exceptions = _start.Exceptions.Count;
            PressView(InRivalsArea(o => o.Data.TargetId == ExampleStart.Server.Rival.Id));
            Assert.True(Loaded(GameState.GameState.View), "the view did not load");
            var credits = ClientCache.OwnPlayer.Credit;
            var serverCredits = ExampleStart.Server.State.Player.Credit;
            // The rival's credits are taken so the check below can show that a lost attack takes
            // nothing from him.
            var rivalCredits = ExampleStart.Server.Rival.Credit;
            var cost = Common.Constants.Conf.Instance.CombatConstant.AttackCostForPlayerLevel[ClientCache.OwnPlayer.Level];

            Assert.True(ViewAttackButton().activeInHierarchy);
            ViewAttackButton().GetComponent<BuildingSystem.UI.AttackButton>().AttackButtonPress();

            var squads = UnityEngine.Object.FindObjectOfType<Combat.AttackScene>();
            // squads is reassigned every tick until the scene exists and has squad buttons.
            Assert.True(ExampleStart.TickUntil(() => (squads = UnityEngine.Object.FindObjectOfType<Combat.AttackScene>()) != null && squads.AttackComponentInitializerComponent.SquadButtonManager.SquadButtons.Count > 0, 600), "the attack did not load");
            // The first building in the battle belongs to the rival, so his station came into it.
            Assert.Equal(ExampleStart.Server.Rival.Id, BuildingSystem.Building.BuildingManager.instance.Buildings.First().PlayerId);
            ExampleStart.Tick(5);
            Tap(new Vector3(26f, 0f, 0f));
            // Thirty ticks let the squad land, so the button reads Retreat instead of Cancel.
            ExampleStart.Tick(30);
            var retreat = Combat.UI.CombatUiManager.Instance.RetreatButton.GetComponent<Combat.UI.GenericButton>();
            var retreatLabel = retreat.GetComponent<Combat.UI.RetreatButton>().RetreatLabel;
            Assert.Equal("Retreat", retreatLabel.text);
            retreat.OnButtonPress();
            ExampleStart.Tick(5);
            // The first press asks for confirmation on the button itself; the second retreats.
            Assert.Equal("Confirm", retreatLabel.text);
            retreat.OnButtonPress();
            // An attack on a player ends with EndAttackResponse, not EndAiAttackResult. It is
            // cleared so the wait sees only this battle's response.
            ClientCache.EndAttackResponse = null;
            Assert.True(ExampleStart.TickUntil(() => ClientCache.EndAttackResponse != null, 1800), "the battle did not end");

            var end = UnityEngine.Object.FindObjectOfType<Combat.UI.EndUi>();
            Assert.False(end.WinEffect.gameObject.activeSelf);
            // The cost is paid on both sides, and nothing moves to or from the rival.
            Assert.Equal(credits - cost, ClientCache.OwnPlayer.Credit);
            Assert.Equal(serverCredits - cost, ExampleStart.Server.State.Player.Credit);
            Assert.Equal(rivalCredits, ExampleStart.Server.Rival.Credit);
            Assert.Equal(("Defeat", "Back to view"), (end.ResultLabel.text, end.AttackAgainButton.GetComponentInChildren<UILabel>().text));
            EventDelegate.Execute(end.HomeButton.onClick);
            Assert.True(ExampleStart.TickUntil(() => GameStateManager.Instance.CurrentState() == GameState.GameState.Build, 600), "the station did not show");
            Assert.Equal(exceptions, _start.Exceptions.Count);
            AtGalaxyMap(_start);
        }
    
        // A tap inside the planet's ring, off the deployment ring: a toast says so and no squad
        // lands; retreat before any squad is down cancels the attack back to the map.
        [Fact]
        public void DeployingOffTheDeploymentRingShowsAToastAndLandsNothing()
        {
            WithSquadsAtGalaxyMap();
            var exceptions = _start.Exceptions.Count;
            // Bots other than those the other attack takes, whose view shows afresh.
            PressView(InRivalsArea(o => o.Data.Type == (byte)CommonData.TypeEnums.GalaxyObjectType.Bots, true));
            Assert.True(Loaded(GameState.GameState.View), "the view did not load");
            Assert.True(ViewAttackButton().activeInHierarchy);
            ViewAttackButton().GetComponent<BuildingSystem.UI.AttackButton>().AttackButtonPress();
            Combat.AttackScene scene = null;
            Assert.True(ExampleStart.TickUntil(() => (scene = UnityEngine.Object.FindObjectOfType<Combat.AttackScene>()) != null && scene.AttackComponentInitializerComponent.SquadButtonManager.SquadButtons.Count > 0, 600), "the attack did not load");
            ExampleStart.Tick(5);
            // Toasts are counted before the tap, so exactly one new toast can be checked.
            var toasts = UnityEngine.Object.FindObjectsOfType<GUI.ErrorMessage.ErrorMessage>().Length;

            // x = 5 lies inside the planet's ring, short of the deployment ring at 26 that the
            // other attacks tap.
            Tap(new Vector3(5f, 0f, 0f));
            ExampleStart.Tick(10);

            Assert.Equal(toasts + 1, UnityEngine.Object.FindObjectsOfType<GUI.ErrorMessage.ErrorMessage>().Length);
            Assert.Contains(UnityEngine.Object.FindObjectsOfType<GUI.ErrorMessage.ErrorMessage>(), t => t.GetComponent<UILabel>().text == "Deploy your squads on the deployment ring.");
            // No squad may be active anywhere on the battlefield.
            Assert.DoesNotContain(UnityEngine.Object.FindObjectsOfType<Combat.Units.Squad.SquadComponent>(), q => q.gameObject.activeInHierarchy);
            // Before any squad is down the retreat button reads cancel.
            Assert.Equal("Cancel", Combat.UI.CombatUiManager.Instance.RetreatButton.GetComponent<Combat.UI.RetreatButton>().RetreatLabel.text);
            Combat.UI.CombatUiManager.Instance.RetreatButton.GetComponent<Combat.UI.GenericButton>().OnButtonPress();
            // Cancelling goes back to the galaxy map, not to an end panel.
            Assert.True(ExampleStart.TickUntilLoaded(GameState.GameState.GalaxyMap, 600), "the attack was not cancelled");
            Assert.Equal(exceptions, _start.Exceptions.Count);
            AtGalaxyMap(_start);
        }
    
        // With every portal cleared in its training window (the units refunded), the view's attack
        // says by toast that there is nothing to attack with: no attack starts, nothing is paid.
        [Fact]
        public void AttackingWithNoUnitsShowsAToastAndStaysInTheView()
        {
            AtGalaxyMap(_start);
            var exceptions = _start.Exceptions.Count;
            // This is the same station entry as WithSquadsAtGalaxyMap, but it stays at the station
            // to clear units.
            ExampleStart.StationHomeButton.GetComponent<GUI.SceneFlow.HomeButton>().SetHomeGalaxyObject();
            ExampleStart.StationHomeButton.GetComponent<GUI.SceneFlow.LoadSceneOnClickGUI>().OnClick();
            Assert.True(GameStateManager.Instance.CurrentState() == GameState.GameState.Build || Loaded(GameState.GameState.Build), "the station did not load");
            var trained = BuildingSystem.UnitTrainedManager.Instance;
            // The server's unit list is kept so the finally block can restore it.
            var serverUnits = ExampleStart.Server.State.Units;
            // Every trained unit across the player's buildings is collected before clearing, so
            // each can be added back.
            var units = ClientCache.OwnBuildings.SelectMany(b => trained.GetTrainedUnits(b.Id)).ToList();
            try
            {
                // There is one pass per portal. DropshipId is the building id of the portal a unit
                // belongs to.
                foreach (var portal in units.Select(u => u.DropshipId).Distinct())
                {
                    // With the portal selected, the unit button opens that portal's training
                    // window. The selection is cancelled once the window is open.
                    NewInputSystem.BuildingManagementHandler.Instance.CurrentSelectedBuilding = BuildingSystem.Building.BuildingManager.instance.GetBuildingWithId(portal);
                    EventDelegate.Execute(ExampleStart.StationUnitButton.GetComponent<UIButton>().onClick);
                    NewInputSystem.BuildingManagementHandler.Instance.CancelSelectingBuilding();
                    var window = UnityEngine.Object.FindObjectOfType<UIRevamped.UnitTrain.UnitTrainDisplayer>();
                    Assert.Equal(("Train units", "Remove the units of this portal?"), (window.HeaderLabel.text, window.ClearUnitMessage.text));
                    // A Fighter entry must show a time that matches ActivityLogJobTests.Time.
                    Assert.Contains(window.UnitTrainEntries, e => e.UnitName.text == "Fighter" && ActivityLogJobTests.Time.IsMatch(e.Time.text));
                    window.ClearUnits();
                    // The window is hidden before the next portal's window is opened.
                    window.gameObject.SetActive(false);
                }
                Assert.False(trained.HasTrainedUnits);
                // On the server, only entries marked IsBuilding may remain.
                Assert.True(ExampleStart.TickUntil(() => !ExampleStart.Server.State.Units.Any(u => !u.IsBuilding), 60), "the server did not clear the units");
                AtGalaxyMap(_start);
                PressView(Bots(false));
                Assert.True(Loaded(GameState.GameState.View), "the view did not load");
                // The viewed player's boon bar: a unit a boon, a divider at each of its slots' edges.
                Assert.True(ExampleStart.TickUntil(() => GUI.BoonBarManager.Instance.gameObject.activeInHierarchy && GUI.BoonBarManager.Instance.transform.childCount == ClientCache.CurrentSelectedPlayer.CurrentBoonLevel + Common.Constants.Conf.Instance.BoonSystemConstant.BoonCap + 1, 10), "the boon bar is not filled");
                var credits = ClientCache.OwnPlayer.Credit;
                var serverCredits = ExampleStart.Server.State.Player.Credit;
                var toasts = UnityEngine.Object.FindObjectsOfType<GUI.ErrorMessage.ErrorMessage>().Length;

                ViewAttackButton().GetComponent<BuildingSystem.UI.AttackButton>().AttackButtonPress();
                ExampleStart.Tick(10);

                Assert.Equal(toasts + 1, UnityEngine.Object.FindObjectsOfType<GUI.ErrorMessage.ErrorMessage>().Length);
                Assert.Contains(UnityEngine.Object.FindObjectsOfType<GUI.ErrorMessage.ErrorMessage>(), t => t.GetComponent<UILabel>().text == "Train units before you attack.");
                // The view stays open and no credits change on either side, because no attack
                // started.
                Assert.Equal(GameState.GameState.View, GameStateManager.Instance.CurrentState());
                Assert.Equal(credits, ClientCache.OwnPlayer.Credit);
                Assert.Equal(serverCredits, ExampleStart.Server.State.Player.Credit);
                Assert.Equal(exceptions, _start.Exceptions.Count);
            }
            finally
            {
                // The squads back for the other attacks.
                ExampleStart.Server.State.Units = serverUnits;
                // Only units that are missing from their portal's trained list are added back, so
                // units still listed are not doubled.
                foreach (var unit in units.Where(u => trained.GetTrainedUnits(u.DropshipId).All(t => t.Id != u.Id)))
                {
                    trained.AddTrainingUnit(unit);
                }
                AtGalaxyMap(_start);
            }
        }
    }
}
