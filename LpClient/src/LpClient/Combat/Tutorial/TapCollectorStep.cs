/*
 * Tutorial step that points at the collector nearest a deployed squad and waits while the player
 * taps and destroys it. InitializeStep picks the target and the arrow spot. DoStepInternal turns
 * on tutorial mode, blocks modifier selection and hands the target to TapAndDestroyBuilding.
 */
using System.Collections;
using System.Linq;
using Combat;
using CommonData.TypeEnums;
using Common;
using Common.Enum;
using Common.MathUtils.FixedPointMath;
using LpClient.Audio;
using UnityEngine;

namespace LpClient.Combat.Tutorial
{
	public class TapCollectorStep : CombatTutorialStepBase
	{
		private Vector2 _arrowPosition;
		private CombatBuilding _target;

		protected override float StepEndDelay
		{
			get { return 3f; }
		}

		public override SoundName TutorialSiniVoice
		{
			get { return SoundName.SiniVoice_Asking_3; }
		}

		public override SiniHelp TutorialMessage
		{
			get { return SiniHelp.TutorialTapCollector; }
		}

		public override Vector2? TutorialArrowPosition
		{
			get { return _arrowPosition; }
		}

		public override Vector2? CameraPosition
		{
			get { return _arrowPosition; }
		}

		public override void InitializeStep()
		{
			CombatBuilding[] collectors = CombatBuildingManager.GetBuildingsOfType(BuildingType.Collector);
			SquadManager squadControl = ArmySpawner.GetDeployedAnySquad();
			// Distances are computed twice, first for the minimum and then to find a collector
			// that reaches it. The match uses a 0.01 tolerance instead of equality, so the first
			// collector within 0.01 of the minimum is taken.
			float minDist = collectors.Min(t => Vector2.Distance(t.BuildingModel.CenterPosition.Convert(), squadControl.Position.Convert()));

			// ReSharper disable once PossibleNullReferenceException
			_target = collectors.First(t => Mathf.Abs(Vector2.Distance(t.BuildingModel.CenterPosition.Convert(), squadControl.Position.Convert()) - minDist) < 0.01f);
			BuildingModel buildingModel = _target.BuildingModel;
			Vector2 buildingPosition = buildingModel.CenterPosition.Convert();
			// Example: center (5, 5) and size (2, 2) put the arrow at (6, 6).
			_arrowPosition = buildingPosition + buildingModel.Size.Convert() / 2;
		}

		protected override IEnumerator DoStepInternal()
		{
			ModifierManager.TutorialMode = true;
			// TapEmpModifierStep enables selection only for its own wait and then disables it
			// again.
			ModifierManager.SelectingDisabled = true;
			yield return StartCoroutine(TapAndDestroyBuilding(_target));
		}
	}
}
