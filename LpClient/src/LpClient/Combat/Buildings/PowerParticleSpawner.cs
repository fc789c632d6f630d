/*
 * Flies a short burst of particles from this object's on-screen position to the left edge of the
 * object tagged "PowerBar", with a fill-up sound for each one. StartSpawn starts SpawnParticles,
 * which runs SpawnParticle five times in a row, each after its own random delay. Each particle
 * then starts a separate PlayFillUpSound coroutine. The bar is found by tag only while the static
 * cache is empty, and every spawner shares that cache.
 */
namespace LpClient.Combat.Buildings
{
    #region Usings

    using System.Collections;

    using LpClient.Audio;
    using LpClient.BuildingSystem.UI;
    using LpClient.Effects;
    using LpClient.NewInputSystem.InputProcessingWrapper.UI;
    using LpClient.Utility;
    using LpClient.Utility.Generic;

    using UnityEngine;

    #endregion

    /// <summary>
    /// The power particle spawner.
    /// </summary>
    public class PowerParticleSpawner : MonoBehaviour
    {
        #region Fields

        /// <summary>
        /// Static, so one lookup serves every spawner instance; it is looked up again whenever it
        /// reads as null.
        /// </summary>
        private static GameObject _powerBar;

        /// <summary>
        /// The minimal spawn frequency in seconds.
        /// </summary>
        public float MinSpawnFrequency = 0.03f;
        
        /// <summary>
        /// The maximum spawn frequency in seconds.
        /// </summary>
        public float MaxSpawnFrequency = 0.15f;

        #endregion

        #region Methods
        
        /// <summary>
        /// Starts the spawning of particles.
        /// </summary>
        public void StartSpawn()
        {
            // Each call starts an independent burst, so calling it twice runs two bursts at once.
            this.StartCoroutine(this.SpawnParticles());
        }

        private IEnumerator SpawnParticles()
        {
            const int NumberOfParticleToPop = 5;

            // The outer coroutine yields on each inner coroutine, so particles leave one after
            // another. With the default range 0.03–0.15 s, the whole burst takes between 0.15 and
            // 0.75 s.
            for (int i = 0; i < NumberOfParticleToPop; i++)
            {
                float spawnFrequencyMin = MinSpawnFrequency;
                float spawnFrequencyMax = MaxSpawnFrequency;
                // The delay is drawn anew for every particle, so the gaps between particles are
                // uneven.
                float spawnFrequency = Random.Range(spawnFrequencyMin, spawnFrequencyMax);

                // Wait till we pop out the second particle
                yield return this.StartCoroutine(this.SpawnParticle(spawnFrequency));
            }
        }

        private IEnumerator SpawnParticle(float spawnFrequency)
        {
            yield return new WaitForSeconds(spawnFrequency);

            // If no object carries the tag, no particle or sound is produced.
            if (_powerBar == null)
            {
                _powerBar = GameObject.FindGameObjectWithTag("PowerBar");
            }

            if (_powerBar != null)
            {
                GameObject particle = _powerBar.SpawnRecyclableChild(CombatPrefabContainer.Instance.PowerParticle);
                
                var collider = _powerBar.GetComponent<BoxCollider>();
                
                // Parenting to the bar keeps the particle in the bar's hierarchy; the scale is set
                // to 1 after parenting.
                particle.transform.parent = _powerBar.transform;
                particle.transform.localScale = new Vector3(1, 1, 1);
                
                // The same start point is given to the particle and to StartBezier, so the curve
                // begins where the particle already is.
                Vector3 startPosition = UIBuildingFollowing.GetCameraPosition(this.transform.position);
                particle.transform.position = startPosition;

                // Takes half the collider width to the left of the bar's pivot in local space and
                // turns it into world space. For example, size.x = 4 gives the local point (-2, 0,
                // 0).
                Vector3 endPosition =
                    _powerBar.transform.TransformPoint(new Vector3(-collider.size.x / 2, 0, 0));
                particle.GetComponent<Bezier>().StartBezier(
                    startPosition,
                    endPosition,
                    1,
                    true,
                    true);

                // The delay is 1 second, the same value passed to StartBezier as its third
                // argument.
                this.StartCoroutine(this.PlayFillUpSound(1f));
            }
        }

        private IEnumerator PlayFillUpSound(float delay)
        {
            yield return new WaitForSeconds(delay);
            AudioManager.Instance.PlaySound(SoundName.PowerBarFilling);
        }

        #endregion
    }
}
