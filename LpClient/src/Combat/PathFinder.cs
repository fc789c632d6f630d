/*
 * Chooses where a unit should stand to shoot its current target and routes it there with AStar.
 * The spot is searched on a circle just inside shooting range around the target, sweeping angles
 * to both sides of the direction toward the unit. If that fails, the circle is pulled in, and
 * after that the search recurses with a wider base angle. The chosen cell is registered with
 * GridManager before FindPath runs on grid-snapped endpoints.
 */
using Combat.Exceptions;
using Common.MathUtils.FixedPointMath;
using UnityEngine;

namespace Combat
{
    public class PathFinder
    {
        private readonly GridManager _gridManager;
        private readonly AStar _aStar;
        private readonly UnitShoot _unitShoot;
        private readonly UnitModel _unitModel;

        public PathFinder(GridManager gridManager, UnitShoot unitShoot, UnitModel unitModel)
        {
            _gridManager = gridManager;
            _unitShoot = unitShoot;
            _aStar = new AStar(_gridManager);
            _unitModel = unitModel;
        }

        public FVector[] GetPathToShootingTarget(FVector currentPosition)
        {
            return GetPathToShootingTarget(currentPosition, 0);
        }

        private FVector[] GetPathToShootingTarget(FVector currentPosition, FInt angleOffset)
        {
            // Recursion ends here once the base angle has been pushed to 360 or beyond in either
            // direction.
            if (FPointMath.Abs(angleOffset) >= 360)
            {
                throw new NoPositionAvailableException();
            }
            if (!_unitShoot.HasTarget)
            {
                throw new NoTargetFoundException();
            }
            FVector targetPosition = _unitShoot.TargetCenterPosition;
            FInt targetRange = _unitShoot.SolveRangeWithTargetRadius();
            FInt distance = FVector.Distance(currentPosition, targetPosition);
            // Already in range and standing on a cell free for this unit: the path is just the
            // current position.
            if (distance <= targetRange)
            {
                if (_gridManager.CheckIfFreeForThisUnit(_unitModel.UnitCommon.Id, currentPosition))
                {
                    return new[] { currentPosition };
                }
            }
            // Candidate spots sit 0.25 inside the range, on the unit's side of the target, found
            // by subtracting this vector, rotated, from the target position.
            FVector vectorToTarget = (targetPosition - currentPosition).normalized * (targetRange - new FInt(0.25f));
            FInt currentAngleOffset = 0;
            int loops = 0;
            int closerLoops = 0;
            FVector targetToCurrent = vectorToTarget.Rotate(angleOffset);
            FVector checkedPoint = targetPosition - targetToCurrent;

            FVector gridPosition = _gridManager.ConvertToGridPosition(checkedPoint);
            // The sweep alternates sides with offsets +0, -0, +0.1, -0.1, +0.2 and so on around
            // angleOffset, so the unrotated point is checked twice before the sweep widens.
            while (!_gridManager.CheckIfFree(checkedPoint))
            {
                if (loops % 2 == 0)
                {
                    targetToCurrent = vectorToTarget.Rotate(angleOffset + currentAngleOffset);
                }
                else
                {
                    targetToCurrent = vectorToTarget.Rotate(angleOffset - currentAngleOffset);
                    currentAngleOffset += 0.1f;
                }
                loops++;
                checkedPoint = targetPosition - targetToCurrent;
                gridPosition = _gridManager.ConvertToGridPosition(checkedPoint);
                // Past the sweep limit the radius shrinks by 4% and the sweep restarts, up to
                // GetCloserToTargetCount times. After that, with M as the limit, the base angle
                // moves away from zero by 2M and flips sign, giving 0, -2M, 4M, -6M and so on
                // across recursions.
                if (currentAngleOffset > CombatSettings.MaxAngleForFormationAroundWaypoint)
                {
                    if (closerLoops < CombatSettings.GetCloserToTargetCount)
                    {
                        vectorToTarget *= 0.96f;
                        currentAngleOffset = 0;
                        loops = 0;
                        closerLoops++;
                    }
                    else
                    {
                        if (angleOffset < 0)
                        {
                            angleOffset -= CombatSettings.MaxAngleForFormationAroundWaypoint * 2;
                        }
                        else
                        {
                            angleOffset += CombatSettings.MaxAngleForFormationAroundWaypoint * 2;
                        }
                        angleOffset *= -1;
                        return GetPathToShootingTarget(currentPosition, angleOffset);
                    }
                }
            }
            // The chosen cell is recorded against this unit's id before the path is built.
            _gridManager.AddToUnitsDestinationPositions(_unitModel.UnitCommon.Id, gridPosition);
            return GetPathToPosition(currentPosition, targetPosition - targetToCurrent, false);
        }

        /// <summary>
        /// Both ends are snapped to grid positions because AStar matches positions exactly.
        /// </summary>
        public FVector[] GetPathToPosition(FVector currentPosition, FVector destination, bool allowShortPath)
        {
            currentPosition = _gridManager.ConvertToGridPosition(currentPosition);
            destination = _gridManager.ConvertToGridPosition(destination);
            return _aStar.FindPath(currentPosition, destination, allowShortPath);
        }
    }
}
