/*
 * Tutorial step that points at the first army building, lets the player tap it as the army target
 * and ends when any unit takes damage. While waiting, only target taps count, one command is
 * available and Simulator.GetOnlyInputs is on. A tap on an army building lifts these limits and
 * sets the target. Both handlers are kept in locals so they can be unsubscribed after the wait.
 */
using System.Collections;
using System.Linq;
using Combat;
using CommonData.TypeEnums;
using Common;
using Common.Enum;
using LpClient.Audio;
using UnityEngine;

namespace LpClient.Combat.Tutorial
{
	public class TapTurretStep : CombatTutorialStepBase
	{
		private Vector2 _targetPosition;

		protected override float StepEndDelay
		{
			get { return 1f; }
		}

		public override SoundName TutorialSiniVoice
		{
			get { return SoundName.SiniVoice_Asking_4; }
		}

		public override SiniHelp TutorialMessage
		{
			get { return SiniHelp.TutorialTapTurret; }
		}

		public override Vector2? TutorialArrowPosition
		{
			get { return _targetPosition; }
		}

		public override Vector2? CameraPosition
		{
			get { return _targetPosition; }
		}

		public override void InitializeStep()
		{
			CombatBuilding turret = CombatBuildingManager.GetBuildingsOfType(BuildingType.ArmyBuilding).First();
			BuildingModel buildingModel = turret.BuildingModel;
			Vector2 buildingPosition = buildingModel.CenterPosition.Convert();
			_targetPosition = buildingPosition + buildingModel.Size.Convert() / 2;
		}

		protected override IEnumerator DoStepInternal()
		{
			CommandPool.InitializeWithCustomCommandAmount(1);
			Simulator.GetOnlyInputs = true;
			bool isDone = false;
			ActionProcessor.TutorialTargetOnlyMode = true;
			CombatActionProcessor.CombatActionProcessorEvent onTargetTapped = (target) =>
			{
				BuildingModel buildingModel = target.BuildingModel;
				// Taps on other building types are ignored, so the limits stay until an army
				// building is tapped.
				if (buildingModel.Type == BuildingType.ArmyBuilding)
				{
					Simulator.GetOnlyInputs = false;
					CommandPool.InitializeWithCustomCommandAmount(0);
					ActionProcessor.TutorialTargetOnlyMode = false;
					ArmyControl.SetTarget(target);
					DestroyArrow();
				}
			};
			ActionProcessor.OnTargetTapped += onTargetTapped;

			System.Action<Unit> onTargetDamaged = (target) =>
			{
				// The argument is ignored, so damage to any unit reported by ArmySpawner ends the
				// wait.
				isDone = true;
			};
			ArmySpawner.OnUnitDamaged += onTargetDamaged;

			while (!isDone)
			{
				yield return null;
			}

			// Removing both handlers here stops later taps or damage from running them after the
			// step has ended.
			ActionProcessor.OnTargetTapped -= onTargetTapped;
			ArmySpawner.OnUnitDamaged -= onTargetDamaged;
		}
	}
}
