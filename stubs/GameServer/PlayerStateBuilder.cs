// Part of the game-server stand-in: builds the one player's state that PlayerState.bin holds (a
// starting station on a home planet in one cluster) and writes it with the project's CommonSerializer.
// Run once to make the data file; the server only reads the file.
using System;
using System.IO;
using Common;
using CommonData.EntityCommons;
using CommonData.TypeEnums;

namespace GameServer
{
    public static partial class PlayerStateBuilder
    {
        public static InitialDataCommon Build()
        {
            var now = new DateTime(2020, 1, 1, 0, 0, 0, DateTimeKind.Utc);
            var playerId = new Guid("5f0c6a52-2d3e-4b8e-9a61-0c2f3d4e5a01");
            var clusterId = new Guid("5f0c6a52-2d3e-4b8e-9a61-0c2f3d4e5a02");
            var player = new PlayerCommon
            {
                Id = playerId,
                ClusterId = clusterId,
                // A normal area of the cluster and one of its planet slots (the slots the client
                // draws from the area's hash under the shipped galaxy map constants).
                AreaId = 0,
                GalaxySlotNumber = 4,
                Name = "Commander",
                NameSuffix = 1,
                Credit = 1000,
                Plastic = 1000,
                Alloy = 500,
                Exo = 0,
                Gems = 50,
                Level = 1,
                // Level 1's XP (the configuration's PlayerConstant.LevelThreshold[1]): the client reads
                // the level from it.
                TotalXP = 100,
                Score = 120,
                LastBoonUpdateTime = now,
                LastCapturedTime = now,
                LastRingChangedTime = now,
            };
            var state = new InitialDataCommon
            {
                Player = player,
                Buildings = new[]
                {
                    new BuildingCommon { Id = new Guid("5f0c6a52-2d3e-4b8e-9a61-0c2f3d4e5a10"), PlayerId = playerId, Type = (byte)BuildingType.Planet, Level = 1, UpdateTimeStamp = now, LastGatheredTimeStamp = now },
                    new BuildingCommon { Id = new Guid("5f0c6a52-2d3e-4b8e-9a61-0c2f3d4e5a11"), PlayerId = playerId, Type = (byte)BuildingType.BuildingTownHall, Level = 1, PositionX = 0f, PositionY = 0f, UpdateTimeStamp = now, LastGatheredTimeStamp = now },
                },
                Units = new UnitCommon[0],
                UnitUpgrades = new UnitUpgradeCommon[0],
                DroneBuildProcesses = new DroneBuildProcessCommon[0],
                DailyReward = new DailyRewardCommon { LastReceivedTime = now, CurrentDay = 0, CurrentBatchPlanetLevel = 1, RewardsClaimed = new bool[30], ChestsClaimed = new bool[6] },
                Friends = new FriendCommon[0],
                TutorialCheckpoints = new byte[0],
                SessionNumber = 2,
                Clusters = new[] { new ClusterCommon { ClusterId = clusterId, PositionX = 0, PositionY = 0 } },
                ParticipatedEvents = new EventDataCommon[0],
                Captured = new CapturedDataCommon { PlayerCaptureds = new PlayerCapturedCommon[0], BotsCaptureds = new BotsCapturedCommon[0], LootShips = new LootShipCommon[0] },
                Achievements = new AchievementCommon[0],
                GemGifts = new GemGiftCommon[0],
                Relics = new RelicCommon[0],
            };
            // What each area's jobs need in the state, one file an area (PlayerStateBuilder.<Area>.cs).
            AddStation(state, now);
            AddBattle(state, now);
            AddAlliance(state, now);
            AddSocial(state, now);
            AddMap(state, now);
            AddRewards(state, now);
            AddTutorial(state, now);
            AddEvents(state, now);
            AddLootDelivery(state, now);
            return state;
        }

        static partial void AddStation(InitialDataCommon state, DateTime now);
        static partial void AddBattle(InitialDataCommon state, DateTime now);
        static partial void AddAlliance(InitialDataCommon state, DateTime now);
        static partial void AddSocial(InitialDataCommon state, DateTime now);
        static partial void AddMap(InitialDataCommon state, DateTime now);
        static partial void AddRewards(InitialDataCommon state, DateTime now);
        static partial void AddTutorial(InitialDataCommon state, DateTime now);
        static partial void AddEvents(InitialDataCommon state, DateTime now);
        static partial void AddLootDelivery(InitialDataCommon state, DateTime now);

        public static void Write(string path)
        {
            File.WriteAllBytes(path, SerializationMethods.Serialize(Build()));
        }
    }
}
