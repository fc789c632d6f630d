/*
 * Drives the player's own station through the client's managers and checks each action both on
 * client objects (BuildingManager, ClientCache) and in the server state held by
 * ExampleStart.Server. Every test records the fixture's exception count, enters with EnterStation
 * and leaves with BackToMap, so the next test in the shared Start collection starts at the galaxy
 * map. The helpers chain: Place spawns and confirms a placement and waits for the server record,
 * and CompleteAtOnce pays gems to finish the selected construction. PickFromBuildMenu and
 * PressPlacement press real UI buttons, Drop imitates the end of a pan, and AcceptPopup confirms
 * the spend-gems prompt.
 */
using System;
using System.Linq;
using CommonData.EntityCommons;
using CommonData.TypeEnums;
using Common.ExtensionMethods;
using Common.Logic;
using Example;
using LpClient.BuildingSystem.Building;
using LpClient.GameState;
using LpClient.GameEvents;
using LpClient.NewInputSystem;
using LpClient.BuildingSystem;
using LpClient.UIRevamped.UnitTrain;
using LpClient.UIRevamped.UnitUpgrade;
using LpClient.Utility.Generic;
using LpClient.NewInputSystem.SceneHandlers;
using UnityEngine;
using Xunit;

namespace LpClient.Tests
{
    // The own station's jobs from the galaxy map: the home button enters the build state, whose
    // station shows the player's buildings; buildings are picked from the build menu and placed
    // through the placement's buttons, and completed, upgraded, moved and gathered from through
    // the player's own management handler.
    [Collection("Start")]
    public class StationJobTests
    {
        readonly GalaxyMapStart _start;

        public StationJobTests(GalaxyMapStart start)
        {
            _start = start;
        }

        // Presses the map's home button and waits until the station finished loading.
        void EnterStation()
        {
            _start.AtGalaxyMap();
            // SendMessage calls OnClick on the components of the button's object, the same method
            // a press would reach.
            ExampleStart.StationHomeButton.SendMessage("OnClick");
            // The station loads the first time; later it is shown again at once, without loading.
            Assert.True(GameStateManager.Instance.CurrentState() == LpClient.GameState.GameState.Build
                || ExampleStart.TickUntilLoaded(LpClient.GameState.GameState.Build, 600), "the station did not load");
            // A state can be loaded while the cover is still up, so the station is touched only
            // after the cover is gone.
            Assert.True(ExampleStart.TickUntil(() => !GameStateManager.Instance.LoadingManager.IsShowingLoading(), 300), "the loading cover stayed");
        }

        [Fact]
        public void HomeButtonShowsTheStationsBuildings()
        {
            var exceptions = _start.Exceptions.Count;
            EnterStation();
            // These are the ids of every building that has a visual. Each server building must be
            // among them, and extra client buildings are allowed.
            var shown = BuildingManager.instance.BuildingVisualMap.Keys.Select(b => b.Id).ToArray();
            foreach (var building in ExampleStart.Server.State.Buildings)
            {
                Assert.Contains(building.Id, shown);
            }
            Assert.Equal(exceptions, _start.Exceptions.Count);
            BackToMap();
        }

        // Back at the galaxy map, its loading cover gone, for the next job.
        void BackToMap()
        {
            _start.AtGalaxyMap();
            Assert.True(ExampleStart.TickUntil(() => !GameStateManager.Instance.LoadingManager.IsShowingLoading(), 300), "the loading cover stayed");
        }

        static BuildingCommon ServerBuilding(Guid id)
        {
            // This returns null while the server holds no building with the id, which the waits in
            // Place rely on until the creation arrives.
            return ExampleStart.Server.State.Buildings.FirstOrDefault(b => b.Id == id);
        }

