using System;
using System.Linq;
using CommonData.TypeEnums;
using Example;
using LpClient.GalaxyMap.Manager;
using LpClient.GameEvents;
using LpClient.UIRevamped.BuildStationMenu;
using Xunit;
using static LpClient.Tests.AllianceJobTests;

namespace LpClient.Tests
{
    [Collection("Start")]
    public class AllianceStationBuildJobTests
    {
        readonly GalaxyMapStart _start;

        public AllianceStationBuildJobTests(GalaxyMapStart start)
        {
            _start = start;
        }

        // The leader of a new alliance presses the map's build mode button and its build station
        // button, picks a station in the build menu and confirms it where the build mode places
        // it (its confirm button shows once a station is placed, enabled on a free slot only):
        // the server and the map hold the station under construction there (a trading post,
        // then, in another new alliance, a shield). Once the shield is built, the orbit holds no
        // slot for another station: the menu's pick shows that no slot is left and places none,
        // and the server holds no other station.
        [Fact]
        public void FoundingStationsFromTheBuildMode()
        {
            _start.AtGalaxyMap();
            var exceptions = _start.Exceptions.Count;
            var buildMode = MapAllianceBuildModeManager.Instance;
            Guid allianceId = Guid.Empty;
            CommonData.EntityCommons.AllianceStationCommon station = null;
            foreach (var (type, name) in new[] { (AllianceStationType.TradingPost, "Trading post"), (AllianceStationType.RepublicShield, "Shield") })
            {
                LeaveAlliance();
                allianceId = OwnAlliance();
                var stations = Stations(allianceId).Length;
                EnterBuildMode();
                Assert.False(buildMode.StationBuildConfirmButton.gameObject.activeInHierarchy);
                Pick(name);
                Assert.NotNull(buildMode.CurrentPlacing);
                var placing = buildMode.CurrentPlacingObject;
                var slot = placing.Data.SlotIndex;
                ExampleStart.Tick(2);
                Assert.True(buildMode.StationBuildConfirmButton.gameObject.activeInHierarchy && buildMode.StationBuildConfirmButton.isEnabled);
                // Dragged onto the player's planet, the confirm waits for a free slot; back on its slot.
                AllianceMoveJobTests.Drag(UnityEngine.Object.FindObjectsOfType<GalaxyMap.Objects.GalaxyObject.GalaxyObject>().First(o => o.Data.TargetId == ClientCache.OwnPlayer.Id).transform.position);
                Assert.False(buildMode.StationBuildConfirmButton.isEnabled);
                AllianceMoveJobTests.Drag(GalaxyMap.Manager.MapSystem.MapManager.Instance.ObjectRepositoryExtensionOwn.OwnAllianceSlotManager.GetSlotAt(slot).transform.position);
                Assert.True(buildMode.StationBuildConfirmButton.isEnabled);
                EventDelegate.Execute(buildMode.StationBuildConfirmButton.onClick);
                Assert.True(ExampleStart.TickUntil(() => placing.Data.TargetId != Guid.Empty, 150), "the station was not founded");
                station = Stations(allianceId).Single(s => s.Id == placing.Data.TargetId);
                Assert.Equal(stations + 1, Stations(allianceId).Length);
                Assert.Equal((int)type, station.SubType);
                Assert.Equal(slot, station.GalaxySlotNumber);
                Assert.Equal(0, station.Level);
                Assert.True(station.IsUpgrading);
                Assert.Equal(station.Id, placing.Data.StationCommon.Id);
                Assert.NotNull(ClientCache.AllianceCache.OwnAllianceData.GetStationById(station.Id));
                Assert.Same(placing, GalaxyMap.Manager.MapSystem.MapManager.Instance.ObjectRepositoryExtensionOwn.OwnAllianceSlotManager.GetSlotAt(slot).OccupyingObject);
                ExitBuildMode();
            }

            // The shield built by a donation of plastic through its donation panel.
            var panel = AllianceStationJobTests.DonationPanel(station.Id);
            EventDelegate.Execute(panel.PlasticResource.ContributeResourceButton.onClick);
            EventDelegate.Execute(panel.ConfirmPopup.NormalOkButton.GetComponent<UIButton>().onClick);
            Assert.True(ExampleStart.TickUntil(() => Stations(allianceId).Single(s => s.Id == station.Id).Level == 1, 150), "the station was not built");
            ExampleStart.Tick(5);
            Assert.Equal(1, ClientCache.AllianceCache.OwnAllianceData.GetStationById(station.Id).Level);
            panel.gameObject.SetActive(false);
            GalaxyMap.Manager.MapCameraHandler.MapTouchHandler.Instance.CancelSelecting();

            // No slot left: the pick places nothing and shows so.
            var count = Stations(allianceId).Length;
            EnterBuildMode();
            Pick("Contact station");
            Assert.Null(buildMode.CurrentPlacing);
            var popup = UnityEngine.Object.FindObjectOfType<UIRevamped.GenericPopupOneButton>();
            Assert.Equal("Your alliance's orbits have no slot left for another station.", popup.MessageLabel.text);
            EventDelegate.Execute(popup.AcceptButton.onClick);
            ExitBuildMode();
            Assert.Equal(count, Stations(allianceId).Length);

            Assert.True(exceptions == _start.Exceptions.Count, string.Join(" | ", _start.Exceptions.Skip(exceptions).Select(x => x.ToString().Substring(0, Math.Min(900, x.ToString().Length)))));
            LeaveAlliance();
        }

