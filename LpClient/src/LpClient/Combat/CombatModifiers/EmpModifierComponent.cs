/*
 * When used, spawns EffectPrefab at the modifier's position and scales it to the model's radius.
 * It sets the effect to destroy itself after the model's duration, then plays the EMP sound. The
 * base Use runs first, so the use is logged and measured before any effect appears.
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

    public class EmpModifierComponent : CombatModifierComponent
    {
        public GameObject EffectPrefab;

        public GameObject EmpPrefab;

        public override void Use(FVector position, ModifierModel modifierProperties)
        {
            base.Use(position, modifierProperties);
            // Convert yields the Vector2 this helper takes, so the effect is placed at z = 0.
            InstantiateEffect(position.Convert(), modifierProperties);
            SingletonMonoBehaviourSimple<AudioManager>.Instance.PlaySound(SoundName.Emp);
        }

        private void InstantiateEffect(Vector2 position, ModifierModel modifierProperties)
        {
            var effect = Instantiate(this.EffectPrefab, position, Quaternion.identity) as GameObject;
            // The fixed-point radius becomes a uniform scale; for example, a radius of 3 gives a
            // scale of (3, 3, 3).
            float size = (float)modifierProperties.Radius.ToDouble();
            effect.transform.localScale = new Vector3(size, size, size);

            var destroyAfterTime = effect.GetComponent<DestroyAfterTime>();
            // The prefab must carry DestroyAfterTime, or this line throws. The duration is stored
            // as an integer number of seconds.
            destroyAfterTime.timeTillDestroy = modifierProperties.DurationSeconds.ToInt();
        }
    }
}
