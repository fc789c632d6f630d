using System;
using System.Linq;
using Combat.Network.Requests.Other;
using Common.Enum;
using CommonData.EntityCommons;
using CommonData.TypeEnums;
using Example;
using LpClient.DailyReward;
using LpClient.GameEvents;
using LpClient.UIRevamped.GemShop;
using Xunit;

namespace LpClient.Tests
{
    // The daily reward from the galaxy map: today's reward claimed, then the next day's at the next
    // login.
    [Collection("Start")]
    public class DailyRewardJobTests
    {
        readonly GalaxyMapStart _start;

        public DailyRewardJobTests(GalaxyMapStart start)
        {
            _start = start;
        }

        [Fact]
        public void DailyRewardIsClaimedOnTwoDaysInTurn()
        {
            _start.AtGalaxyMap();
            var exceptions = _start.Exceptions.Count;
            var daily = ExampleStart.Server.State.DailyReward;
            if (ClientCache.DailyRewardController.GetCurrentDayReward().Status != DailyRewardStatus.CurrentlyAvailable)
            {
                // Today's was claimed already (by the mistake's test): the next day begins.
                daily.LastReceivedTime = daily.LastReceivedTime.AddDays(-1);
                Relogin();
            }
            var firstDay = daily.CurrentDay;
            for (int day = 0; day < 2; day++)
            {
                var controller = ClientCache.DailyRewardController;
                var today = Assert.IsType<DailyResourceRewardData>(controller.GetCurrentDayReward());
                Assert.Equal(DailyRewardStatus.CurrentlyAvailable, today.Status);
                var before = Amount(today.RewardType);

                var reward = controller.RedeemResources();

                Assert.True(ExampleStart.TickUntil(() => daily.RewardsClaimed[(firstDay + day) % 5], 90), "the server did not take the claim");
                Assert.Equal(before + reward.Amount, Amount(reward.RewardType));
                Assert.Equal(DailyRewardStatus.CurrentDayRedeemed, controller.GetCurrentDayReward().Status);

                // A day passes: the next login reads the next day's reward.
                daily.LastReceivedTime = daily.LastReceivedTime.AddDays(-1);
                Relogin();
            }
            Assert.Equal(firstDay + 2, ClientCache.DailyRewardController.CurrentProgressDay);
            Assert.Equal(exceptions, _start.Exceptions.Count);
        }

        [Fact]
        public void DailyRewardClaimedTwiceOnOneDayGrantsItOnce()
        {
            _start.AtGalaxyMap();
            var exceptions = _start.Exceptions.Count;
            var daily = ExampleStart.Server.State.DailyReward;
            var controller = ClientCache.DailyRewardController;
            if (controller.GetCurrentDayReward().Status == DailyRewardStatus.CurrentlyAvailable)
            {
                controller.RedeemResources();
                Assert.True(ExampleStart.TickUntil(() => daily.RewardsClaimed[daily.CurrentDay % 5], 90));
            }
            var player = ExampleStart.Server.State.Player;
            var resources = new[] { player.Credit, player.Plastic, player.Alloy, player.Exo, player.Gems, player.TotalXP };

            controller.RedeemResources();
            ExampleStart.Tick(15);

            Assert.Equal(resources, new[] { player.Credit, player.Plastic, player.Alloy, player.Exo, player.Gems, player.TotalXP });
            Assert.Equal(exceptions, _start.Exceptions.Count);
        }

        // What the next login does with the player's data: the daily reward controller made anew.
        static void Relogin()
        {
            InitialDataCommon initialData = null;
            Network.PhotonEngine.MessageHandler.Instance.SendOperation(new GetInitialDataRequest((code, data) => initialData = data));
            Assert.True(ExampleStart.TickUntil(() => initialData != null, 90), "no initial data");
            ClientCache.DailyRewardController = new DailyRewardController(ClientCache.OwnPlayer.Id, initialData.DailyReward, () => { });
        }

