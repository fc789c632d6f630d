using System;
using System.Linq;
using Common.Enum;
using Common.Logic;
using CommonData.TypeEnums;
using CommonData.TypeEnums.DailyTasks;
using Example;
using LpClient.Achievement;
using LpClient.DailyReward;
using LpClient.DailyTasks;
using LpClient.GameEvents;
using Xunit;

namespace LpClient.Tests
{
    // The reward windows from the galaxy map, claimed through their buttons: the window adds what
    // is claimed on the client's side as the server adds it on its own.
    [Collection("Start")]
    public class RewardWindowJobTests
    {
        readonly GalaxyMapStart _start;

        public RewardWindowJobTests(GalaxyMapStart start)
        {
            _start = start;
        }

        // Two days' rewards claimed with the station's daily reward window's claim button; once
        // claimed, the button is off.
        [Fact]
        public void TheDailyRewardWindowClaimsTwoDaysAndThenTurnsItsButtonOff()
        {
            var exceptions = _start.Exceptions.Count;
            DailyRewardJobTests.EnterStation(_start);
            var window = ExampleStart.DailyReward;
            for (int claimed = 0; claimed < 2;)
            {
                var today = ClientCache.DailyRewardController.GetCurrentDayReward() as DailyResourceRewardData;
                if (today != null && today.Status == DailyRewardStatus.CurrentlyAvailable)
                {
                    var daily = ExampleStart.Server.State.DailyReward;
                    var claimedBefore = daily.RewardsClaimed.Count(c => c);
                    OpenDailyReward();
                    Assert.True(window.ClaimButton.isEnabled);
                    Assert.Equal("Daily reward", window.Header.text);

                    window.RedeemReward();

                    Assert.True(ExampleStart.TickUntil(() => daily.RewardsClaimed.Count(c => c) > claimedBefore, 90), "the server did not take the claim");
                    // Both add the reward up to the station's storage.
                    Assert.Equal(Server(today.RewardType), Client(today.RewardType));
                    Assert.False(window.ClaimButton.isEnabled);
                    window.gameObject.SetActive(false);
                    claimed++;
                    if (claimed == 2)
                    {
                        break;
                    }
                }
                DailyRewardJobTests.NextDay();
            }
            // The mistake: the window opened again on a claimed day offers no claim.
            OpenDailyReward();
            Assert.False(window.ClaimButton.isEnabled);
            window.gameObject.SetActive(false);
            Assert.Equal(exceptions, _start.Exceptions.Count);
            _start.AtGalaxyMap();
        }

        // The station's achievement button's window: two reached tiers claimed with their entries' claim
        // buttons; an achievement short of its tier shows no claim button.
        [Fact]
        public void TheAchievementWindowClaimsTwoReachedTiers()
        {
            var exceptions = _start.Exceptions.Count;
            DailyRewardJobTests.EnterStation(_start);
            var server = ExampleStart.Server.State;
            var (gems, serverGems) = (ClientCache.OwnPlayer.Gems, server.Player.Gems);
            ExampleStart.AchievementButton.Display();
            var window = UnityEngine.Object.FindObjectOfType<AchievementDisplayer>();
            var entries = window.Collection.GetAllEntries().Cast<AchievementEntry>().ToArray();
            var rewards = 0;
            foreach (var type in new[] { AchievementType.LootXPlastic, AchievementType.LootXAlloy })
            {
                var entry = entries.Single(e => e.GetData().Type == type);
                Assert.True(entry.ClaimButton.gameObject.activeSelf);
                var reward = entry.GetData().RewardAmount;

                EventDelegate.Execute(entry.ClaimButton.onClick);

                var achievement = server.Achievements.Single(a => a.Type == type);
                Assert.True(ExampleStart.TickUntil(() => achievement.ClaimedTiers != AchievementClaimStatus.NoneClaimed, 90), "the server did not take the claim");
                rewards += reward;
                Assert.False(entry.ClaimButton.gameObject.activeSelf);
            }
            Assert.True(rewards > 0);
            Assert.Equal(gems + rewards, ClientCache.OwnPlayer.Gems);
            Assert.Equal(serverGems + rewards, server.Player.Gems);
            // The mistake: an achievement short of its tier has no claim button to press.
            Assert.False(entries.Single(e => e.GetData().Type == AchievementType.DefeatOverseer).ClaimButton.gameObject.activeSelf);
            window.gameObject.SetActive(false);
            Assert.Equal(exceptions, _start.Exceptions.Count);
            _start.AtGalaxyMap();
        }

