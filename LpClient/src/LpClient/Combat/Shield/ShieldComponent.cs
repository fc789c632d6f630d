/*
 * Shows a shield around a building: after a random delay it creates one shared shield object, a
 * trail towards each shielding building and one health bar. The trails and the bar are parented
 * under the shield object. SetStartHealth has to run before the delayed spawn, because the health
 * bar takes that value as its maximum. UpdateCombinedHealth calls the health bar without a null
 * check, so it expects the bar to exist already. DestroyShield stops any spawns still waiting,
 * destroys the shield object together with its children and empties the trail map.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Combat;
using Common.MathUtils.FixedPointMath;
using CommonData.TypeEnums;
using LpClient.Utility;
using LpClient.Utility.Generic;
using UnityEngine;

namespace LpClient.Combat.Shield
{
    
public class ShieldComponent : MonoBehaviour, IShieldView
{
    /// <summary>
    /// Added to the health bar's local position after the solver position has been scaled.
    /// </summary>
    public Vector3 CustomShieldBarOffset = Vector3.zero;
    
    private GameObject _shieldObject;
    private ShieldHealthBar _shieldHealthBar;
    /// <summary>
    /// Holds one trail per shielding building id; InstantiateShieldTrail destroys a second trail
    /// created for an id already present.
    /// </summary>
    readonly Dictionary<Guid, ShieldTrailEffect> _shieldTrails = new Dictionary<Guid, ShieldTrailEffect>();

    private float _startHealth;
    /// <summary>
    /// Compared with each new value so that the damage sound plays only when health drops.
    /// </summary>
    private float _lastCombinedHeath;
    /// <summary>
    /// Becomes true once the shield animation raises OnEnabled, so trails created later can be
    /// shown at once.
    /// </summary>
    private bool _shieldAnimationEnabled;

    public void DestroyTrail(Guid shieldBuildingsId)
    {
        // An id with no trail is ignored.
        if (_shieldTrails.ContainsKey(shieldBuildingsId))
        {
            Destroy(_shieldTrails[shieldBuildingsId].gameObject);
            _shieldTrails.Remove(shieldBuildingsId);
        }
    }

    public void DestroyShield()
    {
        // Cancels delayed spawns that have not yet run, so no shield parts appear after
        // destruction.
        StopAllCoroutines();

        if (_shieldObject != null)
            Destroy(_shieldObject);

        // Unity destroys the trails along with their parent shield object, so only the map entries
        // are left to drop.
        _shieldTrails.Clear();
    }

    public void SetStartHealth(float currentCombinedHealth)
    {
        // Both values are set together, so the first update after this counts as damage only if it
        // falls below the start value.
        _startHealth = currentCombinedHealth;
        _lastCombinedHeath = currentCombinedHealth;
    }

    public void UpdateCombinedHealth(float currentCombinedHealth)
    {
        _shieldHealthBar.ChangeHealth(currentCombinedHealth);

        // Equal or higher health makes no sound.
        if(currentCombinedHealth < _lastCombinedHeath)
            SingletonMonoBehaviourSimple<Audio.AudioManager>.Instance.PlaySound(Audio.SoundName.ShieldTakeDamage);

        _lastCombinedHeath = currentCombinedHealth;
    }

    public void InstantiateShield(FVector shieldedBuildingSize, FVector shieldBuildingPosition, FVector shieldBuildingSize, Guid shieldBuildingId, BuildingType shieldedBuildingType, int shieldedBuildingLevel)
    {
        // Each call runs its own coroutine, so every shielding building gets its trail at its own
        // random time; only the first run creates the shield object and the bar.
        StartCoroutine(InstantiateWithDelay(shieldedBuildingSize, shieldBuildingPosition, shieldBuildingSize,shieldBuildingId, shieldedBuildingType, shieldedBuildingLevel));
    }

    private IEnumerator InstantiateWithDelay(FVector shieldedBuildingSize, FVector shieldBuildingPosition, FVector shieldBuildingSize, Guid shieldBuildingId, BuildingType shieldedBuildingType, int shieldedBuildingLevel)
    {
        // Rscale: [0, 1)
        System.Random r = new System.Random(Guid.NewGuid().GetHashCode());
        double rscale = r.NextDouble();

        // The delay lies in [ShieldMinSpawnTime, ShieldMinSpawnTime + ShieldMaxSpawnTime); with
        // min 0.5, max 1 and rscale 0.4 it is 0.5 + 0.4 = 0.9 s.
        float delay = (float)(CombatSettings.ShieldMinSpawnTime + ((rscale * CombatSettings.ShieldMaxSpawnTime)));

        yield return new WaitForSeconds(delay);

        InstantiateObjects(shieldedBuildingSize, shieldBuildingPosition, shieldBuildingSize, shieldBuildingId, shieldedBuildingType, shieldedBuildingLevel);
    }

    private void InstantiateObjects(FVector shieldedBuildingSize, FVector shieldBuildingPosition, FVector shieldBuildingSize, Guid shieldBuildingId, BuildingType shieldedBuildingType, int shieldedBuildingLevel)
    {
        // The shield object comes first because the trail and the health bar are parented to it.
        InstantiateShieldObject(FPointConversionUtilities.Convert(shieldedBuildingSize), shieldedBuildingType, shieldedBuildingLevel);
        // Only the x components of the fixed-point sizes are used, as building widths.
        InstantiateShieldTrail(FIntConversions.ToFloat(shieldBuildingSize.x), FPointConversionUtilities.ToVector2(shieldBuildingPosition), FIntConversions.ToFloat(shieldedBuildingSize.x), shieldBuildingId);
        InstantiateShieldHealthBar();
    }

    void InstantiateShieldObject(Vector2 buildingSize, BuildingType type, int level)
    {
        // Only the first spawn creates the shield object; later calls reuse it.
        if (_shieldObject == null)
        {
            _shieldObject = (GameObject)Instantiate(CombatPrefabContainer.Instance.ShieldObject, transform.position, Quaternion.identity);
            var controller = _shieldObject.GetComponent<ShieldAnimationController>();
            // Reset before subscribing; the handler sets it once the animation has started.
            _shieldAnimationEnabled = false;
            controller.OnEnabled += () =>
            {
                _shieldAnimationEnabled = true;
            };

            controller.SetTarget(buildingSize, type, level);
            
            // Parented after it is placed at this building's position.
            _shieldObject.transform.parent = transform;
        }
    }
    /// <summary>
    /// The trail runs from the edge of this, the shielded, building to the edge of the shield
    /// building, each offset by half a size along the direction between them.
    /// </summary>
    void InstantiateShieldTrail(float shieldBuildingSize, Vector2 shieldBuildingPosition, float shieldedBuildingSize, Guid shieldBuildingId)
    {
        var trail = (GameObject)Instantiate(CombatPrefabContainer.Instance.ShieldTrail);
        // Parented to the shield object so that it is destroyed with the shield.
        trail.transform.parent = _shieldObject.transform;

        var shieldedBuildingPos = (Vector2)transform.position;
        var shieldDir = (shieldBuildingPosition - shieldedBuildingPos).normalized;
        // With the shielded building at (0,0) with width 4 and the shield building at (10,0) with
        // width 2, the trail starts at (2,0) and ends at (9,0).
        var trailStart = shieldedBuildingPos + (shieldDir * shieldedBuildingSize / 2);
        var trailEnd = shieldBuildingPosition - (shieldDir * shieldBuildingSize / 2);
        var trailEffect = trail.GetComponent<ShieldTrailEffect>();
        trailEffect.SetTarget(trailStart, trailEnd);
        // Stays hidden until the shield animation has started.
        trailEffect.SetState(false);

        if (!this._shieldTrails.ContainsKey(shieldBuildingId))
        {
            this._shieldTrails.Add(shieldBuildingId, trailEffect);
        }
        else
        {
            // A duplicate id keeps the existing trail and discards the new one.
            Destroy(trail);
        }

        // The controller is looked up among this building's children, where the shield object was
        // parented.
        var shieldAnimationListener = GetComponentInChildren<ShieldAnimationController>();
        if (shieldAnimationListener != null)
        {
            shieldAnimationListener.OnEnabled += () =>
            {
                trailEffect.SetState(true);
            };
            // A trail added after the animation has already raised OnEnabled is shown at once.
            if (_shieldAnimationEnabled)
                trailEffect.SetState(true);
        }
        else
        {
            // Without the controller the trail is never switched on.
            CombatLog.Error("Could not find ShieldAnimationDelay on " + transform.name);
        }
    }

    void InstantiateShieldHealthBar()
    {
        if (_shieldHealthBar == null)
        {
            var healthBarInstance = (GameObject)Instantiate(CombatPrefabContainer.Instance.ShieldHealthBar);

            _shieldHealthBar = healthBarInstance.GetComponent<ShieldHealthBar>();

            healthBarInstance.transform.parent = _shieldObject.transform;

            healthBarInstance.transform.localPosition = HealthBarPositionSolver.GetShieldBarLocalPosition(transform);
            // The solver's position is multiplied by the bar's own x scale.
            healthBarInstance.transform.localPosition = healthBarInstance.transform.localPosition * healthBarInstance.transform.localScale.x;
            healthBarInstance.transform.localPosition += CustomShieldBarOffset;
            // The health recorded by SetStartHealth becomes the bar's maximum.
            _shieldHealthBar.StartShield(_startHealth);
        }

    }
}

}
