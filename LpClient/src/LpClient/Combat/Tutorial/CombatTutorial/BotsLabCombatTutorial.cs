/*
 * Runs the bots lab attack tutorial as a fixed chain of steps: deploy, waypoint, collector,
 * turret, two EMP steps, power, then planet. Each step component is read from this object, given
 * the shared combat references and awaited before the next one starts. For the whole run, the
 * first-tier turret's Damage[1] in the shared Conf is set to 1 and the old value is kept. A flag
 * ensures that value is written back only once, whether the steps finish, the attack scene ends or
 * the object is destroyed. When all steps finish, the tutorial checkpoint is marked and the game
 * switches to the galaxy map.
 */
using System.Collections.Generic;
using CommonData.TypeEnums;
using LpClient.GameEvents;
using static LpClient.GameEvents.ClientCache;
using LpClient.GameEvents.InheritedGameEvents.SceneEvents;
using LpClient.GameState;
using Common.Constants;
using Common.Tutorial;
using UnityEngine;

namespace LpClient.Combat.Tutorial.CombatTutorial
{
    public class BotsLabCombatTutorial : CombatTutorialManager
    {
        public override void StartTutorial()
        {
            // Registered here and removed in OnDestroy, so scene-end handling lasts as long as
            // this object does.
            Events.AddListener<AttackSceneEndEvent>(HandleAttackSceneEndEvent);

            StartCoroutine(ExecuteTutorial());
        }

        private void HandleAttackSceneEndEvent(AttackSceneEndEvent e)
        {
            // On scene end, any leftover arrow is removed and the turret constant is restored,
            // even if steps are still pending.
            CleanUpRedundantTutorialArrow();
            RestoreTurretDamage();
        }

        private void OnDestroy()
        {
            Events.RemoveListener<AttackSceneEndEvent>(HandleAttackSceneEndEvent);
            RestoreTurretDamage();
        }

        /// <summary>
        /// Turret damage saved by NerfTurretDamage and written back by RestoreTurretDamage.
        /// </summary>
        private int _savedTurretDamage; 

        private System.Collections.IEnumerator ExecuteTutorial()
        {
            // The nerf happens before the first step, so every step runs against the lowered
            // turret damage.
            NerfTurretDamage();
            
            // Each step component must be attached to this same GameObject.
            var step = GetComponent<DeployStep>();
            step.Initialize(TutorialArrowPrefab, TutorialArrowNguiPrefab, CommandPool, ModifierManager, 
                Simulator, ArmyControl, ArmySpawner, CombatActionProcessor, 
                CombatBuildingManager, MetricCategoryName);
            // Yielding on the nested coroutine waits for the step to finish before the next step
            // begins.
            yield return StartCoroutine(step.DoStep()); 
            
            var waypointStep = GetComponent<WaypointStep>();
            waypointStep.Initialize(TutorialArrowPrefab, TutorialArrowNguiPrefab, CommandPool, ModifierManager, 
                Simulator, ArmyControl, ArmySpawner, CombatActionProcessor, 
                CombatBuildingManager, MetricCategoryName);
            yield return StartCoroutine(waypointStep.DoStep());

            var tapCollectorStep = GetComponent<TapCollectorStep>();
            tapCollectorStep.Initialize(TutorialArrowPrefab, TutorialArrowNguiPrefab, CommandPool, ModifierManager, 
                Simulator, ArmyControl, ArmySpawner, CombatActionProcessor, 
                CombatBuildingManager, MetricCategoryName);
            yield return StartCoroutine(tapCollectorStep.DoStep());
            
            var turret = GetComponent<TapTurretStep>();
            turret.Initialize(TutorialArrowPrefab, TutorialArrowNguiPrefab, CommandPool, ModifierManager, 
                Simulator, ArmyControl, ArmySpawner, CombatActionProcessor, 
                CombatBuildingManager, MetricCategoryName);
            yield return StartCoroutine(turret.DoStep());
            
            var emp = GetComponent<TapEmpModifierStep>();
            emp.Initialize(TutorialArrowPrefab, TutorialArrowNguiPrefab, CommandPool, ModifierManager, Simulator, 
                ArmyControl, ArmySpawner, CombatActionProcessor, CombatBuildingManager, 
                MetricCategoryName);
            yield return StartCoroutine(emp.DoStep());

            var emp2 = GetComponent<PlaceEmpModifierStep>();
            emp2.Initialize(TutorialArrowPrefab, TutorialArrowNguiPrefab, CommandPool, ModifierManager, Simulator, 
                ArmyControl, ArmySpawner, CombatActionProcessor, CombatBuildingManager, 
                MetricCategoryName);
            yield return StartCoroutine(emp2.DoStep());
            
            var power = GetComponent<ExplainPowerStep>();
            power.Initialize(TutorialArrowPrefab, TutorialArrowNguiPrefab, CommandPool, ModifierManager, 
                Simulator, ArmyControl, ArmySpawner, CombatActionProcessor, 
                CombatBuildingManager, MetricCategoryName);
            yield return StartCoroutine(power.DoStep());
        
            var planet = GetComponent<TapPlanetStep>();
            planet.Initialize(TutorialArrowPrefab, TutorialArrowNguiPrefab, CommandPool, ModifierManager, 
                Simulator, ArmyControl, ArmySpawner, CombatActionProcessor, 
                CombatBuildingManager, MetricCategoryName);
            yield return StartCoroutine(planet.DoStep());

            // Restored here when every step completes; if the scene ends early, the scene end
            // handler or OnDestroy restores the shared turret constant.
            RestoreTurretDamage();
            
            CheckpointManager.MarkCheckpointAsReached(TutorialCheckpoint.AttackedBotsLab, null);
            GameStateManager.Instance.SwitchState(GameState.GameState.GalaxyMap, false);
        }

        /// <summary>
        /// Set by NerfTurretDamage and cleared by RestoreTurretDamage.
        /// </summary>
        private bool _turretDamageNerfed;

        private void RestoreTurretDamage()
        {
            // Without this guard, a restore before any nerf would write the default 0 in
            // _savedTurretDamage into the constant.
            if (!_turretDamageNerfed) return;
            _turretDamageNerfed = false;
            Conf.Instance.GetBuildingConstant(BuildingType.TurretT1).Damage[1] = _savedTurretDamage;
        }

        private void NerfTurretDamage()
        {
            _savedTurretDamage = Conf.Instance.GetBuildingConstant(BuildingType.TurretT1).Damage[1];
            // Conf is shared, so every reader of this turret constant sees the value 1 until it is
            // restored.
            Conf.Instance.GetBuildingConstant(BuildingType.TurretT1).Damage[1] = 1;
            _turretDamageNerfed = true;
        }
    }
}