        // Places a building of the type at the spot the handler offers and confirms it; the server
        // then holds it under construction. Returns its visual.
        internal static Transform Place(BuildingType type)
        {
            // The count is taken first so the assert can show exactly one building was added, and
            // the last entry is then taken as the one just placed.
            var before = BuildingManager.instance.Buildings.Count;
            PlayerOwnManagementHandler.instance.SpawnBuildingPlacement(type);
            // The confirm runs two ticks after the spawn, not in the same frame.
            ExampleStart.Tick(2);
            PlayerOwnManagementHandler.instance.ConfirmPlacingBuilding();
            Assert.Equal(before + 1, BuildingManager.instance.Buildings.Count);
            var building = BuildingManager.instance.Buildings.Last();
            // The client lists the building at once, but the server record comes later, so the id
            // is awaited before the visual is returned.
            Assert.True(ExampleStart.TickUntil(() => ServerBuilding(building.Id) != null, 60), "the server did not create the " + type);
            return BuildingManager.instance.BuildingVisualMap[building];
        }

        // Selects the building under construction and completes it at once for its gems.
        static void CompleteAtOnce(Transform visual)
        {
            var building = visual.GetComponent<BuildingProperties>().BuildingCommon;
            // This is the level before completion. Client and server must both end one level
            // higher, for example 0 before and 1 after for a new building.
            var level = building.Level;
            BuildingManagementHandler.Instance.CurrentSelectedBuilding = visual;
            // The gem price comes from BuildingConstructionLogic at the current server time, so it
            // matches the remaining build time the client would show.
            PlayerOwnManagementHandler.instance.ConfirmInstantUpgradeBuilding(BuildingConstructionLogic.GetSpeedUpCost(building, LpClient.Network.ServerTime.UtcNow));
            // The building is deselected before the wait, so the caller continues with nothing
            // selected.
            BuildingManagementHandler.Instance.CancelSelectingBuilding();
            Assert.True(ExampleStart.TickUntil(() => !ServerBuilding(building.Id).IsUpgrading, 60), "the server did not complete the building");
            Assert.Equal(level + 1, ServerBuilding(building.Id).Level);
            // The client's own BuildingCommon must have taken the server's answer too, not only
            // the server's copy.
            Assert.Equal(level + 1, building.Level);
            Assert.False(building.IsUpgrading);
        }

        [Fact]
        public void PlacesTwoBuildingsAndCompletesThemAtOnce()
        {
            var exceptions = _start.Exceptions.Count;
            EnterStation();
            var gems = ExampleStart.Server.State.Player.Gems;
            var credit = ExampleStart.Server.State.Player.Credit;
            var collector = Place(BuildingType.CreditCollector);
            Assert.Equal(credit - 100, ExampleStart.Server.State.Player.Credit);
            CompleteAtOnce(collector);
            var turret = Place(BuildingType.Turret);
            CompleteAtOnce(turret);
            // Only a drop in gems is checked, since two instant completions were paid; the exact
            // spend is not compared.
            Assert.True(ExampleStart.Server.State.Player.Gems < gems);
            Assert.Equal(exceptions, _start.Exceptions.Count);
            BackToMap();
        }

        // Presses the station's build button, then the select button of the type's row in the
        // menu's first tab.
        static LpClient.UIRevamped.BuildMenu.BuildMenuEntry PickFromBuildMenu(BuildingType type)
        {
            // EventDelegate.Execute runs the button's onClick list directly, as a press would,
            // without going through input.
            EventDelegate.Execute(ExampleStart.StationBuildButton.GetComponent<UIButton>().onClick);
            ExampleStart.Tick(1);
            var row = LpClient.UIRevamped.BuildMenu.BuildMenuDisplayer.Instance.Tab1.GetAllEntries().Cast<LpClient.UIRevamped.BuildMenu.BuildMenuEntry>().First(e => e.BuildingType == type);
            EventDelegate.Execute(row.BuildSelectButton.onClick);
            // Picking a row closes the menu. The row is returned so callers can still read its
            // labels.
            Assert.False(LpClient.UIRevamped.BuildMenu.BuildMenuDisplayer.Instance.gameObject.activeSelf);
            return row;
        }

        // Presses a button of the placement's confirm UI.
        static void PressPlacement(string button)
        {
            ExampleStart.Tick(2);
            // The button is found by child name under PlacementConfirmUI, so ConfirmButton and
            // CancelButton must keep those names.
            EventDelegate.Execute(PlayerOwnManagementHandler.instance.PlacementConfirmUI.Find(button).GetComponent<UIButton>().onClick);
        }

