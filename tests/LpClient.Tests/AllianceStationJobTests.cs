using System;
using System.Linq;
using CommonData.EntityCommons;
using CommonData.TypeEnums;
using Example;
using GameServer;
using LpClient.GalaxyMap.GameEvent;
using LpClient.GameEvents;
using LpClient.GameState;
using Xunit;

namespace LpClient.Tests
{
    [Collection("Start")]
    public class AllianceStationJobTests
    {
        readonly GalaxyMapStart _start;

        public AllianceStationJobTests(GalaxyMapStart start)
        {
            _start = start;
        }

        // The leader of a new alliance founds a booster station (then, in another, a warp gate),
        // selects it on the map, presses its donate button and, in the donation panel, contributes
        // plastic and confirms: the server takes the plastic and holds the station's build as the
        // panel shows it. Once contributed, the panel's resource buttons wait for their cooldown.
        [Fact]
        public void DonatingToStationsThroughTheDonationPanel()
        {
            _start.AtGalaxyMap();
            var exceptions = _start.Exceptions.Count;
            foreach (var type in new[] { AllianceStationType.BoosterStation, AllianceStationType.Warpgate })
            {
                var allianceId = OwnAlliance();
                AllianceStationCommon station = null;
                Events.Fire(new AllianceCreateStationEvent { AllianceStationType = type, SlotIndex = ExampleStart.Server.State.Player.GalaxySlotNumber + 1, CallBack = (ok, galaxyObject, created) => station = created });
                Assert.True(ExampleStart.TickUntil(() => station != null, 150));
                var mapStation = MapStation(station.Id);
                GalaxyMap.Manager.MapCameraHandler.MapTouchHandler.Instance.Select(mapStation.transform);
                ExampleStart.Tick(2);
                var button = UnityEngine.Object.FindObjectOfType<GalaxyMap.Objects.GalaxyObject.GalaxyObjectActions>().DonateUpgradeButton.GetComponent<GalaxyMap.UI.MapDonateUpgradeButton>();
                Assert.True(button.gameObject.activeInHierarchy, string.Join(" | ", _start.Exceptions.Skip(exceptions).Select(x => x.ToString().Substring(0, Math.Min(700, x.ToString().Length)))));
                button.OnClick();
                var panel = button.DonationDisplayer;
                Assert.True(panel.gameObject.activeInHierarchy);

                var plastic = ExampleStart.Server.State.Player.Plastic;
                var cost = UIRevamped.StationUpgrade.DonationController.Instance.GetCurrentDonationLogic().GetSingleContributionCostForType(CurrencyType.Plastic);
                panel.PlasticResource.Contribute();
                panel.ConfirmPopup.Confirm();
                Assert.True(ExampleStart.TickUntil(() => ExampleStart.Server.State.Player.Plastic == plastic - cost, 150), "the server took no plastic");
                ExampleStart.Tick(5);
                Assert.Equal(ExampleStart.Server.State.Player.Plastic, ClientCache.OwnPlayer.Plastic);
                var server = Stations(allianceId).Single(s => s.Id == station.Id);
                var client = ClientCache.AllianceCache.OwnAllianceData.GetStationById(station.Id);
                Assert.Equal(server.Level, client.Level);
                Assert.Equal(server.IsUpgrading, client.IsUpgrading);
                Assert.Equal(cost, server.PlasticContributed);
                // On its cooldown: the resource buttons stand hidden.
                Assert.False(panel.AlloyResource.ContributeResourceButton.gameObject.activeSelf);
                panel.gameObject.SetActive(false);
                GalaxyMap.Manager.MapCameraHandler.MapTouchHandler.Instance.CancelSelecting();
                LeaveAlliance();
            }
            Assert.True(exceptions == _start.Exceptions.Count, string.Join(" | ", _start.Exceptions.Skip(exceptions).Select(x => x.ToString().Substring(0, Math.Min(900, x.ToString().Length)))));
        }

