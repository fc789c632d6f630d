/*
 * Adapts the shared health bar base to shields: StartShield initializes it and sets the maximum,
 * and ChangeHealth sets the current value and redraws.
 */
using LpClient.Combat.Health;
using UnityEngine;

namespace LpClient.Combat.Shield
{
    public class ShieldHealthBar : HealthBarBase
    {
        public void StartShield(float maxHealth)
        {
            Initialize();
            MaxHealth = maxHealth;
        }

        public void ChangeHealth(float health)
        {
            CurrentHealth = health;
            ModifyBar();
        }
    }
}
