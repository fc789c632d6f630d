/*
 * Job tests that drive the running client against the test server in ExampleStart.Server, all in
 * the "Start" collection, so they share one GalaxyMapStart and one live client. Each test records
 * the fixture's exception count, then works the UI by running buttons' onClick delegates or
 * calling handlers directly, advances frames with ExampleStart.Tick and TickUntil, and compares
 * ClientCache with the server's state. Because that state persists between tests, each one
 * restores what it changed before it ends. It does this by shifting the daily reward a day, by
 * giving back spent credits, or in finally blocks, and most tests return to the galaxy map.
 * DailyRewardJobTests' EnterStation, NextDay and Relogin are reused by the other classes to reach
 * the station or a fresh day.
 */
using System;
using System.Linq;
using Combat.Network.Requests.Other;
using Common.Enum;
using Common.Logic;
using CommonData.EntityCommons;
using CommonData.TypeEnums;
using Example;
using LpClient.DailyReward;
using LpClient.DailyTasks;
using CommonData.TypeEnums.DailyTasks;
using LpClient.GameEvents;
using LpClient.GameState;
using LpClient.UIRevamped.GemShop;
using Xunit;

namespace LpClient.Tests
{
    // The daily reward's chest day (the days' rewards are claimed through the window, in
    // RewardWindowJobTests).
    [Collection("Start")]
    public class DailyRewardJobTests
    {
        /// <summary>
        /// Shared collection fixture: it brings the client to the galaxy map and collects the
        /// exceptions the client logs.
        /// </summary>
        readonly GalaxyMapStart _start;

        /// <summary>
        /// xUnit passes in the one GalaxyMapStart of the "Start" collection.
        /// </summary>
        public DailyRewardJobTests(GalaxyMapStart start)
        {
            _start = start;
        }

        // The sixth batch's chest (the unique one, of credits and gems), on its day, opened with the
        // station's daily reward window's claim for the contents its chest rules give; the claimed
        // contents fly to the station's resource bars and gem amount.
        [Fact]
        public void TheDailyRewardChestIsOpenedForItsContents()
        {
            // Baseline for the final check, so any exception logged during the test fails it.
            var exceptions = _start.Exceptions.Count;
            EnterStation(_start);
            // Days are claimed and skipped until the unique chest is the one on offer; earlier
            // chests of other types get opened on the way.
            var chest = ToChestDay(ChestType.Unique);
            // The expected rewards are computed independently of the UI, from ChestLogic built
            // with the server chest's id, planet level and type.
            var contents = new ChestLogic(chest.ChestId, chest.PlanetLevel, chest.ChestType).RewardsData;
            // Amounts of the same type are summed: two credit rewards of 100 and 50 expect a gain
            // of 150.
            var credit = contents.Where(r => r.RewardType == RewardType.Credit).Sum(r => r.Amount);
            var gems = contents.Where(r => r.RewardType == RewardType.Gem).Sum(r => r.Amount);
            // Without this guard, a chest lacking either kind would make the equalities below hold
            // trivially.
            Assert.True(credit > 0 && gems > 0);
            var serverCredit = ExampleStart.Server.State.Player.Credit;
            var clientCredit = ClientCache.OwnPlayer.Credit;
            var (serverGems, clientGems) = (ExampleStart.Server.State.Player.Gems, ClientCache.OwnPlayer.Gems);

            // The window's claim only opens the chest popup; nothing is granted until its own
            // claim is pressed.
            EventDelegate.Execute(ExampleStart.DailyReward.ClaimButton.onClick);
            var popup = UnityEngine.Object.FindObjectOfType<LpClient.UIRevamped.RedeemChest.RedeemChestDisplayer>();
            // The popup must list one entry per reward that ChestLogic gives.
            Assert.Equal(contents.Length, popup.RewardList.GetAllEntries().Count());
            PressClaim(popup);

            // IsRedeemed is set on the server's chest object, so this waits for the server, not
            // the client.
            Assert.True(ExampleStart.TickUntil(() => chest.IsRedeemed, 90), "the server did not open the chest");
            // Two more frames let the client apply the server's answer before the client-side
            // checks.
            ExampleStart.Tick(2);
            Assert.Equal(serverCredit + credit, ExampleStart.Server.State.Player.Credit);
            Assert.Equal(clientCredit + credit, ClientCache.OwnPlayer.Credit);
            Assert.Equal(serverGems + gems, ExampleStart.Server.State.Player.Gems);
            Assert.Equal(clientGems + gems, ClientCache.OwnPlayer.Gems);
            Assert.Equal(DailyRewardStatus.CurrentDayRedeemed, ClientCache.DailyRewardController.GetCurrentDayReward().Status);
            Assert.Equal(exceptions, _start.Exceptions.Count);
            // Moves the server back a day and logs in again, so the next test starts on a new
            // day's reward.
            NextDay();
            _start.AtGalaxyMap();
        }