        [Fact]
        public void BuildsTwoTypesFromTheBuildMenu()
        {
            var exceptions = _start.Exceptions.Count;
            EnterStation();
            // This is the server building count before the job. Each step below waits for it to
            // grow by one.
            var count = ExampleStart.Server.State.Buildings.Length;
            // The economy tab's button shows its rows with their descriptions; the defense tab's its own again.
            EventDelegate.Execute(ExampleStart.StationBuildButton.GetComponent<UIButton>().onClick);
            var menu = LpClient.UIRevamped.BuildMenu.BuildMenuDisplayer.Instance;
            var tabs = menu.GetComponentInChildren<LpClient.GUI.Generic.MultiTabController>().tabs;
            // Index 1 switches to Tab2 and index 0 back to Tab1. The asserts check both tabs'
            // visibility, so the order of the tab list matters.
            EventDelegate.Execute(tabs[1].GetComponent<UIButton>().onClick);
            Assert.False(menu.Tab1.gameObject.activeSelf);
            Assert.Equal("Builds fighters.", menu.Tab2.GetAllEntries().Cast<LpClient.UIRevamped.BuildMenu.BuildMenuEntry>().Single(e => e.BuildingType == BuildingType.FighterFactory).ShortDescription.text);
            EventDelegate.Execute(tabs[0].GetComponent<UIButton>().onClick);
            Assert.True(menu.Tab1.gameObject.activeSelf && !menu.Tab2.gameObject.activeSelf);
            // The label shows the built count first, and it reads 0 because no rocket exists yet.
            Assert.Equal("Built 0/4", PickFromBuildMenu(BuildingType.DefensiveRocket).BuiltAmountLabel.text);
            PressPlacement("ConfirmButton");
            Assert.True(ExampleStart.TickUntil(() => ExampleStart.Server.State.Buildings.Length == count + 1, 60), "the server did not create the first building");
            // The last server record is the new rocket, since the wait saw exactly one more
            // building.
            var rocket = ExampleStart.Server.State.Buildings.Last();
            Assert.Equal((byte)BuildingType.DefensiveRocket, rocket.Type);
            Assert.Contains(BuildingManager.instance.Buildings, b => b.Id == rocket.Id);
            // A second type while the first is under construction: the offer to finish it now.
            PickFromBuildMenu(BuildingType.DefensiveIon);
            AcceptPopup("Finish Rocket defense now?");
            PressPlacement("ConfirmButton");
            // Accepting the popup finishes the rocket and lets the ion placement through, so the
            // wait needs both the new count and the rocket no longer upgrading.
            Assert.True(ExampleStart.TickUntil(() => ExampleStart.Server.State.Buildings.Length == count + 2 && !rocket.IsUpgrading, 60), "the server did not complete the first building and create the second");
            var ion = ExampleStart.Server.State.Buildings.Last();
            Assert.Equal((byte)BuildingType.DefensiveIon, ion.Type);
            // The next pick finishes the second; the cancel button drops the placement.
            PickFromBuildMenu(BuildingType.DefensiveRocket);
            AcceptPopup("Finish Ion defense now?");
            // Cancel drops only the placement. The finish already accepted still reaches the
            // server, as the next wait shows.
            PressPlacement("CancelButton");
            Assert.Null(BuildingManagementHandler.Instance.CurrentPlacingBuilding);
            Assert.True(ExampleStart.TickUntil(() => !ion.IsUpgrading, 60), "the server did not complete the second building");
            // The count is still two above the start, because the cancelled rocket placement
            // created nothing.
            Assert.Equal(count + 2, ExampleStart.Server.State.Buildings.Length);
            Assert.False(BuildingManager.instance.Buildings.First(b => b.Id == ion.Id).IsUpgrading);
            Assert.Equal(exceptions, _start.Exceptions.Count);
            BackToMap();
        }

        // The state's credit collector, credit storage and portal.
        static readonly Guid Collector = new Guid("5f0c6a52-2d3e-4b8e-9a61-0c2f3d4e5a20");
        static readonly Guid Storage = new Guid("5f0c6a52-2d3e-4b8e-9a61-0c2f3d4e5a21");
        static readonly Guid Portal = new Guid("5f0c6a52-2d3e-4b8e-9a61-0c2f3d4e5a22");

        static Transform Visual(Guid id)
        {
            // This returns the building's Transform, the form in which the management handlers
            // take a selection.
            return BuildingManager.instance.GetBuildingWithId(id);
        }

