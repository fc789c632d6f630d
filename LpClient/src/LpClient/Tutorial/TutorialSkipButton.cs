/*
 * Lets the player skip the current tutorial stage. All four public entry points share GenericSkip.
 * It reads the next checkpoint, puts into the client cache the state the following screen expects,
 * marks the checkpoint reached, and switches the game state. A checkpoint with no case in the
 * switch leaves the next state null, so nothing is marked and no switch happens.
 */
using Common.Tutorial;
using CommonData.EntityCommons;
using CommonData.TypeEnums;
using LpClient.GameEvents;
using LpClient.GameState;
using LpClient.Utility.Generic;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace LpClient.Tutorial
{
    public class TutorialSkipButton : MonoBehaviour
    {
        public void SkipBuildTutorial()
        {
            GenericSkip();
        }

        public void SkipMapTutorial()
        {
            GenericSkip();
        }

        public void SkipViewTutorial()
        {
            GenericSkip();
        }

        public void SkipAttackTutorial()
        {
            GenericSkip();
        }

        private void GenericSkip()
        {
            // When there is no next checkpoint, the skip does nothing.
            TutorialCheckpoint? tutorialCheckpoint = ClientCache.CheckpointManager.GetNextCheckPoint();
            if (tutorialCheckpoint.HasValue)
            {
                // This stays null for any checkpoint the switch does not list.
                GameState.GameState? nextGameState = null;
                switch (tutorialCheckpoint.Value)
                {
                    case TutorialCheckpoint.ShowedOriginalPlanet:
                        nextGameState = GameState.GameState.GalaxyMap;
                        break;
                    case TutorialCheckpoint.IntroducedBotsAlliance:
                        // The view step needs an attack target, so a level 1 AI object is placed
                        // in the attack cache and selected, as the map's view button does.
                        ClientCache.AttackCache.GalaxyObject = new NewGalaxyObjectCommon {Type = (byte) GalaxyObjectType.Ai, SubType = (byte) 1, Level = 1};
                        ClientCache.CurrentSelectedNewGalaxyObjectCommon = ClientCache.AttackCache.GalaxyObject;
                        nextGameState = GameState.GameState.View;
                        break;
                    case TutorialCheckpoint.AttackedBotsLab:
                        nextGameState = GameState.GameState.GalaxyMap;
                        break;
                    case TutorialCheckpoint.ExplodedBotsLab:
                        nextGameState = GameState.GameState.Build;
                        break;
                    case TutorialCheckpoint.BotsTookOver:
                        // Player data is adjusted before the map state is entered.
                        TutorialLogic.SetPlayerAfterLeavingBotsAlliance();
                        nextGameState = GameState.GameState.GalaxyMap;
                        break;
                    case TutorialCheckpoint.ShowedGalaxy:
                        nextGameState = GameState.GameState.Build;
                        break;
                    case TutorialCheckpoint.TaughtBaseBuilding:
                        // Replaces the own building list with a fixed set of three: a level 2
                        // headquarters, and a level 1 land recycler and cosmic collector. Their
                        // update and gather timestamps are set to the current time.
                        ClientCache.OwnBuildings = new List<BuildingCommon>
                        {
                            new BuildingCommon
                            {
                                Id = new Guid("00000000-0000-0000-0000-000000000000"),
                                Level = 2,
                                Type = (byte) BuildingType.Headquarters,
                                UpdateTimeStamp = DateTime.UtcNow,
                                LastGatheredTimeStamp = DateTime.UtcNow
                            },
                            new BuildingCommon
                            {
                                Id = new Guid("00000001-0000-0000-0000-000000000000"),
                                Level = 1,
                                Type = (byte) BuildingType.LandRecycler,
                                UpdateTimeStamp = DateTime.UtcNow,
                                LastGatheredTimeStamp = DateTime.UtcNow
                            },
                            new BuildingCommon
                            {
                                Id = new Guid("00000002-0000-0000-0000-000000000000"),
                                Level = 1,
                                Type = (byte) BuildingType.CosmicCollector,
                                UpdateTimeStamp = DateTime.UtcNow,
                                LastGatheredTimeStamp = DateTime.UtcNow
                            }
                        };
                        nextGameState = GameState.GameState.GalaxyMap;
                        break;
                }

                if (nextGameState != null)
                {
                    // The checkpoint is marked reached, with a null second argument, before the
                    // state switch. This happens only when a next state was chosen.
                    ClientCache.CheckpointManager.MarkCheckpointAsReached(tutorialCheckpoint.Value, null);
                    GameStateManager.Instance.SwitchState(nextGameState.Value);
                }
            }
        }
    }
}