        // Presses the map's home button and waits until the station finished loading and its
        // resource bars were placed (their positions are read once a second).
        // (forceLoading: loaded again, as after a day's reset).
        internal static void EnterStation(GalaxyMapStart start, bool forceLoading = false)
        {
            // Starting from the map makes the home button reachable whatever scene the previous
            // test left.
            start.AtGalaxyMap();
            Assert.True(ExampleStart.TickUntil(() => !GameStateManager.Instance.LoadingManager.IsShowingLoading(), 300), "the loading cover stayed");
            // Both branches below need the home target set on the button first.
            ExampleStart.StationHomeButton.GetComponent<LpClient.GUI.SceneFlow.HomeButton>().SetHomeGalaxyObject();
            if (forceLoading)
            {
                // The forced switch reloads the Build state even when the station is already
                // shown.
                GameStateManager.Instance.SwitchState(GameState.GameState.Build, true);
                ExampleStart.Tick(1);
            }
            else
            {
                ExampleStart.StationHomeButton.GetComponent<LpClient.GUI.SceneFlow.LoadSceneOnClickGUI>().OnClick();
            }
            // The state check short-circuits when the station is already current; otherwise up to
            // 600 frames are waited.
            Assert.True(GameStateManager.Instance.CurrentState() == GameState.GameState.Build
                || ExampleStart.TickUntilLoaded(GameState.GameState.Build, 600), "the station did not load");
            Assert.True(ExampleStart.TickUntil(() => !GameStateManager.Instance.LoadingManager.IsShowingLoading(), 300), "the loading cover stayed");
            ExampleStart.Tick(31);
        }

        // The chest's claim pressed again once it was opened: the server refuses, nothing is added.
        [Fact]
        public void AnOpenedChestClaimedAgainGrantsNothing()
        {
            var exceptions = _start.Exceptions.Count;
            EnterStation(_start);
            // With no type given, the first chest on offer is taken.
            var chest = ToChestDay();
            // The controller and the popup's Confirm are called directly here, bypassing the daily
            // reward window.
            ClientCache.DailyRewardController.RedeemChest();
            UnityEngine.Object.FindObjectOfType<LpClient.UIRevamped.RedeemChest.RedeemChestDisplayer>().Confirm();
            Assert.True(ExampleStart.TickUntil(() => chest.IsRedeemed, 90), "the server did not open the chest");
            ExampleStart.Tick(2);
            // Snapshot after the first opening; the second claim must leave both sides at these
            // values.
            var (credit, serverCredit) = (ClientCache.OwnPlayer.Credit, ExampleStart.Server.State.Player.Credit);

            ClientCache.DailyRewardController.RedeemChest();
            UnityEngine.Object.FindObjectOfType<LpClient.UIRevamped.RedeemChest.RedeemChestDisplayer>().Confirm();
            // A fixed wait, since a refused claim produces no change that could be waited for.
            ExampleStart.Tick(15);

            Assert.Equal(credit, ClientCache.OwnPlayer.Credit);
            Assert.Equal(serverCredit, ExampleStart.Server.State.Player.Credit);
            Assert.Equal(exceptions, _start.Exceptions.Count);
            NextDay();
            _start.AtGalaxyMap();
        }

