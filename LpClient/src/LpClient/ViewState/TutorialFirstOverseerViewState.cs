/*
 * Builds the scripted first overseer attack of the tutorial locally, with no server call.
 * Initialize shows the squad buttons and loads a fixed building layout. It then makes up a player
 * named after the overseer bot, with the XP of level threshold one. Finally it stores an AI attack
 * setup whose units come from the tutorial constants. FinalizeInitialization applies the tutorial
 * asteroid ring radius before the base class finishes, and StartAttack switches straight into the
 * Attack state.
 */
using System;
using System.Linq;
using Common;
using Common.Constants;
using Common.Enum;
using Common.Localization;
using Common.Logic;
using Common.Tutorial;
using CommonData.EntityCommons;
using CommonData.TypeEnums;
using LpClient.BuildingSystem;
using LpClient.BuildingSystem.Building;
using LpClient.GameEvents;
using LpClient.GalaxyMap.Manager.MapSystem;
using LpClient.GameState;
using LpClient.Localization;
using LpClient.Metrics;
using LpClient.Player;
using LpClient.Tutorial;
using LpClient.UIRevamped;
using LpClient.Utility;
using LpClient.Utility.Generic;
using Common.NetworkCodes;
using Combat;
using LpClient.Network.PhotonEngine;
using Common.ClientRequests.Player;

namespace LpClient.ViewState
{
    public class TutorialFirstOverseerViewState : ViewStateBase
    {
        public TutorialFirstOverseerViewState(
            OwnBuildingManager ownBuildingManager,
            OwnPlayerManager ownPlayerManager,
            ViewSquadButtonManager viewSquadButtonManager,
            UnitTrainedManager unitTrainedManager,
            AsteroidRingGenerator asteroidRingGenerator)
            : base(ownBuildingManager, ownPlayerManager, viewSquadButtonManager, unitTrainedManager, asteroidRingGenerator)
        {
        }

        public override void Initialize()
        {
            ShowSquadButtons();

            Buildings = LayoutLoader.LoadTutorialOverseerBuildings();

            Player = new PlayerCommon()
            {
                Id = Guid.NewGuid(),
                Name = LocalizationManager.Instance.GetBots(BotsObjectType.Overseer).Name,
                TotalXP = Conf.Instance.PlayerConstant.LevelThreshold[1]
            };

            // Every tutorial unit is put on one dropship. The loop keeps the id of the last portal
            // returned, and Guid.Empty remains when there is no portal.
            var dropshipId = Guid.Empty;
            foreach (var portal in ClientCache.OwnBuildingManager.GetPortals())
            {
                dropshipId = portal.Id;
            }

            // Each configured unit is narrowed to a byte level and type, and both boost arrays are
            // left empty.
            ClientCache.AiAttackStartCommon = new AiAttackStartCommon()
            {
                AttackId = new Guid(),
                DefenceBoostLevels = new int[0],
                TroopHealthBoostLevels = new int[0],
                Units = Conf.Instance.TutorialConstant.Units.Select(u => new UnitCommon
                {
                    DropshipId = dropshipId,
                    Level = (byte)u.Level,
                    Type = (byte)u.Type
                }).ToArray()
            };
        }

        public override void FinalizeInitialization(Action onDone)
        {
            AsteroidRingGenerator.OverrideAsteroidRadius(Conf.Instance.TutorialConstant.AsteroidRingRadius);
            base.FinalizeInitialization(onDone);
        }

        public override void StartAttack(Action onAttackStartDecided)
        {
            // No unit check and no cost are taken here, unlike the other attack views. The
            // callback runs first and the state switch follows.
            onAttackStartDecided();

            ClientCache.CombatGameMode = GameMode.TutorialFirstOverseer;
            GameStateManager.Instance.SwitchState(GameState.GameState.Attack, false);
        }
    }
}
