/*
 * Pulls one unit toward a black hole point for a set duration. Activate stores the parameters, but
 * only while the pull is inactive. OnUpdate then moves the unit velocity × deltaTime each frame
 * until it is within _minPullDistance, taking a step only if the grid says the destination is
 * walkable, and checking for mines. Once the unit stands on a non-walkable building cell, it
 * switches to a stopped mode and holds the spot where it stopped. A destroyed building recomputes
 * that mode and ends the pull if it was the black hole itself.
 */
using System;
using CommonData.TypeEnums;
using Common.MathUtils.FixedPointMath;

namespace Combat
{
    public class BlackHolePull
    {
        private FVector _targetPosition;
        private FInt _velocity;
        private FInt _totalDuration;
        private FInt _currentDuration;
        private FInt _minPullDistance;
        private bool _isStoppedByBuilding;
        private FVector _tempTargetPosition;

        private readonly UnitData _unitData;
        private readonly IUnitColorEffect _view;
        private readonly GridManager _gridManager;
        private readonly MineManager _mineManager;
        private Guid _blackHoleId;

        public BlackHolePull(IUnitColorEffect unitColorEffect, UnitData unitData, GridManager gridManager, CombatBuildingManager combarBuildingManager, MineManager mineManager)
        {
            _unitData = unitData;
            _view = unitColorEffect;
            _gridManager = gridManager;
            _mineManager = mineManager;
            // The handler runs for every destroyed building, whether or not a pull is active.
            combarBuildingManager.OnBuildingDestroyed += HandleBuildingDestroyed;
        }

        public delegate void BlackHolePullEvent();

        public event BlackHolePullEvent OnPullStopped = () => { };

        public void Activate(Guid blackHoleId, FVector targetPosition, FInt velocity, FInt duration, FInt minPullDistance)
        {
            // A second Activate during a pull is ignored; it neither retargets nor extends it.
            if (!IsActive)
            {
                _currentDuration = new FInt(0);
                _blackHoleId = blackHoleId;
                _isStoppedByBuilding = false;
                _targetPosition = targetPosition;
                _velocity = velocity;
                _totalDuration = duration;
                _minPullDistance = minPullDistance;
                IsActive = true;
                _view.AddToColorController();
            }
        }

        public bool IsActive { get; private set;  }

        public void OnUpdate(FInt deltaTime)
        {
            if (!IsActive)
                return;

            _currentDuration += deltaTime;
            // No return follows Deactivate, so the frame that reaches the duration still takes one
            // pull step. With a total of 2, 1.9 elapsed and delta 0.2, the pull ends at 2.1 and
            // moves once more.
            if (_currentDuration >= _totalDuration)
            {
                Deactivate();
            }
            
            PullTowardsHole(deltaTime);
        }


        private void PullTowardsHole(FInt deltaTime)
        {
            var targetPosition = _targetPosition;
            
            if (_isStoppedByBuilding)
            {
                var tempDistanceFromPosition = FVector.Distance(_unitData.Position, _tempTargetPosition);
            
                // _tempTargetPosition was set to the unit's own position, so movement here only
                // happens if something else has moved the unit since.
                if (tempDistanceFromPosition > new FInt(0.01f))
                {
                    _unitData.Position = FVector.MoveTowards(_unitData.Position, _tempTargetPosition, deltaTime * _velocity);
                }
            }
            else
            {
                var distanceFromPosition = FVector.Distance(_unitData.Position, targetPosition);
            
                if (distanceFromPosition > _minPullDistance)
                {
                    var pullPosition = FVector.MoveTowards(_unitData.Position, targetPosition, deltaTime * _velocity);
                    // A step into a non-walkable spot is dropped whole; the unit does not move
                    // that frame, and no partial step is taken.
                    if (_gridManager.CheckIfWalkableForUnit(_unitData.UnitId, pullPosition))
                    {
                        _unitData.Position = pullPosition;
                        _gridManager.AddToUnitsOccupiedPositions(_unitData.UnitId, pullPosition);
                    }

                    // Mines are checked at the current position even when the step was rejected.
                    _mineManager.CheckForMines(_unitData.Position);
                }

                // The building check runs every frame, even after the unit is within the minimum
                // distance.
                var checkForBuildingCollisions = _gridManager.CheckIfNotWalkableBuilding(_unitData.Position);

                if (checkForBuildingCollisions)
                {
                    _isStoppedByBuilding = true;
                    _tempTargetPosition = _unitData.Position;
                }
            }
        }

        private void HandleBuildingDestroyed(BuildingType type, CombatBuilding combatBuilding)
        {
            var checkForBuildingCollisions = _gridManager.CheckIfNotWalkableBuilding(_unitData.Position);
            // This is recomputed for any destroyed building, so a unit whose cell is no longer a
            // blocking building resumes the normal pull.
            _isStoppedByBuilding = checkForBuildingCollisions;

            if (combatBuilding.BuildingModel.BuildingCommon.Id == _blackHoleId)
            {
                Deactivate();
            }
        }

        public void Deactivate()
        {
            // StopCompletely runs even when inactive, but OnPullStopped is raised only on the
            // change from active to inactive.
            _view.StopCompletely();
            if (IsActive)
            {
                IsActive = false;
                OnPullStopped();
            }
        }
    }
}