        // The chest popup's claim button that it shows (a player's in an alliance or in none).
        internal static void PressClaim(UIRevamped.RedeemChest.RedeemChestDisplayer popup)
        {
            // Single fails unless exactly one button named "ClaimButton" is found.
            // GetComponentsInChildren without includeInactive skips inactive children, so only the
            // variant currently shown is matched.
            EventDelegate.Execute(popup.GetComponentsInChildren<UIButton>().Single(b => b.name == "ClaimButton").onClick);
        }

        // The day after the chest's: a new batch's first reward, as the other tests begin from.
        internal static void NextDay()
        {
            var daily = ExampleStart.Server.State.DailyReward;
            // Shifting the last receipt a day back makes the server treat the player's day as
            // passed.
            daily.LastReceivedTime = daily.LastReceivedTime.AddDays(-1);
            // The client's controller is built from login data, so it sees the new day only once
            // it is rebuilt.
            Relogin();
        }

        // Each day's reward claimed up to the batch's chest day (of the type asked: the chests before
        // it opened): the server's chest of the batch.
        static ChestCommon ToChestDay(ChestType? type = null)
        {
            var daily = ExampleStart.Server.State.DailyReward;
            // The loop allows one iteration more than BatchSize times BatchCount, one per day of
            // every batch. If no matching chest appears, it ends in the exception below.
            for (int day = 0; day <= DailyRewardLogic.BatchSize * DailyRewardLogic.BatchCount; day++)
            {
                var today = ClientCache.DailyRewardController.GetCurrentDayReward();
                var chest = daily.RewardChest;
                // A chest day is one whose current reward is a DailyChestRewardData that can still
                // be claimed.
                if (today is DailyChestRewardData && today.Status == DailyRewardStatus.CurrentlyAvailable)
                {
                    if (type == null || chest.ChestType == type)
                    {
                        return chest;
                    }
                    // A chest of another type is opened so that its day counts as done before
                    // moving on.
                    ClientCache.DailyRewardController.RedeemChest();
                    UnityEngine.Object.FindObjectOfType<LpClient.UIRevamped.RedeemChest.RedeemChestDisplayer>().Confirm();
                    Assert.True(ExampleStart.TickUntil(() => chest.IsRedeemed, 90), "the server did not open the chest");
                }
                else if (today.Status == DailyRewardStatus.CurrentlyAvailable)
                {
                    // The batch index is taken before the claim, so the wait checks the day
                    // actually claimed. With a BatchSize of 7, CurrentDay 8 would give index 1.
                    var claimedDay = daily.CurrentDay % DailyRewardLogic.BatchSize;
                    ClientCache.DailyRewardController.RedeemResources();
                    Assert.True(ExampleStart.TickUntil(() => daily.RewardsClaimed[claimedDay], 90));
                }
                // Every iteration moves on a day, whether a reward was claimed or not.
                NextDay();
            }
            throw new InvalidOperationException("no chest day");
        }

        // What the next login does with the player's data: the daily reward controller made anew.
        internal static void Relogin()
        {
            InitialDataCommon initialData = null;
            // The callback fills initialData; until the answer arrives it stays null, which the
            // wait below tests.
            Network.PhotonEngine.MessageHandler.Instance.SendOperation(new GetInitialDataRequest((code, data) => initialData = data));
            Assert.True(ExampleStart.TickUntil(() => initialData != null, 90), "no initial data");
            // Replacing the cached controller drops any day state the old one held. The empty
            // action is passed as its callback.
            ClientCache.DailyRewardController = new DailyRewardController(ClientCache.OwnPlayer.Id, initialData.DailyReward, () => { });
        }
    }

    // Daily tasks, started as the station loads: a task completed already is not counted again (its
    // completion by play and the chest are in RewardWindowJobTests).
    [Collection("Start")]
    public class DailyTaskJobTests
    {
        readonly GalaxyMapStart _start;

        public DailyTaskJobTests(GalaxyMapStart start)
        {
            _start = start;
        }

