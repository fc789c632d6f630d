/*
 * Unit tests check game rules against a small fixed configuration: building and training timers,
 * gem pricing, shortfalls of resources, level limits, chat filtering, event wins, daily tasks, one
 * combat hit, corrosion, XML round trips of configuration types and a failed blob listing. The
 * constructor installs the shared configuration before each test, and the combat test replaces it
 * with one of its own. Most expected numbers are worked out from the marks in that configuration,
 * so changing a mark means changing the asserts that depend on it.
 */
using System;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Serialization;
using BestHTTP;
using Combat;
using Combat.Army;
using Combat.Units;
using Common.Constants;
using Common.Constants.Event;
using Common.Enum;
using Common.Logic;
using Common.MathUtils.FixedPointMath;
using Common.TextFilters;
using Common.Utilities;
using CommonData.EntityCommons;
using CommonData.TypeEnums;
using CommonData.TypeEnums.DailyTasks;
using CommonData.TypeEnums.Events;
using LpClient.AzureStorage;
using LpClient.AzureStorage.Login;
using Xunit;

namespace LpClient.Tests
{
    // Conf is one static for the whole program, so every test that sets it runs in this collection.
    [Collection("Conf")]
    public class RulesTests
    {
        /// <summary>
        /// A fixed UTC instant that serves as the start of every timer, so elapsed times and their
        /// prices never depend on the clock.
        /// </summary>
        static readonly DateTime Now = new DateTime(2026, 3, 1, 12, 0, 0, DateTimeKind.Utc);

        /// <summary>
        /// xUnit builds a new instance for each test, so this configuration is set again before
        /// every test, even after a test has replaced it.
        /// </summary>
        public RulesTests()
        {
            // With these marks one gem buys 60 seconds, 100 credits or 10 material, which is the
            // basis of the gem counts asserted below.
            Conf.SetConfiguration(new Configuration
            {
                // 0..3600 s cost 0..60 gems; 100 credits or 10 material cost a gem
                GemConversionConstant = new GemConversionConstant
                {
                    TimeCostMarks = new[] { 0, 60 }, TimeValueMarks = new[] { 0, 3600 },
                    CreditCostMarks = new[] { 0, 10 }, CreditValueMarks = new[] { 0, 1000 },
                    MaterialCostMarks = new[] { 0, 10 }, MaterialValueMarks = new[] { 0, 100 },
                    BuildingInstantSpeedupTimeSeconds = 300,
                },
                Buildings = new[] { new BuildingConstant { Type = BuildingType.Gun, UpgradeTime = new[] { 0, 1800, 3600 }, XPReward = new[] { 0, 10, 25 } } },
                Units = new[] { new UnitConstant { Type = UnitType.BasicSoldierBot, BuildTime = new[] { 0, 120, 600 } } },
                StringLengthConstant = new StringLengthConstant { ChatMessageMaxLength = 20 },
                EventConstant = new EventConstant { EventSubTypes = new[] { new EventSubTypeConstant { EventSubType = EventSubType.Cluster, EventLengthSeconds = 3600, EventHealth = 1000 } } },
                DailyTasksConstant = new DailyTasksConstant
                {
                    DailyTasks = new[]
                    {
                        new DailyTaskConstant { DailyTaskType = DailyTaskType.WinAttack, RewardCategory = DailyTaskRewardCategory.Reward10, CompletionsNeeded = 3 },
                        new DailyTaskConstant { DailyTaskType = DailyTaskType.AttackUniquePlayer, RewardCategory = DailyTaskRewardCategory.Reward25, CompletionsNeeded = 1, TaskDeactivationDate = new DateTime(2000, 1, 1) },
                    },
                },
            });
        }