        [Fact]
        public void UpgradesThePortal()
        {
            var exceptions = _start.Exceptions.Count;
            EnterStation();
            var portal = Visual(Portal);
            var level = ServerBuilding(Portal).Level;
            // The selection is set directly on the handler, which is the state
            // StartUpgradeBuilding acts on.
            BuildingManagementHandler.Instance.CurrentSelectedBuilding = portal;
            // The credit is read from ClientCache, where the upgrade is charged at once, before
            // any server answer.
            var credit = ClientCache.OwnPlayer.Credit;
            PlayerOwnManagementHandler.instance.StartUpgradeBuilding();
            Assert.True(portal.GetComponent<BuildingConstruction>().IsConstructing);
            // The expected charge is the Barracks constant's upgrade cost at the portal's current
            // level as the index.
            Assert.Equal(credit - Common.Constants.Conf.Instance.GetBuildingConstant(BuildingType.Barracks).UpgradeCost[level].Credit, ClientCache.OwnPlayer.Credit);
            Assert.True(ExampleStart.TickUntil(() => ServerBuilding(Portal).IsUpgrading, 60), "the server did not start the upgrade");
            // The portal is deselected here because CompleteAtOnce selects it again itself.
            BuildingManagementHandler.Instance.CancelSelectingBuilding();
            CompleteAtOnce(portal);
            Assert.Equal(level + 1, ServerBuilding(Portal).Level);
            Assert.Equal(exceptions, _start.Exceptions.Count);
            BackToMap();
        }

        [Fact]
        public void MovesThePortalInEditMode()
        {
            var exceptions = _start.Exceptions.Count;
            EnterStation();
            var portal = Visual(Portal);
            var others = BuildingManager.instance.Buildings.Where(b => b.Id != Portal).ToArray();
            // The placement logic is asked for a free barracks-sized spot near (0, -12). The
            // portal is left out of the list so its current footprint does not block the search.
            var spot = BuildingPlacementLogic.GetBestPlacementPosition(others, BuildingType.Barracks, 0f, -12f);
            portal.position = new Vector3(spot.PositionX, spot.PositionY, 0f);
            // The visual is moved first, and MoveBuilding then sends its position. The empty
            // callback ignores the answer, so the wait polls the server record.
            BuildingManager.instance.MoveBuilding(portal, () => { });
            Assert.True(ExampleStart.TickUntil(() => ServerBuilding(Portal).PositionX == spot.PositionX && ServerBuilding(Portal).PositionY == spot.PositionY, 60), "the server did not move the portal");
            // The client's BuildingCommon must hold the new position as well.
            Assert.Equal(spot.PositionY, portal.GetComponent<BuildingProperties>().BuildingCommon.PositionY);
            Assert.Equal(exceptions, _start.Exceptions.Count);
            BackToMap();
        }