        // A post once its task is completed tells the server of no task: nothing more is counted.
        [Fact]
        public void APostAfterItsTaskIsCompletedCountsNothing()
        {
            // Baseline for the final exception check.
            var exceptions = _start.Exceptions.Count;
            var controller = Utility.Generic.Singleton<DailyTaskController>.Instance;
            DailyRewardJobTests.EnterStation(_start);
            // Entering the station starts the daily tasks; the test waits until exactly five are
            // loaded.
            Assert.True(ExampleStart.TickUntil(() => controller.CurrentDailyTasks.Length == 5, 90), "the daily tasks did not start");
            var global = UnityEngine.Object.FindObjectOfType<LpClient.ChatSystem.ChatSystemCompositionRoot>().GlobalChannelDisplayer;
            // Server task rows are per game day, so only today's PostToChat rows are counted.
            var today = DailiesLogic.GetGameDay(DateTime.UtcNow);
            // Re-evaluated on each call, so it reads the server's current completion counts.
            Func<int> counted = () => ExampleStart.Server.DailyTasks.Where(t => t.Date == today && t.TaskType == (int)DailyTaskType.PostToChat).Sum(t => t.CompletionCount);
            // The measured post must come after the task is completed, so an incomplete task first
            // gets a post. The test waits until the server has counted that post.
            if (!controller.CurrentDailyTasks.Single(t => t.TaskConstant.DailyTaskType == DailyTaskType.PostToChat).IsCompleted)
            {
                var before = counted();
                global.InputText = "First post today";
                global.SendChat();
                Assert.True(ExampleStart.TickUntil(() => counted() > before, 90), "the server did not count the post");
            }
            var count = counted();
            // The number of global channel messages now, used to tell when the measured post has
            // reached the server.
            var posts = ExampleStart.Server.ChatMessages(PusherChannelResolver.GetGlobalChannelName()).Length;

            global.InputText = "Second post today";
            global.SendChat();

            // The post's arrival is waited for first, so the unchanged count below is not read
            // before the server has handled it.
            Assert.True(ExampleStart.TickUntil(() => ExampleStart.Server.ChatMessages(PusherChannelResolver.GetGlobalChannelName()).Length > posts, 90), "the post was not sent");
            Assert.Equal(count, counted());
            Assert.Equal(exceptions, _start.Exceptions.Count);
            _start.AtGalaxyMap();
        }
    }

    // Gem conversion: the missing resources of a station upgrade paid with gems.
    [Collection("Start")]
    public class GemConversionJobTests
    {
        readonly GalaxyMapStart _start;

        public GemConversionJobTests(GalaxyMapStart start)
        {
            _start = start;
        }

        [Fact]
        public void AnUpgradeShortOfCreditsIsPaidWithGems()
        {
            var exceptions = _start.Exceptions.Count;
            DailyRewardJobTests.EnterStation(_start);
            // The collector is looked up by a fixed building id that the player state provides.
            var collector = BuildingSystem.Building.BuildingManager.instance.GetBuildingWithId(new Guid("5f0c6a52-2d3e-4b8e-9a61-0c2f3d4e5a20"));
            var building = collector.GetComponent<BuildingSystem.Building.BuildingProperties>().BuildingCommon;
            var server = ExampleStart.Server.State;
            var serverBuilding = server.Buildings.Single(b => b.Id == building.Id);
            // The server's level before, to check the later upgrade raised it by exactly one.
            var level = serverBuilding.Level;
            // The player spent his credits down to 50 short of the collector's next level.
            var cost = Common.Constants.Conf.Instance.GetBuildingConstant(building.Type).UpgradeCost[building.Level].Credit;
            // Credits are lowered to cost minus 50. For example, 1000 credits and a cost of 300
            // give spent 750, leaving 250, which is 50 short.
            var spent = ClientCache.OwnPlayer.Credit - (cost - 50);
            // Client and server are lowered by the same amount so that both sides agree on the
            // shortfall.
            ClientCache.OwnPlayer.Credit -= spent;
            server.Player.Credit -= spent;
            var gems = server.Player.Gems;
            // Expected gem price for the shortfall, computed from the lowered credits.
            var price = GemCalculator.Instance.GetGemUpgradeUseGem(building, ClientCache.OwnPlayer);
            Assert.True(price > 0);

            // Short of credits, pressing upgrade brings up the gem compensation popup instead of
            // starting the upgrade.
            StationUpgradeJobTests.PressUpgrade(StationUpgradeJobTests.OpenUpgradePanel(building.Id));
            var popup = UnityEngine.Object.FindObjectOfType<LpClient.UIRevamped.SpendGemCompensateDisplayer>();
            Assert.Equal(price.ToString(), popup.CostLabel.text);
            popup.Confirm();

            Assert.True(ExampleStart.TickUntil(() => serverBuilding.IsUpgrading, 60), "the server did not start the upgrade");
            Assert.Equal(gems - price, server.Player.Gems);
            // All remaining credits go into the upgrade, and the gems cover the rest.
            Assert.Equal(0, server.Player.Credit);
            Assert.True(building.IsUpgrading);
            // Completed at once, so that the station takes the next construction.
            NewInputSystem.SceneHandlers.PlayerOwnManagementHandler.instance.ConfirmInstantUpgradeBuilding(BuildingConstructionLogic.GetSpeedUpCost(building, Network.ServerTime.UtcNow));
            // The building selection is cleared so the next test starts without it.
            NewInputSystem.BuildingManagementHandler.Instance.CancelSelectingBuilding();
            Assert.True(ExampleStart.TickUntil(() => !serverBuilding.IsUpgrading, 60), "the server did not complete the upgrade");
            Assert.Equal(level + 1, serverBuilding.Level);
            // The credits spent to create the shortfall are given back on both sides.
            ClientCache.OwnPlayer.Credit += spent;
            server.Player.Credit += spent;
            Assert.Equal(exceptions, _start.Exceptions.Count);
            _start.AtGalaxyMap();
        }

