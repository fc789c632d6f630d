/*
 * These tests drive the client, started once and shared through the "Start" collection, through
 * the galaxy map's find-new-target button, alliance naming, language loading and the alliance seed
 * search, and check the client's state against the server's. Each test reads the start's exception
 * count first and compares it at the end, so any exception raised during its steps fails it. Time
 * moves only through ExampleStart.Tick and TickUntil, and each wait is given a tick budget. The
 * tests change shared singletons such as searches, selection, camera, language and suggestion
 * lists, so finally blocks put these back for the next test in the collection.
 */
using System;
using System.Linq;
using Common.Enum;
using CommonData.TypeEnums;
using Example;
using LpClient.GalaxyMap.Manager;
using LpClient.GalaxyMap.Manager.MapCameraHandler;
using LpClient.GalaxyMap.Manager.MapSystem;
using LpClient.GalaxyMap.Objects.GalaxyObject;
using LpClient.GalaxyMap.SearchSystem;
using LpClient.GalaxyMap.UI;
using LpClient.GameEvents;
using LpClient.Localization;
using UnityEngine;
using Object = UnityEngine.Object;
using Xunit;

namespace LpClient.Tests
{
    // The map's find-new-target button, the name filter's word lists and the client's listed
    // languages, from the shared start.
    [Collection("Start")]
    public class MapSearchJobTests
    {
        /// <summary>
        /// The shared start, which xUnit hands in from the "Start" collection, so every test here
        /// runs on the same client.
        /// </summary>
        readonly GalaxyMapStart _start;

        public MapSearchJobTests(GalaxyMapStart start)
        {
            _start = start;
        }

        // The campaign's player search (as its beacon starts it) suggests two targets; both beat the
        // player (as a lost campaign attack marks them). Each selected on the map shows the
        // find-new-target button, and pressing it (twice, as a double tap) drops that target and
        // finds another player in its place.
        [Fact]
        public void TheFindNewTargetButtonFindsAnotherPlayerInPlaceOfOneThatBeatThePlayer()
        {
            _start.AtGalaxyMap();
            // Only exceptions raised after this point count against the test.
            var exceptions = _start.Exceptions.Count;
            var actions = Object.FindObjectOfType<GalaxyObjectActions>();
            // Saved so the finally can put the camera back where this test found it.
            var camera = Camera.main.transform.position;
            _start.NoCampaignPlayerSuggested();
            new GalaxyMap.Objects.GalaxyObject.Module.BeaconHandler.CampaignPlayerBeaconHandler().ActivateNavigation();
            // The same search object is read again after each button press, so its IsSearchDone
            // and found targets follow each new search.
            var search = MapSearchManager.Instance.GetSearch("CampaignPlayerSearch");
            // Ids are added as soon as they are dropped, so the finally clears them even if a
            // later assert fails.
            var dropped = new System.Collections.Generic.List<Guid>();
            try
            {
                // The assert fails if the search is not done within 300 ticks.
                Assert.True(ExampleStart.TickUntil(() => search.IsSearchDone, 300), "the player search did not finish");
                var beaten = search.GetFoundTargets();
                Assert.Equal(2, beaten.Length);
                foreach (var target in beaten)
                {
                    // Marking a target undefeated is what makes it count as having beaten the
                    // player.
                    PlayerSuggestionManager.AddUndefeatedPlayer(target.TargetId);
                }

                foreach (var target in beaten)
                {
                    // The drawn object in the target's area whose data carries the target's id;
                    // the area id is narrowed to a byte for the lookup.
                    var drawn = BattleJobTests.InArea(target.ClusterId, (byte)target.AreaId, o => o.Data.TargetId == target.TargetId);
                    MapTouchHandler.Instance.Select(drawn.transform);
                    // Two ticks let the selection update the map's action buttons before they are
                    // read.
                    ExampleStart.Tick(2);
                    Assert.True(actions.FindNewTargetButton.gameObject.activeSelf, "no find-new-target button");
                    var button = actions.FindNewTargetButton.GetComponent<MapFindNewPlayerButton>();
                    Assert.Equal("Find new target", button.GetComponentInChildren<UnityEngine.UI.Text>().text);
                    button.OnClick();
                    button.OnClick();
                    dropped.Add(target.TargetId);
                    Assert.True(ExampleStart.TickUntil(() => search.IsSearchDone, 300), "the new search did not finish");

                    var found = search.GetFoundTargets();
                    Assert.Equal(2, found.Length);
                    // The check covers every target dropped so far, so on the second pass the new
                    // search must avoid both dropped targets.
                    Assert.Empty(found.Select(t => t.TargetId).Intersect(dropped));
                    // The dropped target is taken off both the undefeated list and the target
                    // list.
                    Assert.False(PlayerSuggestionManager.IsPlayerUndefeated(target.TargetId));
                    Assert.False(PlayerSuggestionManager.IsTargetPlayer(target.TargetId));
                    // Each found target is a player the server shows in that area.
                    foreach (var other in found)
                    {
                        // Single fails if the cached area holds no object, or more than one, with
                        // that target id.
                        var standing = MapManager.Instance.CacheRepository.GetClusterCacheById(other.ClusterId).GetAreaCache(other.AreaId).Values.Single(o => o.TargetId == other.TargetId);
                        Assert.Equal((byte)GalaxyObjectType.Player, standing.Type);
                        Assert.NotEqual(ClientCache.OwnPlayer.Id, other.TargetId);
                    }
                    ExampleStart.Tick(2);
                    // The rogue bookmarks must match the found targets exactly; both are sorted by
                    // id so that order does not matter.
                    Assert.Equal(found.Select(t => t.TargetId).OrderBy(id => id), GalaxyBookmarkManager.Instance.GetBooksMarksOfType(GalaxyBookmarkType.Rogue).Select(b => b.TargetId).OrderBy(id => id));
                }
                Assert.Equal(exceptions, _start.Exceptions.Count);
            }
            finally
            {
                // Current targets and dropped ones are both cleared, so no suggestion made here
                // outlives the test.
                foreach (var target in search.GetFoundTargets().Select(t => t.TargetId).Concat(dropped))
                {
                    PlayerSuggestionManager.RemoveCurrentTargetPlayer(target);
                    PlayerSuggestionManager.RemoveUndefeatedPlayer(target);
                }
                // Undoing the search, the selection and any camera move, then ticking, leaves the
                // map as the next test expects it.
                MapSearchManager.Instance.DestroySearch("CampaignPlayerSearch");
                MapTouchHandler.Instance.CancelSelecting();
                CameraWrapper.Instance.CancelCurrentLerp(true);
                Camera.main.transform.position = camera;
                ExampleStart.Tick(2);
            }
        }

