/*
 * Tutorial step that moves the camera to CameraPos and points an arrow at TutorialArrowPos. It
 * sets the command amount to 0 and waits for the first squad deployment; that deployment switches
 * to battle music and removes the arrow. The step then ends after a 3 s delay.
 */
using Combat;
using Common.MathUtils.FixedPointMath;
using LpClient.Audio;
using LpClient.Utility.Generic;
using UnityEngine;
using System;
using System.Collections;

namespace LpClient.Combat.Tutorial
{
    public class DeployStep : CombatTutorialStepBase
    {
        protected override float StepEndDelay => 3f;
        public override SoundName TutorialSiniVoice => SoundName.SiniVoice_Asking_1;
        public override Common.Enum.SiniHelp TutorialMessage => Common.Enum.SiniHelp.TutorialDeployTroop;
        public Vector2 TutorialArrowPos;
        public Vector2 CameraPos;
        public override Vector2? TutorialArrowPosition => TutorialArrowPos;
        public override Vector2? CameraPosition => CameraPos;

        protected override IEnumerator DoStepInternal()
        {
            CommandPool.InitializeWithCustomCommandAmount(0);
            var isDone = false;

            // This handler is never removed, so it also runs on every later squad deployment.
            ArmySpawner.OnSquadDeployed += (unitTypes, vector) =>
            {
                SingletonMonoBehaviourSimple<Audio.AudioManager>.Instance.PlayMusic(Audio.MusicName.Battle);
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
