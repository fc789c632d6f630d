/*
 * Building health that passes incoming projectile damage through an attached shield and returns
 * whatever damage is left. It also switches the shield off when health reaches zero. The shield
 * arrives after construction through SetShield. Until then, damage passes through unchanged and an
 * error is logged.
 */
using Common.MathUtils.FixedPointMath;
using CommonData;
using CommonData.TypeEnums;
using UnityEngine;

namespace Combat
{
    public class BuildingHealth : Health
    {
        private Shield _shield;
        private readonly BuildingModel _buildingProperties;
        private readonly IBuildingHealthView _view;

        public BuildingHealth(IBuildingHealthView view, BuildingModel buildingModel) : base(view, buildingModel.BuildingCommon.Id)
        {
            view.InitializeBuildingHealth();
            _view = view;
            _buildingProperties = buildingModel;
            OnHealthZero += HandleHealthZero;
        }

        private void HandleHealthZero(Health health)
        {
            if (_shield != null)
            {
                _shield.DeactivateShield();
            }
        }

        public void SetShield(Shield shield)
        {
            _shield = shield;
        }

        protected override int OnBeforeDamage(ProjectileDamageData projectileDamage)
        {
            var damage = projectileDamage.Damage;

            // Damage flagged to redirect to a shield building bypasses this building's own shield
            // when the building is a Conveyor, and keeps its full amount.
            var shouldSkipShield = projectileDamage.DoesRedirectToShieldBuilding && _buildingProperties.Type == BuildingType.Conveyor;
            if (shouldSkipShield)
            {
                return damage;
            }

            if (_shield == null)
            {
                CombatLog.Error("Shield is not initialized, can not take damage to shield");
                return damage;
            }
            // The value returned by the shield's TakeDamage replaces the damage returned to the
            // caller, and the bar is shown even if the shield returns zero.
            damage = _shield.TakeDamage(projectileDamage);
            _view.ShowDamageBar();

            return damage;
        }
    }
}
