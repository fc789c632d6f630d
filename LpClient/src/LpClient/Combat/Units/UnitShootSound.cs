/*
 * Plays the configured sound after each shot of the ShootComponent on the same object, subscribing
 * while enabled and unsubscribing when disabled.
 */
using UnityEngine;
using LpClient.Audio;
using LpClient.Combat.Shoot;
using LpClient.Utility.Generic;

namespace LpClient.Combat.Units
{
    public class UnitShootSound : MonoBehaviour 
    {
        public SoundName Sound;
		#region Private fields

		private ShootComponent _shoot;

		#endregion

		private void Awake() 
		{
			_shoot = GetComponent<ShootComponent>();
		}

		private void OnEnable()
		{
			if(_shoot != null)
				_shoot.OnAfterShot += PlaySoundAfterShot; 
		}

		private void OnDisable()
		{
			if(_shoot != null)
				_shoot.OnAfterShot -= PlaySoundAfterShot;
		}

		private void PlaySoundAfterShot()
		{
			// A random delay of 0 to 0.2 s spreads out the sounds of shots fired together.
			var delay = Random.Range (0f, 0.2f);

			AudioManager.Instance.PlaySoundDelayed(Sound, delay);
		}
	}
}