        [Fact]
        public void AnUpgradeFinishesOnTimeRaisesTheLevelAndGivesItsXp()
        {
            // The player starts at 100 XP, so the asserted 125 shows that the reward for the level
            // reached, XPReward[2] = 25, was added.
            var player = new PlayerCommon { TotalXP = 100 };
            var gun = new BuildingCommon { Type = (byte) BuildingType.Gun, Level = 1, IsUpgrading = true, UpdateTimeStamp = Now };
            var finished = 0;

            // UpgradeTime[1] = 1800 s for level 1, so at 1799 s one second is left and the
            // completion callback must not run.
            BuildingConstructionLogic.CheckBuildings(new[] { gun }, Now.AddSeconds(1799), b => finished++);
            Assert.Equal(0, finished);
            Assert.Equal(TimeSpan.FromSeconds(1), BuildingConstructionLogic.GetTimeLeft(gun, Now.AddSeconds(1799)));

            // At exactly 1800 s the upgrade counts as finished, and the callback finalizes it: the
            // level goes from 1 to 2, the upgrading flag clears and the XP is paid.
            BuildingConstructionLogic.CheckBuildings(new[] { gun }, Now.AddSeconds(1800), b => BuildingConstructionLogic.FinalizeConstruction(player, b, Now.AddSeconds(1800)));
            Assert.Equal(2, gun.Level);
            Assert.False(gun.IsUpgrading);
            Assert.Equal(125, player.TotalXP);
        }

        [Fact]
        public void SpeedingUpABuildingIsFreeUpToTheThresholdThenPricedByTimeLeft()
        {
            var gun = new BuildingCommon { Type = (byte) BuildingType.Gun, Level = 1, UpdateTimeStamp = Now };

            // At 1500 s there are 300 s left, which does not exceed
            // BuildingInstantSpeedupTimeSeconds (300), so the speed-up is free.
            Assert.Equal(0, BuildingConstructionLogic.GetSpeedUpCost(gun, Now.AddSeconds(1500)));
            // At the start there are 1800 s left, and 1800 / 3600 × 60 gives 30 gems.
            Assert.Equal(30, BuildingConstructionLogic.GetSpeedUpCost(gun, Now));
            // past the last mark the curve goes on along its last segment
            Assert.Equal(90, new Common.Logic.GemConversion.GemConversionLogic().TimeSecondsToGem(5400));
        }

        [Fact]
        public void ResourcesThePlayerLacksAreChargedInGemsAndASurplusDoesNotOffsetThem()
        {
            // Shortfalls are credits 1000 − 600 = 400, which cost 4 gems, and alloy 50 − 0 = 50,
            // which cost 5 gems; the 400 spare plastic does not reduce them.
            var player = new PlayerCommon { Credit = 600, Plastic = 500, Alloy = 0 };
            var cost = new ResourceGroupCommon { Credit = 1000, Plastic = 100, Alloy = 50 };

            var expendables = ExpendablesLogic.SolveExpendables(cost, player);

            // The resource part is what the player can pay from stock, capped at what he holds:
            // all 600 credits, the full 100 plastic and no alloy.
            Assert.Equal(600, expendables.ResourceGroupCommon.Credit);
            Assert.Equal(100, expendables.ResourceGroupCommon.Plastic);
            Assert.Equal(0, expendables.ResourceGroupCommon.Alloy);
            Assert.Equal(4 + 5, expendables.Gems);
        }

        [Fact]
        public void TrainingAUnitTakesItsBuildTimeAndAnInstantFinishPaysForTheRest()
        {
            // BuildTime[2] = 600 s for level 2, so training that starts at Now ends 10 minutes
            // later.
            var unit = new UnitCommon { Type = (byte) UnitType.BasicSoldierBot, Level = 2, IsBuilding = true, BuildTimeStamp = Now };

            Assert.Equal(Now.AddMinutes(10), UnitTrainingCalculator.GetTrainingCompletionTimeStamp(unit));
            // At 300 s, 300 s of the 600 are left, which costs 5 gems.
            Assert.Equal(5, UnitTrainingCalculator.GetGemCostForSpeedUp(new[] { unit }, Now.AddSeconds(300)));
            // each unit's own charge is the time left of its training at the instant finish
            Assert.Equal(5, UnitTrainingCalculator.GetInstantCompleteCost(unit, Now.AddSeconds(300)));
            // Asked 60 s before training starts, the time left is 660 s, which costs 11 gems.
            Assert.Equal(11, UnitTrainingCalculator.GetInstantCompleteCost(unit, Now.AddSeconds(-60)));
            // A unit that is not training has nothing left to finish, so its instant cost is 0.
            unit.IsBuilding = false;
            Assert.Equal(0, UnitTrainingCalculator.GetInstantCompleteCost(unit, Now));
        }

