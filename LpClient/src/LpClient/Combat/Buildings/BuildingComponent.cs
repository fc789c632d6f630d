/*
 * Acts as the base view for a combat building. Awake caches the "Graphic" child, an optional
 * PowerParticleSpawner and the BuildingProperties, and later methods rely on these caches. The
 * captured and not-captured switches toggle the graphic and the construction scaffold. Other
 * methods hand out sibling components as view interfaces, control a dark blink, attach an EMP
 * effect and report the sprite sorting order as a fixed-point layer.
 */
using Common.MathUtils.FixedPointMath;
using LpClient.BuildingSystem.Building;
using LpClient.Combat.Shield;
using LpClient.Combat.Shoot;
using UnityEngine;
using UnityEngine.Assertions;
using Combat;
using LpClient.Utility;



namespace LpClient.Combat.Buildings
{
    public class BuildingComponent : MonoBehaviour, IBuildingView
    {
        private GameObject _graphic;

        private PowerParticleSpawner _powerParticleSpawner;

        private BuildingProperties _buildingProperties;

        private void Awake()
        {
            // A prefab without a child named "Graphic" fails here with a null reference, because
            // .gameObject is read from the search result.
            this._graphic = this.transform.FindChild("Graphic").gameObject;

            this._powerParticleSpawner = this.transform.GetComponent<PowerParticleSpawner>();

            this._buildingProperties = GetComponent<BuildingProperties>();
        }

        public void Initialize()
        {
            
        }

        public virtual void TurnToCapturedGraphic()
        {
            this._graphic.SetActive(false);

            // Could be null if the building was destroyed
            if (this._buildingProperties.ConstructionGraphic != null)
            {
                this._buildingProperties.ConstructionGraphic.SetState(false);
            }
        }

        public virtual void TurnToNotCapturedGraphic(bool isAttack)
        {
            this._graphic.SetActive(true);

            // Could be null if the building was destroyed
            if (this._buildingProperties.BuildingCommon.IsUpgrading && this._buildingProperties.ConstructionGraphic != null)
            {
                this._buildingProperties.ConstructionGraphic.SetState(true);
            }
        }

        public virtual void DoPowerParticle()
        {
            // The spawner is optional; buildings without one simply show no power particles.
            if (this._powerParticleSpawner != null)
            {
                this._powerParticleSpawner.StartSpawn();
            }
        }

        public void AddBlink()
        {
            // Each call adds another BlinkDark. StopBlink works through whichever one GetComponent
            // returns and leaves the component attached.
            this.gameObject.AddComponent<BlinkDark>();
        }

        public void StopBlink()
        {
            var blink = this.GetComponent<BlinkDark>();
            if (blink != null)
            {
                blink.SetOriginalColor();
            }
        }

        public IBuildingHealthView GetHealthView()
        {
            // GetComponent returns null when the sibling component is absent, so each of these
            // views may be null.
            return this.GetComponent<BuildingHealthComponent>();
        }

        public IShootView GetShootView()
        {
            return this.GetComponent<ShootComponent>();
        }

        public IShieldView GetShieldView()
        {
            return this.GetComponent<ShieldComponent>();
        }

        public IDefenceDeactivationView InstantiateEmp(FVector position)
        {
            var effect = Instantiate(CombatPrefabContainer.Instance.EmpPrefab);
            effect.transform.parent = this.transform;
            // The effect is parented first and then zeroed locally, so it sits at the building's
            // origin and moves with it.
            effect.transform.localPosition = Vector3.zero;
            return effect.GetComponent<DefenceDeactivationComponent>();
        }

        public FInt GetLayer()
        {
            // Passing false searches only active renderers. The first one found supplies the
            // layer, so a sortingOrder of 12 becomes FInt 12.
            var r =  this._graphic.GetComponentInChildren<SpriteRenderer>(false);
            return new FInt(r.sortingOrder);
        }
    }
}
