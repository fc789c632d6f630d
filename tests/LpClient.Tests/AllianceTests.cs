/*
 * Checks the shared alliance, station, chest, event and relic rules against a small configuration
 * that is installed before every test. Each expected number below is worked out from that
 * configuration's arrays, not from game data. The constructor resets the static configuration for
 * each test through Conf.SetConfiguration. The one test that reads the clock swaps the static
 * TimeProvider.Current for a frozen one and puts the previous provider back in a finally block,
 * because every caller sees that provider.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.UnityPackages.Common.Logic;
using Common.Constants;
using Common.Constants.Event;
using Common.Logic;
using CommonData;
using CommonData.EntityCommons;
using CommonData.TypeEnums;
using CommonData.TypeEnums.Events;
using TimeProvider = SubServerCommon.Utilities.TimeProvider;
using Xunit;

namespace LpClient.Tests
{
    /// <summary>
    /// Being in the "Conf" collection keeps xUnit from running this class at the same time as other
    /// classes of that collection, which also depend on the static configuration.
    /// </summary>
    [Collection("Conf")]
    public class AllianceTests
    {
        /// <summary>
        /// This is the frozen instant that FixedTime reports. Deactivation and repair times are set
        /// relative to it, so the hour counts come out exact.
        /// </summary>
        static readonly DateTime Now = new DateTime(2026, 3, 1, 12, 0, 0, DateTimeKind.Utc);

        /// <summary>
        /// This clock always answers Now. It is installed only while the alliance-point costs are
        /// read.
        /// </summary>
        class FixedTime : TimeProvider
        {
            public override DateTime UtcNow => Now;
        }

        /// <summary>
        /// xUnit builds a new instance for each test, so this reset runs before every test and no
        /// test sees configuration left by another.
        /// </summary>
        public AllianceTests()
        {
            // Each per-level array is indexed by the alliance level. Level 0 gets 2 orbits, 1
            // relic slot, 1 station and 2 players. Level 1 gets 3 orbits, 2 relic slots, 2
            // stations and 3 players. AlliancePointsLostPerHour is indexed by the whole hours a
            // station has been deactivated.
            Conf.SetConfiguration(new Configuration
            {
                // two relic slots, then orbits of one station and two players: slots 2-4, 5-7, ...
                AllianceConstant = new AllianceConstant
                {
                    MinRadarLevelToJoinAlliance = 3, MaxRelic = 2, MaxStationPerOrbit = 1, MaxPlayerPerOrbit = 2,
                    Orbits = new[] { 2, 3 }, RelicSlots = new[] { 1, 2 }, StationSlots = new[] { 1, 2 }, PlayerSlots = new[] { 2, 3 },
                    AlliancePointsLostPerHour = new[] { 5, 10, 20 },
                },
                AllianceStations = new[]
                {
                    new AllianceStationConstant
                    {
                        // This is the only station type. It takes four repair hours at 100 an hour
                        // and an upgrade of 1000 of each resource. Overflowing plastic turns into
                        // alloy at 25%, and overflowing alloy turns into exo at 50%.
                        Type = AllianceStationType.AllianceBank, RepairTimeHours = new[] { 4f }, RepairCostPerHour = new[] { 100 },
                        UpgradeCost = new[] { new ResourceGroupConstant { Plastic = 1000, Alloy = 1000, Exo = 1000 } },
                        Contributions = new StationContributionConstant { PlasticToAlloyConversionPercentages = new[] { 25 }, AlloyToExoConversionPercentages = new[] { 50 } },
                    },
                },
                // plastic unlocks at planet level 1, credits at 0
                PlanetConstant = new PlanetConstant { ResourceCapacity = new[] { new ResourceGroupConstant { Credit = 1 }, new ResourceGroupConstant { Credit = 1, Plastic = 1 } } },
                ChestConstant = new ChestConstant
                {
                    BaseRewards = new[] { new ChestBaseRewardConstant { Multiplier = 1, BaseRewardTypes = new[] { new RewardTypeConstant { RewardType = RewardType.Credits, Amount = 1234 }, new RewardTypeConstant { RewardType = RewardType.Plastic, Amount = 400 } } } },
                    ChestTypes = new[] { new ChestTypeConstant { ChestType = ChestType.Rare, Slots = new[] { new ChestSlotConstant { Multiplier = 2, SlotContentChances = new[] { new RewardTypeConstant { RewardType = RewardType.Plastic, Amount = 100 }, new RewardTypeConstant { RewardType = RewardType.Credits } } } } } },
                },
                EventConstant = new EventConstant { EventSubTypes = new[] { new EventSubTypeConstant { EventSubType = EventSubType.Cluster, EventChests = new[] { new EventChestConstant { ChestType = ChestType.EventNormal, ParticipantCountNeeded = 0 }, new EventChestConstant { ChestType = ChestType.EventRare, ParticipantCountNeeded = 5 }, new EventChestConstant { ChestType = ChestType.Unique, ParticipantCountNeeded = 10 } } } } },
                RelicConstant = new RelicConstant { RelicTypes = new[] { new RelicTypeConstant { RelicType = RelicType.Order_Repair, AllianceCreditCompensationForSoldRelic = 300 } } },
            });
        }

        /// <summary>
        /// Builds a bare slot object. The sub type defaults to AllianceBank, so a Station made here
        /// counts as an ordinary station; only an explicit Relic sub type makes it a relic station.
        /// </summary>
        static NewGalaxyObjectCommon Object(GalaxyObjectType type, AllianceStationType subType = AllianceStationType.AllianceBank) =>
            new NewGalaxyObjectCommon { Type = (byte) type, SubType = (byte) subType };

        [Fact]
        public void AnAllianceTakesPlayersFromTheRadarLevelUpToTheSlotsOfItsLevelAndStationsServeTheirOwnOrbit()
        {
            // MinRadarLevelToJoinAlliance is 3, so a building at level 3 qualifies and one at
            // level 2 does not.
            Assert.True(AllianceLogic.PlayerCanHaveAlliance(new BuildingCommon { Level = 3 }));
            Assert.False(AllianceLogic.PlayerCanHaveAlliance(new BuildingCommon { Level = 2 }));

            // the search reads the alliance's level from its own object in slot 255
            var area = new Dictionary<byte, NewGalaxyObjectCommon> { { 255, new NewGalaxyObjectCommon { Type = (byte) GalaxyObjectType.Alliance, Level = 1 } }, { 3, Object(GalaxyObjectType.Player) }, { 4, Object(GalaxyObjectType.Player) } };
            // The alliance object in slot 255 is at level 1, where PlayerSlots allows three
            // players. Slots 3 and 4 hold only two, so there is still room.
            Assert.False(AllianceOrbitCalculator.IsAlliancePlayerSlotsFull(area));
            area[6] = Object(GalaxyObjectType.Player);
            // Slot 6 adds a third player, which reaches the level-1 limit of three.
            Assert.True(AllianceOrbitCalculator.IsAlliancePlayerSlotsFull(area));

            // MaxRelic 2 makes slots 0 and 1 orbit 0. Each orbit after that has 1 station plus 2
            // players, which is 3 slots. So slots 2 to 4 are orbit 1 and slot 5 starts orbit 2.
            Assert.Equal(new[] { 0, 0, 1, 1, 1, 2 }, Enumerable.Range(0, 6).Select(AllianceOrbitCalculator.GetOrbitIndex));
            // Slot 4 and slot 2 both fall in orbit 1.
            Assert.True(AllianceOrbitCalculator.CheckThatPlayerAndStationOnSameOrbit(new AllianceStationCommon { GalaxySlotNumber = 4 }, new PlayerCommon { GalaxySlotNumber = 2 }));
            // Slot 5 is in orbit 2, while slot 4 is in orbit 1.
            Assert.False(AllianceOrbitCalculator.CheckThatPlayerAndStationOnSameOrbit(new AllianceStationCommon { GalaxySlotNumber = 5 }, new PlayerCommon { GalaxySlotNumber = 4 }));
        }

        [Fact]
        public void ALayoutKeepsToTheLevelsLimitsAndEachOrbitsCapsAndNewObjectsTakeTheFirstSlotTheirOrbitAllows()
        {
            // Slot 254 holds a relic outside the numbered relic slots. The level-0 check below
            // expects it not to count against the single relic slot that slot 0 already uses.
            var objects = new Dictionary<byte, NewGalaxyObjectCommon>
            {
                { 0, Object(GalaxyObjectType.Relic) }, { 254, Object(GalaxyObjectType.Relic) },
                { 2, Object(GalaxyObjectType.Station) }, { 3, Object(GalaxyObjectType.Player) },
                // a relic station counts toward no station limit
                { 5, Object(GalaxyObjectType.Station, AllianceStationType.Relic) },
            };
            // Level 0 allows one relic slot, one station and two orbits. The relic in 0, the
            // station in 2 and the player in 3 all fit.
            Assert.True(AllianceOrbitCalculator.CheckThatAreaIsValid(objects, 0, new byte[] { 0, 2, 5 }));

            // a relic beyond the level's relic slots (the next level has room for it), a second station on an orbit
            var twoRelics = new Dictionary<byte, NewGalaxyObjectCommon>(objects) { { 1, Object(GalaxyObjectType.Relic) } };
            // Relics in slots 0 and 1 are more than RelicSlots[0] = 1 allows.
            Assert.False(AllianceOrbitCalculator.CheckThatAreaIsValid(twoRelics, 0, new byte[0]));
            // RelicSlots[1] = 2 holds both relics.
            Assert.True(AllianceOrbitCalculator.CheckThatAreaIsValid(twoRelics, 1, new byte[] { 1 }));
            // Slots 2 and 4 are both in orbit 1, which goes over MaxStationPerOrbit = 1 even
            // though level 1 allows two stations.
            Assert.False(AllianceOrbitCalculator.CheckThatAreaIsValid(new Dictionary<byte, NewGalaxyObjectCommon>(objects) { { 4, Object(GalaxyObjectType.Station) } }, 1, new byte[] { 4 }));

            // orbit 1 has its station, so the next station opens orbit 2; a player still fits on orbit 1
            objects.Remove(5);
            // The station in slot 2 fills orbit 1's only station place, so the next station goes
            // to the first slot of orbit 2, which is slot 5.
            Assert.Equal(5, AllianceOrbitCalculator.FindFirstFreeSlot(objects, 1, GalaxyObjectType.Station));
            // Slot 3 is taken, so the first free player slot on orbit 1 is slot 4.
            Assert.Equal(4, AllianceOrbitCalculator.FindFirstFreeSlot(objects, 1, GalaxyObjectType.Player));
            // Level 0 allows one station and slot 2 already holds it. No slot qualifies, so the
            // call throws instead of returning a slot number.
            Assert.Throws<InvalidOperationException>(() => AllianceOrbitCalculator.FindFirstFreeSlot(objects, 0, GalaxyObjectType.Station));

            // a placed relic keeps its slot; one parked in 254 moves to a free relic slot once the level has one
            var parked = Guid.NewGuid();
            // GetRelicSlot finds a relic by its TargetId, so each relic gets its own id.
            objects[254].TargetId = parked;
            objects[0].TargetId = Guid.NewGuid();
            Assert.Equal(0, AllianceOrbitCalculator.GetRelicSlot(objects, objects[0].TargetId, 0));
            // At level 0 the only relic slot, slot 0, is taken, so the parked relic stays in slot
            // 254.
            Assert.Equal(254, AllianceOrbitCalculator.GetRelicSlot(objects, parked, 0));
            // Level 1 opens relic slot 1, which is free, so the parked relic moves there.
            Assert.Equal(1, AllianceOrbitCalculator.GetRelicSlot(objects, parked, 1));
        }

        [Fact]
        public void ADeactivatedStationCostsAlliancePointsByWholeHoursAndARepairIsPricedByItsTimeLeft()
        {
            // The current provider is kept so the finally block can restore it even if an
            // assertion fails.
            var previous = TimeProvider.Current;
            TimeProvider.Current = new FixedTime();
            try
            {
                // 119 minutes is one whole hour, which selects AlliancePointsLostPerHour[1] = 10.
                var station = new AllianceStationCommon { State = (byte) AllianceStationState.Deactivated, DeactivationTime = Now.AddMinutes(-119) };
                Assert.Equal(10, AlliancePointReducingLogic.GetAlliancePointsCostForCurrentHour(station));
                station.DeactivationTime = Now.AddHours(-30);
                // 30 hours runs past the three-entry array. The expected cost is the last entry,
                // 20.
                Assert.Equal(20, AlliancePointReducingLogic.GetAlliancePointsCostForCurrentHour(station));
                station.State = (byte) AllianceStationState.Active;
                // An active station costs nothing, however long ago its deactivation time was.
                Assert.Equal(0, AlliancePointReducingLogic.GetAlliancePointsCostForCurrentHour(station));
            }
            finally
            {
                TimeProvider.Current = previous;
            }

            // as the repair window shows it: 4 hours at 100 an hour, one hour done
            var repairing = new AllianceStationCommon { SubType = (byte) AllianceStationType.AllianceBank, State = (byte) StationState.BeingRepaired, RepairStartedTime = Now.AddHours(-1) };
            Assert.True(StationRepairLogic.CanBeRepaired(repairing));
            // The repair takes 4 hours in total and 1 has passed. The 3 hours left at 100 an hour
            // make 300. The time is passed in directly, so the restored clock doesn't matter here.
            Assert.Equal(300, StationRepairLogic.MaxAmount(repairing, Now));
            // An amount of 50 at 100 an hour buys half an hour, which is 1800 seconds.
            Assert.Equal(1800, StationRepairLogic.ConvertToSeconds(AllianceStationType.AllianceBank, 0, 50));
            // A station that is being repaired is expected to be unusable.
            Assert.False(StationLogic.CanBeUsed(repairing));
            repairing.State = (byte) StationState.AllianceOwned;
            // An owned station is no longer in repair, so it can't be repaired again, and it
            // becomes usable.
            Assert.False(StationRepairLogic.CanBeRepaired(repairing));
            Assert.True(StationLogic.CanBeUsed(repairing));
        }

        [Fact]
        public void DonatedPlasticOverflowsIntoAlloyAndTheUpgradeIsDoneWhenEveryBarIsFull()
        {
            // The AllianceBank sub type ties the contribution to that station's upgrade cost of
            // 1000 and its conversion percentages.
            var station = new AllianceStationCommon { SubType = (byte) AllianceStationType.AllianceBank };
            var logic = new StationContributionLogic(station);

            // 2500 plastic against a bar of 1000 overflows two full bars. Each overflowing bar
            // turns 25% of 1000 into 250 alloy. That leaves 500 plastic and 500 alloy.
            logic.IncreaseContributed(CurrencyType.Plastic, 2500);
            Assert.Equal(2, logic.GetConversionCount(CurrencyType.Plastic));
            var bars = logic.GetResourcesConvertedToBarValues();
            Assert.Equal((500, 500, 0), (bars.Plastic, bars.Alloy, bars.Exo));
            Assert.False(logic.IsUpgradeDone);

            // alloy over its bar turns into exo, and a full exo bar stops it
            logic.IncreaseContributed(CurrencyType.Alloy, 2500);
            bars = logic.GetResourcesConvertedToBarValues();
            Assert.Equal((500, 1000, 1000), (bars.Plastic, bars.Alloy, bars.Exo));
            // The exo bar is full, so more alloy can no longer convert.
            Assert.False(logic.CheckIfConverts(CurrencyType.Alloy, 1000));
            Assert.False(logic.IsUpgradeDone);
            // Plastic goes from 500 to 1000, which fills the last bar, so the upgrade is done.
            logic.IncreaseContributed(CurrencyType.Plastic, 500);
            Assert.True(logic.IsUpgradeDone);
        }

        [Fact]
        public void AChestRollsTheSameContentsForItsIdAndALockedResourceIsSwappedForAnUnlockedOne()
        {
            var chestId = Guid.NewGuid();
            // The second argument is the planet level. At level 0, ResourceCapacity[0] has no
            // plastic, so plastic counts as locked.
            var chest = new ChestLogic(chestId, 0, ChestType.Rare);

            // plastic is locked at planet level 0: the slot pays credits, 1234 x 2 rounded to two digits
            Assert.Equal(new[] { (RewardType.Credits, 2500) }, chest.RewardsData.Select(r => (r.RewardType, r.Amount)));
            // A chest built again from the same id, level and type must give the same rewards.
            Assert.Equal(chest.RewardsData.Select(r => (r.RewardType, r.Amount)), new ChestLogic(chestId, 0, ChestType.Rare).RewardsData.Select(r => (r.RewardType, r.Amount)));

            // The Cluster thresholds are 0, 5 and 10. Seven participants reach 5 but not 10, which
            // gives EventRare.
            Assert.Equal(ChestType.EventRare, EventChestLogic.SolveChestType(EventSubType.Cluster, 7));
            // Exactly 10 participants is enough for Unique.
            Assert.Equal(ChestType.Unique, EventChestLogic.SolveChestType(EventSubType.Cluster, 10));
        }

        [Fact]
        public void ARelicsRarityComesFromItsNameItsValueFromItsConstantAndOnlyHeldRelicsCanBeAttacked()
        {
            // The expected rarity follows the type's name prefix: Order_ gives Order, ChaosHp_
            // gives Chaos and Alien_ gives Neutral.
            Assert.Equal(RelicRarityType.Order, RelicLogic.GetRelicRarityType(RelicType.Order_Repair));
            Assert.Equal(RelicRarityType.Chaos, RelicLogic.GetRelicRarityType(RelicType.ChaosHp_Shield));
            Assert.Equal(RelicRarityType.Neutral, RelicLogic.GetRelicRarityType(RelicType.Alien_Repair));
            // 300 is the AllianceCreditCompensationForSoldRelic configured for Order_Repair.
            Assert.Equal(300, RelicLogic.GetRelicValue(RelicType.Order_Repair));
            // Chaos_Repair has no entry in RelicTypes, and it is expected to be worth 0.
            Assert.Equal(0, RelicLogic.GetRelicValue(RelicType.Chaos_Repair));

            // A Secured relic counts as under attack, and a NeverSecured one does not.
            Assert.True(RelicLogic.IsUnderAttack(new RelicCommon { State = (byte) RelicState.Secured }));
            Assert.False(RelicLogic.IsUnderAttack(new RelicCommon { State = (byte) RelicState.NeverSecured }));
            // An Absent relic is outside the cases the method handles, so it throws.
            Assert.Throws<ArgumentOutOfRangeException>(() => RelicLogic.IsUnderAttack(new RelicCommon { State = (byte) RelicState.Absent }));
        }
    }
}
