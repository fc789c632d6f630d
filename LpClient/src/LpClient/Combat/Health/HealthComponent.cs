/*
 * Shows a combat Health on a unit. Initialize stores the Health and picks the bar prefab.
 * SetHealth records the new value, passes it to a health bar that is created the first time it is
 * needed, and raises OnHealthZero at zero or below. SetOriginalHealth sets the baseline that
 * decides whether a bar appears at all, and every bar access copies it into the bar's MaxHealth.
 * Subclasses can override the prefab and the bar's local offset.
 */
using System;
using Common.MathUtils.FixedPointMath;
using Combat;
using LpClient.BuildingSystem.Building;
using LpClient.Combat.Buildings;
using UnityEngine;
using Vector3 = UnityEngine.Vector3;

namespace LpClient.Combat.Health
{
    public class HealthComponent : MonoBehaviour, IHealthView
    {
        public EventBuildingDestroyNotifier BuildingDestroyNotifier;

        private GameObject _healthBar;
        private HealthBar _bar;

        /// <summary>
        /// Both events start with empty delegates, so they can be raised without a null check.
        /// </summary>
        public event Action<Transform> OnHealthZero = delegate(Transform transform) {  };
        public event Action<Transform> OnHealthInitialized = delegate { };

        public bool IsInitialized { get; private set; }
        public int CurrentHealth { get; private set; }
        /// <summary>
        /// The first read instantiates the prefab chosen in Initialize and parents it to this unit
        /// at GetHealthBarLocalPosition, so Initialize must already have run. Every read also
        /// refreshes MaxHealth from _originalHealth.
        /// </summary>
        protected HealthBar Bar
        {
            get
            {
                if (_bar == null)
                {
                    var healthBar = Instantiate(_healthBar, transform.position, Quaternion.identity);
                    _bar = healthBar.GetComponent<HealthBar>();
                    _bar.transform.parent = transform;
                    _bar.transform.localPosition = GetHealthBarLocalPosition();
                }

                _bar.MaxHealth = _originalHealth;
                return _bar;
            }
        }
        /// <summary>
        /// Lets callers test whether a bar exists without going through Bar, which would create
        /// one.
        /// </summary>
        protected bool IsBarInitialized { get { return _bar != null; } }
        public global::Combat.Health Health { get; private set; }
        private int _originalHealth;

        public void Initialize(global::Combat.Health health)
        {
            Health = health;
            _healthBar = GetHealthBarPrefab();
            OnHealthInitialized(transform);
            // IsInitialized becomes true only after OnHealthInitialized has been raised, so
            // listeners still see false while the event runs.
            IsInitialized = true;          

            if (BuildingDestroyNotifier != null)
            {
                BuildingDestroyNotifier.Initialize(health);
            }
        }

        protected virtual GameObject GetHealthBarPrefab()
        {
            return CombatPrefabContainer.Instance.UnitHealthBar;
        }

        protected virtual Vector3 GetHealthBarLocalPosition()
        {
            return new Vector3(1f, 1f, 0f);
        }

        public void SetOriginalHealth(int health)
        {
            CurrentHealth = health;
            _originalHealth = health;
        }

        public void SetHealth(int health)
        {
            CurrentHealth = health;
            // A unit at its original health gets no bar. For example, with an original health of
            // 100, SetHealth(100) creates nothing and SetHealth(80) creates the bar; once a bar
            // exists it keeps receiving updates.
            if (CurrentHealth != _originalHealth || IsBarInitialized)
            {
                Bar.SetHealth(health);
            }

            // At zero or below the bar is hidden before OnHealthZero passes this transform to its
            // listeners.
            if (health <= 0)
            {
                if (Bar != null) {
                    Bar.gameObject.SetActive(false);
                }
                
                OnHealthZero(transform);
            }
        }
    }
}
