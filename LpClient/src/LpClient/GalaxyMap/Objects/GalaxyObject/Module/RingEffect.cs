/*
 * Applies textures, particle tint, radius and emission rate to a ring particle effect through the
 * systems and renderers set in its public arrays.
 */
using UnityEngine;

namespace LpClient.GalaxyMap.Objects.GalaxyObject.Module
{
	public class RingEffect : MonoBehaviour
	{
		public ParticleSystem[] ParticleSystem;
		public ParticleSystemRenderer[] ParticleSystemRenderers;

		public void SetTexture(Texture[] texture) {
			for (int i = 0; i < texture.Length; i++) {
				// Writes the shared material, so all renderers using it change too; texture i goes
				// to renderer i, so there must be at least as many renderers as textures.
				Material mat = ParticleSystemRenderers[i].sharedMaterial;
				mat.mainTexture = texture[i];
			}
		}

		public void SetParticleTint(Color particleTint) {
			for (int i = 0; i < ParticleSystem.Length; i++) {
				ParticleSystem ps = ParticleSystem[i];
				ps.startColor = particleTint;
			}
		}

		public void SetRadius(float ringRadius) {
			// Uniform scale, so the radius is a multiple of the prefab's size at scale one.
			gameObject.transform.localScale = Vector3.one * ringRadius;
		}

		public void SetEmissionRate(float emissionRate) {
			for (int i = 0; i < ParticleSystem.Length; i++) {
				ParticleSystem.EmissionModule em = ParticleSystem[i].emission;
				em.rate = new ParticleSystem.MinMaxCurve(emissionRate);
			}
		}
	}
}