        [Fact]
        public void TheLevelRequiredIsTheFirstLimitAboveTheCount()
        {
            // The result is the index of the first limit greater than the count: 0 gives index 0
            // (limit 1), 3 gives index 2 (limit 5), and 9 passes every limit and gives the array
            // length 3.
            var limits = new[] { 1, 3, 5 };
            Assert.Equal(0, LevelLimitLogic.GetLevelRequired(0, limits));
            Assert.Equal(2, LevelLimitLogic.GetLevelRequired(3, limits));
            Assert.Equal(3, LevelLimitLogic.GetLevelRequired(9, limits));
        }

        [Fact]
        public void AChatMessageIsCheckedForLengthAndItsProfanitiesOfTheLanguageMasked()
        {
            // The filter holds global words plus one list per language, and an English chat filter
            // draws on the global and English lists only.
            FilterFactory.Instance.Initialize(new StringFilterConstant
            {
                GlobalProfanities = new[] { "darn" },
                LanguageFilterConstants = new[]
                {
                    new LanguageFilterConstant { Language = Language.English, Profanities = new[] { "heck" } },
                    new LanguageFilterConstant { Language = Language.Finnish, Profanities = new[] { "hups" } },
                },
            });
            var filter = FilterFactory.Instance.CreateChatFilter(Language.English);

            // A message of only whitespace is refused, and so is one of 21 characters, one more
            // than ChatMessageMaxLength 20.
            Assert.False(filter.CheckIfValid("   "));
            Assert.False(filter.CheckIfValid(new string('a', 21)));
            Assert.True(filter.CheckIfValid("hi"));
            // Matches ignore case, and each matched word becomes as many asterisks as it has
            // letters; "hups" stays because it is only on the Finnish list, and "darning" stays
            // because only whole words are masked.
            Assert.Equal("**** you, ****! hups darning", filter.CleanMessage("darn you, HECK! hups darning"));
        }

        [Fact]
        public void ABigEventIsWonOnlyWhenDoneWithEnoughDamageOthersByTheirInstance()
        {
            // A Big event counts as won only when it is done and its damage reaches the Cluster
            // EventHealth of 1000, so 999 fails and so does 5000 on an event that is not done.
            Assert.True(EventLogic.CheckIfEventWon(new EventDataCommon { EventType = EventType.Big, IsDone = true, Damage = 1000 }, EventSubType.Cluster));
            Assert.False(EventLogic.CheckIfEventWon(new EventDataCommon { EventType = EventType.Big, IsDone = true, Damage = 999 }, EventSubType.Cluster));
            Assert.False(EventLogic.CheckIfEventWon(new EventDataCommon { EventType = EventType.Big, IsDone = false, Damage = 5000 }, EventSubType.Cluster));
            // An Ffa event takes its result from IsInstanceWon alone.
            Assert.True(EventLogic.CheckIfEventWon(new EventDataCommon { EventType = EventType.Ffa, IsInstanceWon = true }, EventSubType.Cluster));
        }

        [Fact]
        public void ADailyTaskCountsAndScoresOnceCompletedEnoughTimesWhileItIsActive()
        {
            // Both tasks meet their CompletionsNeeded, but the configured AttackUniquePlayer task
            // stopped on a date long before Now, so only WinAttack counts and scores its reward of
            // 10.
            var tasks = new[]
            {
                new PlayerDailyTaskCommon { TaskType = (int) DailyTaskType.WinAttack, RewardCategory = 10, CompletionCount = 3 },
                new PlayerDailyTaskCommon { TaskType = (int) DailyTaskType.AttackUniquePlayer, RewardCategory = 25, CompletionCount = 1 },
            };

            var completion = DailiesLogic.SolveTaskCompletionData(tasks);
            Assert.Equal(1, completion.CompletedCount);
            Assert.Equal(10, completion.Score);

            // Two completions fall below the 3 that WinAttack needs, so no task is complete.
            tasks[0].CompletionCount = 2;
            Assert.Equal(0, DailiesLogic.SolveTaskCompletionData(tasks).CompletedCount);
        }

