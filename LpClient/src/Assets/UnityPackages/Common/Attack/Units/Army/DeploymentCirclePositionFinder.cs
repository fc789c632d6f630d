/*
 * Spreads squad drop points on the deployment circle so no two are closer than
 * CombatSettings.MinSpawnDistance. Every returned position is stored in _spawnPositions, so each
 * call affects the calls after it. An input that keeps the distance and lies on the circle is used
 * as is. Otherwise the code takes the remembered points nearest first and tries spots at exactly
 * the minimum distance from each one that is too close. If no spot passes, it falls back to the
 * input and logs an error.
 */
using System.Collections.Generic;
using System.Linq;
using Combat;
using Common.MathUtils.FixedPointMath;


namespace Assets.UnityPackages.Common.Attack.Units.Army
{
    public class DeploymentCirclePositionFinder
    {
        private readonly DeploymentCircle _deploymentCircle;
        private readonly FInt _minSpawnDistance;


        private readonly List<FVector> _spawnPositions = new List<FVector>();


        public DeploymentCirclePositionFinder(DeploymentCircle deploymentCircle)
        {
            _minSpawnDistance = CombatSettings.MinSpawnDistance;
            _deploymentCircle = deploymentCircle;
        }

        public FVector AdjustPosition(FVector inputPosition)
        {
            FVector? result = null;

            // The query is lazy, so sorting by distance to the input happens only if the else
            // branch enumerates it.
            var positions = 
                from v in _spawnPositions 
                orderby FVector.Distance(v, inputPosition) 
                select v;

            if (CheckIfCurrentSpawnPositionOk(inputPosition))
            {
                result = inputPosition;
            }
            else
            {
                foreach (var existingSpawnPosition in positions)
                {
                    var distanceToSpawn = FVector.Distance(existingSpawnPosition, inputPosition);
                    // Only remembered points closer than the minimum distance serve as pivots for
                    // candidates.
                    if (distanceToSpawn < _minSpawnDistance)
                    {
                        // The angle runs 0, 5, …, 360, which gives 73 candidates per pivot. The
                        // first and last use the same direction.
                        for (var angle = 0; angle <= 360; angle += 5)
                        {
                            var potentialSpawnPosition =
                                FindPotentialSpawnPosition(inputPosition, existingSpawnPosition, angle);
                            if (CheckIfCurrentSpawnPositionOk(potentialSpawnPosition))
                            {
                                result = potentialSpawnPosition;
                                break;
                            }
                        }

                        // The first passing candidate ends the search over pivots as well.
                        if (result != null)
                            break;
                    }
                }
            }

            if (result == null)
            {
                result = inputPosition;
                CombatLog.Error("Could not find proper spawn position, reverting to input position");
            }

            // Even the fallback position is recorded, so later drops keep their distance from it.
            _spawnPositions.Add(result.Value);
            return result.Value;
        }

        /// <summary>
        /// A point passes only if it is at least the minimum distance from every recorded point and
        /// also lies on the deployment circle. With no recorded points, only the circle check
        /// applies.
        /// </summary>
        private bool CheckIfCurrentSpawnPositionOk(FVector potentialSpawnPosition)
        {
            var otherSpawnPositions = _spawnPositions;
            var allClear = true;
            foreach (var spawnPosition in otherSpawnPositions)
            {
                var distanceToSpawn = FVector.Distance(spawnPosition, potentialSpawnPosition);
                if (distanceToSpawn < _minSpawnDistance)
                {
                    allClear = false;
                }
            }

            if (allClear)
            {
                allClear = _deploymentCircle.CheckIfOnDeploymentCircle(potentialSpawnPosition);
            }

            return allClear;
        }

        /// <summary>
        /// The candidate is the pivot plus the rotated unit direction from input to pivot, scaled
        /// by the minimum distance. For input (0,0), pivot (1,0), min 2 and angle 0, the direction
        /// is (1,0) and the candidate is (3,0): 2 from the pivot and 3 from the input.
        /// </summary>
        private FVector FindPotentialSpawnPosition(FVector inputPosition, FVector existingSpawnPosition, int rotation)
        {
            var directionFromInputPosition = existingSpawnPosition - inputPosition;
            directionFromInputPosition = directionFromInputPosition.normalized;

            directionFromInputPosition = directionFromInputPosition.Rotate(new FInt(rotation));
            // A zero direction falls back to up, so the candidate still moves away from the pivot.
            if (directionFromInputPosition == FVector.zero)
            {
                directionFromInputPosition = FVector.up;
            }

            var potentialSpawnPosition = existingSpawnPosition + (directionFromInputPosition * _minSpawnDistance);
            return potentialSpawnPosition;
        }
    }
}
