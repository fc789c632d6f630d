using System;
using System.Linq;
using CommonData.EntityCommons;
using CommonData.TypeEnums;
using Example;
using GameServer;
using LpClient.GalaxyMap.Objects.GalaxyObject;
using LpClient.GameEvents;
using LpClient.Localization;
using LpClient.UIRevamped.Relic;
using Xunit;

namespace LpClient.Tests
{
    [Collection("Start")]
    public class RelicInfoJobTests
    {
        readonly GalaxyMapStart _start;

        public RelicInfoJobTests(GalaxyMapStart start)
        {
            _start = start;
        }

        // The leader of his alliance selects its relics on the map and opens their info panel: the
        // raided one can't be sold (its button disabled, its handler shows why and sends nothing);
        // the two others, each after a visit to its manage scene, are sold through the panel's sell
        // button and its confirmation, each adding its type's compensation to the alliance's
        // credits, on the client as on the server. The raided one stands greyed and bookmarked on
        // the map, and the panel names its rarity.
        [Fact]
        public void SellingRelicsThroughTheirInfoPanel()
        {
            _start.AtGalaxyMap();
            var exceptions = _start.Exceptions.Count;
            var allianceId = RelicsAlliance();
            var relics = ExampleStart.Server.State.Relics;

            var credit = AllianceCredit(allianceId);
            foreach (var relicId in new[] { PlayerStateBuilder.RelicId, PlayerStateBuilder.SecondRelicId })
            {
                // After a visit to the relic's manage scene (the second's after the first's sale),
                // whose confirmation was accepted.
                Manage(relicId, handler => StationJobTests.Press(handler.UIHandler.DeactivateButton), true);
                _start.AtGalaxyMap();
                var type = (RelicType)ExampleStart.Server.State.Relics.Single(r => r.RelicId == relicId).RelicType;
                var panel = InfoPanel(relicId);
                Assert.Equal(LocalizationManager.Instance.GetRelicLocalizationData(type).RelicName, panel.BuildingName.text);
                Assert.Equal(Common.Constants.Conf.Instance.GetRelicCompensation(type).ToString(), panel.SellPrice.text);
                Assert.True(panel.SellButton.isEnabled);
                panel.SellButton.SendMessage("OnClick");
                var popup = UnityEngine.Object.FindObjectOfType<UIRevamped.GenericPopupTwoButton>();
                EventDelegate.Execute(popup.AcceptButton.onClick);
                Assert.True(ExampleStart.TickUntil(() => !panel.gameObject.activeSelf, 150), "the sale was not answered");
                credit += Common.Constants.Conf.Instance.GetRelicCompensation(type);
                Assert.Equal(credit, ClientCache.AllianceCache.OwnAllianceData.Alliance.AllianceCredit);
                Assert.Equal(credit, AllianceCredit(allianceId));
                Assert.DoesNotContain(ExampleStart.Server.State.Relics, r => r.RelicId == relicId);
                Assert.DoesNotContain(RelicJobTests.Relics(ClientCache.AllianceCache.OwnAllianceData), r => r.RelicId == relicId);
                Assert.True(ExampleStart.TickUntil(() => !UnityEngine.Object.FindObjectsOfType<GalaxyObject>().Any(o => o.Data.Type == (int)GalaxyObjectType.Relic && o.Data.TargetId == relicId), 150), "the sold relic is still on the map");
            }
            var raided = InfoPanel(PlayerStateBuilder.RaidedRelicId);
            // The raided relic greyed and bookmarked on the map; the panel's rarity line names its rarity.
            var raidedOnMap = UnityEngine.Object.FindObjectsOfType<GalaxyObject>().Single(o => o.Data.TargetId == PlayerStateBuilder.RaidedRelicId);
            Assert.Equal(GalaxyMap.Objects.GalaxyObject.ShapeShiftingSystem.GalaxyObjectShapeShifter.Instance.GetShapeShifter(GalaxyObjectType.Relic).DisabledColor, raidedOnMap.SpriteRenderer.color);
            Assert.NotNull(GalaxyMap.Manager.GalaxyBookmarkManager.Instance.GetGalaxyBookmark(PlayerStateBuilder.RaidedRelicId));
            Assert.Contains(raided.InfoEntries.GetAllEntries().OfType<UIRevamped.InfoLineEntry>(), e => e.PreLabel.text == "Rarity" && e.InfoLabel.text == "Neutral");
            Assert.Equal(LocalizationManager.Instance.GetRelicLocalizationData((RelicType)relics.Single(r => r.RelicId == PlayerStateBuilder.RaidedRelicId).RelicType).RelicName, raided.BuildingName.text);
            Assert.True(raided.SellButton.gameObject.activeSelf);
            Assert.False(raided.SellButton.isEnabled);
            raided.SellRelic();
            ExampleStart.Tick(1);
            var refusal = UnityEngine.Object.FindObjectsOfType<UIRevamped.GenericPopupOneButton>().SingleOrDefault(p => p.GetType() == typeof(UIRevamped.GenericPopupOneButton) && p.gameObject.activeSelf);
            Assert.NotNull(refusal);
            Assert.Equal(LocalizationManager.Instance.GetPopupLocalizationData(Common.Enum.PopupType.CannotSellRaidedRelic).Title, refusal.TitleLabel.text);
            EventDelegate.Execute(refusal.AcceptButton.onClick);

            ExampleStart.Tick(30);
            Assert.Equal(PlayerStateBuilder.RaidedRelicId, ExampleStart.Server.State.Relics.Single().RelicId);
            Assert.Equal(credit, AllianceCredit(allianceId));
            Assert.Equal(exceptions, _start.Exceptions.Count);
            AllianceJobTests.LeaveAlliance();
            // The relics sold, back for the other tests.
            ExampleStart.Server.State.Relics = relics;
        }