        // In his alliance, whose resource boost station stands on his orbit, the collector's info
        // window shows the station's boost on its production, also when the home button follows
        // the view of another alliance's planet. The collector dragged out and back: each move
        // banks what it gathered, the same amount on both sides; dropped onto the storage, it is
        // not moved.
        [Fact]
        public void MovesTheCollectorWithItsHold()
        {
            var exceptions = _start.Exceptions.Count;
            _start.AtGalaxyMap();
            AllianceJobTests.OwnAlliance();
            // Nova's leader viewed first (the view's button selects Nova's alliance).
            var novaArea = (byte)ClusterLogic.GetReservedAreaIds(ClientCache.OwnPlayer.ClusterId, AreaType.Alliance).Last();
            BattleJobTests.PressView(AllianceJobTests.ShowArea(novaArea).First(o => o.Data.TargetId == GameServer.GameServerStandIn.NovaLeaderId));
            Assert.True(BattleJobTests.Loaded(LpClient.GameState.GameState.View), "the view did not load");
            BackToMap();
            EnterStation();
            var collector = Visual(Collector);
            var building = collector.GetComponent<BuildingProperties>().BuildingCommon;
            BuildingManagementHandler.Instance.CurrentSelectedBuilding = collector;
            ExampleStart.Tick(1);
            EventDelegate.Execute(ExampleStart.StationBuildingActions.InfoButton.GetComponent<UIButton>().onClick);
            // The expected production is the level's collection rate times the efficiency at the
            // collector's position. For example, a rate of 200 at efficiency 0.8 gives 160, shown
            // as "160", with the extra label "+16", a tenth of it.
            var rate = Common.Constants.Conf.Instance.GetBuildingConstant(BuildingType.CreditCollector).CollectionRate[building.Level] * CollectorCalculator.GetCollectingEfficiency(building.PositionX, building.PositionY);
            Assert.Contains(ExampleStart.BuildingInfoWindow.InfoEntries.GetAllEntries().OfType<LpClient.UIRevamped.InfoLineEntry>(), e => e.PreLabel.text == "Production" && e.InfoLabel.text == rate.ToString("0") && e.AdditionalInfoLabel.text == "+" + (rate * 0.1f).ToString("0"));
            ExampleStart.BuildingInfoWindow.gameObject.SetActive(false);
            // The window is closed and the selection cleared so the drags below start from an
            // unselected collector.
            BuildingManagementHandler.Instance.CurrentSelectedBuilding = null;
            // The test waits until at least one whole unit has gathered, so the moves have
            // something to bank.
            Assert.True(ExampleStart.TickUntil(() => CollectorCalculator.GetCurrentAccumulated(building, LpClient.Network.ServerTime.UtcNow) >= 1, 900), "the collector gathered nothing");
            // This is the stored amount plus what has gathered since. After both moves the banked
            // amount must be at least this.
            var hold = building.CurrentAmount + (int)CollectorCalculator.GetCurrentAccumulated(building, LpClient.Network.ServerTime.UtcNow);
            // The tuple array is built before the loop, so the second target is the collector's
            // original position even though the first move changes it. Each target goes through
            // GetBestPlacementPosition, so the spot may differ from the coordinates asked for.
            foreach (var (x, y) in new[] { (12f, 6f), (building.PositionX, building.PositionY) })
            {
                // The collector is left out so its own footprint does not block spots near where
                // it stands.
                var others = BuildingManager.instance.Buildings.Where(b => b.Id != Collector).ToArray();
                var spot = BuildingPlacementLogic.GetBestPlacementPosition(others, BuildingType.CreditCollector, x, y);
                Drop(collector, new Vector3(spot.PositionX, spot.PositionY, 0f));
                Assert.True(ExampleStart.TickUntil(() => ServerBuilding(Collector).PositionX == spot.PositionX && ServerBuilding(Collector).PositionY == spot.PositionY, 60), "the server did not move the collector");
                // Client and server must agree on the banked amount after every move.
                Assert.Equal(building.CurrentAmount, ServerBuilding(Collector).CurrentAmount);
                // Selected, it shows its line to the asteroid ring with its yield there and the station's boost.
                BuildingManagementHandler.Instance.CurrentSelectedBuilding = collector;
                ExampleStart.Tick(1);
                // The efficiency is shown as a rounded whole percentage, for example 0.853 becomes
                // "85".
                var yield = (CollectorCalculator.GetCollectingEfficiency(spot.PositionX, spot.PositionY) * 100).ToString("0");
                Assert.Equal("Yield <color=#F97640FF>" + yield + "% + 10%</color>", UnityEngine.Object.FindObjectOfType<CollectorDistanceIndicator>().ProductionRate.text);
                BuildingManagementHandler.Instance.CurrentSelectedBuilding = null;
            }
            // After two moves the banked amount covers at least what was held before them.
            Assert.True(building.CurrentAmount >= hold);
            // Dropped onto the storage, the move is not saved: the cancelled selection puts the
            // collector back where both sides hold it.
            Drop(collector, Visual(Storage).position);
            // The drop must really overlap the storage before the cancel is tried.
            Assert.True(collector.GetComponentInChildren<BuildingOverlapDetector>().HasCollision);
            BuildingManagementHandler.Instance.CancelSelectingBuilding();
            // Ten ticks are allowed for the cancelled selection to put the visual back.
            ExampleStart.Tick(10);
            // building still holds the position of the last saved move, the spot near the start,
            // and both the visual and the server must equal it.
            Assert.Equal((building.PositionX, building.PositionY), (collector.position.x, collector.position.y));
            Assert.Equal((building.PositionX, building.PositionY), (ServerBuilding(Collector).PositionX, ServerBuilding(Collector).PositionY));
            Assert.Equal(exceptions, _start.Exceptions.Count);
            BackToMap();
            AllianceJobTests.LeaveAlliance();
        }

