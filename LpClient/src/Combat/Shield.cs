/*
 * Shields one building with health pooled from any number of shield buildings, each tracked with
 * its remaining share in _protectingBuildings. Activate adds a contributor and shows the shield.
 * TakeDamage passes damage straight through when no shield is up; otherwise it forwards the damage
 * to a contributor or splits it evenly across all of them. Contributors whose share drops to zero
 * or below are pruned whenever CurrentHealth is read, and the shield is torn down once none
 * remain.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Combat
{
    public class Shield
    {
        public delegate void ShieldEvent();
        public event ShieldEvent OnShieldHealthChanged = delegate { };

        private bool _shieldActive;
        private readonly IShieldView _view;
        private readonly BuildingModel _shielded;
        private Dictionary<CombatBuilding, float> _protectingBuildings = new Dictionary<CombatBuilding, float>();

        public Shield(IShieldView view, BuildingModel shielded)
        {
            _view = view;
            _shielded = shielded;
        }

        private float CurrentHealth
        {
            get
            {
                // Reading this property also removes depleted contributors; the ToList copy allows
                // removal without changing the dictionary while the query enumerates it.
                var destroyedBuildings = _protectingBuildings.Where(b => b.Value <= 0f).ToList();
                foreach (var destroyedBuilding in destroyedBuildings)
                {
                    _protectingBuildings.Remove(destroyedBuilding.Key);
                }
                var currentHealth = _protectingBuildings.Values.Sum();
                return currentHealth;
            }
        }

        public void Activate(CombatBuilding shielder, int health)
        {
            // A building already contributing is ignored, so activating it again neither adds
            // health nor creates a second view.
            if (_protectingBuildings.ContainsKey(shielder)) return;
            _shieldActive = true;
            _protectingBuildings.Add(shielder, health);
            _view.InstantiateShield(_shielded.InnerSize, shielder.BuildingModel.CenterPosition, shielder.BuildingModel.Size, shielder.BuildingModel.BuildingCommon.Id, _shielded.Type, _shielded.BuildingCommon.Level);
            // The start health is the sum of all shares; for example, two contributors at 500 give
            // 1000.
            _view.SetStartHealth(CurrentHealth);
        }

        public void DeactivateProtectingBuilding(CombatBuilding shieldBuilding)
        {
            if (_protectingBuildings.ContainsKey(shieldBuilding))
            {
                _protectingBuildings.Remove(shieldBuilding);
                _view.DestroyTrail(shieldBuilding.BuildingModel.BuildingCommon.Id);
                TryDeactivatingShield();
            }
        }

        public void DeactivateShield()
        {
            _protectingBuildings.Clear();
            TryDeactivatingShield();
        }

        private void TryDeactivatingShield()
        {
            if (_shieldActive && !_protectingBuildings.Any())
            {
                _shieldActive = false;
                _view.DestroyShield();
            }
        }

        public int TakeDamage(ProjectileDamageData projectileDamageData)
        {
            if (!_shieldActive)
            {
                // The return value is the damage left for the caller; 0 means the shield took all
                // of it.
                return projectileDamageData.Damage;
            }
            if (projectileDamageData.DoesRedirectToShieldBuilding)
            {
                RedirectToShieldBuilding(projectileDamageData);
            }
            else
            {
                DamageShield(projectileDamageData);
            }
            return 0;
        }

        private void RedirectToShieldBuilding(ProjectileDamageData projectileDamageData)
        {
            // Damage goes to whichever contributor the dictionary enumerates first.
            _protectingBuildings.FirstOrDefault().Key.Health.TakeDamage(projectileDamageData);
        }

        private void DamageShield(ProjectileDamageData projectileDamageData)
        {
            if (_protectingBuildings.Count == 0)
            {
                CombatLog.Warning("Protecting buildings count is 0, should not be possilbe");
                return;
            }
            // Integer division splits the damage; for example, 250 damage over 3 contributors
            // takes 83 from each, and the remaining 1 is lost. Damage smaller than the count takes
            // nothing.
            int damagePerBuilding = projectileDamageData.Damage / _protectingBuildings.Count;
            // The keys are copied so that writing values does not change the dictionary while its
            // own key collection is being enumerated.
            var protectingBuildings = new List<CombatBuilding>(_protectingBuildings.Keys);
            foreach (var protectingBuilding in protectingBuildings)
            {
                _protectingBuildings[protectingBuilding] -= damagePerBuilding;
            }
            // Reading CurrentHealth here prunes depleted contributors before TryDeactivatingShield
            // checks whether any are left.
            _view.UpdateCombinedHealth(CurrentHealth);
            OnShieldHealthChanged();
            TryDeactivatingShield();
        }

        public void CleanUpShield()
        {
            // Only the view is destroyed; the contributors and the active flag stay as they are.
            _view.DestroyShield();
        }
    }
}
