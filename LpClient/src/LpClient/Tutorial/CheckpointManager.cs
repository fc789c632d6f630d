/*
 * Tracks which tutorial checkpoints are complete and decides which one the tutorial should run
 * next. Before a player exists, progress lives in PersistentData flags keyed by
 * GetLocalCheckpointTag. The parameterless constructor rebuilds that progress and rewinds it to a
 * resumable point. The byte-array constructor seeds the set from a server list and treats every
 * prologue value as done. GetNextCheckPoint walks ordered rules where the first match wins, and
 * the checkers call it each time they try to start a tutorial. MarkCheckpointAsReached records
 * progress either locally or through a server operation, and in the server case the reply is what
 * updates the set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common;
using Common.ClientRequests.Player;
using Common.Tutorial;
using LpClient.GameEvents;
using LpClient.Utility.Generic;
using UnityEngine;
using LpClient.Network.PhotonEngine;

namespace LpClient.Tutorial.TutorialChecker
{
    public class CheckpointManager
    {
        /// <summary>
        /// Byte values at or above this mark prologue checkpoints: the server constructor counts
        /// them all as done, and the local marking loop stops just above it.
        /// </summary>
        private const byte PrologueCheckpointStart = 200;

        /// <summary>
        /// Every declared enum value, in ascending numeric order as Enum.GetValues returns them;
        /// both constructors and ReverseLocalCheckpointTo iterate it.
        /// </summary>
        public static readonly TutorialCheckpoint[] TutorialCheckpoints = Enum.GetValues(typeof(TutorialCheckpoint)).Cast<TutorialCheckpoint>().ToArray();

        /// <summary>
        /// Set of completed checkpoints; every query reads only this set, so a server-side mark
        /// counts only after its reply arrives.
        /// </summary>
        private readonly HashSet<TutorialCheckpoint> _completedCheckpoints;

        /// <summary>
        /// Local constructor: each checkpoint whose stored flag loads as true joins the set before
        /// the resume rules below run.
        /// </summary>
        public CheckpointManager()
        {
            _completedCheckpoints = new HashSet<TutorialCheckpoint>();
            foreach (var checkpoint in TutorialCheckpoints)
            {
                var isReached = PersistentData.LoadData<bool>(GetLocalCheckpointTag(checkpoint));
                if (isReached)
                {
                    _completedCheckpoints.Add(checkpoint);
                }
            }
            // Gives the prologue chain a starting point; with no player created this also sets and
            // saves every value from it down to PrologueCheckpointStart + 1.
            MarkCheckpointAsReached(TutorialCheckpoint.StartedFromPrologue);

            var nextCheckpoint = GetNextCheckPoint();
            if (nextCheckpoint.HasValue)
            {
                // Resume rule: if the next step lies in the settlement phase (SettledOnNewPlanet
                // through FinishedSecondOverseerAttack), the player is set up as having left the
                // bots alliance and flags above SettledOnNewPlanet are cleared so that phase
                // replays; any other next step, or none, restarts the prologue from
                // StartedFromPrologue inside the bots alliance.
                switch (nextCheckpoint.Value)
                {
                    case TutorialCheckpoint.SettledOnNewPlanet:
                    case TutorialCheckpoint.TaughtBaseBuilding:
                    case TutorialCheckpoint.BrowsedMapForSecondOverseer:
                    case TutorialCheckpoint.FinishedSecondOverseerAttack:
                        TutorialLogic.SetPlayerAfterLeavingBotsAlliance();
                        ReverseLocalCheckpointTo(TutorialCheckpoint.SettledOnNewPlanet);
                        break;
                    default:
                        TutorialLogic.SetPlayerWhileInBotsAlliance();
                        ReverseLocalCheckpointTo(TutorialCheckpoint.StartedFromPrologue);
                        break;
                }
            }
            else
            {
                TutorialLogic.SetPlayerWhileInBotsAlliance();
                ReverseLocalCheckpointTo(TutorialCheckpoint.StartedFromPrologue);
            }
        }

        /// <summary>
        /// Server-backed state: ids from the server are cast to checkpoints and added, with
        /// duplicates collapsing in the set. Example: a list {3, 7} yields those two values plus
        /// every declared value of 200 or more.
        /// </summary>
        public CheckpointManager(byte[] completedCheckpointsOnServer)
        {
            _completedCheckpoints = new HashSet<TutorialCheckpoint>();
            foreach (byte checkpointId in completedCheckpointsOnServer)
            {
                _completedCheckpoints.Add((TutorialCheckpoint)checkpointId);
            }

            // Prologue values count as done whatever the server list holds.
            foreach (var checkpoint in TutorialCheckpoints)
            {
                if ((byte)checkpoint >= PrologueCheckpointStart)
                {
                    _completedCheckpoints.Add(checkpoint);
                }
            }
        }

        /// <summary>
        /// Clears, in memory and in PersistentData, every checkpoint whose enum value is greater
        /// than the target, leaving the target and lower values untouched; the constructor uses
        /// this to roll an interrupted run back.
        /// </summary>
        private void ReverseLocalCheckpointTo(TutorialCheckpoint targetCheckpoint)
        {
            foreach (var checkpoint in TutorialCheckpoints)
            {
                if (checkpoint > targetCheckpoint)
                {
                    MarkLocalCheckpointAsNotReached(checkpoint);
                }
            }
        }

        /// <summary>
        /// Returns the step the tutorial should show next, or null when none is due; it is
        /// recomputed from the set and ClientCache on every call.
        /// </summary>
        public TutorialCheckpoint? GetNextCheckPoint()
        {
            if (!ClientCache.IsPlayerCreated)
            {
                return HandlePlayerNotCreated();
            }

            return HandlePlayerCreated();
        }

        /// <summary>
        /// Prologue chain: each rule fires when one step is done and the following one is not,
        /// checked in chain order so the earliest gap wins. The result is built as
        /// PrologueCheckpointStart plus the rule's position (1 to 10) rather than by naming a
        /// checkpoint. Null comes back when no pair matches, e.g. once the whole chain is complete.
        /// </summary>
        private TutorialCheckpoint? HandlePlayerNotCreated()
        {
            if (CheckpointIsReached(TutorialCheckpoint.StartedFromPrologue) && CheckPointIsNotReachedYet(TutorialCheckpoint.ShowedOriginalPlanet))
                return (TutorialCheckpoint)(PrologueCheckpointStart + 1);

            if (CheckpointIsReached(TutorialCheckpoint.ShowedOriginalPlanet) && CheckPointIsNotReachedYet(TutorialCheckpoint.IntroducedBotsAlliance))
                return (TutorialCheckpoint)(PrologueCheckpointStart + 2);

            if (CheckpointIsReached(TutorialCheckpoint.IntroducedBotsAlliance) && CheckPointIsNotReachedYet(TutorialCheckpoint.AttackedBotsLab))
                return (TutorialCheckpoint)(PrologueCheckpointStart + 3);

            if (CheckpointIsReached(TutorialCheckpoint.AttackedBotsLab) && CheckPointIsNotReachedYet(TutorialCheckpoint.ExplodedBotsLab))
                return (TutorialCheckpoint)(PrologueCheckpointStart + 4);

            if (CheckpointIsReached(TutorialCheckpoint.ExplodedBotsLab) && CheckPointIsNotReachedYet(TutorialCheckpoint.BotsTookOver))
                return (TutorialCheckpoint)(PrologueCheckpointStart + 5);

            if (CheckpointIsReached(TutorialCheckpoint.BotsTookOver) && CheckPointIsNotReachedYet(TutorialCheckpoint.ShowedGalaxy))
                return (TutorialCheckpoint)(PrologueCheckpointStart + 6);

            if (CheckpointIsReached(TutorialCheckpoint.ShowedGalaxy) && CheckPointIsNotReachedYet(TutorialCheckpoint.SettledOnNewPlanet))
                return (TutorialCheckpoint)(PrologueCheckpointStart + 7);

            if (CheckpointIsReached(TutorialCheckpoint.SettledOnNewPlanet) && CheckPointIsNotReachedYet(TutorialCheckpoint.TaughtBaseBuilding))
                return (TutorialCheckpoint)(PrologueCheckpointStart + 8);

            if (CheckpointIsReached(TutorialCheckpoint.TaughtBaseBuilding) && CheckPointIsNotReachedYet(TutorialCheckpoint.BrowsedMapForSecondOverseer))
                return (TutorialCheckpoint)(PrologueCheckpointStart + 9);

            if (CheckpointIsReached(TutorialCheckpoint.BrowsedMapForSecondOverseer) && CheckPointIsNotReachedYet(TutorialCheckpoint.FinishedSecondOverseerAttack))
                return (TutorialCheckpoint)(PrologueCheckpointStart + 10);

            return null;
        }

        /// <summary>
        /// Post-creation rules, first match wins. The lootship step blocks all others until it is
        /// reached; later steps add gates such as own player level 3 or more, planet building level
        /// 4 or more, and alliance eligibility. A step whose gate is false is skipped, so a soft
        /// tutorial can come up before a gated one.
        /// </summary>
        private TutorialCheckpoint? HandlePlayerCreated()
        {
            if (CheckPointIsNotReachedYet(TutorialCheckpoint.BackFromTutorialAttackAndSeenLootship))
                return TutorialCheckpoint.BackFromTutorialAttackAndSeenLootship;

            if(CheckpointIsReached(TutorialCheckpoint.BackFromTutorialAttackAndSeenLootship) && CheckPointIsNotReachedYet(TutorialCheckpoint.IntroducedToDailyTaskAndStartedBuildingRadar))
                return TutorialCheckpoint.IntroducedToDailyTaskAndStartedBuildingRadar;

            if (ClientCache.OwnPlayer.Level >= 3 &&
                CheckpointIsReached(TutorialCheckpoint.IntroducedToDailyTaskAndStartedBuildingRadar) &&
                CheckPointIsNotReachedYet(TutorialCheckpoint.AdvisedToUpgradePlanet))
                return TutorialCheckpoint.AdvisedToUpgradePlanet;

            if (CheckpointIsReached(TutorialCheckpoint.WinAttackingBotsPlanet) && CheckPointIsNotReachedYet(TutorialCheckpoint.ClaimedCaptureLoot))
                return TutorialCheckpoint.ClaimedCaptureLoot;

            if (ClientCache.OwnBuildingCommonPlanet.Level >= 4 &&
                 CheckpointIsReached(TutorialCheckpoint.AdvisedToUpgradePlanet) && CheckPointIsNotReachedYet(TutorialCheckpoint.AdvisedToBuildLab))
                return TutorialCheckpoint.AdvisedToBuildLab;

            if (CheckpointIsReached(TutorialCheckpoint.LabIsBuilt) && CheckPointIsNotReachedYet(TutorialCheckpoint.AdvisedToUpgradeUnit))
                return TutorialCheckpoint.AdvisedToUpgradeUnit;

            // These rules read ClientCache.CheckpointManager rather than this instance, so they
            // see whichever manager the cache currently holds.
            if (ClientCache.CheckpointManager.CheckpointIsReached(TutorialCheckpoint.RadarIsBuilt) && ClientCache.CheckpointManager.CheckPointIsNotReachedYet(TutorialCheckpoint.CompletedEventTutorial))
                return TutorialCheckpoint.CompletedEventTutorial;

            //Soft - tutorials:
            if (ClientCache.CheckpointManager.CheckpointIsReached(TutorialCheckpoint.AdvisedToUpgradePlanet) && ClientCache.CheckpointManager.CheckPointIsNotReachedYet(TutorialCheckpoint.ScoutedBotsPlanet))
                return TutorialCheckpoint.ScoutedBotsPlanet;

            // Offered only while the player can join but is not in an alliance; once joined, this
            // rule stays silent even if the checkpoint was never marked.
            if (ClientCache.OwnBuildingManager.CanJoinAlliance && !ClientCache.IsInAlliance && ClientCache.CheckpointManager.CheckPointIsNotReachedYet(TutorialCheckpoint.IntroducedToAllianceJoining))
                return TutorialCheckpoint.IntroducedToAllianceJoining;

            return null;
        }

        public bool CheckPointIsNotReachedYet(TutorialCheckpoint tutorialCheckpoint)
        {
            return !_completedCheckpoints.Contains(tutorialCheckpoint);
        }

        public bool CheckpointIsReached(TutorialCheckpoint tutorialCheckpoint)
        {
            return _completedCheckpoints.Contains(tutorialCheckpoint);
        }

        /// <summary>
        /// An already-reached checkpoint returns at once without calling onDone.
        /// </summary>
        public void MarkCheckpointAsReached(TutorialCheckpoint tutorialCheckpoint, Action onDone = null)
        {
            if (CheckpointIsReached(tutorialCheckpoint))
                return;
            // With a player, only this one id is sent; the set changes and onDone runs in the
            // reply callback, so until then CheckpointIsReached still reports false and a repeated
            // call sends again. The reply's result is not inspected.
            if (ClientCache.IsPlayerCreated)
            {
                MessageHandler.Instance.SendOperation(new CompleteTutorialCheckpoints(new[] { (byte)tutorialCheckpoint }, (result) =>
                {
                    _completedCheckpoints.Add(tutorialCheckpoint);
                    if (onDone != null)
                    {
                        onDone();
                    }
                }));
            }
            else
            {
                // Without a player, the loop marks the checkpoint and each lower value down to
                // PrologueCheckpointStart + 1, saving each flag as true, then calls onDone at
                // once. Example: 204 marks 204, 203, 202 and 201; a value from 1 to 200 marks only
                // itself.
                var checkpointsToMark = new List<byte>();
                var referenceCheckpoint = (byte)tutorialCheckpoint;
                do
                {
                    checkpointsToMark.Add(referenceCheckpoint);
                    referenceCheckpoint--;
                } while (referenceCheckpoint > PrologueCheckpointStart);
                foreach (var checkpoint in checkpointsToMark)
                {
                    _completedCheckpoints.Add((TutorialCheckpoint)checkpoint);
                    PersistentData.SaveData(GetLocalCheckpointTag(checkpoint), true);
                }
                if (onDone != null)
                {
                    onDone();
                }
            }
        }

        /// <summary>
        /// Counterpart of local marking: removes from the set and stores false rather than deleting
        /// the key.
        /// </summary>
        private void MarkLocalCheckpointAsNotReached(TutorialCheckpoint checkpoint)
        {
            _completedCheckpoints.Remove(checkpoint);
            PersistentData.SaveData(GetLocalCheckpointTag(checkpoint), false);
        }

        /// <summary>
        /// Byte overload used by local marking; an undefined value formats as its number, so each
        /// value still gets its own tag.
        /// </summary>
        public static string GetLocalCheckpointTag(byte checkpoint)
        {
            return GetLocalCheckpointTag((TutorialCheckpoint)checkpoint);
        }

        /// <summary>
        /// Key is the prefix plus the enum member's name, e.g. ShowedGalaxy gives
        /// "TutorialCheckpoint_ShowedGalaxy", so renaming a member orphans its saved flag.
        /// </summary>
        public static string GetLocalCheckpointTag(TutorialCheckpoint checkpoint)
        {
            return "TutorialCheckpoint_" + checkpoint;
        }
    }
}
