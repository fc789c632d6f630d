/*
 * Plays the configured sound after each shot of the sibling ShootComponent. The handler is
 * attached only while this component is enabled, so a disabled object stays silent and re-enabling
 * does not stack handlers. Awake runs before OnEnable, so the shooter is found first.
 */
using LpClient.Audio;
using LpClient.Combat.Shoot;
using LpClient.Utility;
using UnityEngine;

namespace LpClient.Combat.Buildings
{
    public class BuildingShootSound : MonoBehaviour
    {
        public SoundName Sound;
        private ShootComponent _shoot;

        private void Awake()
        {
            this._shoot = this.GetComponent<ShootComponent>();
        }

        private void OnEnable()
        {
            if (this._shoot != null)
            {
                this._shoot.OnAfterShot += PlaySoundAfterShot;
            }
        }

        private void OnDisable()
        {
            if (this._shoot != null)
            {
                this._shoot.OnAfterShot -= PlaySoundAfterShot;
            }
        }

        private void PlaySoundAfterShot()
        {
            AudioManager.Instance.PlaySound(this.Sound);
        }
    }
}