        // The leader of his alliance selects its relics on the map (the one that its one open relic
        // slot shows and the one that circles it from the overflow slot) and presses the selection's
        // manage button, which takes a leader to the relic's scene: each is activated through the
        // scene's activate button and its confirmation, then deactivated; an activation whose
        // confirmation is closed sends nothing. The map's relics as the server's. Held by another
        // alliance, each is viewed from the map: its scene draws it deactivated or running.
        [Fact]
        public void ActivatingAndDeactivatingRelicsFromTheirScene()
        {
            _start.AtGalaxyMap();
            var exceptions = _start.Exceptions.Count;
            RelicsAlliance();
            var states = ExampleStart.Server.State.Relics.ToDictionary(r => r, r => r.State);
            try
            {
                var relics = ExampleStart.Server.State.Relics.Where(r => r.RelicId == PlayerStateBuilder.RelicId || r.RelicId == PlayerStateBuilder.SecondRelicId).ToArray();
                Assert.Equal(2, relics.Length);
                foreach (var relic in relics)
                {
                    Manage(relic.RelicId, handler => StationJobTests.Press(handler.UIHandler.ActivateButton), true);
                    Assert.Equal((int)RelicState.Open, relic.State);
                    _start.AtGalaxyMap();
                    Assert.Equal(relic.State, SelectOnMap(relic.RelicId).Data.RelicCommon.State);
                }
                Manage(relics[0].RelicId, handler => StationJobTests.Press(handler.UIHandler.DeactivateButton), true);
                Assert.Equal((int)RelicState.Closed, relics[0].State);
                Manage(relics[0].RelicId, handler => StationJobTests.Press(handler.UIHandler.ActivateButton), false);
                Assert.Equal((int)RelicState.Closed, relics[0].State);
                _start.AtGalaxyMap();
                Assert.All(relics, relic => Assert.Equal(relic.State, SelectOnMap(relic.RelicId).Data.RelicCommon.State));

                // Held by Nova (the map's copy of its area, fetched before, dropped), each viewed
                // from the map by a player of no alliance: the scene draws the deactivated one as
                // deactivated, the activated one as running.
                ExampleStart.Server.RelicsAllianceId = GameServerStandIn.NovaAllianceId;
                Assert.True(ExampleStart.TickUntil(() => !GameState.GameStateManager.Instance.LoadingManager.IsShowingLoading(), 300));
                AllianceJobTests.LeaveAlliance();
                GalaxyMap.Manager.MapSystem.MapManager.Instance.AreaHandler.RecycleArea(ClientCache.OwnPlayer.ClusterId, NovaArea());
                Assert.Equal(new[] { (int)StationState.Deactivated, (int)StationState.Active }, relics.Select(relic => ViewedState(relic.RelicId)));
                Assert.Equal(exceptions, _start.Exceptions.Count);
            }
            finally
            {
                // The relics' states, back for the other tests.
                foreach (var state in states)
                {
                    state.Key.State = state.Value;
                }
                _start.AtGalaxyMap();
                AllianceJobTests.LeaveAlliance();
                ExampleStart.Server.RelicsAllianceId = Guid.Empty;
                GalaxyMap.Manager.MapSystem.MapManager.Instance.AreaHandler.RecycleArea(ClientCache.OwnPlayer.ClusterId, NovaArea());
            }
        }

