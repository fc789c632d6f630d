using System;
using System.Linq;
using CommonData.EntityCommons;
using CommonData.TypeEnums;
using Example;
using LpClient.BuildingSystem.Building;
using LpClient.GameEvents;
using LpClient.NewInputSystem;
using LpClient.UIRevamped;
using LpClient.UIRevamped.BuildingUpgrade;
using LpClient.UIRevamped.ResearchLab;
using LpClient.UIRevamped.UnitUpgrade;
using LpClient.Utility.Generic;
using Xunit;

namespace LpClient.Tests
{
    // The station's upgrade windows and speed-ups through their buttons: the building upgrade panel,
    // the info and speed-up buttons of a building under construction and the research lab's window (its lab
    // button), its rows' unit upgrade window and its speed-up or its time run out; the client takes the
    // gems that the server takes.
    [Collection("Start")]
    public class StationUpgradeJobTests
    {
        readonly GalaxyMapStart _start;

        public StationUpgradeJobTests(GalaxyMapStart start)
        {
            _start = start;
        }

        // The state's credit collector and credit storage.
        static readonly Guid Collector = new Guid("5f0c6a52-2d3e-4b8e-9a61-0c2f3d4e5a20");
        static readonly Guid Storage = new Guid("5f0c6a52-2d3e-4b8e-9a61-0c2f3d4e5a21");

        static BuildingCommon ServerBuilding(Guid id)
        {
            return ExampleStart.Server.State.Buildings.First(b => b.Id == id);
        }

        // The gems the client and the server hold.
        static (int, int) Gems()
        {
            return (ClientCache.OwnPlayer.Gems, ExampleStart.Server.State.Player.Gems);
        }

        // Both took the same gems since then, some.
        static void SpentAlike((int client, int server) before)
        {
            var (client, server) = Gems();
            Assert.True(before.server > server);
            Assert.Equal(before.server - server, before.client - client);
        }

        // A building upgrade panel's or the unit upgrade window's upgrade button pressed.
        internal static void PressUpgrade(UnityEngine.Component window)
        {
            StationJobTests.Press(window.transform.Find("UpgradeButton"));
        }

        // Selects the building and opens its upgrade panel with the upgrade button that its actions show.
        internal static BuildingUpgradeDisplayer OpenUpgradePanel(Guid id)
        {
            BuildingManagementHandler.Instance.CurrentSelectedBuilding = BuildingManager.instance.GetBuildingWithId(id);
            ExampleStart.Tick(1);
            var button = ExampleStart.StationBuildingActions.UpgradeButton;
            Assert.True(button.gameObject.activeSelf);
            EventDelegate.Execute(button.GetComponent<UIButton>().onClick);
            Assert.True(ExampleStart.BuildingUpgrade.gameObject.activeSelf);
            return ExampleStart.BuildingUpgrade;
        }

        static SpendGemDisplayer Popup()
        {
            Assert.True(ExampleStart.TickUntil(() => UnityEngine.Object.FindObjectOfType<SpendGemDisplayer>() != null, 60), "no spend-gems popup");
            return UnityEngine.Object.FindObjectOfType<SpendGemDisplayer>();
        }

