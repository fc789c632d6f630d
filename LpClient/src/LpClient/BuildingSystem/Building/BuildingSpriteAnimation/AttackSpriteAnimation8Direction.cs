/*
 * Declares an attack-specific subtype of SpriteAnimation8Direction that adds no members of its
 * own.
 */
using Common.Constants;
using UnityEngine;
using LpClient.Combat;
using LpClient.Combat.Shoot;
using LpClient.Utility;

namespace LpClient.BuildingSystem.Building.BuildingSpriteAnimation
{
    public class AttackSpriteAnimation8Direction : SpriteAnimation8Direction { }
}
