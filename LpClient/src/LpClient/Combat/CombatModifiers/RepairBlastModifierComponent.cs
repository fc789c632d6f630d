/*
 * When used, spawns EffectPrefab at the modifier's position. It sets the effect to destroy itself
 * after the model's duration, scales it to the model's radius, and plays the repair blast sound
 * after the base log and metric.
 */
namespace LpClient.Combat.CombatModifiers
{
    #region Usings

    using CommonData.TypeEnums;

    using Common.MathUtils.FixedPointMath;

    using LpClient.Audio;
    using LpClient.Effects;
    using LpClient.Utility;
    using LpClient.Utility.Generic;

    using UnityEngine;

    #endregion

    public class RepairBlastModifierComponent : CombatModifierComponent
    {
        public GameObject EffectPrefab;

        /// <summary>
        /// Holds only the most recent effect; each Use replaces the reference.
        /// </summary>
        private GameObject _effect;

        public override void Use(FVector position, ModifierModel modifierProperties)
        {
            base.Use(position, modifierProperties);
            this._effect = Instantiate(this.EffectPrefab, position.Convert(), Quaternion.identity) as GameObject;
            var destroyAfterTime = this._effect.GetComponent<DestroyAfterTime>();
            // The prefab must carry DestroyAfterTime, or this line throws. The duration is stored
            // as an integer number of seconds.
            destroyAfterTime.timeTillDestroy = modifierProperties.DurationSeconds.ToInt();

            float size = (float)modifierProperties.Radius.ToDouble();
            // Uniform scale from the fixed-point radius; for example, a radius of 4 gives (4, 4,
            // 4).
            this._effect.transform.localScale = new Vector3(size, size, size);
            SingletonMonoBehaviourSimple<AudioManager>.Instance.PlaySound(SoundName.RepairBlast);
        }
    }
}