        // The create alliance popup refuses a reserved name and a name holding a forbidden word, and a
        // reserved name padded with spaces: it says why and nothing is created or paid.
        [Fact]
        public void TheCreateAlliancePopupRefusesReservedNamesAndForbiddenWords()
        {
            // Alliance tests run from the galaxy map.
            _start.AtGalaxyMap();
            var exceptions = _start.Exceptions.Count;
            // Out of any alliance (an alliance's founder founds no other).
            if (ClientCache.OwnPlayer.AllianceId != Guid.Empty)
            {
                // Leaving reloads the map; the callback ignores the result, and the asserts at the
                // end check that the player is out.
                GalaxyMapStart.ReloadingTheMap(() => Events.Fire(new GalaxyMap.GameEvent.AllianceLeaveEvent { CallBack = success => { } }));
            }
            // Both sides' credits are read first so that the end can prove a refused name costs
            // nothing.
            var credits = ClientCache.OwnPlayer.Credit;
            var serverCredits = ExampleStart.Server.State.Player.Credit;
            // Each name gets a fresh popup, because the popup is destroyed after each try.
            foreach (var name in new[] { "Admin", "crapstation", " support " })
            {
                var popup = CreateAlliancePopup();
                var invalid = popup.InvalidLabel.GetComponent<UILabel>();
                // Clearing the label first means the assert reads the message this try set, not
                // one left from an earlier name.
                invalid.text = string.Empty;
                popup.AllianceNameInput.value = name;
                popup.CreateAllianceConfirm();
                // Thirty ticks give the confirm time to answer before the label is read.
                ExampleStart.Tick(30);
                Assert.Equal("That name is not allowed.", invalid.text);
                // On a refusal the popup stays open.
                Assert.True(popup.gameObject.activeSelf);
                Object.Destroy(popup.gameObject);
                MapTouchHandler.Instance.CancelSelecting();
                ExampleStart.Tick(2);
            }
            // No alliance exists on either side after the three tries.
            Assert.Equal(Guid.Empty, ClientCache.OwnPlayer.AllianceId);
            Assert.Equal(Guid.Empty, ExampleStart.Server.State.Player.AllianceId);
            Assert.Equal(credits, ClientCache.OwnPlayer.Credit);
            Assert.Equal(serverCredits, ExampleStart.Server.State.Player.Credit);
            Assert.Equal(exceptions, _start.Exceptions.Count);
        }