        // Nova's relic selected on the map and its view button pressed: the state that its scene
        // draws it in.
        int ViewedState(Guid relicId)
        {
            Assert.True(ExampleStart.TickUntil(() => !GameState.GameStateManager.Instance.LoadingManager.IsShowingLoading(), 300));
            SelectOnMap(relicId, NovaArea());
            var view = UnityEngine.Object.FindObjectOfType<GalaxyObjectActions>().ViewButton;
            Assert.True(view.gameObject.activeSelf);
            view.GetComponent<GalaxyMap.UI.MapViewButton>().OnClick();
            Assert.True(ExampleStart.TickUntilLoaded(GameState.GameState.View, 600), "the view did not load");
            Assert.True(ExampleStart.TickUntil(() => !GameState.GameStateManager.Instance.LoadingManager.IsShowingLoading(), 300));
            var state = UnityEngine.Object.FindObjectOfType<NewInputSystem.SceneHandlers.AllianceStationInteractionHandler>().StationCommon.State;
            _start.AtGalaxyMap();
            return state;
        }

        static byte NovaArea()
        {
            return (byte)Common.Logic.ClusterLogic.GetReservedAreaIds(ClientCache.OwnPlayer.ClusterId, AreaType.Alliance).Last();
        }

        // The own alliance, led by the player, that holds the player state's relics: unless he
        // leads it, one founded afresh takes them (they are handed on from the alliance holding them).
        internal static Guid RelicsAlliance()
        {
            if (ClientCache.OwnPlayer.AllianceId != ExampleStart.Server.RelicsAllianceId || ClientCache.AllianceCache.OwnAllianceData.OwnAllianceRole != AllianceRoleType.Leader)
            {
                AllianceJobTests.LeaveAlliance();
                ExampleStart.Server.RelicsAllianceId = Guid.Empty;
            }
            return AllianceJobTests.OwnAlliance();
        }