        // Short of the gems as well: the confirmation opens the gem shop instead, nothing is spent.
        [Fact]
        public void AnUpgradeShortOfTheGemsOpensTheGemShop()
        {
            var exceptions = _start.Exceptions.Count;
            DailyRewardJobTests.EnterStation(_start);
            var collector = BuildingSystem.Building.BuildingManager.instance.GetBuildingWithId(new Guid("5f0c6a52-2d3e-4b8e-9a61-0c2f3d4e5a20"));
            var building = collector.GetComponent<BuildingSystem.Building.BuildingProperties>().BuildingCommon;
            var player = ClientCache.OwnPlayer;
            // The client's values are kept for restoring, and the server's gems to show that none
            // were spent.
            var (credit, gems, serverGems) = (player.Credit, player.Gems, ExampleStart.Server.State.Player.Gems);
            // Only the client is zeroed; the server's gems are compared afterwards, and the
            // server's credits are left unchanged.
            player.Credit = 0;
            player.Gems = 0;
            try
            {
                StationUpgradeJobTests.PressUpgrade(StationUpgradeJobTests.OpenUpgradePanel(building.Id));
                UnityEngine.Object.FindObjectOfType<LpClient.UIRevamped.SpendGemCompensateDisplayer>().Confirm();
                // Ten frames give any request time to reach the server before it is checked.
                ExampleStart.Tick(10);

                Assert.True(ExampleStart.GemShop.gameObject.activeSelf);
                Assert.False(building.IsUpgrading);
                Assert.False(ExampleStart.Server.State.Buildings.Single(b => b.Id == building.Id).IsUpgrading);
                Assert.Equal(serverGems, ExampleStart.Server.State.Player.Gems);
            }
            finally
            {
                (player.Credit, player.Gems) = (credit, gems);
                // The gem shop and upgrade panel are closed and the building deselected so that
                // later tests find the station clear.
                ExampleStart.GemShop.gameObject.SetActive(false);
                ExampleStart.BuildingUpgrade.gameObject.SetActive(false);
                NewInputSystem.BuildingManagementHandler.Instance.CancelSelectingBuilding();
            }
            Assert.Equal(exceptions, _start.Exceptions.Count);
            _start.AtGalaxyMap();
        }
    }

    // Relics: those of the player's alliance, read from his alliance's data once he is in one.
    [Collection("Start")]
    public class RelicJobTests
    {
        readonly GalaxyMapStart _start;

