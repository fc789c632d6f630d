/*
 * Targeting for the long-distance area building: on each check, unless deactivated, it keeps a
 * target still within range and otherwise takes the first visible unit returned between MinRange
 * and Range. It never reassigns Delay, so checks keep the interval randomized at construction.
 * When a target is set, the view's layer is read once, cached and passed to the shooter for its
 * projectiles.
 */
using System.Linq;
using Common.MathUtils.FixedPointMath;
using Common.Utilities;

namespace Combat
{
    public class LongDistanceAoe : DefenceBuilding
    {
        private FInt? _currentLayer;
        
        public LongDistanceAoe(IBuildingView view, BuildingModel buildingModel, Health health, ArmyActionsManager armyActionsManager, Shield shield, BuildingShoot buildingShoot, IRandomGenerator random) : base(view, buildingModel, health, armyActionsManager, buildingShoot, shield,random)
        {
        }

        public override void CheckAndStartShootingTarget()
        {
            if (DefenceDeactivation != null)
            {
                return;
            }

            // Throws InvalidCastException unless the shooter is a LongDistanceAoeShoot.
            LongDistanceAoeShoot target = (LongDistanceAoeShoot)Shoot;
            if (!target.HasTarget || !TargetInRange(target.TargetCenterPosition))
            {
                Shoot.StopShoot();

                var units = ArmyActionsManager.GetBetweenDistances(BuildingModel.CenterPosition, BuildingModel.MinRange, BuildingModel.Range);

                // First in the order GetBetweenDistances returns, not necessarily the nearest.
                var firstUnit = units.FirstOrDefault(t => t.IsVisible);
                
                if (firstUnit != null)
                {
                    Shoot.SetTarget(new ShootTarget(firstUnit.UnitData, firstUnit.Health));
                    Shoot.StartShoot();
                    
                    if (_currentLayer == null)
                    {
                        _currentLayer = View.GetLayer();
                    }
                    
                    target.ParentLayer = (int)_currentLayer.Value.ToDouble();
                }
            }
        }
    }
}
