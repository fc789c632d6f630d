/*
 * Ties one building's model, health, shield, shooter and view together during combat, and reports
 * health changes and destruction to listeners through public delegates. Health events drive the
 * lifecycle: when health reaches zero, any active defence deactivation is ended, shooting stops
 * and OnBuildingDestroyed fires. Initialize sets starting health from the level's max health plus
 * a boost, then initializes the view. OnUpdate advances the shooter and any deactivation on each
 * tick. At most one defence deactivation is held at a time.
 */
using System;
using Common.MathUtils.FixedPointMath;

namespace Combat
{
public class CombatBuilding
{
    protected ArmyActionsManager ArmyActionsManager;
    protected DefenceDeactivation DefenceDeactivation;
    protected IBuildingView View;

    /// <summary>
    /// Both start as empty delegates, so they can be invoked without null checks even when nobody
    /// has subscribed.
    /// </summary>
    public Action<CombatBuilding> OnBuildingDestroyed = delegate { };
    public Action<FInt, Health> OnHealthModified = delegate { };

    public CombatBuilding(IBuildingView view, BuildingModel buildingModel, Health health, ArmyActionsManager armyActionsManager, Shield shield, BuildingShoot shoot)
    {
        View = view;
        BuildingModel = buildingModel;
        Health = health;
        ArmyActionsManager = armyActionsManager;
        Shield = shield;
        Shoot = shoot;

        // Both handlers stay subscribed for the object's lifetime; nothing in this class
        // unsubscribes them.
        health.OnHealthZero += HandleHealthZero;
        Health.OnHealthModified += HandleTargetHealthModified;
    }

    public BuildingModel BuildingModel { get; private set; }
    public Health Health { get; private set; }
    public Shoot Shoot { get; protected set; }
    public Shield Shield { get; private set; }

    public BuildingHealthStateController BuildingHealthStateController { get; set; }

    private void HandleTargetHealthModified(int amount, Health health)
    {
        // Converts the integer amount to fixed-point before forwarding it, together with the same
        // Health instance.
        OnHealthModified(new FInt(amount), health);
    }

    private void HandleHealthZero(Health health)
    {
        // A building that dies while disabled has its deactivation ended before the destroyed
        // event fires.
        if (DefenceDeactivation != null)
        {
            DefenceDeactivation.Reactivate();
        }

        if (Shoot != null)
            Shoot.StopShoot();

        OnBuildingDestroyed(this);
    }

    public virtual bool IsAttackable
    {
        get { return true; }
    }

    public virtual void Initialize(InitialBoostCalculator initialBoostCalculator)
    {
        var originalHealth = BuildingModel.MaxHealth;

        // The boost is computed from the unboosted value. For example, a max health of 100 with a
        // boost of 20 sets the original health to 120.
        var boost = initialBoostCalculator.CalculateBoonDefenceHealthBoost(originalHealth);

        originalHealth += boost;

        Health.SetOriginalHealth(originalHealth);
        View.Initialize();
    }

    public void Stop()
    {
        if (Shoot != null)
            Shoot.StopCompletely();
        StopBlink();
        if (DefenceDeactivation != null)
            DefenceDeactivation.Reactivate();
        Shield.CleanUpShield();
    }

    public void HandleUnitRemoved(Guid unitId)
    {
        // Stops shooting only when the removed unit owns the current target's health, matched by
        // owner id. Any other removal, or having no shooter or no target, leaves things unchanged.
        if (Shoot == null)
            return;
        if (Shoot.Target == null)
            return;
        if (Shoot.Target.Health.OwnerId == unitId)
        {
            Shoot.StopShoot();
        }
    }

    public void AddBlink()
    {
        View.AddBlink();
    }

    public void StopBlink()
    {
        View.StopBlink();
    }

    public void SetDefenceDeactivation(FInt durationSeconds)
    {
        View.StopBlink();
        // Any running deactivation is reactivated before the new one replaces it, so two never
        // overlap. The new effect view is spawned at the building centre.
        if (DefenceDeactivation != null)
        {
            DefenceDeactivation.Reactivate();
        }

        var defenceDeactivationView = View.InstantiateEmp(BuildingModel.CenterPosition);
        var defenceDeactivation = new DefenceDeactivation(defenceDeactivationView, this);
        defenceDeactivation.Deactivate(durationSeconds);
        DefenceDeactivation = defenceDeactivation;
    }

    public void StopEmphasisEffect()
    {
        var view = View.GetHealthView();
        view.HideEmphasisEffect();
    }

    public void RemoveDefenceDeactivation()
    {
        // Only clears the reference; it does not call Reactivate.
        DefenceDeactivation = null;
    }

	public virtual void OnUpdate(FInt deltaTime)
	{
        // Within one tick, shooting is advanced before the deactivation timer.
        if (Shoot != null)
        {
            Shoot.OnUpdate(deltaTime);
        }
        if(DefenceDeactivation != null)
        {
            DefenceDeactivation.OnUpdate(deltaTime);
        }
	}
}
}