        static int Amount(RewardType type)
        {
            var player = ExampleStart.Server.State.Player;
            switch (type)
            {
                case RewardType.Credit: return player.Credit;
                case RewardType.Plastic: return player.Plastic;
                case RewardType.Alloy: return player.Alloy;
                case RewardType.Exo: return player.Exo;
                case RewardType.Gem: return player.Gems;
                case RewardType.Experience: return player.TotalXP;
                case RewardType.Chest: return ExampleStart.Server.Chests.Count;
                case RewardType.Relic: return ExampleStart.Server.State.Relics == null ? 0 : ExampleStart.Server.State.Relics.Length;
                default: throw new ArgumentException(type.ToString());
            }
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

        [Fact]
        public void TheShopListsThePacksAndAnUnpaidPurchaseGrantsNothing()
        {
            _start.AtGalaxyMap();
            var exceptions = _start.Exceptions.Count;
            var shop = ExampleStart.GemShop;
            shop.gameObject.SetActive(true);
            try
            {
                var entries = shop.ShopEntries.GetAllEntries().Cast<GemShopEntry>().ToArray();
                Assert.Equal(new[] { "100", "500" }, entries.Select(e => e.GemAmount.text).ToArray());
                var gems = ClientCache.OwnPlayer.Gems;
                var serverGems = ExampleStart.Server.State.Player.Gems;

                entries[0].SelectPurchase();
                ExampleStart.Tick(5);

                Assert.True(shop.gameObject.activeSelf);
                Assert.False(shop.LoadingContainer.gameObject.activeSelf);
                Assert.Equal(gems, ClientCache.OwnPlayer.Gems);
                Assert.Equal(serverGems, ExampleStart.Server.State.Player.Gems);
            }
            finally
            {
                shop.gameObject.SetActive(false);
            }
            Assert.Equal(exceptions, _start.Exceptions.Count);
        }
        // A purchase left unconfirmed by an earlier session blocks a new one: the store is not asked.
        [Fact]
        public void APurchaseWhileAnotherAwaitsTheServerIsNotStarted()
        {
            _start.AtGalaxyMap();
            var shop = ExampleStart.GemShop;
            shop.gameObject.SetActive(true);
            Utility.Generic.PersistentData.SaveData("UnfinishedTransaction", true);
            try
            {
                var entry = shop.ShopEntries.GetAllEntries().Cast<GemShopEntry>().First();
                var gems = ClientCache.OwnPlayer.Gems;

                entry.SelectPurchase();
                ExampleStart.Tick(5);

                Assert.True(Utility.Generic.PersistentData.LoadData<bool>("UnfinishedTransaction"));
                Assert.True(shop.gameObject.activeSelf);
                Assert.False(shop.LoadingContainer.gameObject.activeSelf);
                Assert.Equal(gems, ClientCache.OwnPlayer.Gems);
            }
            finally
            {
                Utility.Generic.PersistentData.SaveData("UnfinishedTransaction", false);
                shop.gameObject.SetActive(false);
            }
        }
    }

    // The leaderboard screen: each board fetched and shown with the player among its entries.
    [Collection("Start")]
    public class LeaderboardJobTests
    {
        readonly GalaxyMapStart _start;

        public LeaderboardJobTests(GalaxyMapStart start)
        {
            _start = start;
        }

        [Fact]
        public void TheLeaderboardShowsEachBoardWithThePlayer()
        {
            _start.AtGalaxyMap();
            var exceptions = _start.Exceptions.Count;
            var view = ExampleStart.Leaderboard;
            var player = ClientCache.OwnPlayer;
            view.gameObject.SetActive(true);
            try
            {
                var lists = new[] { view.GlobalList, view.GlobalDailyList, view.LocalList, view.LocalDailyList, view.FriendList };
                Assert.True(ExampleStart.TickUntil(() => lists.All(l => l.GetAllEntries().Any()), 90), "a board was not shown");
                foreach (var list in lists)
                {
                    var own = list.GetAllEntries().Cast<GUI.LeaderboardUI.LeaderboardEntry>().Single(e => e.Name.text == player.Name);
                    Assert.Equal("1.", own.RankLabel.text);
                }
                Assert.Equal(player.Score.ToString(), view.GlobalList.GetAllEntries().Cast<GUI.LeaderboardUI.LeaderboardEntry>().First().Score.text);
            }
            finally
            {
                view.gameObject.SetActive(false);
            }
            Assert.Equal(exceptions, _start.Exceptions.Count);
        }
    }

    // Achievements: the configured ones listed with the player's progress, a reached tier claimed.
    [Collection("Start")]
    public class AchievementJobTests
    {
        readonly GalaxyMapStart _start;

        public AchievementJobTests(GalaxyMapStart start)
        {
            _start = start;
        }

        [Fact]
        public void AReachedTierIsClaimedForItsGems()
        {
            _start.AtGalaxyMap();
            var exceptions = _start.Exceptions.Count;
            var controller = ClientCache.AchievementController;
            var achievement = ExampleStart.Server.State.Achievements.Single(a => a.Type == AchievementType.LootXCredit);
            var claimed = achievement.ClaimedTiers;
            var gems = ExampleStart.Server.State.Player.Gems;

            var listed = controller.GetAchievements();
            Assert.Equal(new[] { AchievementType.LootXCredit, AchievementType.DefeatBots }, listed.Select(a => a.Type).Take(2).ToArray());
            var entry = listed[0];
            Assert.Equal("Credit looter", entry.Name);
            Assert.True(entry.IsClaimable);

            var reward = controller.ClaimReward(AchievementType.LootXCredit);

            Assert.True(ExampleStart.TickUntil(() => achievement.ClaimedTiers != claimed, 90), "the server did not take the claim");
            Assert.Equal(gems + reward, ExampleStart.Server.State.Player.Gems);
            Assert.False(controller.GetAchievements()[0].IsClaimable);
            Assert.Equal(exceptions, _start.Exceptions.Count);
        }

        [Fact]
        public void AnAchievementShortOfItsTierCannotBeClaimed()
        {
            _start.AtGalaxyMap();
            var gems = ExampleStart.Server.State.Player.Gems;

            Assert.False(ClientCache.AchievementController.GetAchievements().Single(a => a.Type == AchievementType.DefeatBots).IsClaimable);
            Assert.Throws<InvalidOperationException>(() => ClientCache.AchievementController.ClaimReward(AchievementType.DefeatBots));
            ExampleStart.Tick(5);

            Assert.Equal(gems, ExampleStart.Server.State.Player.Gems);
        }
    }
}
