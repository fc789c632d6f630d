/*
 * Factory contract for a combat scene. Each getter hands out one view or service: tutorial,
 * modifiers, command pool, update pump, army spawner, deployment circle, waypoints, buildings,
 * power, timers, retreat, errors, action listener, heal drones and resource loading. The waypoint
 * and error views are chosen by game mode.
 */
using CommonData;
using CommonData.EntityCommons;
using CommonData.TypeEnums;
using UnityEngine;

namespace Combat
{
	public interface IAttackComponentInitializer
	{
		IAttackTutorialView GetTutorialAttackView();

		IModifierManagerView GetModifierManagerViewModel();

		ICommandPoolView GetCommandPoolViewModel();

		IUpdatePump GetUpdatePump();

		Combat.Army.IArmySpawnerView GetArmySpawnerView();

		IDeploymentCircleView GetAttackDeploymentCircleView();

		IWaypointManagerView GetWaypointManagerView(GameMode mode);

		IAttackBuildingManagerView GetAttackBuildingManagerView();

		IPowerSystemView GetPowerSystemView();

		Combat.Timers.ICombatTimerView GetAttackTimerView();

		Combat.Timers.ICombatTimerView GetDeploymentTimerView();

		Combat.Timers.ICombatTimerView GetReplayTimerView();

		Combat.Timers.IFastForwardTimerView GetFastForwardTimerView();

		IRetreatView GetRetreatView();

		IErrorMessageDisplayer GetErrorMessageDisplayer(GameMode mode);

		IActionListener GetActionListener();

		IHealDroneManager GetHealDroneManager();

		/// <summary>
		/// This needs the building manager, army spawner and VCR to be built first.
		/// </summary>
		SocialAttackManager GetSocialAttackManager(GameMode mode, CombatBuildingManager combatBuildingManager,
			ArmySpawner armySpawner, VCR vcr);

		IResourceLoader GetResourceLoader();

		/// <summary>
		/// Receives the already constructed combat systems together, so it can only be called once
		/// all of them exist.
		/// </summary>
		void InitializeExternalSystems(CombatBuildingManager combatBuildingManager, ArmySpawner armySpawner,
			ArmyControl armyControl, ModifierManager modifierManager, ISimulator simulator,
			CombatActionProcessor combatActionProcessor, CommandPool commandPool, CombatTimer replayTimer,
			GameMode gameMode, SocialAttackManager socialAttackManager);
	}
}
