/*
 * Fires a corrosion pulse: each shot starts the area effect sized to the building range and then
 * rolls, separately for each unit in range, whether that unit takes the hit together with its
 * damage-over-time settings.
 */
using CommonData.TypeEnums;
using Common.Utilities;

namespace Combat
{
    public class CorroderShoot : BuildingShoot
    {
        private readonly ICorroderShootView _corroderShootView;

        public CorroderShoot(IShootView view, ProjectileManager projectileManager, BuildingModel buildingModel,
            ArmyActionsManager armyActionsManager, BuildingProjectileFactory buildingProjectileFactory, IRandomGenerator randomGenerator) :
            base(view, projectileManager, buildingModel, armyActionsManager, buildingProjectileFactory, randomGenerator)
        {
            // Throws InvalidCastException unless the view implements ICorroderShootView.
            _corroderShootView = (ICorroderShootView) view;
        }

        protected override void InitiateShot()
        {
            _corroderShootView.StartEffect((BuildingModel.Range).ToDouble());
            Shoot();
        }

        private void Shoot()
        {
            var units = ArmyActionsManager.GetUnitsInRange(BuildingModel.CenterPosition, BuildingModel.Range);

            foreach (var unit in units)
            {
                // Each unit rolls on its own, so one pulse can hit some units and miss others.
                var success = CheckIfSuccess();
                if (success)
                {
                    unit.TakeHitFromCorrosion(Damage, BuildingModel.OvertimeDamageDurationSeconds, BuildingModel.OvertimeDamageInterval, BuildingModel.OvertimeDamage, BuildingModel.CorrosionFromHitChancePercentage);
                }
            }
        }

        private bool CheckIfSuccess()
        {
            // Succeeds when the roll does not exceed HitChancePercentage; with 30, rolls from 0 to
            // 30 succeed.
            int randomNumber = RandomGenerator.GetNext(0, 100);
            if (randomNumber <= BuildingModel.HitChancePercentage)
            {
                return true;
            }

            return false;
        }

        public override void StopShoot()
        {
            base.StopShoot();
            _corroderShootView.StopEffect();
        }
    }
}
