/*
 * Immutable pair of a damage amount and whether a shield should pass that damage to its shield
 * building instead of absorbing it.
 */
using UnityEngine;

namespace Combat
{
    public class ProjectileDamageData
    {
        public ProjectileDamageData(bool doesRedirectToShieldBuilding, int damage)
        {
            DoesRedirectToShieldBuilding = doesRedirectToShieldBuilding;
            Damage = damage;
        }

        public int Damage { get; private set; }

        public bool DoesRedirectToShieldBuilding { get; private set; }
    }
}