        // A language the client lists, loaded as the start loads a device's language, shows its own
        // texts and the English ones it lacks, and the server's download of it holds the same; a
        // listed language with no texts of its own (Whisker) shows English on both sides.
        [Fact]
        public void AListedLanguageLoadsItsPackageAndTheServerServesTheSame()
        {
            _start.AtGalaxyMap();
            var exceptions = _start.Exceptions.Count;
            try
            {
                // Each language comes with the title its default response must show; Whisker is
                // expected to show the English one.
                foreach (var language in new[] { (Language.Spanish, "Algo salió mal"), (Language.Portuguese, "Algo correu mal"), (Language.Whisker, "Something went wrong") })
                {
                    // Saving before loading mirrors how the start picks up a device's language.
                    LocalizationManager.SaveLanguage(language.Item1);
                    LocalizationManager.LoadLanguage(language.Item1);
                    // Kept so that the download can be detected by the instance being replaced.
                    var local = LocalizationManager.Instance;
                    Assert.Equal(language.Item2, local.Server.DefaultResponse.PopupContent.Title);
                    // This text stays in English in all three languages.
                    Assert.Equal("Find new target", local.UITexts.MapFindNewTarget);

                    // As the start then fetches the selected language from the server.
                    Network.PhotonEngine.MessageHandler.Instance.SendOperation(new GetConfigVersionRequest(LocalizationManager.GetSelectedLanguage(), (code, response) =>
                        LocalizationManager.DownloadLanguage(LocalizationManager.GetSelectedLanguage(), response.LocalizationUrl)));
                    // A new LocalizationManager instance is the sign that the download replaced
                    // the loaded package.
                    Assert.True(ExampleStart.TickUntil(() => LocalizationManager.Instance != local, 150), "no package was downloaded");
                    Assert.Equal(language.Item2, LocalizationManager.Instance.Server.DefaultResponse.PopupContent.Title);
                    // The downloaded package must match the loaded one on a second text as well.
                    Assert.Equal(local.UITexts.ActivityLogHeader, LocalizationManager.Instance.UITexts.ActivityLogHeader);
                    // The download leaves the saved choice unchanged.
                    Assert.Equal(language.Item1, LocalizationManager.GetSelectedLanguage());
                }
            }
            finally
            {
                // English is restored even if an assert failed, so later tests read English texts.
                LocalizationManager.SaveLanguage(Language.English);
                LocalizationManager.LoadLanguage(Language.English);
            }
            Assert.Equal(exceptions, _start.Exceptions.Count);
        }

