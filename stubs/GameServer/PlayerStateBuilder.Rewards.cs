// Part of the player state builder: what the rewards jobs act on.
using System;
using CommonData.EntityCommons;
using CommonData.TypeEnums;

namespace GameServer
{
    public static partial class PlayerStateBuilder
    {
        public static readonly Guid RelicId = new Guid("5f0c6a52-2d3e-4b8e-9a61-0c2f3d4e5a30");
        public static readonly Guid SecondRelicId = new Guid("5f0c6a52-2d3e-4b8e-9a61-0c2f3d4e5a31");
        public static readonly Guid RaidedRelicId = new Guid("5f0c6a52-2d3e-4b8e-9a61-0c2f3d4e5a32");

        static partial void AddRewards(InitialDataCommon state, DateTime now)
        {
            // Credits, plastic and alloy looted so far: the first tier of each is reached and not yet
            // claimed; raids won so far: one short of their first tier.
            state.Achievements = new[]
            {
                new AchievementCommon { Type = AchievementType.LootXCredit, Progress = 1500, ClaimedTiers = AchievementClaimStatus.NoneClaimed },
                new AchievementCommon { Type = AchievementType.LootXPlastic, Progress = 1200, ClaimedTiers = AchievementClaimStatus.NoneClaimed },
                new AchievementCommon { Type = AchievementType.LootXAlloy, Progress = 1100, ClaimedTiers = AchievementClaimStatus.NoneClaimed },
                new AchievementCommon { Type = AchievementType.Raids, Progress = 4, ClaimedTiers = AchievementClaimStatus.NoneClaimed },
            };
            // The relics that the player's alliance holds, once he is in one: two closed, one raided.
            state.Relics = new[]
            {
                new RelicCommon { RelicId = RelicId, RelicType = (int)RelicType.RewardI, State = (int)RelicState.Closed, Boost = 10, Level = 1, DeactivationTime = now.AddDays(7) },
                new RelicCommon { RelicId = SecondRelicId, RelicType = (int)RelicType.RewardII, State = (int)RelicState.Closed, Boost = 20, Level = 1, DeactivationTime = now.AddDays(7) },
                new RelicCommon { RelicId = RaidedRelicId, RelicType = (int)RelicType.RewardIII, State = (int)RelicState.Raided, Boost = 30, Level = 1, DeactivationTime = now.AddDays(7) },
            };
            // The chest of the daily reward's current batch, unopened.
            state.DailyReward.RewardChest = new ChestCommon { ChestId = new Guid("5f0c6a52-2d3e-4b8e-9a61-0c2f3d4e5a20"), ChestType = ChestType.Normal, PlanetLevel = 1 };
        }
    }
}