        public RelicJobTests(GalaxyMapStart start)
        {
            _start = start;
        }

        // The alliance that the player enters holds the relics; one that he founds after leaving
        // it holds none.
        [Fact]
        public void OnceInAnAllianceItsRelicsAreRead()
        {
            _start.AtGalaxyMap();
            var exceptions = _start.Exceptions.Count;
            // The player ends up leading the alliance that holds the player state's relics.
            var allianceId = RelicInfoJobTests.RelicsAlliance();
            // The client must read the same relic ids, in the same order, as the server holds.
            Assert.Equal(ExampleStart.Server.State.Relics.Select(r => r.RelicId), Relics(ClientCache.AllianceCache.OwnAllianceData).Select(r => r.RelicId));
            // The relic with this fixed id must arrive with a Boost of 10.
            Assert.Contains(Relics(ClientCache.AllianceCache.OwnAllianceData), r => r.RelicId == new Guid("5f0c6a52-2d3e-4b8e-9a61-0c2f3d4e5a30") && r.Boost == 10);
            AllianceJobTests.LeaveAlliance();
            // A newly founded alliance of his own must read no relics.
            AllianceJobTests.OwnAlliance();
            Assert.Empty(Relics(ClientCache.AllianceCache.OwnAllianceData));
            // The left alliance's data, fetched by its id, still lists the server's relics.
            Assert.Equal(ExampleStart.Server.State.Relics.Select(r => r.RelicId), Relics(ClientCache.AllianceCache.GetAllianceData(allianceId)).Select(r => r.RelicId));
            AllianceJobTests.LeaveAlliance();
            Assert.Equal(exceptions, _start.Exceptions.Count);
        }

        internal static RelicCommon[] Relics(Alliance.AllianceDataCache alliance)
        {
            // GetRelics answers through its callback, so null means no answer yet.
            RelicCommon[] relics = null;
            alliance.GetRelics(r => relics = r);
            Assert.True(ExampleStart.TickUntil(() => relics != null, 90), "no relics answered");
            return relics;
        }
    }

    // The gem shop: the configured packs listed from the store; a purchase answers unpaid.
    [Collection("Start")]
    public class ShopJobTests
    {
        readonly GalaxyMapStart _start;

        public ShopJobTests(GalaxyMapStart start)
        {
            _start = start;
        }

        // Opens the gem shop with the station's info bar's gem display.
        static GemShopDisplayer OpenShop(GalaxyMapStart start)
        {
            DailyRewardJobTests.EnterStation(start);
            // The gem display in the station's info bar is the entry point being tested, so it
            // must be visible.
            var gems = UIRevamped.UserInfoDisplayer.Instance.ResourceInfoDisplayer.GemAmountContainer;
            Assert.True(gems.gameObject.activeInHierarchy);
            EventDelegate.Execute(gems.GetComponent<UIButton>().onClick);
            Assert.True(ExampleStart.GemShop.gameObject.activeSelf);
            return ExampleStart.GemShop;
        }