        // The own alliance's relic selected on the map and its manage button pressed; once its scene
        // has loaded, the scene's station handler pressed as given and its confirmation accepted
        // (the scene loads again) or closed.
        void Manage(Guid relicId, Action<NewInputSystem.SceneHandlers.AllianceStationInteractionHandler> press, bool accept)
        {
            _start.AtGalaxyMap();
            SelectOnMap(relicId);
            var manage = UnityEngine.Object.FindObjectOfType<GalaxyObjectActions>().ManageButton;
            Assert.True(manage.gameObject.activeSelf);
            manage.GetComponent<GalaxyMap.UI.MapViewButton>().OnClick();
            Assert.True(ExampleStart.TickUntilLoaded(GameState.GameState.Build, 600), "the relic's scene did not load");
            Assert.True(ExampleStart.TickUntil(() => !GameState.GameStateManager.Instance.LoadingManager.IsShowingLoading(), 300));
            var handler = UnityEngine.Object.FindObjectOfType<NewInputSystem.SceneHandlers.AllianceStationInteractionHandler>();
            Assert.Equal(relicId, handler.StationCommon.Id);
            press(handler);
            ExampleStart.Tick(1);
            var popup = UnityEngine.Object.FindObjectOfType<UIRevamped.GenericPopupTwoButton>();
            Assert.Contains(popup.TitleLabel.text, new[] { "Activate", "Deactivate" });
            if (!accept)
            {
                EventDelegate.Execute(popup.CancelButton.onClick);
                ExampleStart.Tick(30);
                Assert.Null(UnityEngine.Object.FindObjectOfType<UIRevamped.GenericPopupTwoButton>());
                Assert.Equal(GameState.GameState.Build, GameState.GameStateManager.Instance.CurrentState());
                return;
            }
            EventDelegate.Execute(popup.AcceptButton.onClick);
            Assert.True(ExampleStart.TickUntilLoaded(GameState.GameState.Build, 600), "the relic's scene did not load again");
            Assert.True(ExampleStart.TickUntil(() => !GameState.GameStateManager.Instance.LoadingManager.IsShowingLoading(), 300));
        }

        // The own alliance's relic (or one in the area given) selected on the map.
        static GalaxyObject SelectOnMap(Guid relicId, byte? area = null)
        {
            var clusterId = ClientCache.OwnPlayer.ClusterId;
            var areaId = area ?? (byte)ClientCache.OwnPlayer.AreaId;
            var centre = GalaxyMap.Manager.MapSystem.MapManager.Instance.AreaHandler.GetCoordinatePosition(clusterId, areaId, 253).Value;
            var camera = UnityEngine.Camera.main.transform;
            camera.position = new UnityEngine.Vector3(centre.x, centre.y, camera.position.z);
            GalaxyObject relic = null;
            Assert.True(ExampleStart.TickUntil(() => (relic = UnityEngine.Object.FindObjectsOfType<GalaxyObject>().FirstOrDefault(o => o.Data.Type == (int)GalaxyObjectType.Relic && o.Data.TargetId == relicId)) != null, 300), "the relic is not on the map " + camera.position + " " + string.Join(",", UnityEngine.Object.FindObjectsOfType<GalaxyObject>().Select(o => o.Data.Type + ":" + o.Data.AreaIndex)) + " area " + areaId);
            GalaxyMap.Manager.MapCameraHandler.MapTouchHandler.Instance.Select(relic.transform);
            ExampleStart.Tick(2);
            return relic;
        }

        // The own alliance's relic selected on the map and its info button pressed: the info panel
        // once it shows the relic.
        static RelicInfoDisplayer InfoPanel(Guid relicId)
        {
            SelectOnMap(relicId);
            UnityEngine.Object.FindObjectOfType<GalaxyMap.UI.MapInfoButton>().OnClick();
            var shape = (GalaxyMap.Objects.GalaxyObject.GalaxyObjectShapes.RelicShape)GalaxyMap.Objects.GalaxyObject.ShapeShiftingSystem.GalaxyObjectShapeShifter.Instance.GetShapeShifter(GalaxyObjectType.Relic);
            RelicInfoDisplayer panel = null;
            Assert.True(ExampleStart.TickUntil(() => (panel = UnityEngine.Object.FindObjectsOfType<RelicInfoDisplayer>().FirstOrDefault(p => p.gameObject != shape.RelicInfoContainer && p.gameObject.activeSelf)) != null && panel.Content.activeSelf, 150), "the info panel did not show");
            return panel;
        }

        // The alliance's credits as the server holds them now.
        static int AllianceCredit(Guid allianceId)
        {
            AllianceCommon alliance = null;
            Network.PhotonEngine.MessageHandler.Instance.SendOperation(new GetAllianceRequest(allianceId, (code, a) => alliance = a));
            Assert.True(ExampleStart.TickUntil(() => alliance != null, 150));
            return alliance.AllianceCredit;
        }
    }
}