        // The building selected and dragged to the place: the pan's end, as the gesture wrapper
        // calls it. No touch reaches the stand-in's physics, so the pan is taken as begun on the
        // building.
        static void Drop(Transform visual, Vector3 place)
        {
            // SelectBuilding, _panTouchedBuilding and HandleOnPanFinished are reached by
            // reflection, so their names must match the handler's private members. If a name is
            // not found, GetMethod or GetField returns null and the call throws.
            const System.Reflection.BindingFlags flags = System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance;
            var handler = BuildingManagementHandler.Instance;
            // The building is selected as a touch would select it, then its visual is put at the
            // target place.
            typeof(BuildingManagementHandler).GetMethod("SelectBuilding", flags).Invoke(handler, new object[] { visual });
            visual.position = place;
            ExampleStart.Tick(2);
            // The flag is set after the ticks, just before the pan end, so the handler treats the
            // pan as begun on the selected building.
            typeof(BuildingManagementHandler).GetField("_panTouchedBuilding", flags).SetValue(handler, true);
            // A default GestureInfo is passed, and the place the test wants is the visual's
            // position set above.
            typeof(BuildingManagementHandler).GetMethod("HandleOnPanFinished", flags).Invoke(handler, new object[] { new LpClient.NewInputSystem.InputProcessingWrapper.GestureInfo() });
        }

        [Fact]
        public void GathersFromTheCollector()
        {
            var exceptions = _start.Exceptions.Count;
            EnterStation();
            var credit = ExampleStart.Server.State.Player.Credit;
            var clientCredit = ClientCache.OwnPlayer.Credit;
            // Collect is called on the collector's component directly, not through a button.
            Visual(Collector).GetComponent<ResourceCollector>().Collect();
            Assert.True(ExampleStart.TickUntil(() => ExampleStart.Server.State.Player.Credit > credit, 60), "the server gave no credits");
            // Two more ticks give the client time to apply the server's answer before the
            // comparison.
            ExampleStart.Tick(2);
            // Gains are compared, not totals: the client's credit must grow by exactly what the
            // server's grew.
            Assert.Equal(ExampleStart.Server.State.Player.Credit - credit, ClientCache.OwnPlayer.Credit - clientCredit);
            Assert.Equal(exceptions, _start.Exceptions.Count);
            BackToMap();
        }

        [Fact]
        public void PlacingOnAnOccupiedSpotIsNotConfirmed()
        {
            var exceptions = _start.Exceptions.Count;
            EnterStation();
            var count = ExampleStart.Server.State.Buildings.Length;
            PlayerOwnManagementHandler.instance.SpawnBuildingPlacement(BuildingType.CreditCollector);
            // The spawned placement is kept so the test can show the refused confirm leaves the
            // same object in place.
            var placing = BuildingManagementHandler.Instance.CurrentPlacingBuilding;
            placing.position = Visual(Storage).position;
            PressPlacement("ConfirmButton");
            ExampleStart.Tick(10);
            Assert.Same(placing, BuildingManagementHandler.Instance.CurrentPlacingBuilding);
            // The server count is unchanged, so nothing was sent for the occupied spot.
            Assert.Equal(count, ExampleStart.Server.State.Buildings.Length);
            PressPlacement("CancelButton");
            Assert.Null(BuildingManagementHandler.Instance.CurrentPlacingBuilding);
            Assert.Equal(exceptions, _start.Exceptions.Count);
            BackToMap();
        }

