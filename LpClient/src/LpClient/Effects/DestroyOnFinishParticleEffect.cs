/*
 * Destroys its object once none of its child particle systems is alive, checking at start and then
 * every CheckingFrequency seconds.
 */
using UnityEngine;

namespace LpClient.Effects
{
	public class DestroyOnFinishParticleEffect : MonoBehaviour
	{
        ParticleSystem[] _particleSystems;

        public float CheckingFrequency = 1; // frequency of checking if particle is done
		
		void Start()
		{
            _particleSystems = GetComponentsInChildren<ParticleSystem>();
            InvokeRepeating("CleanUpParticles", 0, CheckingFrequency);
		}

	    void CleanUpParticles()
	    {
	        foreach (var p in _particleSystems)
	        {
	            if (p.IsAlive())
	            {
	                // One live system is enough to keep the object until the next check.
	                return;
	            }
	        }
            // Particle is dead
            Destroy(gameObject);
	    }
	}
}
