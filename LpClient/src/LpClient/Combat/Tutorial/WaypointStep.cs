/*
 * Tutorial step that points at a spot between the deployed squad and the origin and waits until
 * the player sets a waypoint. While waiting, only waypoint input is accepted and one command is
 * available. OnWaypointSet ends the wait whatever its success flag is, and the limits and arrow
 * are then removed.
 */
using System.Collections;
using Combat;
using Common;
using Common.Enum;
using LpClient.Audio;
using UnityEngine;

namespace LpClient.Combat.Tutorial
{
	public class WaypointStep : CombatTutorialStepBase
	{
		private Vector2 _tutorialArrowPos;

		protected override float StepEndDelay
		{
			get { return 1f; }
		}

		public override SoundName TutorialSiniVoice
		{
			get { return SoundName.SiniVoice_Asking_2; }
		}

		public override SiniHelp TutorialMessage
		{
			get { return SiniHelp.TutorialPlaceWaypoint; }
		}

		public override Vector2? TutorialArrowPosition
		{
			get { return _tutorialArrowPos; }
		}

		public override Vector2? CameraPosition
		{
			get { return _tutorialArrowPos; }
		}

		public override void InitializeStep()
		{
			SquadManager squadControl = ArmySpawner.GetDeployedAnySquad();
			float s = CombatSettings.WaypointRadius.ToFloat() * 0.4f;
			float x = squadControl.Position.x.ToFloat();
			float y = squadControl.Position.y.ToFloat();
			// Moves the squad position toward the origin so the point lies s units from the squad:
			// t = 1 - s / |p|. Example: WaypointRadius 10 gives s = 4; a squad at (6, 8) has |p| =
			// 10 and t = 0.6, so the arrow lands at (3.6, 4.8).
			float t = 1f - Mathf.Sqrt(s * s / (x * x + y * y));
			Vector2 pos = new Vector2(x * t, y * t);
			_tutorialArrowPos = pos;
		}

		protected override IEnumerator DoStepInternal()
		{
			CommandPool.InitializeWithCustomCommandAmount(1);
			Simulator.GetOnlyInputs = true;
			ActionProcessor.TutorialWaypointOnlyMode = true;
			bool isDone = false;
			ArmyControl.OnWaypointSet += (success, position, id) => { isDone = true; };
			while (!isDone)
			{
				yield return null;
			}

			Simulator.GetOnlyInputs = false;
			ActionProcessor.TutorialWaypointOnlyMode = false;
			CommandPool.InitializeWithCustomCommandAmount(0);
			DestroyArrow();
		}
	}
}