        [Fact]
        public void UpgradingWithoutTheResourcesDoesNothing()
        {
            var exceptions = _start.Exceptions.Count;
            EnterStation();
            // A turret's next level costs more alloy than the player holds.
            var turret = Place(BuildingType.Turret);
            CompleteAtOnce(turret);
            var building = turret.GetComponent<BuildingProperties>().BuildingCommon;
            var alloy = ClientCache.OwnPlayer.Alloy;
            BuildingManagementHandler.Instance.CurrentSelectedBuilding = turret;
            PlayerOwnManagementHandler.instance.StartUpgradeBuilding();
            // Ten ticks give any request time to reach the server, and none may arrive.
            ExampleStart.Tick(10);
            BuildingManagementHandler.Instance.CancelSelectingBuilding();
            Assert.False(building.IsUpgrading);
            Assert.False(ServerBuilding(building.Id).IsUpgrading);
            // Level 1 is the level after the new turret's single completion.
            Assert.Equal(1, ServerBuilding(building.Id).Level);
            Assert.Equal(alloy, ClientCache.OwnPlayer.Alloy);
            Assert.Equal(exceptions, _start.Exceptions.Count);
            BackToMap();
        }

        // Selects the portal and opens its unit-training window with the manage button that its actions show.
        static UnitTrainDisplayer OpenUnitTraining()
        {
            BuildingManagementHandler.Instance.CurrentSelectedBuilding = Visual(Portal);
            ExampleStart.Tick(1);
            var manage = ExampleStart.StationBuildingActions.BarrackManageButton;
            // Visibility is checked first, since Execute would also run the handlers of a hidden
            // button.
            Assert.True(manage.gameObject.activeSelf);
            EventDelegate.Execute(manage.GetComponent<UIButton>().onClick);
            // The portal is deselected once the window is open, and the window stays open for the
            // caller.
            BuildingManagementHandler.Instance.CancelSelectingBuilding();
            var window = UnityEngine.Object.FindObjectOfType<UnitTrainDisplayer>();
            Assert.NotNull(window);
            return window;
        }

        static UnitCommon[] ServerUnits()
        {
            // These are the units whose DropshipId is the portal's id.
            return ExampleStart.Server.State.Units.Where(u => u.DropshipId == Portal).ToArray();
        }

        // Presses the type's row's train button.
        static UnitTrainEntry Train(UnitTrainDisplayer window, UnitType type)
        {
            // Rows follow the order of UnitTrainDisplayer.UnitTypes, so the type's index there
            // picks its row. A type missing from that array gives -1, and the lookup fails.
            var row = window.UnitTrainEntries[Array.IndexOf(UnitTrainDisplayer.UnitTypes, type)];
            EventDelegate.Execute(row.TrainButton.onClick);
            return row;
        }

        internal static void Press(Component button)
        {
            EventDelegate.Execute(button.GetComponent<UIButton>().onClick);
        }