        // A corroder of 30 damage, its station's defence boost adding half, hits a soldier of 100
        // standing in its range (no corrosion over time), both built as their factories build them:
        // the hit takes the boosted 45.
        [Fact]
        public void ACorrodersHitDealsItsDamageWithTheStationsDefenceBoost()
        {
            // This configuration replaces the shared one for this test only;
            // DamageBoostPercentage[1] = 50 is the half added by the station's boost.
            Conf.SetConfiguration(new Configuration
            {
                BoostConstant = new BoostConstant { DefenceBoostConstant = new DefenceBoostConstant { DamageBoostPercentage = new[] { 0, 50 } } },
                BoonSystemConstant = new BoonSystemConstant(),
                Buildings = new[] { new BuildingConstant { Type = BuildingType.Corroder, MaxHealth = new[] { 600, 600 }, SizeX = 1, SizeY = 1, Damage = new[] { 30, 30 }, FireRate = new[] { 1f, 1f }, Range = new[] { 4f, 4f }, MinRange = new[] { 0f, 0f }, HitChancePercentage = 100, OvertimeDamage = new[] { 0, 0 } } },
                Units = new[] { new UnitConstant { Type = UnitType.BasicSoldierBot, Health = new[] { 100, 100 }, Damage = new[] { 9, 9 }, FireRate = 1, Range = new[] { 3f, 3f }, Speed = 2 } },
            });
            // The views are inert, and the managers are wired together as the game wires them, so
            // unit and building run their real logic.
            var random = new RandomGenerator();
            var army = new ArmyData();
            var actions = new ArmyActionsManager(army);
            var grid = new GridManager();
            var mines = new MineManager(InertView.Of<IAttackBuildingManagerView>(), actions);
            var buildings = new CombatBuildingManager(InertView.Of<IAttackBuildingManagerView>(), null, grid, mines, null);
            var squadData = new SquadData();
            var squad = new SquadManager(InertView.Of<ISquadView>(), InertView.Of<IArmySpawner>(), new InitialBoostCalculator(), Guid.NewGuid(), squadData, new SquadControl(InertView.Of<ISquadView>(), squadData, buildings, army));
            // The squad is added to the army's deployed list before the unit is created from it.
            army.Deployed.Add(squad);
            var unit = new UnitFactory(new ProjectileManager(actions), grid, buildings, actions, mines, random)
                .Create(InertView.Of<IUnitView>(), squad, new UnitCommon { Id = Guid.NewGuid(), Type = (byte) UnitType.BasicSoldierBot, Level = 1 });
            squadData.Units.Add(unit);
            unit.Initialize(new InitialBoostCalculator());
            // The unit is placed and deployed at (2, 0), and a single short deploy update follows.
            unit.UnitDeploy.SetStartingPosition(new FVector(2, 0));
            unit.UnitDeploy.Initialize(new FVector(2, 0), new FVector(2, 0));
            unit.UnitDeploy.OnUpdate(new FInt(0.02f));

            var model = new BuildingModel(new BuildingCommon { Id = Guid.NewGuid(), Type = (byte) BuildingType.Corroder, Level = 1 });
            var corroder = new DefenceBuilding(InertView.Of<IBuildingView>(), model, new BuildingHealth(InertView.Of<IBuildingHealthView>(), model), actions,
                new CorroderShoot(InertView.Of<ICorroderShootView>(), new ProjectileManager(actions), model, actions, null, random), new Shield(InertView.Of<IShieldView>(), model), random);
            // A DefenceBoostLevels entry of 1 selects the 50 percent boost configured above.
            corroder.Initialize(new InitialBoostCalculator(new PlayerAttackStartCommon { DefenceBoostLevels = new[] { 1 } }));
            // Updates of 0.1 s run until the first hit lands, at most 100 of them (10 s), so the
            // assert measures exactly one hit: 100 − 45 = 55.
            for (var i = 0; i < 100 && unit.Health.CurrentHealth == 100; i++)
                corroder.OnUpdate(new FInt(0.1f));
            Assert.Equal(55, unit.Health.CurrentHealth);
        }

        // A corrosion that always takes hold, 10 damage a second for 3 seconds, on a unit of 100.
        [Fact]
        public void OneCorrosionHitDealsItsDamageOnceEachIntervalUntilItRunsOut()
        {
            var health = new Health(InertView.Of<IHealthView>(), Guid.NewGuid());
            health.SetOriginalHealth(100);
            var corrosion = new Corrosion(InertView.Of<IUnitColorEffect>(), health, new RandomGenerator());

            // The arguments are a 3 s duration, a 1 s interval, 10 damage and a 100 percent
            // chance.
            corrosion.StartCorrosion(new FInt(3), new FInt(1), 10, 100);
            corrosion.OnUpdate(new FInt(0.5f));
            corrosion.OnUpdate(new FInt(0.5f));
            // Two half-second updates make up one interval, so one tick of 10 has landed.
            Assert.Equal(90, health.CurrentHealth);
            // These ten updates add 5 s, but the corrosion runs for only 3 s, so just two more
            // ticks land, giving 70.
            for (var i = 0; i < 10; i++)
                corrosion.OnUpdate(new FInt(0.5f));
            Assert.Equal(70, health.CurrentHealth);
        }

