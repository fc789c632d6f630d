/*
 * Builds a combat unit from its movement, shooting, deployment and health parts plus three
 * external effects, and wires their events together. OnUpdate ticks movement, shooting, corrosion,
 * black-hole pull and revive push in that order. Target changes from either the shooting or the
 * movement side go through SetTarget. That method stops shooting, assigns the target and asks
 * movement for a target path. The unit becomes visible only when deployment arrives. A retreat
 * replaces normal targeting with a path to a retreat point, and reaching it raises
 * OnUnitRetreated.
 */
using System;
using Combat;
using Combat.Units;
using Common.MathUtils.FixedPointMath;
using Common.Utilities;
using UnityEngine;

// ReSharper disable once CheckNamespace
public class Unit
{
    public UnitData UnitData { get; private set; }
    public Combat.Health Health { get; private set; }
    public Combat.UnitMove UnitMove { get; private set; }
    public Combat.UnitShoot UnitShoot { get; private set; }
    public Combat.UnitDeploy UnitDeploy { get; private set; }
    public virtual bool IsVisible => _isVisible;
    public virtual bool CanBeControlled => true;
    public UnitModel UnitModel { get; private set; }
    public event Action<Unit> OnUnitRetreated = a => { };

    private readonly IUnitView _view;
    private bool _isVisible;
    private Corrosion _corrosion;
    private BlackHolePull _blackHolePull;
    private BuildingRevivePush _buildingRevivePush;
    private bool _isRetreating;
    
    public Unit(IUnitView view, Combat.UnitShoot unitShoot, UnitData unitData, Combat.UnitMove unitMove, UnitModel unitModel,
        Combat.UnitDeploy unitDeploy, Combat.Health health, Combat.GridManager gridManager,
        Combat.CombatBuildingManager combatBuildingManager, Combat.MineManager mineManager, IRandomGenerator randomGenerator)
    {
        _view = view;
        UnitData = unitData;
        // Runs after UnitData is assigned because the pull and push effects are built from it.
        InitializeExternalEffects(view, health, gridManager, combatBuildingManager, mineManager, randomGenerator);
        Health = health;
        UnitModel = unitModel;

        UnitShoot = unitShoot;
        // Out-of-range targets from both shooting and movement go to the same SetTarget.
        UnitShoot.OnNotOnRange += SetTarget;

        unitMove.OnNotOnRange += SetTarget;
        UnitMove = unitMove;
        UnitMove.OnPathPointReached += HandlePathPointReached;
        UnitMove.OnWaypointReached += HandleWaypointReached;

        UnitDeploy = unitDeploy;
        _isVisible = false;

        // Visibility switches on when deployment arrives, not when the unit is created or
        // initialized.
        UnitDeploy.OnUnitDeployed += () =>
        {
            _isVisible = true;
        };
    }

    private void InitializeExternalEffects(IUnitView view, Combat.Health health, Combat.GridManager gridManager,
        Combat.CombatBuildingManager combatBuildingManager, Combat.MineManager mineManager, IRandomGenerator randomGenerator)
    {
        IUnitColorEffect blackHoleEffect = view.AddBlackHolePull();
        _blackHolePull = new BlackHolePull(blackHoleEffect, UnitData, gridManager, combatBuildingManager, mineManager);
        _blackHolePull.OnPullStopped += HandlePullStopped;

        _buildingRevivePush = new BuildingRevivePush(UnitData, gridManager, combatBuildingManager, mineManager);
        _buildingRevivePush.OnPushStopped += HandlePushStopped;
        
        IUnitColorEffect corrosionEffect = view.AddCorrosion();
        _corrosion = new Corrosion(corrosionEffect, health, randomGenerator);
    }

    /// <summary>
    /// When a pull or push ends, the squad is asked for a new target; Retreat unsubscribes this
    /// handler and HandlePushStopped.
    /// </summary>
    private void HandlePullStopped()
    {
        UnitMove.RequestNewTarget();
    }

    private void HandlePushStopped()
    {
        UnitMove.RequestNewTarget();
    }

    public void StartOverchargeBlink()
    {
        IUnitColorEffect unitColorEffect = _view.AddOverchargeBlink();
        unitColorEffect.AddToColorController();
    }

    public void StartBlackHolePull(Guid blackHoleId, FVector targetPosition, FInt velocity, FInt duration, FInt minPullDistance, int damage)
    {
        // Damage is applied at once, and any shooting is stopped before the pull takes over the
        // position.
        Health.TakeDamage(new ProjectileDamageData(false, damage));
        if (UnitShoot != null && UnitShoot.IsShooting)
        {
            UnitShoot.StopShoot();
        }
        _blackHolePull.Activate(blackHoleId, targetPosition, velocity, duration, minPullDistance);
    }

