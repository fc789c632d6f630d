/*
 * Starts the combat tutorials of an attack: Initialize hands the combat services to every
 * CombatTutorialManager found below this object, and ExecuteTutorial starts the one matching the
 * next checkpoint.
 */
using Combat;
using Common.Tutorial;
using LpClient.Combat.Tutorial.CombatTutorial;
using LpClient.GameEvents;
using LpClient.Utility.Generic;
using UnityEngine;

namespace LpClient.Tutorial.TutorialChecker
{
    public class AttackStateTutorialChecker : AbstractTutorialChecker, IAttackTutorialView
    {
        public CombatTutorialManager AttackAllianceBotsLab;
        public CombatTutorialManager SecondOverseer;

        public void Initialize(CommandPool commandPool, 
            ModifierManager modifierManager, 
            ISimulator simulator, 
            ArmySpawner armySpawner,
            ArmyControl armyControl, 
            CombatActionProcessor combatActionProcessor, 
            CombatBuildingManager combatBuildingManager)
        {
            // GetComponentsInChildren includes this object and by default skips inactive ones, so
            // managers on disabled objects stay uninitialised.
            var combatTutorials = GetComponentsInChildren<CombatTutorialManager>();
            foreach (var combatTutorial in combatTutorials)
            {
                combatTutorial.Initialize(commandPool,
                    modifierManager, 
                    simulator,
                    armySpawner,
                    armyControl,
                    combatActionProcessor, 
                    combatBuildingManager);
            }
        }

        public void TryStartAttackTutorial()
        {
            TryStartTutorial();
        }

        /// <summary>
        /// Managers are started directly rather than through ActivateTutorial, so
        /// TryStopActiveTutorial does not abort them; any other checkpoint, or none, starts
        /// nothing, and each NextCheckpoint read recomputes it.
        /// </summary>
        protected override void ExecuteTutorial()
        {
            if(!NextCheckpoint.HasValue)
                return;
            switch (NextCheckpoint.Value)
            {
                    case TutorialCheckpoint.AttackedBotsLab:
                        AttackAllianceBotsLab.StartTutorial();
                        break;
                    case TutorialCheckpoint.FinishedSecondOverseerAttack:
                        SecondOverseer.StartTutorial();
                        break;
            }
        }
    }
}
