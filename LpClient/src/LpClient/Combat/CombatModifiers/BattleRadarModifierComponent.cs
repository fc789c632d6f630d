/*
 * Combat modifier whose effect happens as soon as it starts. InitialAction keeps the base log,
 * spawns a copy of BattleRadarEffect, and plays the probe signal sound. Use is not overridden, so
 * using it only logs and records metrics.
 */
namespace LpClient.Combat.CombatModifiers
{
    #region Usings

    using LpClient.Audio;
    using LpClient.Utility.Generic;

    using UnityEngine;

    #endregion

    public class BattleRadarModifierComponent : CombatModifierComponent
    {
        public GameObject BattleRadarEffect;

        public override void InitialAction()
        {
            base.InitialAction();
            Instantiate(BattleRadarEffect);
            SingletonMonoBehaviourSimple<AudioManager>.Instance.PlaySound(SoundName.ProbeSignal);
        }
    }
}