        [Fact]
        public void TheShopListsThePacksAndAnUnpaidPurchaseGrantsNothing()
        {
            var exceptions = _start.Exceptions.Count;
            var shop = OpenShop(_start);
            try
            {
                var entries = shop.ShopEntries.GetAllEntries().Cast<GemShopEntry>().ToArray();
                // Two packs, of 100 and 500 gems, in that order.
                Assert.Equal(new[] { "100", "500" }, entries.Select(e => e.GemAmount.text).ToArray());
                var gems = ClientCache.OwnPlayer.Gems;
                var serverGems = ExampleStart.Server.State.Player.Gems;

                // The first pack is bought; the purchase comes back unpaid, so the shop stays
                // open, its loading cover off, and gems unchanged on both sides.
                entries[0].SelectPurchase();
                ExampleStart.Tick(5);

                Assert.True(shop.gameObject.activeSelf);
                Assert.False(shop.LoadingContainer.gameObject.activeSelf);
                Assert.Equal(gems, ClientCache.OwnPlayer.Gems);
                Assert.Equal(serverGems, ExampleStart.Server.State.Player.Gems);
            }
            finally
            {
                // The shop is hidden even on failure so that it doesn't cover the station for
                // later tests.
                shop.gameObject.SetActive(false);
            }
            Assert.Equal(exceptions, _start.Exceptions.Count);
            _start.AtGalaxyMap();
        }
        // A purchase left unconfirmed by an earlier session blocks a new one: the store is not asked.
        [Fact]
        public void APurchaseWhileAnotherAwaitsTheServerIsNotStarted()
        {
            var shop = OpenShop(_start);
            // The persistent flag marks a purchase still pending from an earlier session.
            Utility.Generic.PersistentData.SaveData("UnfinishedTransaction", true);
            try
            {
                var entry = shop.ShopEntries.GetAllEntries().Cast<GemShopEntry>().First();
                var gems = ClientCache.OwnPlayer.Gems;

                entry.SelectPurchase();
                ExampleStart.Tick(5);

                // A blocked purchase must leave the flag set.
                Assert.True(Utility.Generic.PersistentData.LoadData<bool>("UnfinishedTransaction"));
                Assert.True(shop.gameObject.activeSelf);
                Assert.False(shop.LoadingContainer.gameObject.activeSelf);
                Assert.Equal(gems, ClientCache.OwnPlayer.Gems);
            }
            finally
            {
                // The flag is cleared again, or every later purchase would be blocked.
                Utility.Generic.PersistentData.SaveData("UnfinishedTransaction", false);
                shop.gameObject.SetActive(false);
            }
            _start.AtGalaxyMap();
        }
    }

    // The leaderboard screen: its tabs show each board, the players the server knows ranked by score,
    // the entries around the player when he stands below the top.
    [Collection("Start")]
    public class LeaderboardJobTests
    {
        readonly GalaxyMapStart _start;

        public LeaderboardJobTests(GalaxyMapStart start)
        {
            _start = start;
        }

        [Fact]
        public void EachTabShowsItsBoardRankedByScore()
        {
            _start.AtGalaxyMap();
            var exceptions = _start.Exceptions.Count;
            var view = ExampleStart.Leaderboard;
            var server = ExampleStart.Server;
            // The player's own server record comes first, and other players with his id are
            // dropped, so he is listed once.
            var players = new[] { server.State.Player }.Concat(server.OtherPlayers.Where(p => p.Id != server.State.Player.Id)).ToArray();
            // Accepted friends are mapped to known players where possible. Any others become
            // records with only id and name, so they rank with a default score.
            var friends = server.State.Friends.Where(f => f.Status == (byte)FriendStatus.Friends)
                .Select(f => players.FirstOrDefault(p => p.Id == f.FriendPlayerId) ?? new PlayerCommon { Id = f.FriendPlayerId, Name = f.FriendName });
            Assert.True(ExampleStart.LeaderboardButton.gameObject.activeInHierarchy);
            EventDelegate.Execute(ExampleStart.LeaderboardButton.onClick);
            Assert.True(view.gameObject.activeSelf);
            try
            {
                // The global tab opens on its all-time board; then its daily board, the local tab's
                // boards and the friend tab, each through its tab's button.
                AssertShowsRanked(view.GlobalList, players, true);
                // The header and tab label are checked on the global tab as it first opens.
                Assert.Equal("Leaderboard", view.HeaderLabel.text);
                Assert.Equal("Global", view.GlobalTab.ActiveHeader.GetComponentInChildren<UILabel>().text);
                var ownEntry = view.GlobalList.GetAllEntries().Cast<GUI.LeaderboardUI.LeaderboardEntry>().Single(e => e.Name.text == server.State.Player.Name);
                // The shown level must match PlayerLevelLogic applied to the server's total XP.
                Assert.Equal(new PlayerLevelLogic().ResolveLevel(server.State.Player.TotalXP).ToString(), ownEntry.Level.text);
                // Dailies[0] switches the global tab to its daily board; Dailies[1] below does the
                // same on the local tab.
                Press(view.Dailies[0]);
                AssertShowsRanked(view.GlobalDailyList, null, true);
                Press(view.LocalTab);
                // The local board holds only players of the player's own cluster.
                AssertShowsRanked(view.LocalList, players.Where(p => p.ClusterId == server.State.Player.ClusterId), true);
                Press(view.Dailies[1]);
                AssertShowsRanked(view.LocalDailyList, null, true);
                Press(view.FriendTab);
                // The friend board is compared in full, not trimmed to the top and the player's
                // neighbours.
                AssertShowsRanked(view.FriendList, new[] { server.State.Player }.Concat(friends), false);

                // The selected tab pressed again stays the one shown.
                Press(view.FriendTab);
                Assert.True(view.FriendList.gameObject.activeInHierarchy);
                Assert.False(view.GlobalList.gameObject.activeInHierarchy || view.LocalList.gameObject.activeInHierarchy);
            }
            finally
            {
                // The screen is reset to the global all-time board, so the next opening starts
                // where these checks expect.
                Press(view.GlobalTab);
                Press(view.AllTimes[0]);
                view.gameObject.SetActive(false);
            }
            Assert.Equal(exceptions, _start.Exceptions.Count);
        }

