/*
 * Pushes one unit outward from a reviving building. Activate computes a far target along the given
 * angle and remembers the origin. OnUpdate moves the unit toward that target at velocity ×
 * deltaTime, with no walkability check, and checks for mines along the way. Once the unit is more
 * than half the range from the origin, its cell is registered with GridState.Building and the push
 * ends, raising OnPushStopped.
 */
using System;
using Common.MathUtils.FixedPointMath;

namespace Combat
{
    public class BuildingRevivePush
    {
        private FVector _targetPosition;
        private FVector _originPosition;
        private FInt _velocity;
        private FInt _pushDistance;

        private readonly UnitData _unitData;
        private readonly GridManager _gridManager;
        private readonly MineManager _mineManager;
        private Guid _buildingId;

        public delegate void BuildingRevivePushEvent();

        public event BuildingRevivePushEvent OnPushStopped = () => { };

        public BuildingRevivePush(UnitData unitData, GridManager gridManager, CombatBuildingManager combatBuildingManager, MineManager mineManager)
        {
            _unitData = unitData;
            _gridManager = gridManager;
            _mineManager = mineManager;
        }

        public void Activate(Guid buildingId, FVector originPosition, FInt angle, FInt range, FInt velocity)
        {
            if (!IsActive)
            {
                _buildingId = buildingId;
                _pushDistance = range;
                // This is the length of the vector (2r, 2r), which is 2r√2. For r = 4 the target
                // lies about 11.3 from the origin, but the push stops once the unit passes 2 from
                // it.
                var distance = FVector.Distance(originPosition, originPosition + new FVector(_pushDistance * 2, _pushDistance * 2));
                var pushVector = new FVector(distance * FPointMath.Cos(angle), distance * FPointMath.Sin(angle));
                _targetPosition = originPosition + pushVector;
                _originPosition = originPosition;
                _velocity = velocity;
                IsActive = true;
            }
        }

        public bool IsActive { get; private set; }

        public void OnUpdate(FInt deltaTime)
        {
            if (!IsActive)
                return;

            PushOutwards(deltaTime);
        }

        private void PushOutwards(FInt deltaTime)
        {
            var targetPosition = _targetPosition;
            var pushPosition = FVector.MoveTowards(_unitData.Position, targetPosition, deltaTime * _velocity);
                
            _unitData.Position = pushPosition;
            _mineManager.CheckForMines(_unitData.Position);
                
            var distanceFromPosition = FVector.Distance(_unitData.Position, _originPosition);
            
            // The comparison is strict, so a unit exactly half the range away keeps moving for
            // another frame.
            if (distanceFromPosition > _pushDistance / 2)
            {
                _gridManager.AddToUnitsOccupiedPositions(_unitData.UnitId, _unitData.Position, GridState.Building);
                Deactivate();
            }
        }

        /// <summary>
        /// OnPushStopped is raised only on the change from active to inactive.
        /// </summary>
        public void Deactivate()
        {
            if (IsActive)
            {
                IsActive = false;
                OnPushStopped();
            }
        }
    }
}
