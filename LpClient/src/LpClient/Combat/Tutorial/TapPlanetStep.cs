/*
 * Tutorial step in which the player taps the planet core and the army attacks it. InitializeStep
 * also halves the core's original health. While waiting, only target taps count and one command is
 * available; a tap on a main building sets it as the army target and lifts both limits. Once a
 * main building is destroyed, the closing dialog is shown and the step waits for it to close.
 */
using System.Collections;
using System.Linq;
using LpClient.Utility.Generic;
using Combat;
using CommonData.TypeEnums;
using Common;
using Common.Enum;
using Common.Logic;
using LpClient.Audio;
using LpClient.GameSystems.Campaign;
using UnityEngine;

namespace LpClient.Combat.Tutorial
{
	public class TapPlanetStep : CombatTutorialStepBase
	{
		/// <summary>
		/// Added only for CameraPosition; the arrow stays on the target itself.
		/// </summary>
		public Vector2 CameraPositionOffset;
		private Vector2 _targetPosition;

		protected override float StepEndDelay
		{
			get { return 0; }
		}

		public override SoundName TutorialSiniVoice
		{
			get { return SoundName.SiniVoice_Telling; }
		}

		public override SiniHelp TutorialMessage
		{
			get { return SiniHelp.TutorialTapPlanet; }
		}

		public override Vector2? TutorialArrowPosition
		{
			get { return _targetPosition; }
		}

		public override Vector2? CameraPosition
		{
			get { return _targetPosition + CameraPositionOffset; }
		}

		public override void InitializeStep()
		{
			CombatBuilding target = CombatBuildingManager.GetBuildingsOfType(BuildingType.PlanetCore).First();
			BuildingModel buildingModel = target.BuildingModel;
			Vector2 buildingPosition = buildingModel.CenterPosition.Convert();
			_targetPosition = buildingPosition + buildingModel.Size.Convert() / 2;
			global::Combat.Health health = target.Health;
			// Halves the core's original health before the attack, for example 1000 becomes 500.
			health.SetOriginalHealth(health.OriginalHealth / 2);
		}

		protected override IEnumerator DoStepInternal()
		{
			bool isDone = false;
			CommandPool.InitializeWithCustomCommandAmount(1);
			ActionProcessor.TutorialTargetOnlyMode = true;
			ActionProcessor.OnTargetTapped += target =>
			{
				BuildingModel buildingModel = target.BuildingModel;
				// MainBuildingResolver decides which types count as main, so a tap on any other
				// building leaves the limits in place.
				if (MainBuildingResolver.SolveIfMain(buildingModel.Type))
				{
					CommandPool.InitializeWithCustomCommandAmount(0);
					ActionProcessor.TutorialTargetOnlyMode = false;
					ArmyControl.SetTarget(target);
					DestroyArrow();
				}
			};

			// The wait ends on the destruction of any building type the resolver treats as main,
			// not only the tapped one.
			CombatBuildingManager.OnBuildingDestroyed += (type, building) =>
			{
				if (MainBuildingResolver.SolveIfMain(type))
				{
					isDone = true;
					DestroyArrow();
				}
			};

			while (!isDone)
			{
				yield return null;
			}

			SingletonMonoBehaviourSimple<DialogSystem>.Instance.ShowDialog("TutorialPrologueAttackEnd");
			// Two frames are skipped before IsShowing is polled, so checking starts only after
			// ShowDialog has had those frames to take effect.
			yield return null;
			yield return null;
			//wait until dialog system disappears
			while (SingletonMonoBehaviourSimple<DialogSystem>.Instance.IsShowing)
			{
				yield return null;
			}
		}
	}
}