        [Fact]
        public void ThePanelUpgradesTwoBuildingsAndSpeedsEachUpFromTheOther()
        {
            var exceptions = _start.Exceptions.Count;
            DailyRewardJobTests.EnterStation(_start);
            foreach (var (id, other) in new[] { (Storage, Collector), (Collector, Storage) })
            {
                var level = ServerBuilding(id).Level;
                var panel = OpenUpgradePanel(id);
                // Its texts: the building's name and next level, the stats' names, the time in units.
                Assert.Equal((id == Storage ? "Credit storage" : "Credit collector") + " level " + (level + 1), panel.UpgradeTitleLabel.text);
                Assert.Equal(("Instant", "Upgrade"), (panel.InstantLabel.text, panel.UpgradeLabel.text));
                Assert.Contains(panel.UpgradeInfoEntries.GetAllEntries().OfType<UpgradeInfoLineEntry>(), e => e.PreLabel.text == "Health");
                Assert.All(panel.UpgradeInfoEntries.GetAllEntries().OfType<UpgradeInfoLineEntry>(), e => Assert.NotEmpty(e.PreLabel.text));
                // Its capacity row: this level's and the next level's gain.
                var capacity = Common.Constants.Conf.Instance.GetBuildingConstant(ServerBuilding(id).Type).Capacity;
                Assert.Contains(panel.UpgradeInfoEntries.GetAllEntries().OfType<UpgradeInfoLineEntry>(), e => e.PreLabel.text == "Capacity" && e.InfoLabel.text == capacity[level].ToString() && e.NextValueLabel.text == (capacity[level + 1] - capacity[level]).ToString());
                Assert.Matches(ActivityLogJobTests.Time, panel.UpgradeTimeLabel.text);
                PressUpgrade(panel);
                Assert.False(ExampleStart.BuildingUpgrade.gameObject.activeSelf);
                Assert.True(ExampleStart.TickUntil(() => ServerBuilding(id).IsUpgrading, 60), "the server did not start the upgrade");
                // One construction at a time: the other's upgrade button offers this one's speed-up;
                // declined, nothing happens.
                var gems = Gems();
                PressUpgrade(OpenUpgradePanel(other));
                SpendGemDisplayer.DismissActivePopup();
                ExampleStart.Tick(10);
                Assert.False(ServerBuilding(other).IsUpgrading);
                Assert.Equal(gems, Gems());
                // Accepted, the construction completes for its gems.
                PressUpgrade(OpenUpgradePanel(other));
                Assert.Equal("Finish " + (id == Storage ? "Credit storage" : "Credit collector") + " now?", Popup().MessageLabel.text);
                Popup().Confirm();
                Assert.True(ExampleStart.TickUntil(() => !ServerBuilding(id).IsUpgrading, 60), "the server did not complete the upgrade");
                Assert.Equal(level + 1, ServerBuilding(id).Level);
                Assert.Equal(level + 1, BuildingManager.instance.Buildings.First(b => b.Id == id).Level);
                SpentAlike(gems);
                ExampleStart.BuildingUpgrade.gameObject.SetActive(false);
                BuildingManagementHandler.Instance.CancelSelectingBuilding();
            }
            Assert.Equal(exceptions, _start.Exceptions.Count);
            _start.AtGalaxyMap();
        }

        [Fact]
        public void TheSpeedUpButtonCompletesTwoNewBuildings()
        {
            var exceptions = _start.Exceptions.Count;
            DailyRewardJobTests.EnterStation(_start);
            // The boon bar: a unit a boon, a divider at each of its slots' edges.
            Assert.Equal(ClientCache.OwnPlayer.CurrentBoonLevel + Common.Constants.Conf.Instance.BoonSystemConstant.BoonCap + 1, GUI.BoonBarManager.Instance.transform.childCount);
            var button = ExampleStart.StationBuildingActions.SpeedUpButton;
            foreach (var type in new[] { BuildingType.CreditCollector, BuildingType.Turret })
            {
                var visual = StationJobTests.Place(type);
                var id = visual.GetComponent<BuildingProperties>().BuildingCommon.Id;
                BuildingManagementHandler.Instance.CurrentSelectedBuilding = visual;
                ExampleStart.Tick(1);
                Assert.True(button.gameObject.activeSelf);
                // Its info button opens its info window, titled with its name and first level.
                var name = type == BuildingType.Turret ? "Turret" : "Credit collector";
                EventDelegate.Execute(ExampleStart.StationBuildingActions.InfoButton.GetComponent<UIButton>().onClick);
                Assert.Equal(name + " level 1", ExampleStart.BuildingInfoWindow.BuildingName.text);
                Assert.Equal(type == BuildingType.Turret ? "A laser defense." : "Produces credits.", ExampleStart.BuildingInfoWindow.ShortDescription.text);
                Assert.NotEqual("", ExampleStart.BuildingInfoWindow.LongDescription.text);
                Assert.Contains(ExampleStart.BuildingInfoWindow.InfoEntries.GetAllEntries().OfType<InfoLineEntry>(), e => e.PreLabel.text == "Health");
                ExampleStart.BuildingInfoWindow.gameObject.SetActive(false);
                var gems = Gems();
                EventDelegate.Execute(button.GetComponent<UIButton>().onClick);
                Assert.Equal("Finish " + name + " now?", Popup().MessageLabel.text);
                Popup().Confirm();
                Assert.True(ExampleStart.TickUntil(() => !ServerBuilding(id).IsUpgrading, 60), "the server did not complete the " + type);
                Assert.Equal(1, ServerBuilding(id).Level);
                SpentAlike(gems);
                // Its floating info shows its name and level.
                Assert.True(ExampleStart.TickUntil(() => ExampleStart.StationBuildingInfo.LevelText.text == "Level 1", 30), "the floating info shows no level");
                Assert.Equal(name, ExampleStart.StationBuildingInfo.NameText.text);
                // Built, the building offers no speed-up any more.
                Assert.True(ExampleStart.TickUntil(() => !button.gameObject.activeSelf, 30), "the speed-up is still offered");
                BuildingManagementHandler.Instance.CancelSelectingBuilding();
            }
            Assert.Equal(exceptions, _start.Exceptions.Count);
            _start.AtGalaxyMap();
        }