        static void Press(GUI.Generic.TabController tab)
        {
            // Tabs are pressed through their UIButton's onClick delegates, as a tap would be.
            EventDelegate.Execute(tab.GetComponent<UIButton>().onClick);
        }

        // The list shows the player; with players given, their names ranked by score (then name) with
        // their rank labels: the top three, and for a player below them the two ranks on each side.
        static void AssertShowsRanked(GUI.LeaderboardUI.ListLeaderboardEntries list, System.Collections.Generic.IEnumerable<PlayerCommon> players, bool top)
        {
            // Entries arrive from the server, so up to 90 frames are waited for the first one.
            Assert.True(ExampleStart.TickUntil(() => list.GetAllEntries().Any(), 90), list.name + " was not shown");
            // Each entry becomes "rank name", for example "1. Name", to compare with the expected
            // list.
            var shown = list.GetAllEntries().Cast<GUI.LeaderboardUI.LeaderboardEntry>().Select(e => e.RankLabel.text + " " + e.Name.text).ToArray();
            Assert.Contains(shown, e => e.EndsWith(" " + ClientCache.OwnPlayer.Name));
            // Daily boards pass no players, so only the player's own presence is checked.
            if (players == null)
            {
                return;
            }
            // Ranked by score descending, with ties broken by name ascending, and numbered from 1.
            var ranked = players.OrderByDescending(p => p.Score).ThenBy(p => p.Name).Select((p, i) => (i + 1) + ". " + p.Name).ToList();
            var own = ranked.FindIndex(e => e.EndsWith(" " + ClientCache.OwnPlayer.Name));
            // If the player's index is 6 (rank 7), the list expected is ranks 1 to 3 followed by
            // ranks 5 to 9. If his index is below 3, only the top three are expected.
            var expected = !top ? ranked : ranked.Take(3).Concat(own < 3 ? new string[0] : ranked.Skip(own - 2).Take(5)).ToList();
            Assert.Equal(expected, shown);
        }
    }

    // Achievements: a tier not reached can't be claimed (reached tiers are claimed through the
    // window, in RewardWindowJobTests).
    [Collection("Start")]
    public class AchievementJobTests
    {
        readonly GalaxyMapStart _start;

        public AchievementJobTests(GalaxyMapStart start)
        {
            _start = start;
        }

        [Fact]
        public void AnAchievementShortOfItsTierCannotBeClaimed()
        {
            _start.AtGalaxyMap();
            // The server's gems before, to show that the refused claim granted nothing.
            var gems = ExampleStart.Server.State.Player.Gems;

            Assert.False(ClientCache.AchievementController.GetAchievements().Single(a => a.Type == AchievementType.DefeatBots).IsClaimable);
            // The controller refuses the claim by throwing, before anything reaches the server.
            Assert.Throws<InvalidOperationException>(() => ClientCache.AchievementController.ClaimReward(AchievementType.DefeatBots));
            // Five frames would let any request that was sent be answered before the gems are
            // compared.
            ExampleStart.Tick(5);

            Assert.Equal(gems, ExampleStart.Server.State.Player.Gems);
        }
    }
}
