/*
 * Tutorial attack against a first overseer, built entirely on the client with no server round
 * trip. StartGame loads the tutorial building layout and builds the attacking units from the
 * tutorial constants, assigning all of them to the layout's drop ship. It wraps them in a new AI
 * attack-start record with planet level 1, runs the shared attack-start steps and starts the
 * simulation. Ending does nothing, and no end request is sent.
 */
#pragma warning disable 414
using System;
using System.Linq;
using Combat;
using Common;
using Common.Constants;
using Common.ExtensionMethods;
using Common.MathUtils.FixedPointMath;
using CommonData.EntityCommons;
using CommonData.TypeEnums;
using LpClient.BuildingSystem.Building;
using LpClient.Combat.DeterministicSimulation;
using LpClient.Combat.UI;
using LpClient.GameEvents;
using LpClient.GameState;
using LpClient.GameSystems;
using LpClient.LootDelivery;
using LpClient.Network;
using LpClient.Network.PhotonEngine;
using LpClient.Utility.Generic;
using FInt = Common.MathUtils.FixedPointMath.FInt;

namespace LpClient.Combat.GameModes.ConcreteModes
{
    public class TutorialFirstOverseer : GameModeBase
    {
        public override GameMode GameMode { get { return GameMode.TutorialFirstOverseer; } }

        /// <summary>
        /// Left empty, so this mode sets up nothing before StartGame.
        /// </summary>
        protected override void InitializeInternal()
        {
        }

        public override void StartGame()
        {
            Vcr.StartRecording();

            TutorialConstant tutorialConstant = Conf.Instance.TutorialConstant;

            // If the layout has no drop ship, dropshipId stays Guid.Empty; if it has several, the
            // loop leaves the id of the last one.
            Guid dropshipId = Guid.Empty;
            BuildingCommon[] bos = LayoutLoader.LoadTutorialOverseerBuildings();
            foreach (BuildingCommon buildingCommon in bos.Where(buildingCommon => buildingCommon.Type == (byte)BuildingType.Drop_Ship))
            {
                dropshipId = buildingCommon.Id;
            }

            // Each unit gets a fresh id; its level and type come from the tutorial constant and
            // are cast to byte.
            UnitCommon[] unitCommon = tutorialConstant.Units.Select(u => new UnitCommon
            {
                Id = Guid.NewGuid(),
                DropshipId = dropshipId,
                Level = (byte)u.Level,
                Type = (byte)u.Type
            }).ToArray();

            // Boost level arrays are empty rather than null, and the attack id is generated
            // locally.
            AiAttackStartCommon startCommon = new AiAttackStartCommon()
            {
                AttackId = Guid.NewGuid(),
                DefenceBoostLevels = new int[0],
                TroopHealthBoostLevels = new int[0],
                Units = unitCommon,
                PlanetLevel = 1
            };

            InitialBoostCalculator boostCalculator = new InitialBoostCalculator();
            FInt buffer = new FInt(Conf.Instance.CombatConstant.DistanceFromAsteroidToDeploymentCircle);
            // The offset from the asteroid center is the tutorial ring radius plus the configured
            // distance to the deployment circle. For example, a ring radius of 10 and a distance
            // of 2 give 12, kept as FInt.
            FInt offSetFromAsteroidCenter = new FInt(Conf.Instance.TutorialConstant.AsteroidRingRadius) + buffer;

            DoCommonAttackStartOperations(bos, startCommon.Units, startCommon.AttackId, boostCalculator, startCommon.PlanetLevel, offSetFromAsteroidCenter);
            // The simulation starts only after the shared start operations have placed the
            // buildings and units.
            UpdatePump.StartSimulation();

            AttackTutorial.TryStartAttackTutorial();
        }

        public override void DisplayUi()
        {
            // Shows the tutorial UI instead of the normal combat UI.
            SingletonMonoBehaviourSimple<LpClient.Combat.UI.CombatUiManager>.Instance.ShowTutorialUi();
        }

        public override void DoEndInternal(bool won, AttackResultCause attackResultCause)
        {
        }

        /// <summary>
        /// No point for tutorial to end the attack
        /// </summary>
        protected override void SendEndAttackRequest(bool won, Action action)
        {
        }
    }
}