        // A station of the own alliance as the map shows it (its area read again).
        static GalaxyMap.Objects.GalaxyObject.GalaxyObject MapStation(Guid stationId)
        {
            GalaxyMap.Manager.MapSystem.MapManager.Instance.AreaHandler.RecycleArea(ClientCache.OwnPlayer.ClusterId, ClientCache.OwnPlayer.AreaId);
            GalaxyMap.Objects.GalaxyObject.GalaxyObject station = null;
            Assert.True(ExampleStart.TickUntil(() =>
            {
                station = ShowArea((byte)ClientCache.OwnPlayer.AreaId).FirstOrDefault(o => o.Data.TargetId == stationId);
                return station != null && station.Data.StationCommon != null;
            }, 300), "the map shows no station");
            return station;
        }

        // An alliance's stations as the server holds them now.
        static AllianceStationCommon[] Stations(Guid allianceId)
        {
            AllianceStationCommon[] stations = null;
            Network.PhotonEngine.MessageHandler.Instance.SendOperation(new GetAllianceStationsRequest(allianceId, (code, s) => stations = s));
            Assert.True(ExampleStart.TickUntil(() => stations != null, 150));
            return stations;
        }

        // The leader of an own alliance (founded through the popup on a free alliance area's seed).
        static Guid OwnAlliance()
        {
            if (ClientCache.OwnPlayer.AllianceId == Guid.Empty || ClientCache.AllianceCache.OwnAllianceData.OwnAllianceRole != AllianceRoleType.Leader)
            {
                LeaveAlliance();
                var seed = Common.Logic.ClusterLogic.GetReservedAreaIds(ClientCache.OwnPlayer.ClusterId, AreaType.Alliance)
                    .Select(areaId => ShowArea(areaId).FirstOrDefault(o => o.Data.Type == (int)GalaxyObjectType.AllianceFreeSlot))
                    .First(o => o != null);
                GalaxyMap.Manager.MapCameraHandler.MapTouchHandler.Instance.Select(seed.transform);
                ExampleStart.Tick(2);
                UnityEngine.Object.FindObjectOfType<GalaxyMap.UI.MapCreateAllianceButton>().OnClick();
                var popup = UnityEngine.Object.FindObjectOfType<UIRevamped.CreateAlliancePopupDisplayer>();
                popup.AllianceNameInput.value = "stations";
                GalaxyMapStart.ReloadingTheMap(popup.CreateAllianceConfirm);
            }
            return ClientCache.OwnPlayer.AllianceId;
        }

        // The camera panned to an area of the player's cluster until the map shows its objects.
        static GalaxyMap.Objects.GalaxyObject.GalaxyObject[] ShowArea(byte areaId)
        {
            var clusterId = ClientCache.OwnPlayer.ClusterId;
            var centre = GalaxyMap.Manager.MapSystem.MapManager.Instance.AreaHandler.GetCoordinatePosition(clusterId, areaId, 253).Value;
            var camera = UnityEngine.Camera.main.transform;
            camera.position = new UnityEngine.Vector3(centre.x, centre.y, camera.position.z);
            GalaxyMap.Objects.GalaxyObject.GalaxyObject[] objects = null;
            ExampleStart.TickUntil(() =>
            {
                objects = UnityEngine.Object.FindObjectsOfType<GalaxyMap.Objects.GalaxyObject.GalaxyObject>()
                    .Where(o => o.Data.ClusterId == clusterId && o.Data.AreaIndex == areaId && o.Data.Type != (int)GalaxyObjectType.Loading).ToArray();
                return objects.Length > 0;
            }, 300);
            return objects;
        }

        // Out of any alliance, back at the map.
        static void LeaveAlliance()
        {
            if (ClientCache.OwnPlayer.AllianceId == Guid.Empty)
            {
                return;
            }
            GalaxyMapStart.ReloadingTheMap(() => Events.Fire(new AllianceLeaveEvent { CallBack = success => { } }));
            Assert.Equal(Guid.Empty, ClientCache.OwnPlayer.AllianceId);
        }
    }
}