        // The state's research lab.
        static readonly Guid Lab = new Guid("5f0c6a52-2d3e-4b8e-9a61-0c2f3d4e5a27");

        // Selects the research lab and opens its window with the lab button that its actions show: a
        // row a unit type.
        static ResearchLabUnitEntry[] OpenResearchLab()
        {
            BuildingManagementHandler.Instance.CurrentSelectedBuilding = BuildingManager.instance.GetBuildingWithId(Lab);
            ExampleStart.Tick(1);
            var button = ExampleStart.StationBuildingActions.ResearchLabButton;
            Assert.True(button.gameObject.activeSelf);
            EventDelegate.Execute(button.GetComponent<UIButton>().onClick);
            Assert.True(ExampleStart.ResearchLab.gameObject.activeSelf);
            var rows = ExampleStart.ResearchLab.ResearchEntries.GetComponentsInChildren<ResearchLabUnitEntry>();
            Assert.Equal(UnitUpgrades.UnitTypes.Length, rows.Length);
            return rows;
        }

        static ResearchLabUnitEntry Row(ResearchLabUnitEntry[] rows, UnitType type)
        {
            return rows[Array.IndexOf(UnitUpgrades.UnitTypes, type)];
        }

        // Opens the research lab's window and the unit upgrade window with the type's row's button.
        static UnitUpgradeDisplayer OpenUnitUpgrade(UnitType type)
        {
            Row(OpenResearchLab(), type).UpgradeButton.SendMessage("OnClick");
            Assert.True(ExampleStart.ResearchLab.UpgradeDisplayer.gameObject.activeSelf);
            return ExampleStart.ResearchLab.UpgradeDisplayer;
        }

        static UnitUpgradeCommon ServerUpgrade(UnitType type)
        {
            return ExampleStart.Server.State.UnitUpgrades.First(u => u.UnitType == (int)type);
        }