        [Fact]
        public void TrainsTwoUnitTypesCompletesThemAndClearsThem()
        {
            var exceptions = _start.Exceptions.Count;
            EnterStation();
            var window = OpenUnitTraining();
            var units = ServerUnits().Length;
            var gems = ExampleStart.Server.State.Player.Gems;
            Train(window, UnitType.DamageDealer1);
            Train(window, UnitType.Healer);
            // Both units are queued on the client, and they need not have reached the server yet.
            Assert.Equal(2, UnitTrainedManager.Instance.GetTrainingUnits(Portal).Count());
            // The selected portal's training speed-up completes them for gems.
            BuildingManagementHandler.Instance.CurrentSelectedBuilding = Visual(Portal);
            ExampleStart.Tick(1);
            Assert.True(ExampleStart.StationBuildingActions.UnitTrainSpeedupButton.gameObject.activeSelf);
            Press(ExampleStart.StationBuildingActions.UnitTrainSpeedupButton);
            AcceptPopup("Finish training the units now?");
            BuildingManagementHandler.Instance.CancelSelectingBuilding();
            // The server must hold two more units, none of them still building.
            Assert.True(ExampleStart.TickUntil(() => ServerUnits().Length == units + 2 && ServerUnits().All(u => !u.IsBuilding), 60), "the server did not train and complete the units");
            Assert.False(UnitTrainedManager.Instance.IsTraining(Portal));
            // Tanks fill the portal up to its capacity; then no row trains, a press sends nothing.
            for (var i = 0; i < 20 && Train(window, UnitType.DamageDealer2).TrainButton.isEnabled; i++)
            {
            }
            // The loop stops when the tank button turns disabled or after 20 presses, and whatever
            // got queued is counted here.
            var training = UnitTrainedManager.Instance.GetTrainingUnits(Portal).Count();
            // With the portal full, the healer's button is disabled too, and the count below shows
            // its press queued nothing.
            Assert.False(Train(window, UnitType.Healer).TrainButton.isEnabled);
            Assert.Equal(training, UnitTrainedManager.Instance.GetTrainingUnits(Portal).Count());
            // The trainings go out batched, at the latest with the speed-up: the window's speed-up
            // button completes them.
            Press(window.SpeedupButton);
            AcceptPopup("Finish training the units now?");
            // The expected total is the units before plus the first two plus every queued tank.
            Assert.True(ExampleStart.TickUntil(() => ServerUnits().Length == units + 2 + training && ServerUnits().All(u => !u.IsBuilding), 60), "the server did not complete the tanks");
            Assert.True(ExampleStart.Server.State.Player.Gems < gems);
            // The client's gems must match the server's after both speed-ups.
            Assert.Equal(ExampleStart.Server.State.Player.Gems, ClientCache.OwnPlayer.Gems);
            Assert.False(UnitTrainedManager.Instance.IsTraining(Portal));
            // Its clear button asks first; confirmed, the units go, refunded.
            var credit = ExampleStart.Server.State.Player.Credit;
            Press(window.transform.Find("ClearUnitsButton"));
            // The first press only shows the confirmation, and ClearUnitOk does the clearing.
            Assert.True(window.ClearUnitOk.gameObject.activeInHierarchy);
            Press(window.ClearUnitOk);
            Assert.False(window.ClearUnitOk.gameObject.activeInHierarchy);
            Assert.True(ExampleStart.TickUntil(() => ServerUnits().Length == 0, 60), "the server did not clear the units");
            // The refund shows as credit above the amount before clearing.
            Assert.True(ExampleStart.Server.State.Player.Credit > credit);
            Assert.Equal(0, UnitTrainedManager.Instance.GetTrainedUnitsCount(Portal, UnitType.Healer));
            // The window is hidden so it does not stay open into later tests.
            window.gameObject.SetActive(false);
            Assert.Equal(exceptions, _start.Exceptions.Count);
            BackToMap();
        }

        [Fact]
        public void UpgradesAUnitTypeAndCompletesItAtOnce()
        {
            var exceptions = _start.Exceptions.Count;
            EnterStation();
            var upgrades = Singleton<UnitUpgradeController>.Instance;
            var type = UnitType.DamageDealer2;
            // The current level indexes the cost table for the upgrade to the next level.
            var level = upgrades.GetUpgradeStatus(type).Level;
            upgrades.UpgradeUnit(type, level, Common.Constants.Conf.Instance.GetUnitConstant(type).UpgradeCost[level].ToResourceGroupCommon());
            // The server's upgrade record for the type is kept so its state can be watched
            // changing.
            var server = ExampleStart.Server.State.UnitUpgrades.First(u => u.UnitType == (int)type);
            Assert.True(ExampleStart.TickUntil(() => server.IsUpgrading, 60), "the server did not start the upgrade");
            Assert.True(upgrades.GetUpgradeStatus(type).IsUpgrading);
            upgrades.InstantUpgradeUnit(type, level, 0);
            Assert.True(ExampleStart.TickUntil(() => server.Level == level + 1, 60), "the server did not complete the upgrade");
            Assert.False(server.IsUpgrading);
            Assert.Equal(level + 1, upgrades.GetUpgradeStatus(type).Level);
            Assert.Equal(exceptions, _start.Exceptions.Count);
            BackToMap();
        }

        // Confirms the spend-gems popup that is showing, with its message.
        static void AcceptPopup(string message)
        {
            // The popup is awaited because it can appear some ticks after the press.
            Assert.True(ExampleStart.TickUntil(() => UnityEngine.Object.FindObjectOfType<LpClient.UIRevamped.SpendGemDisplayer>() != null, 60), "no spend-gems popup");
            var popup = UnityEngine.Object.FindObjectOfType<LpClient.UIRevamped.SpendGemDisplayer>();
            Assert.Equal(message, popup.MessageLabel.text);
            // Confirm is reached only when the message matches, so an unexpected prompt fails the
            // assert instead.
            popup.Confirm();
        }
    }
}