        // Out of any alliance, his radar built at the station: back on the map through the station's
        // map button, the map's alliance button shows and opens the finder, whose seed search finds a
        // free alliance area near the player's, one that the map holds with no object. Without the
        // radar the seed search searches nothing and a toast says why (the finder stays).
        [Fact]
        public void TheFindersSeedSearchFindsAFreeAllianceAreaWithARadar()
        {
            _start.AtGalaxyMap();
            var exceptions = _start.Exceptions.Count;
            // Saved so the finally can restore the camera.
            var camera = Camera.main.transform.position;
            if (ClientCache.OwnPlayer.AllianceId != Guid.Empty)
            {
                GalaxyMapStart.ReloadingTheMap(() => Events.Fire(new GalaxyMap.GameEvent.AllianceLeaveEvent { CallBack = success => { } }));
            }
            // Found while the map is loaded; the same object is used again after returning from
            // the station.
            var allianceButton = Object.FindObjectOfType<UIRevamped.GalaxyMap.AllianceInfoButton>();
            DailyRewardJobTests.EnterStation(_start);
            // The radar building is kept so it can be removed later, for the no-radar half and in
            // the finally.
            var radar = EventJobTests.AddRadar();
            try
            {
                // Runs the station's map button's click delegates, as a tap would.
                EventDelegate.Execute(Object.FindObjectOfType<GUI.GalaxyMap.GalaxyMapButton>().GetComponent<UIButton>().onClick);
                // The map counts as shown once its state is current and the loading cover is gone,
                // within 600 ticks.
                Assert.True(ExampleStart.TickUntil(() => GameState.GameStateManager.Instance.CurrentState() == GameState.GameState.GalaxyMap && !GameState.GameStateManager.Instance.LoadingManager.IsShowingLoading(), 600), "the map did not show");
                Assert.True(allianceButton.ButtonWrapper.activeInHierarchy, "the alliance button is hidden");
                // The finder is not open before the alliance button is pressed.
                Assert.Null(Object.FindObjectOfType<UIRevamped.AllianceInfo.FindAllianceDisplayer>());
                EventDelegate.Execute(allianceButton.ButtonWrapper.GetComponent<UIButton>().onClick);
                var finder = Object.FindObjectOfType<UIRevamped.AllianceInfo.FindAllianceDisplayer>();
                Assert.Equal("Find alliance seed", finder.CreateAllianceButtonText.text);
                StationJobTests.Press(finder.transform.Find("FindSeedsButton"));
                var search = MapSearchManager.Instance.GetSearch("AllianceSeedSearch");
                Assert.True(ExampleStart.TickUntil(() => search.IsSearchDone, 300), "the seed search did not finish");
                // Exactly one seed is found.
                var seed = Assert.Single(search.GetFoundTargets());
                Assert.Equal(ClientCache.OwnPlayer.ClusterId, seed.ClusterId);
                // The seed lies in the player's own cluster, on one of its reserved alliance
                // areas.
                Assert.Contains((byte)seed.AreaId, Common.Logic.ClusterLogic.GetReservedAreaIds(seed.ClusterId, AreaType.Alliance));
                var area = MapManager.Instance.CacheRepository.GetAreaCache(seed.ClusterId, seed.AreaId);
                // A missing or empty area cache both count as an area with no object.
                Assert.True(area == null || area.Count == 0);

                // With the search destroyed and the radar removed, the second press runs without a
                // radar.
                MapSearchManager.Instance.DestroySearch("AllianceSeedSearch");
                ClientCache.OwnBuildings.Remove(radar);
                EventDelegate.Execute(allianceButton.ButtonWrapper.GetComponent<UIButton>().onClick);
                // The count before the press, so that exactly one new toast is required.
                var toasts = Object.FindObjectsOfType<GUI.ErrorMessage.ErrorMessage>().Length;
                StationJobTests.Press(finder.transform.Find("FindSeedsButton"));
                ExampleStart.Tick(5);
                // Without a radar no seed search is created.
                Assert.Null(MapSearchManager.Instance.GetSearch("AllianceSeedSearch"));
                Assert.True(finder.gameObject.activeSelf);
                Assert.Equal(toasts + 1, Object.FindObjectsOfType<GUI.ErrorMessage.ErrorMessage>().Length);
                Assert.Contains(Object.FindObjectsOfType<GUI.ErrorMessage.ErrorMessage>(), t => t.GetComponent<UILabel>().text == "Build a radar to find alliance seeds.");
                Assert.Equal(exceptions, _start.Exceptions.Count);
            }
            finally
            {
                // Repeated here so that the radar and the search are gone even when an assert
                // stopped the test early.
                ClientCache.OwnBuildings.Remove(radar);
                MapSearchManager.Instance.DestroySearch("AllianceSeedSearch");
                // The null check covers a finder that never opened.
                Object.FindObjectOfType<UIRevamped.AllianceInfo.FindAllianceDisplayer>()?.gameObject.SetActive(false);
                CameraWrapper.Instance.CancelCurrentLerp(true);
                Camera.main.transform.position = camera;
                ExampleStart.Tick(2);
            }
        }

        // The first free alliance area's seed selected and its create alliance button clicked: its popup.
        static UIRevamped.CreateAlliancePopupDisplayer CreateAlliancePopup()
        {
            // The player's own cluster, whose reserved alliance areas are tried in order.
            var clusterId = ClientCache.OwnPlayer.ClusterId;
            // Select is lazy, so areas are looked up one at a time and FirstOrDefault stops at the
            // first area that holds a free alliance slot.
            var seed = Common.Logic.ClusterLogic.GetReservedAreaIds(clusterId, AreaType.Alliance)
                .Select(areaId => BattleJobTests.InArea(clusterId, areaId, o => o.Data.Type != (int)GalaxyObjectType.Loading))
                .Select(o => MapManager.Instance.ObjectRepository.GetArea(clusterId, o.Data.AreaIndex).Values.FirstOrDefault(g => g.Data.Type == (int)GalaxyObjectType.AllianceFreeSlot))
                .FirstOrDefault(o => o != null);
            // Fails if no reserved alliance area shows a free slot.
            Assert.NotNull(seed);
            MapTouchHandler.Instance.Select(seed.transform);
            ExampleStart.Tick(2);
            // With the seed selected, the map's create alliance button opens the popup.
            Object.FindObjectOfType<MapCreateAllianceButton>().OnClick();
            var popup = Object.FindObjectOfType<UIRevamped.CreateAlliancePopupDisplayer>();
            Assert.NotNull(popup);
            return popup;
        }
    }
}
