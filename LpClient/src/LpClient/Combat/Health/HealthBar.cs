/*
 * Health bar that sets itself up in Unity's Awake and redraws whenever SetHealth stores a new
 * current health value.
 */
using UnityEngine;

namespace LpClient.Combat.Health
{
    public class HealthBar : HealthBarBase
    {
        private HealthComponent _health;

        private void Awake()
        {
            Initialize();
        }

        public void SetHealth(int health)
        {
            CurrentHealth = health;
            ModifyBar();
        }
    }
}