        [Fact]
        public void TheUnitUpgradeWindowUpgradesTwoUnitTypesOneAtATime()
        {
            var exceptions = _start.Exceptions.Count;
            DailyRewardJobTests.EnterStation(_start);
            // A type once upgraded waits for the lab's next level: the other is a third type.
            foreach (var (type, other) in new[] { (UnitType.Healer, UnitType.DamageDealerTierTwo), (UnitType.BarrierProjector, UnitType.DamageDealerTierTwo) })
            {
                var level = ServerUpgrade(type).Level;
                var credit = ExampleStart.Server.State.Player.Credit;
                var clientCredit = ClientCache.OwnPlayer.Credit;
                var window = OpenUnitUpgrade(type);
                Assert.Equal("Research lab", ExampleStart.ResearchLab.HeaderLabel.text);
                Assert.Equal((type == UnitType.Healer ? "Healer" : "Barrier projector") + " level " + (level + 1), window.Name.text);
                Assert.All(window.UpgradeInfoEntries.GetAllEntries().OfType<UpgradeInfoLineEntry>(), e => Assert.NotEmpty(e.PreLabel.text));
                // Its damage line (a healer's heal line): per second and the next level's gain, both positive.
                var unit = Common.Constants.Conf.Instance.GetUnitConstant(type);
                Assert.Contains(window.UpgradeInfoEntries.GetAllEntries().OfType<UpgradeInfoLineEntry>(), e => e.PreLabel.text == (type == UnitType.Healer ? "Heal" : "Damage") && e.InfoLabel.text == Math.Abs(unit.Damage[level] * unit.FireRate).ToString("0") && e.NextValueLabel.text == Math.Abs((unit.Damage[level + 1] - unit.Damage[level]) * unit.FireRate).ToString("0"));
                Assert.Matches(ActivityLogJobTests.Time, window.UpgradeTimeLabel.text);
                PressUpgrade(window);
                Assert.False(ExampleStart.ResearchLab.gameObject.activeSelf);
                Assert.True(ExampleStart.TickUntil(() => ServerUpgrade(type).IsUpgrading, 60), "the server did not start the upgrade");
                Assert.Equal(credit - Common.Constants.Conf.Instance.GetUnitConstant(type).UpgradeCost[level].Credit, ExampleStart.Server.State.Player.Credit);
                Assert.Equal(credit - ExampleStart.Server.State.Player.Credit, clientCredit - ClientCache.OwnPlayer.Credit);
                // One upgrade at a time: the other type's upgrade button offers this one's speed-up;
                // declined, the other does not start.
                var gems = Gems();
                PressUpgrade(OpenUnitUpgrade(other));
                SpendGemDisplayer.DismissActivePopup();
                ExampleStart.Tick(10);
                Assert.False(ServerUpgrade(other).IsUpgrading);
                Assert.Equal(gems, Gems());
                // The selected lab's research speed-up button, accepted.
                ExampleStart.ResearchLab.UpgradeDisplayer.gameObject.SetActive(false);
                ExampleStart.ResearchLab.gameObject.SetActive(false);
                var speedup = ExampleStart.StationBuildingActions.ResearchSpeedupButton;
                Assert.True(speedup.gameObject.activeSelf);
                EventDelegate.Execute(speedup.GetComponent<UIButton>().onClick);
                Assert.Equal("Finish the upgrade of " + (type == UnitType.Healer ? "Healer" : "Barrier projector") + " now?", Popup().MessageLabel.text);
                Popup().Confirm();
                Assert.True(ExampleStart.TickUntil(() => ServerUpgrade(type).Level == level + 1, 60), "the server did not complete the upgrade");
                Assert.False(ServerUpgrade(type).IsUpgrading);
                Assert.Equal(level + 1, Singleton<UnitUpgradeController>.Instance.GetUpgradeStatus(type).Level);
                SpentAlike(gems);
                RewardWindowJobTests.SameAchievement(AchievementType.UpgradedStats);
                Assert.True(ExampleStart.TickUntil(() => !speedup.gameObject.activeSelf, 30), "the research speed-up is still offered");
                // The next level needs the lab's next level: the row offers no upgrade, its button opens nothing.
                var row = Row(OpenResearchLab(), type);
                Assert.Equal(type == UnitType.Healer ? "Healer" : "Barrier projector", row.UnitName.text);
                Assert.True(row.ResearchLabLevelRequired.gameObject.activeSelf);
                Assert.Equal("Research lab level " + (ServerBuilding(Lab).Level + 1) + " required", row.ResearchLabLevelRequired.text);
                Assert.False(row.UpgradeButton.isEnabled);
                row.UpgradeButton.SendMessage("OnClick");
                Assert.False(ExampleStart.ResearchLab.UpgradeDisplayer.gameObject.activeSelf);
                ExampleStart.Tick(10);
                Assert.Equal(level + 1, ServerUpgrade(type).Level);
                Assert.False(ServerUpgrade(type).IsUpgrading);
                ExampleStart.ResearchLab.gameObject.SetActive(false);
                BuildingManagementHandler.Instance.CancelSelectingBuilding();
            }
            // A third type's upgrade left to its time: the lab's timer finishes it on the client, which
            // sends no request; the server finishes it too, accepts the next type's upgrade (one at a
            // time) and holds the same level and upgraded stats. The next one is left to its time too.
            var (timed, next) = (UnitType.DamageDealerTierTwo, UnitType.DamageDealerDroid);
            var timedLevel = ServerUpgrade(timed).Level;
            PressUpgrade(OpenUnitUpgrade(timed));
            RunsOut(timed);
            Assert.Equal(timedLevel + 1, Singleton<UnitUpgradeController>.Instance.GetUpgradeStatus(timed).Level);
            PressUpgrade(OpenUnitUpgrade(next));
            Assert.True(ExampleStart.TickUntil(() => ServerUpgrade(next).IsUpgrading, 60), "the server did not start the next upgrade");
            Assert.Equal((timedLevel + 1, false), (ServerUpgrade(timed).Level, ServerUpgrade(timed).IsUpgrading));
            RewardWindowJobTests.SameAchievement(AchievementType.UpgradedStats);
            RunsOut(next);
            Assert.Equal(exceptions, _start.Exceptions.Count);
            _start.AtGalaxyMap();
        }

        // The type's started upgrade, its upgrade time later (its start set back on both sides) and the
        // station loaded again: the lab's timer, set from the upgrade's start, has finished it on the client.
        void RunsOut(UnitType type)
        {
            var client = Singleton<UnitUpgradeController>.Instance.GetUpgradeStatus(type);
            Assert.True(ExampleStart.TickUntil(() => ServerUpgrade(type).IsUpgrading && client.IsUpgrading, 60), "the upgrade did not start");
            var time = TimeSpan.FromSeconds(Common.Constants.Conf.Instance.GetUnitConstant(type).UpgradeTime[client.Level]);
            ServerUpgrade(type).StartTime -= time;
            client.StartTime -= time;
            DailyRewardJobTests.EnterStation(_start, true);
            Assert.True(ExampleStart.TickUntil(() => !client.IsUpgrading, 60), "the lab's timer did not finish the upgrade");
        }
    }
}
