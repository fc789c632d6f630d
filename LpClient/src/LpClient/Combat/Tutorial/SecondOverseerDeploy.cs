/*
 * Tutorial step that moves the camera to ArrowPosition and shows an arrow there. It waits for the
 * first squad deployment, removes the arrow, and then holds for a 20 s end delay before the next
 * step starts.
 */
using Combat;
using Common.MathUtils.FixedPointMath;
using LpClient.Audio;
using LpClient.Utility.Generic;
using System;
using System.Collections;
using UnityEngine;

namespace LpClient.Combat.Tutorial
{
    public class SecondOverseerDeploy : CombatTutorialStepBase
    {
        /// <summary>
        /// This 20 s delay is part of DoStep, so SecondOverseerCombatTutorial waits this long
        /// before starting the turret step.
        /// </summary>
        protected override float StepEndDelay => 20f;
        public override SoundName TutorialSiniVoice => SoundName.SiniVoice_Asking_1;
        public override Common.Enum.SiniHelp TutorialMessage => Common.Enum.SiniHelp.TutorialSecondCampaignMissionDeploy;
        public Vector2 ArrowPosition;
        public override Vector2? CameraPosition => ArrowPosition;
        public override Vector2? TutorialArrowPosition => ArrowPosition;

        protected override IEnumerator DoStepInternal()
        {
            var isDone = false;

            ArmySpawner.OnSquadDeployed += (unitTypes, vector)  =>
            {
                isDone = true;
            };

            while (!isDone)
            {
                yield return null;
            }

            DestroyArrow();
        }
    }
}
