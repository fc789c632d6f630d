/*
 * Holds inspector-assigned prefabs, materials and colours for combat, reached through a static
 * Instance. Instance stays null until an Awake has run, and the most recent Awake wins. Callers
 * such as PowerParticleSpawner read CombatPrefabContainer.Instance.PowerParticle, so they depend
 * on this object having awoken first.
 */
namespace LpClient.Combat
{
    using UnityEngine;

    public class CombatPrefabContainer : MonoBehaviour
    {
        public GameObject BeingDamagedEffect;
        public GameObject BeingHealedEffect;
        public GameObject ShieldHealthBar;
        public GameObject ShieldTrail;
        public GameObject ShieldObject;
        public GameObject ProjectileImpact;
        public Material BlinkMaterial;
        public Material PlanetBlinkMaterial;
        public Color BlackHolePullColor;
        public Color CorrosedColor;
        public GameObject BuildingHealthBar;
        public GameObject UnitHealthBar;
        public GameObject EmpPrefab;
        public GameObject BuildingRuins;
        public GameObject BuildingRuinsSmall;
        public GameObject BuildingRuinsLarge;
        public GameObject BuildingExplosion;
        public GameObject PowerParticle;

        private static CombatPrefabContainer _instance;

        public static CombatPrefabContainer Instance
        {
            get
            {
                return _instance;
            }
        }

        private void Awake()
        {
            // Plain assignment: a later container replaces the earlier one, with no check for
            // duplicates.
            _instance = this;
        }
    }
}
