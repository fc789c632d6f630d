/*
 * Runs the second tutorial battle as an AI attack. StartGame hands the AI attack start already
 * held in ClientCache to the inherited start handling, then tries the attack tutorial.
 */
using Combat;
using CommonData.EntityCommons;
using CommonData.SharedDataInterfaces;
using CommonData.TypeEnums;
using LpClient.Combat.UI;
using LpClient.GameEvents;
using LpClient.GameEvents.InheritedGameEvents.DailyTasks;
using LpClient.GameState;
using LpClient.GameSystems;
using LpClient.GameSystems.Campaign;
using LpClient.Network;
using LpClient.Network.PhotonEngine;
using LpClient.Network.Tests;
using LpClient.Utility.Generic;

namespace LpClient.Combat.GameModes.ConcreteModes
{
    /// <summary>
    /// Second tutorial battle, using the AI attack start held in ClientCache.
    /// </summary>
    public class TutorialSecondOverseer : NormalAttackBase
    {
        public override GameMode GameMode { get { return GameMode.TutorialSecondOverseer; } }

        public override void StartGame()
        {
            // ClientCache.AiAttackStartCommon must be filled before StartGame. Unlike
            // NormalAttack, this StartGame starts no Vcr recording.
            HandleAiAttackStartLoaded(ClientCache.AiAttackStartCommon);
            AttackTutorial.TryStartAttackTutorial();
        }
    }
}
