/*
 * Aims a building's sprite at its target. It overrides the base follower so that the direction is
 * a unit vector from the parent building to the target centre, or straight right when the shooter
 * has no target.
 */
using UnityEngine;
using LpClient.Combat;
using LpClient.Utility;

namespace LpClient.BuildingSystem.Building.BuildingSpriteAnimation
{
    public class BuildingAttackDirectionFollower : AttackDirectionFollower
    {
        private BuildingProperties _buildingProperties;

        private void Awake()
        {
            _buildingProperties = transform.GetComponentInParentRecursive<BuildingProperties>();
        }

        protected override Vector2 FindDirection()
        {
            if (shooter.Shoot.Target == null)
            {
                return Vector2.right;
            }

            Vector2 logicPos = _buildingProperties.transform.position;
            Vector2 logicCenterTarget = TargetCenterPos;
            return (logicCenterTarget - logicPos).normalized;
        }
    }
}