        // An achievement past its last mark, its tiers claimed one by one with its entry's claim
        // button: the badge keeps counting it while a tier is left, and the last tier shows full.
        [Fact]
        public void TheAchievementWindowClaimsEveryTierOfAnAchievement()
        {
            var exceptions = _start.Exceptions.Count;
            DailyRewardJobTests.EnterStation(_start);
            var server = ExampleStart.Server.State;
            const AchievementType type = AchievementType.LootXExo;
            var marks = Common.Constants.Conf.Instance.GetAchievementConstant(type).TierMarks;
            // The player looted exo up to the last mark, on both sides.
            var achievement = new CommonData.EntityCommons.AchievementCommon { Type = type, Progress = marks.Last() };
            server.Achievements = server.Achievements.Concat(new[] { achievement }).ToArray();
            ClientCache.AchievementController.UpdateProgress(type, marks.Last());
            var badge = ExampleStart.AchievementButton.TotalCountLabel;
            var unclaimed = ClientCache.AchievementController.GetUnclaimedAchievementCount();
            Assert.Equal(unclaimed.ToString("#"), badge.text);
            ExampleStart.AchievementButton.Display();
            var window = UnityEngine.Object.FindObjectOfType<AchievementDisplayer>();
            var entry = window.Collection.GetAllEntries().Cast<AchievementEntry>().Single(e => e.GetData().Type == type);

            for (int tier = 1; tier < marks.Length; tier++)
            {
                EventDelegate.Execute(entry.ClaimButton.onClick);
                Assert.True(ExampleStart.TickUntil(() => (int)achievement.ClaimedTiers == tier, 90), "the server did not take the claim");
                ExampleStart.Tick(2);
                // The mistake: the badge counted one fewer while the next tier was still to claim.
                Assert.Equal((tier < marks.Length - 1 ? unclaimed : unclaimed - 1).ToString("#"), badge.text);
            }
            // The mistake: the last tier claimed, the window threw past the last mark.
            Assert.False(entry.ClaimButton.gameObject.activeSelf);
            Assert.Equal(marks.Last() + "/" + marks.Last(), entry.CurrentProgress.text);
            window.gameObject.SetActive(false);
            Assert.Equal(exceptions, _start.Exceptions.Count);
            _start.AtGalaxyMap();
        }

        // An achievement as the achievement window shows it from the client's cache (its tier, its
        // progress toward the next, whether it may be claimed), as the server's state holds it.
        internal static void SameAchievement(AchievementType type)
        {
            var client = ClientCache.AchievementController.GetAchievements().Single(a => a.Type == type);
            var server = ExampleStart.Server.State.Achievements.FirstOrDefault(a => a.Type == type) ?? new CommonData.EntityCommons.AchievementCommon { Type = type };
            var logic = new AchievementLogic((int)server.ClaimedTiers, server.Progress, type);
            Assert.Equal(((int)type, logic.GetCurrentTierBasedOnClaimed(), logic.GetCurrentProress(), logic.CanClaim()), ((int)type, client.CurrentTier, client.CurrentProgress, client.IsClaimable));
        }