        /// <summary>
        /// Writes the value as XML in memory and reads it back, the round trip that configuration
        /// data goes through.
        /// </summary>
        static T SavedAndLoaded<T>(T config)
        {
            var serializer = new XmlSerializer(typeof(T));
            var text = new StringWriter();
            serializer.Serialize(text, config);
            return (T) serializer.Deserialize(new StringReader(text.ToString()));
        }

        [Fact]
        public void AConfigDateSavedAndLoadedAgainKeepsItsDay()
        {
            var task = new DailyTaskConstant { DailyTaskType = DailyTaskType.WinAttack, TaskActivationDate = new DateTime(2026, 3, 1, 12, 0, 0) };

            // The time of day is lost in the round trip, and the loaded value is midnight of the
            // same day.
            Assert.Equal(new DateTime(2026, 3, 1), SavedAndLoaded(task).TaskActivationDate);
        }

        [Fact]
        public void AConfigFractionSavedWhereTheCultureUsesADecimalCommaLoadsTheSameValue()
        {
            var culture = CultureInfo.CurrentCulture;
            var decimalComma = (CultureInfo) CultureInfo.InvariantCulture.Clone();
            decimalComma.NumberFormat.NumberDecimalSeparator = ",";
            // A culture that writes numbers with a decimal comma is set for the thread, and the
            // finally block puts the old one back so later tests do not run under it.
            CultureInfo.CurrentCulture = decimalComma;
            try
            {
                var loaded = SavedAndLoaded(new BuildingConstant { Type = BuildingType.Gun, ShieldRadius = 1.5f, Range = new[] { 2.5f, 3f } });

                Assert.Equal(1.5f, loaded.ShieldRadius);
                Assert.Equal(new[] { 2.5f, 3f }, loaded.Range);
            }
            finally
            {
                CultureInfo.CurrentCulture = culture;
            }
        }

        // Blob storage on this machine that answers every request with 404.
        class LoopbackLogin : AzureStorageLogin
        {
            /// <summary>
            /// The port that BlobEndPoint points at, set before the connection is made.
            /// </summary>
            public int Port;
            public override string Account { get { return "account"; } }
            public override string Container { get { return "container"; } }
            public override bool IsContainerPublic { get { return true; } }
            public override string BlobEndPoint { get { return "http://127.0.0.1:" + Port + "/"; } }
        }

        [Fact]
        public void AFailedBlobListingReachesItsCallerOnceAsNoList()
        {
            // A listener on port 0 gets a free port from the system; it is stopped again so that
            // the HttpListener can use that port.
            var free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            var login = new LoopbackLogin { Port = ((IPEndPoint) free.LocalEndpoint).Port };
            free.Stop();
            var server = new HttpListener();
            server.Prefixes.Add(login.BlobEndPoint);
            server.Start();
            var requests = 0;
            // The background loop answers every request with 404 and counts it.
            Task.Run(async () =>
            {
                while (server.IsListening)
                {
                    var context = await server.GetContextAsync();
                    Interlocked.Increment(ref requests);
                    context.Response.StatusCode = 404;
                    context.Response.Close();
                }
            });
            try
            {
                var answers = 0;
                var list = new System.Collections.Generic.Dictionary<string, string>();
                // The callback records each answer and the dictionary it was given.
                new AzureBlobStorageConnection(login).ListBlobs(l => { answers++; list = l; });
                // BestHTTP hands over finished requests in HTTPManager.OnUpdate, so it is pumped
                // here for about a second.
                for (var i = 0; i < 100; i++)
                {
                    HTTPManager.OnUpdate();
                    Thread.Sleep(10);
                }

                // A single callback, a null list and a single request show that the 404 was
                // reported once as no list and was not retried.
                Assert.Equal(1, answers);
                Assert.Null(list);
                Assert.Equal(1, requests);
            }
            finally
            {
                server.Close();
            }
        }
    }
}
