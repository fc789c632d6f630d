/*
 * Tutorial step that aims the camera and arrow at one army building and then waits until that
 * building is destroyed. InitializeStep reads the lowest army-building level from the campaign
 * step's overseer layout. It takes the first live army building of that level as _target and
 * places _arrowPosition from its center and size. DoStepInternal waits only when a target was
 * found; otherwise it logs an error and the step ends at once.
 */
using System.Collections;
using Common;
using Common.Constants;
using Common.Enum;
using Common.Logic;
using Common.MathUtils.FixedPointMath;
using Combat;
using CommonData.EntityCommons;
using CommonData.TypeEnums;
using LpClient.Audio;
using LpClient.GameSystems.Campaign;
using UnityEngine;

namespace LpClient.Combat.Tutorial
{
	public class SecondOverseerTapTurret : CombatTutorialStepBase
	{
		/// <summary>
		/// Shared by CameraPosition and TutorialArrowPosition, and left unchanged when no target is
		/// found.
		/// </summary>
		private Vector2 _arrowPosition;
		private CombatBuilding _target;

		protected override float StepEndDelay
		{
			get { return 0; }
		}

		public override SoundName TutorialSiniVoice
		{
			get { return SoundName.SiniVoice_Neutral; }
		}

		public override SiniHelp TutorialMessage
		{
			get { return SiniHelp.None; }
		}

		public override Vector2? CameraPosition
		{
			get { return _arrowPosition; }
		}

		public override Vector2? TutorialArrowPosition
		{
			get { return _arrowPosition; }
		}

		public override void InitializeStep()
		{
			int lowestLevel = GetLowestTurretLevelFromLayout();
			_target = null;
			CombatBuilding[] turrets = CombatBuildingManager.GetBuildingsOfType(BuildingType.ArmyBuilding);
			if (turrets != null && turrets.Length > 0)
			{
				// ReSharper disable once LoopCanBeConvertedToQuery
				foreach (CombatBuilding turret in turrets)
				{
					// Matching is by level only, so when several army buildings share the lowest
					// level, the first one in the array from GetBuildingsOfType is chosen.
					if (turret.BuildingModel.BuildingCommon.Level == lowestLevel)
					{
						_target = turret;
						break;
					}
				}

				if (_target != null)
				{
					BuildingModel buildingModel = _target.BuildingModel;
					Vector2 buildingPosition = buildingModel.CenterPosition.ToVector2();
					// Example: center (10, 20) and size (4, 4) give an arrow at (12, 22).
					_arrowPosition = buildingPosition + buildingModel.Size.ToVector2() / 2;
				}
				else
				{
					LpLog.Error("Tutorial arrow target is null");
				}
			}
			else
			{
				LpLog.Error("Tutorial arrow target is null");
			}
		}

		// ReSharper disable once InconsistentNaming
		private int GetLowestTurretLevelFromLayout()
		{
			// Starting at int.MaxValue lets the first army building in the layout lower it. If the
			// layout has none, int.MaxValue is returned and no live turret matches it.
			int lowestLevel = int.MaxValue;
			BuildingLayoutConstant[] buildings = CampaignCache.CurrentCampaignStepConstant.OverseerTarget.Layout.Buildings;
			foreach (BuildingLayoutConstant buildingLayout in buildings)
			{
				if (buildingLayout.BuildingType == BuildingType.ArmyBuilding && buildingLayout.Level < lowestLevel)
				{
					lowestLevel = buildingLayout.Level;
				}
			}

			return lowestLevel;
		}

		protected override IEnumerator DoStepInternal()
		{
			if (_target != null)
			{
				yield return StartCoroutine(WaitTillTargetIsDestroyed(_target));
			}
		}
	}
}
