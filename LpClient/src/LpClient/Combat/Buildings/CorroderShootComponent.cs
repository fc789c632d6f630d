/*
 * Shows the corroder's continuous attack effect. StartEffect plays the shoot sound and turns on
 * particle emission, instantiating CorroderEffect at the building when no particle system is held.
 * StopEffect turns emission off and drops the reference, so the next StartEffect creates a fresh
 * effect.
 */
using UnityEngine;
using Combat;
using LpClient.Audio;
using LpClient.Combat.Shoot;
using LpClient.Utility.Generic;

namespace LpClient.Combat.Buildings
{
    public class CorroderShootComponent : ShootComponent, ICorroderShootView
    {
        public GameObject CorroderEffect;

        private ParticleSystem _particleSystem;

        public void StartEffect(double range)
        {
            AudioManager.Instance.PlaySound(SoundName.CorroderShoot);

            if (this._particleSystem == null)
            {
                var effect = (GameObject) Instantiate(this.CorroderEffect, transform.position, Quaternion.identity);
                this._particleSystem = effect.GetComponent<ParticleSystem>();
            }

            var emission = this._particleSystem.emission;
            emission.enabled = true;
        }

        public void StopEffect()
        {
            if (this._particleSystem != null)
            {
                var emission = this._particleSystem.emission;
                emission.enabled = false;
                // The stopped effect object is not destroyed here; only the reference is cleared.
                this._particleSystem = null;
            }
        }

    }
}
