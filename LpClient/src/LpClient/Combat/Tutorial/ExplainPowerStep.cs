/*
 * Tutorial step that pauses simulation to input-only while its Sini message is shown. Normal
 * simulation resumes once the message is dismissed, and the step ends with no delay.
 */
using System.Collections;
using LpClient.Audio;
using LpClient.Tutorial.PopupSystem;
using LpClient.Utility.Generic;

namespace LpClient.Combat.Tutorial
{
    public class ExplainPowerStep : CombatTutorialStepBase
    {
        protected override float StepEndDelay => 0;
        public override SoundName TutorialSiniVoice => SoundName.SiniVoice_Demanding;
        public override Common.Enum.SiniHelp TutorialMessage => Common.Enum.SiniHelp.TutorialPowerSystem;

        protected override IEnumerator DoStepInternal()
        {
            Simulator.GetOnlyInputs = true;

            Sini.Instance.ShowMessage(TutorialMessage, TutorialSiniVoice);
            // Polled each frame; the simulator stays input-only until IsShowing turns false.
            while (Sini.Instance.IsShowing)
            {
                yield return null;
            }

            Simulator.GetOnlyInputs = false;
        }
    }
}