        // The leader of a new alliance founds a trading post from the build mode where the next
        // alliance level allows a second one: with slots for more stations still free, the build
        // menu's trading post offers no build and names that level.
        [Fact]
        public void TheBuildMenuNamesTheLevelForAnotherStationOfItsType()
        {
            _start.AtGalaxyMap();
            var exceptions = _start.Exceptions.Count;
            var buildMode = MapAllianceBuildModeManager.Instance;
            var constant = Common.Constants.Conf.Instance.GetStationConstant(AllianceStationType.TradingPost);
            var limits = constant.QuantityLevelLimit;
            LeaveAlliance();
            OwnAlliance();
            var level = ClientCache.AllianceCache.OwnAllianceData.Alliance.Level;
            constant.QuantityLevelLimit = limits.Select((limit, i) => i > level ? limit + 1 : limit).ToArray();
            try
            {
                EnterBuildMode();
                Pick("Trading post");
                var placing = buildMode.CurrentPlacingObject;
                ExampleStart.Tick(2);
                EventDelegate.Execute(buildMode.StationBuildConfirmButton.onClick);
                Assert.True(ExampleStart.TickUntil(() => placing.Data.TargetId != Guid.Empty, 150), "the station was not founded");
                EventDelegate.Execute(buildMode.BuildStationButton.onClick);
                ExampleStart.Tick(2);
                var menu = BuildStationMenuDisplayer.Instance;
                var entry = Enumerable.Range(0, BuildStationMenuDisplayer.Tab1Types.Length).Select(i => (BuildStationMenuEntry)menu.Tab1.GetEntry(i)).Single(e => e.NameLabel.text == "Trading post");
                Assert.True(menu.Tab1.GetAllEntries().Cast<BuildStationMenuEntry>().Any(e => e.BuildSelectButton.isEnabled), "no slot left");
                Assert.False(entry.BuildSelectButton.isEnabled);
                Assert.Equal("Alliance level " + (level + 1) + " builds more stations", entry.AllianceLevelRequiredUpgrade.text);
                menu.gameObject.SetActive(false);
                ExitBuildMode();
            }
            finally
            {
                constant.QuantityLevelLimit = limits;
            }
            Assert.True(exceptions == _start.Exceptions.Count, string.Join(" | ", _start.Exceptions.Skip(exceptions).Select(x => x.ToString().Substring(0, Math.Min(900, x.ToString().Length)))));
            LeaveAlliance();
        }

        static void EnterBuildMode()
        {
            var buildMode = MapAllianceBuildModeManager.Instance;
            ShowArea((byte)ClientCache.OwnPlayer.AreaId);
            Assert.True(buildMode.StartBuildModeButton.gameObject.activeSelf);
            EventDelegate.Execute(buildMode.StartBuildModeButton.onClick);
            Assert.True(ExampleStart.TickUntil(() => buildMode.BuildModeDisplay.gameObject.activeSelf, 300), "the build mode did not show");
        }

        static void ExitBuildMode()
        {
            var buildMode = MapAllianceBuildModeManager.Instance;
            EventDelegate.Execute(buildMode.ExitBuildModeButton.onClick);
            Assert.True(ExampleStart.TickUntil(() => !buildMode.BuildModeDisplay.gameObject.activeSelf, 150), "the build mode did not end");
        }

        // The build station button pressed, the build menu's entry of the named station picked.
        static void Pick(string name)
        {
            var buildMode = MapAllianceBuildModeManager.Instance;
            EventDelegate.Execute(buildMode.BuildStationButton.onClick);
            ExampleStart.Tick(2);
            var menu = BuildStationMenuDisplayer.Instance;
            Assert.True(menu.gameObject.activeInHierarchy);
            Assert.Equal("Build a station", menu.Header.text);
            var entry = Enumerable.Range(0, BuildStationMenuDisplayer.Tab1Types.Length).Select(i => (BuildStationMenuEntry)menu.Tab1.GetEntry(i)).Single(e => e.NameLabel.text == name);
            Assert.True(entry.BuildSelectButton.isEnabled, "the menu offers no " + name);
            EventDelegate.Execute(entry.BuildSelectButton.onClick);
            ExampleStart.Tick(2);
            Assert.False(menu.gameObject.activeSelf);
        }
    }
}
