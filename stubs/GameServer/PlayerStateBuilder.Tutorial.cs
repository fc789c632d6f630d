// Part of the player state builder: the one player's finished tutorial checkpoints. The player
// has played the tutorial up to its soft steps: a bots planet to scout is what the map's tutorial
// points out next.
using System;
using Common.Tutorial;
using CommonData.EntityCommons;

namespace GameServer
{
    public static partial class PlayerStateBuilder
    {
        static partial void AddTutorial(InitialDataCommon state, DateTime now)
        {
            state.TutorialCheckpoints = new[]
            {
                (byte)TutorialCheckpoint.BackFromTutorialAttackAndSeenLootship,
                (byte)TutorialCheckpoint.IntroducedToDailyTaskAndStartedBuildingRadar,
                (byte)TutorialCheckpoint.CompletedEventTutorial,
                (byte)TutorialCheckpoint.AdvisedToUpgradePlanet,
            };
        }
    }
}
