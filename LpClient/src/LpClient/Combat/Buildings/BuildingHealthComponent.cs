/*
 * Extends HealthComponent with building-specific behaviour. It connects the shake, alliance-attack
 * icon and projectile impact helpers to this health, and reflects heal-drone activity on the bar
 * through HealthBarColor. It shows the bar in damage or reviving colours and spawns at most one
 * size-dependent ruins object. It also plays the explosion and toggles an emphasis effect. It
 * supplies the bar position and prefab that the base class asks for.
 */
using System;
using LpClient.BuildingSystem.Building;
using LpClient.Combat.Health;
using LpClient.Combat.SocialAttack;
using LpClient.Combat.Projectile;
using UnityEngine;
using Combat;
using Common.Enum;
using LpClient.Audio;
using LpClient.GUI.Toast;
using LpClient.Localization;
using LpClient.Utility.Generic;
using HealthComponent = LpClient.Combat.Health.HealthComponent;

namespace LpClient.Combat.Buildings
{
    public class BuildingHealthComponent : HealthComponent, IBuildingHealthView
    {
        public float ExtraOffset;

        public GameObject EmphasisEffect;
        public BuildingShake BuildingShake;
        public AllianceAttackIconManager AllianceAttackIcon;
        public ProjectileImpact ProjectileImpact;

        private HealthBarColor _color;
        private GameObject _ruins;

        private HealthBarColor Color
        {
            // HealthBarColor is looked up on the bar the first time it is needed and then cached.
            get { return this._color ?? (this._color = this.Bar.GetComponent<HealthBarColor>()); }
        }

        private void Awake()
        {
            if (this.EmphasisEffect != null)
            {
                // The emphasis effect starts hidden until ShowEmphasisEffect is called.
                this.EmphasisEffect.SetActive(false);
            }
        }

        public void InitializeBuildingHealth()
        {
            this.BuildingShake.Initialize(this);
            this.AllianceAttackIcon.Initialize(this);
            this.ProjectileImpact.Initialize(this);
            // Heal-drone visuals are wired only when a HealDroneManager exists; otherwise the bar
            // never shows the healing effect.
            if(HealDroneManager.Instance != null)
            {
                // The current healing state is read up front, so a heal that started before this
                // call still shows immediately.
                var isRepairing = HealDroneManager.Instance.IsHealing(this.Health.OwnerId);
                // These events carry any building's id, so each handler ignores ids other than
                // this health's owner.
                HealDroneManager.Instance.OnDroneHealEnded += buildingId =>
                {
                    if(buildingId != this.Health.OwnerId) return;
                    this.Color.SetActivelyHealingEffect(false);
                };

                HealDroneManager.Instance.OnDroneHealStarted += buildingId =>
                {
                    if (buildingId != this.Health.OwnerId) return;
                    this.Color.SetActivelyHealingEffect(true);
                };

                if(isRepairing)
                {
                    this.Color.SetActivelyHealingEffect(true);
                }
            }
        }

        public void HideBar()
        {
            // The bar is hidden only once it exists; the Show methods below access Bar without
            // this check.
            if (this.IsBarInitialized)
            {
                this.Bar.gameObject.SetActive(false);
            }
        }

        public void ShowDamageBar()
        {
            this.Color.SetDefaultColor();
            this.Bar.SetHealth(this.CurrentHealth);
            this.Bar.gameObject.SetActive(true);
        }

        public void ShowRevivingBar()
        {
            this.Color.SetRevivingColor();
            this.Bar.SetHealth(this.CurrentHealth);
            this.Bar.gameObject.SetActive(true);
        }

        public void TurnToRuins()
        {
            // Only one ruins object exists at a time; further calls do nothing until RemoveRuins
            // clears it.
            if (this._ruins != null)
            {
                return;
            }

            // The default of 2 applies when there is no BuildingProperties and selects the small
            // ruins prefab.
            var scale = 2f ;

            var building = this.GetComponent<BuildingProperties>();

            if (building != null)
            {
                // The building's SizeX picks the prefab and becomes the uniform scale. Size 1 or 2
                // gives small ruins, size 3 gives the standard ruins at scale 3, and size 4 gives
                // large ruins at scale 4.
                var size = Common.Constants.Conf.Instance.GetBuildingConstant(building.Type).SizeX;
                scale = size;

                if (building.Type == CommonData.TypeEnums.BuildingType.Wall)
                {
                    // Walls never get ruins.
                    return;
                }
            }

            var prefab = CombatPrefabContainer.Instance.BuildingRuinsLarge;

            if (scale <= 2f)
            {
                prefab = CombatPrefabContainer.Instance.BuildingRuinsSmall;
            }
            else if (scale > 2f && scale <= 3f)
            {
                prefab = CombatPrefabContainer.Instance.BuildingRuins;
            }

            var ruins = (GameObject)Instantiate(prefab, transform.position, Quaternion.identity);

            // Parenting makes the ruins move with the building and be destroyed with it.
            ruins.transform.parent = transform;

            ruins.transform.localScale = new Vector3(scale, scale, scale);

            this._ruins = ruins;
        }

        public void DoExplosion()
        {
            var explosion = (GameObject)Instantiate(CombatPrefabContainer.Instance.BuildingExplosion, transform.position, Quaternion.identity);

            // The explosion is not parented, so it stays where the building was.
            explosion.transform.localScale = new Vector3(1, 1, 1);
            AudioManager.Instance.PlaySound(SoundName.BuildingExplosion);
        }

        public void RemoveRuins()
        {
            if (this._ruins != null)
            {
                Destroy(this._ruins);
                // Clearing the reference lets TurnToRuins create ruins again.
                this._ruins = null;
            }
        }

        public void ShowEmphasisEffect()
        {
            if (this.EmphasisEffect != null)
            {
                this.EmphasisEffect.SetActive(true);
            }
        }

        public void HideEmphasisEffect()
        {
            if (this.EmphasisEffect != null)
            {
                this.EmphasisEffect.SetActive(false);
            }
        }

        protected override Vector3 GetHealthBarLocalPosition()
        {
            var position = HealthBarPositionSolver.GetBuildingBarLocalPosition(this.transform);
            // ExtraOffset shifts the bar equally on x and y; for example, 0.2 moves it by (0.2,
            // 0.2) from the solver's position.
            position += new Vector3(this.ExtraOffset, this.ExtraOffset, 0);
            return position;
        }

        protected override GameObject GetHealthBarPrefab()
        {
            return CombatPrefabContainer.Instance.BuildingHealthBar;
        }
    }
}