        // A new day's tasks advanced by play in the station: the session's minute, a collector
        // gathered (twice: the second counts nothing) and a chat post; the third completion earns
        // the bronze chest, claimed with the task window's chest button.
        [Fact]
        public void PlayCompletesThreeTasksAndTheTaskWindowOpensTheChest()
        {
            var exceptions = _start.Exceptions.Count;
            var controller = Utility.Generic.Singleton<DailyTaskController>.Instance;
            var server = ExampleStart.Server;
            var today = DailiesLogic.GetGameDay(DateTime.UtcNow);
            Func<DailyTaskType, bool> done = type => controller.CurrentDailyTasks.Single(t => t.TaskConstant.DailyTaskType == type).IsCompleted;
            Func<DailyTaskType, int> counted = type => server.DailyTasks.Where(t => t.Date == today && t.TaskType == (int)type).Sum(t => t.CompletionCount);
            // The day's play time alike on both sides, the scores before the reset.
            DailyRewardJobTests.EnterStation(_start);
            Assert.True(ExampleStart.TickUntil(() => controller.CurrentDailyTasks.Length == 5 && done(DailyTaskType.PlayXMinutes) == counted(DailyTaskType.PlayXMinutes) > 0, 2400));
            var (score, serverScore) = (ClientCache.OwnPlayer.Score, server.State.Player.Score);
            NewTaskDay(_start);

            Assert.True(ExampleStart.TickUntil(() => done(DailyTaskType.PlayXMinutes), 2400), "the play time did not count");
            var collector = BuildingSystem.Building.BuildingManager.instance.GetBuildingWithId(new Guid("5f0c6a52-2d3e-4b8e-9a61-0c2f3d4e5a20"));
            collector.GetComponent<BuildingSystem.Building.ResourceCollector>().Collect();
            Assert.True(ExampleStart.TickUntil(() => counted(DailyTaskType.UniqueBuildingHarvest) == 1 && counted(DailyTaskType.PlayXMinutes) == 1, 90), "the server did not count the harvest and the play time");
            Assert.True(done(DailyTaskType.UniqueBuildingHarvest));
            // The mistake: the same collector gathered again counts nothing more.
            var requests = server.UniqueDailyTasks.Count;
            collector.GetComponent<BuildingSystem.Building.ResourceCollector>().Collect();
            ExampleStart.Tick(15);
            Assert.Equal(1, counted(DailyTaskType.UniqueBuildingHarvest));
            Assert.Equal(requests, server.UniqueDailyTasks.Count);
            Assert.Equal(2, controller.CompletedCount);

            var global = UnityEngine.Object.FindObjectOfType<LpClient.ChatSystem.ChatSystemCompositionRoot>().GlobalChannelDisplayer;
            global.InputText = "Third task of the day";
            global.SendChat();
            Assert.True(ExampleStart.TickUntil(() => counted(DailyTaskType.PostToChat) == 1 && controller.ChestCommons.Any(c => c.ChestType == ChestType.DailyTaskBronze), 90), "no bronze chest");
            Assert.Equal(ClientCache.OwnPlayer.Score - score, server.State.Player.Score - serverScore);
            Assert.True(server.State.Player.Score > serverScore);
            // The achievements of the tasks done and of their points show the server's progress.
            foreach (var a in server.State.Achievements.Where(a => a.Type == AchievementType.DoDailyTask || a.Type == AchievementType.GainAchievementPoints))
            {
                Assert.Equal(new AchievementLogic((int)a.ClaimedTiers, a.Progress, a.Type).GetCurrentProress(), ClientCache.AchievementController.GetAchievements().Single(e => e.Type == a.Type).CurrentProgress);
            }

            // The task button's notice of the new completions, off once its window is opened.
            var button = ExampleStart.DailyTaskButton;
            Assert.True(button.NewCompletionNotice.gameObject.activeSelf);
            EventDelegate.Execute(button.GetComponent<UIButton>().onClick);
            Assert.False(button.NewCompletionNotice.gameObject.activeSelf);
            var window = ExampleStart.DailyTasks;
            Assert.True(window.gameObject.activeSelf);
            Assert.Contains(window.TaskEntries, e => e.TaskDescription.text == "Win 2 attacks in a row");
            Assert.True(window.ChestEntries[0].RedeemButton.isEnabled);
            Assert.False(window.ChestEntries[1].RedeemButton.isEnabled);
            var chest = controller.ChestCommons.Single(c => c.ChestType == ChestType.DailyTaskBronze);
            var credit = new ChestLogic(chest.ChestId, chest.PlanetLevel, chest.ChestType).RewardsData.Where(r => r.RewardType == RewardType.Credit).Sum(r => r.Amount);
            var (clientCredit, serverCredit) = (ClientCache.OwnPlayer.Credit, server.State.Player.Credit);

            window.ChestEntries[0].RedeemChest();
            UnityEngine.Object.FindObjectOfType<UIRevamped.RedeemChest.RedeemChestDisplayer>().Confirm();

            Assert.True(ExampleStart.TickUntil(() => chest.IsRedeemed, 90), "the server did not open the chest");
            ExampleStart.Tick(2);
            Assert.Equal(serverCredit + credit, server.State.Player.Credit);
            Assert.Equal(clientCredit + credit, ClientCache.OwnPlayer.Credit);
            window.gameObject.SetActive(false);
            Assert.Equal(exceptions, _start.Exceptions.Count);
            _start.AtGalaxyMap();
        }

