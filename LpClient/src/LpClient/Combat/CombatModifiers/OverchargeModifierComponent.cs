/*
 * Overcharge modifier view that loops a charging sound until the explosions fire. InitialAction
 * starts a coroutine that plays the sound once a second, and skips the base log.
 * InstantiateUnitExplosions stops that loop and spawns one scaled explosion with a sound at each
 * given position, one per frame. The stored coroutine handle is what links the two steps.
 */
namespace LpClient.Combat.CombatModifiers
{
    #region Usings

    using System.Collections;

    using CommonData.TypeEnums;

    using Common.MathUtils.FixedPointMath;

    using global::Combat;

    using LpClient.Audio;
    using LpClient.Utility;
    using LpClient.Utility.Generic;

    using UnityEngine;

    #endregion

    public class OverchargeModifierComponent : CombatModifierComponent, IOverChargeModifierView
    {
        public GameObject OverchargeExplosion;

        /// <summary>
        /// Handle of the charging loop, kept so DoExplosions can stop exactly that coroutine.
        /// </summary>
        private Coroutine _chargingCoroutine;

        public override void InitialAction()
        {
            this._chargingCoroutine = this.StartCoroutine(this.StartChargingUp());
        }

        /*
         * This is not the best way cause a delay between all unit explosions. 
         * But I don't want to pass the full unit list. 
         */
        public void InstantiateUnitExplosions(FVector[] positions, ModifierModel modifierProperties)
        {
            // The range is converted once, before the coroutine starts, and reused for every
            // explosion.
            float explosionRange = (float)modifierProperties.ExplosionRange.ToDouble();
            this.StartCoroutine(this.DoExplosions(positions, explosionRange));
        }

        private IEnumerator StartChargingUp()
        {
            // Runs until stopped; the sound repeats every second.
            while (true)
            {
                AudioManager.Instance.PlaySound(SoundName.OverCharge);
                yield return new WaitForSeconds(1);
            }
        }

        private IEnumerator DoExplosions(FVector[] positions, float explosionRange)
        {
            // Stopping the charge comes first, so the charging sound does not continue over the
            // explosions.
            this.StopCoroutine(this._chargingCoroutine);
            foreach (FVector position in positions)
            {
                var go =
                        Instantiate(this.OverchargeExplosion, position.Convert(), Quaternion.identity) as
                        GameObject;
                go.transform.localScale =
                        new Vector3(explosionRange, explosionRange, explosionRange);
                SingletonMonoBehaviourSimple<AudioManager>.Instance.PlaySound(SoundName.BuildingExplosion);
                // Yielding null spreads the explosions one per frame; for example, ten positions
                // take ten frames.
                yield return null;
            }
        }
    }
}
