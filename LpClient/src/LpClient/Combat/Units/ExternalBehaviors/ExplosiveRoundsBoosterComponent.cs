/*
 * Shows the explosive rounds effect by swapping the sprite's material and attaching a randomly
 * rotated FX mesh under the sprite; stopping destroys the mesh and restores the saved material.
 */
using Combat;
using UnityEngine;

namespace LpClient.Combat.Units.ExternalBehaviors
{
    public class ExplosiveRoundsBoosterComponent : UnitColorEffect
    {
        public SpriteRenderer SpriteRenderer;
        public Material OverchargeFXMaterial;
        public GameObject OverchargeFXMesh;

        private Material _originalMaterial;
        private GameObject _overchargeEffectInstance;

        public override global::Combat.ColorEffects ColorEffect
        {
            get { return global::Combat.ColorEffects.ExplosiveRounds; }
        }

        void Start()
        {
            SpriteRenderer = transform.Find("Sprite").GetComponent<SpriteRenderer>();
        }

        public override void StartEffect()
        {
            // The instance doubles as the on flag: repeated starts are ignored, so the saved
            // material stays the one in use before the effect.
            if (_overchargeEffectInstance == null)
            {
                _originalMaterial = SpriteRenderer.sharedMaterial;

                SpriteRenderer.sharedMaterial = OverchargeFXMaterial;

                _overchargeEffectInstance = Instantiate(OverchargeFXMesh);
                // Passing false keeps the prefab's local position, rotation and scale relative to
                // the sprite.
                _overchargeEffectInstance.transform.SetParent(SpriteRenderer.transform, false);

                // A random angle from 0 to 360 degrees around the view axis.
                var randomValue = Random.Range(0f, 1f);
                _overchargeEffectInstance.GetComponentInChildren<MeshRenderer>().transform.localRotation =
                        Quaternion.AngleAxis(randomValue * 360f, Vector3.forward);
            }
        }

        public override void StopEffect()
        {
            if (_overchargeEffectInstance != null)
            {
                Destroy(_overchargeEffectInstance);
                SpriteRenderer.sharedMaterial = _originalMaterial;
            }
        }
    }
}
