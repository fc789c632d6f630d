/*
 * Tutorial step that shows an NGUI arrow above the modifier button and waits until the player
 * selects a modifier. During the wait, Simulator.GetOnlyInputs is on and modifier selection is
 * allowed. Once ModifierManager.OnModifierSelected fires, both are turned off and the arrow is
 * removed.
 */
using System.Collections;
using Combat;
using CommonData.TypeEnums;
using Common.Enum;
using LpClient.Audio;
using LpClient.Combat.UI;
using LpClient.NewInputSystem.InputProcessingWrapper.UI;
using UnityEngine;

namespace LpClient.Combat.Tutorial
{
	public class TapEmpModifierStep : CombatTutorialStepBase
	{
		protected override float StepEndDelay
		{
			get { return 0.1f; }
		}

		public override SoundName TutorialSiniVoice
		{
			get { return SoundName.SiniVoice_Demanding; }
		}

		public override SiniHelp TutorialMessage
		{
			get { return SiniHelp.TutorialTapEmp; }
		}

		public override void InitializeStep()
		{
			GameObject arrow = SpawnTutorialArrowNgui();
			NGUIWidgetFollowing followComponent = arrow.GetComponent<NGUIWidgetFollowing>();
			// The first ModifierButton found in the scene is used, and the arrow follows it at 40
			// units above.
			Transform widgetTransform = Object.FindObjectOfType<ModifierButton>().transform;
			followComponent.TargetWidget = widgetTransform;
			followComponent.enabled = true;
			followComponent.Offset = new Vector3(0f, 40f, 0f);
		}

		protected override IEnumerator DoStepInternal()
		{
			Simulator.GetOnlyInputs = true;
			ModifierManager.SelectingDisabled = false;
			bool isDone = false;
			ModifierManager.OnModifierSelected += () => { isDone = true; };
			while (!isDone) yield return null;
			ModifierManager.SelectingDisabled = true;
			Simulator.GetOnlyInputs = false;
			DestroyArrowNgui();
		}
	}
}