        // The day's reset in the station, nothing done yet: the day's tasks started anew on both
        // sides (returns the game day).
        internal static string NewTaskDay(GalaxyMapStart start)
        {
            var controller = Utility.Generic.Singleton<DailyTaskController>.Instance;
            var server = ExampleStart.Server;
            DailyRewardJobTests.EnterStation(start);
            Assert.True(ExampleStart.TickUntil(() => controller.CurrentDailyTasks.Length == 5, 90), "the daily tasks did not start");
            var today = DailiesLogic.GetGameDay(DateTime.UtcNow);
            foreach (var record in server.DailyTasks.Where(t => t.Date == today).ToArray())
            {
                server.DailyTasks.Remove(record);
            }
            foreach (var earned in server.DailyTaskChestsEarned.Keys.Where(k => k.StartsWith(today)).ToArray())
            {
                server.DailyTaskChestsEarned.Remove(earned);
            }
            foreach (var record in server.UniqueDailyTasks.Where(t => t.Key == today).ToArray())
            {
                server.UniqueDailyTasks.Remove(record);
            }
            start.AtGalaxyMap();
            DailyTaskTimer.Instance.RaiseTimerFinished();
            DailyRewardJobTests.EnterStation(start, true);
            Assert.True(ExampleStart.TickUntil(() => controller.CurrentDailyTasks.Length == 5, 90), "the day's tasks did not start");
            return today;
        }

        // Opens the daily reward window with the station's daily reward button, which marks the
        // day's reward viewed.
        static void OpenDailyReward()
        {
            var button = UnityEngine.Object.FindObjectOfType<LpClient.GUI.DailyRewardUI.DailyRewardButton>();
            Assert.True(button.gameObject.activeInHierarchy);
            EventDelegate.Execute(button.GetComponent<UIButton>().onClick);
            Assert.True(ExampleStart.DailyReward.gameObject.activeSelf);
            Assert.False(button.NewRewardContainer.gameObject.activeSelf);
        }

        static int Client(RewardType type)
        {
            var player = ClientCache.OwnPlayer;
            switch (type)
            {
                case RewardType.Credit: return player.Credit;
                case RewardType.Plastic: return player.Plastic;
                case RewardType.Alloy: return player.Alloy;
                case RewardType.Exo: return player.Exo;
                case RewardType.Gem: return player.Gems;
                default: throw new ArgumentException(type.ToString());
            }
        }

        static int Server(RewardType type)
        {
            var player = ExampleStart.Server.State.Player;
            switch (type)
            {
                case RewardType.Credit: return player.Credit;
                case RewardType.Plastic: return player.Plastic;
                case RewardType.Alloy: return player.Alloy;
                case RewardType.Exo: return player.Exo;
                case RewardType.Gem: return player.Gems;
                default: throw new ArgumentException(type.ToString());
            }
        }
    }
}