    public void StopBlackHolePull()
    {
        _blackHolePull.Deactivate();
    }

    public void StartBuildingRevivePush(Guid buildingId, FVector originPosition, FInt angle, FInt range, FInt velocity) {
        if (UnitShoot != null && UnitShoot.IsShooting)
        {
            UnitShoot.StopShoot();
        }
        _buildingRevivePush.Activate(buildingId, originPosition, angle, range, velocity);
    }

    public void TakeHitFromCorrosion(int initialDamage, FInt durationSeconds, FInt interval, int damage, int chance)
    {
        Health.TakeDamage(new ProjectileDamageData(false, initialDamage));
        _corrosion.StartCorrosion(durationSeconds, interval, damage, chance);
    }

    public virtual void OnUpdate(FInt deltaTime)
    {
        _view.StartAnimation(); // just start the animation every frame, no need to manage it anywhere
        
        if (UnitMove != null)
        {
            UnitMove.OnUpdate(deltaTime);
        }

        if (UnitShoot != null)
        {
            UnitShoot.OnUpdate(deltaTime);
        }
        
        if (_corrosion != null)
        {
            _corrosion.OnUpdate(deltaTime);
        }
        
        if (_blackHolePull != null)
        {
            _blackHolePull.OnUpdate(deltaTime);
        }

        if (_buildingRevivePush != null) {
            _buildingRevivePush.OnUpdate(deltaTime);
        }
    }

    public virtual void OnPause()
    {
        _view.StopAnimation();
    }

    public void Destroy()
    {
        _view.DestroyUnit();
    }

    public virtual void Initialize(Combat.InitialBoostCalculator initialBoostCalculator)
    {
        // Shooting and health are set first; derived units then apply their own properties.
        SetShootingProperties(initialBoostCalculator);
        SetHealth(initialBoostCalculator);
        SetSpecialProperties();
    }
    
    public void StopUnit()
    {
        UnitMove.Stop(true);
        UnitShoot.StopCompletely();
    }

    /// <summary>
    /// At each intermediate point, a target already in range starts shooting. The path is dropped
    /// with Stop(false), which keeps the attack active.
    /// </summary>
    private void HandlePathPointReached()
    {
        if (UnitShoot.CheckIfTargetOnRange(UnitData.Position))
        {
            UnitShoot.StartShoot();
            UnitMove.Stop(false);
        }
    }

    private void HandleWaypointReached()
    {
        if (_isRetreating) {
            OnUnitRetreated(this);
        }
    }

    /// <summary>
    /// Once retreating, the end of a pull or push no longer requests a target. Arrival at the
    /// retreat point raises OnUnitRetreated through HandleWaypointReached.
    /// </summary>
    public virtual void Retreat(FVector position)
    {
        UnitDeploy.StopDeployment();
        UnitShoot.StopShoot();
        UnitMove.SetRetreatPosition(position);
        _isRetreating = true;
        _blackHolePull.OnPullStopped -= HandlePullStopped;
        _buildingRevivePush.OnPushStopped -= HandlePushStopped;
    }

    // this method is called each time a target (to shoot at) changes.
    // Here we want to stop the shooting
    // Then set the new target (which at some point will be asking for a new path
    // on the move unit side) and issue new destination for the movement.
    public virtual void SetTarget(ShootTarget target)
    {
        UnitShoot.StopShoot();
        UnitShoot.SetTarget(target);
        UnitMove.SetNewDestinationTarget();
    }

    public void SetNewWaypoint(FVector pos)
    {
        // Shooting stops first so UnitMove's movement step is not blocked by IsShooting.
        UnitShoot.StopShoot();
        UnitMove.SetNewWaypoint(pos);
    }

    public virtual void OnTargetBuildingDestroyed(CombatBuilding target)
    {
        UnitShoot.OnTargetBuildingDestroyed(target);
    }

    public virtual void OnTargetUnitDestroyed()
    {
    }

    private void SetShootingProperties(Combat.InitialBoostCalculator initialBoostCalc)
    {
        var damageReduction = initialBoostCalc.CalculateTroopDamageReduction(UnitModel.Damage);
        // For example, Damage 100 with a reduction of 20 gives 80 per shot.
        int dmg = UnitModel.Damage - damageReduction;
        UnitShoot.FireRate = new FInt(this.UnitModel.UnitConstant.FireRate);
        UnitShoot.Damage = dmg;
    }

    private void SetHealth(Combat.InitialBoostCalculator initialBoostCalc)
    {
        var healthBoost = initialBoostCalc.CalculateTroopHealthBoost(UnitModel.Health);
        // For example, Health 500 with a boost of 50 gives an original health of 550.
        int health = UnitModel.Health + healthBoost;
        Health.SetOriginalHealth(health);
    }

    protected virtual void SetSpecialProperties()
    {
    }
}
