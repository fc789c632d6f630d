/*
 * When used, spawns EffectPrefab at the modifier's position, scaled uniformly to the model's
 * radius, and plays the ammo power-up sound after the base log and metric. Nothing here removes
 * the spawned effect.
 */
namespace LpClient.Combat.CombatModifiers
{
    #region Usings

    using CommonData.TypeEnums;

    using Common.MathUtils.FixedPointMath;

    using LpClient.Audio;
    using LpClient.Utility;
    using LpClient.Utility.Generic;

    using UnityEngine;

    #endregion

    public class ExplosiveRoundsModifierComponent : CombatModifierComponent
    {
        public GameObject EffectPrefab;

        public override void Use(FVector position, ModifierModel modifierProperties)
        {
            base.Use(position, modifierProperties);
            var effect = Instantiate(this.EffectPrefab, position.Convert(), Quaternion.identity) as GameObject;
            // Fixed-point radius goes to double and then to float; for example, a radius of 2
            // gives a scale of (2, 2, 2).
            float size = (float)modifierProperties.Radius.ToDouble();
            effect.transform.localScale = new Vector3(size, size, size);
            SingletonMonoBehaviourSimple<AudioManager>.Instance.PlaySound(SoundName.AmmoPowerup);
        }
    }
}
