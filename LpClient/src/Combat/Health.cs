/*
 * Tracks one entity's hit points between zero and an original maximum and reports each change
 * through events and an IHealthView. Local damage goes through TakeDamage and the overridable
 * OnBeforeDamage hook. Values set from outside arrive through SetDamage or SetHealth, which raise
 * the external-modification event with the difference. Until SetOriginalHealth runs, both maximum
 * and current are 0.
 */
using System;
using CommonData.EntityCommons;
using Common.Utilities;
using Common.MathUtils.FixedPointMath;

namespace Combat
{
	public class Health
	{
		public delegate void HealthEvent(Health health);

		/// <summary>
		/// Events start with empty handlers, so they can be raised without null checks.
		/// </summary>
		public event HealthEvent OnHealthChanged = a => { };
		public event HealthEvent OnHealthZero = a => { };
		public event HealthEvent OnHealthMax = a => { };

		public delegate void HealthModifiedEvent(int damage, Health health);

		public event HealthModifiedEvent OnHealthModified = (a, b) => { };

		public delegate void ExternalHealthModification(ExternalHealthModificationType type, int amount, Health health);

		public event ExternalHealthModification OnHealthExternallyModified = (type, a, b) => { };

		public Guid OwnerId { get; private set; }


		protected IHealthView View;
		private int _currentHealth;

		public bool IsDamaged => OriginalHealth != CurrentHealth;

		public int OriginalHealth { get; private set; }

		public bool IsDestroyed => _currentHealth <= 0;

		public int CurrentHealth
		{
			get
			{
				return _currentHealth;
			}
			// The view and OnHealthChanged get the raw value first, and only then is it clamped.
			// With a maximum of 100, setting -5 shows -5, then stores 0 and raises OnHealthZero.
			// Setting 120 stores 100 and raises OnHealthMax, as does setting exactly 100.
			private set
			{
				_currentHealth = value;
				View.SetHealth(_currentHealth);
				OnHealthChanged(this);

				if (_currentHealth <= 0)
				{
					_currentHealth = 0;

					OnHealthZero(this);
				}
				if (_currentHealth >= OriginalHealth)
				{
					_currentHealth = OriginalHealth;
					OnHealthMax(this);
				}
			}
		}

		/// <summary>
		/// Sets maximum and current directly, bypassing the setter, so OnHealthChanged is not
		/// raised and only OnHealthMax fires.
		/// </summary>
		public void SetOriginalHealth(int health)
		{
			OriginalHealth = health;
			_currentHealth = health;
			View.SetOriginalHealth(health);
			OnHealthMax(this);
		}

		public Health(IHealthView view, Guid ownerId)
		{
			View = view;
			// The view is initialized before OwnerId is assigned.
			View.Initialize(this);
			OwnerId = ownerId;
		}

		/// <summary>
		/// A zero or negative result from OnBeforeDamage changes nothing. Otherwise
		/// OnHealthModified receives the positive damage before health drops.
		/// </summary>
		public void TakeDamage(ProjectileDamageData projectileDamage)
		{
			var damage = OnBeforeDamage(projectileDamage);
			if (damage > 0)
			{
				OnHealthModified(damage, this);
				CurrentHealth -= damage;
			}
		}

		/// <summary>
		/// Heals are reported to OnHealthModified as negative amounts, capped at the missing
		/// health. With a maximum of 100 and 90 current, healing 25 reports -10 and sets 100.
		/// </summary>
		public void Heal(int healAmount)
		{
			// Don't heal if any changes have happened
			if (CurrentHealth == OriginalHealth)
				return;

			var newHealth = CurrentHealth + healAmount;
			if (newHealth <= OriginalHealth)
			{
				OnHealthModified(-healAmount, this);
				CurrentHealth = newHealth;
			}
			else
			{
				healAmount = OriginalHealth - CurrentHealth;
				OnHealthModified(-healAmount, this);
				CurrentHealth = OriginalHealth;
			}
		}

		protected virtual int OnBeforeDamage(ProjectileDamageData projectileDamage)
		{
			return projectileDamage.Damage;
		}

		/// <summary>
		/// damage is the total taken since full health: with 500 original health and 120 damage,
		/// health is set to 380.
		/// </summary>
		public void SetDamage(int damage)
		{
			CombatLog.Debug("Health in beginning was: " + OriginalHealth + ", Damage after local added: " + damage);
			var newHealth = OriginalHealth - damage;
			CombatLog.Debug("New health according to server is: " + newHealth + ", Health is, according to client, currently: " + _currentHealth);
			SetHealth(newHealth);
		}

		/// <summary>
		/// Skips OnBeforeDamage and reports through the external event instead of OnHealthModified.
		/// </summary>
		public void AddExternalDamage(int damage)
		{
			OnHealthExternallyModified(ExternalHealthModificationType.Damaged, damage, this);
			CurrentHealth -= damage;
		}

		/// <summary>
		/// Neither clamps nor raises events; only the view is updated.
		/// </summary>
		public void SetCurrentHealthWithoutEvents(int health)
		{
			_currentHealth = health;
			View.SetHealth(_currentHealth);
		}

		public void SetHealth(int newHealth)
		{
			if (newHealth != _currentHealth)
			{
				CombatLog.Debug("Setting new health: " + newHealth + ", current: " + _currentHealth);
			}

			// Health is 0 on first initialization, setting it to original health will trigger a bogus heal animation
			if (_currentHealth > 0)
			{
				if (newHealth > _currentHealth)
				{
					int healthAdded = newHealth - _currentHealth;

					OnHealthExternallyModified(ExternalHealthModificationType.Healed, healthAdded, this);
				}
				else if (newHealth < _currentHealth)
				{
					int healthTaken = _currentHealth - newHealth;

					OnHealthExternallyModified(ExternalHealthModificationType.Damaged, healthTaken, this);

					CombatLog.Info("Firing damaged event with amount " + healthTaken);
				}
			}

				// Assigning only on a change keeps the setter's events from firing for an
				// unchanged value.
				if (newHealth != _currentHealth)
				{
					CurrentHealth = newHealth;
				}


		}
	}
}
