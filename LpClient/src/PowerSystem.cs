/*
 * Turns building destruction into a power boost for the army. Each destroyed building updates a 0
 * to 1 fill value. It is shown on the power bar and applied as that fraction of the configured
 * maximum boost. SetToMaxPowerBoost overrides this until SetToCurrentPowerBoost restores the
 * tracked value.
 */
using Combat;
using Common.Constants;
using Common.MathUtils.FixedPointMath;

public class PowerSystem
{
    private readonly ArmyActionsManager _armyActionsManager;
    private readonly IPowerSystemView _view;
    private readonly FInt _maxPowerBoost;
    private bool _isMaxed;
    private FInt _currentPowerBoost;

    public PowerSystem(IPowerSystemView view, ArmyActionsManager armyActionsManager, ProgressCounter progressCounter)
    {
        _view = view;
        _armyActionsManager = armyActionsManager;
        progressCounter.OnBuildingDestroyed += HandleBuildingDestroyed;
        _view.SetInitialPowerBarFillRate(0);
        // The configured percentage becomes a fraction, so a setting of 50 gives 0.5.
        _maxPowerBoost = new FInt(Conf.Instance.CombatConstant.MaxPowerBoostPercentage)/new FInt(100);
    }

    public void HandleBuildingDestroyed(int initialBuildingsCount, int destroyedBuildingsCount)
    {
        // Example: 6 destroyed of 20 gives 0.3; with full boost set at 60 percent this makes 0.5
        // fill. The value is capped at 1, and a count of zero divides by zero.
        var percentage = destroyedBuildingsCount/new FInt(initialBuildingsCount);
        _currentPowerBoost = percentage/(CombatSettings.PercentageOfBuildingsDestroyedForFullPowerBoost/new FInt(100));
        if (_currentPowerBoost.ToDouble() > 1)
            _currentPowerBoost = new FInt(1);
        // While maxed, the new value is only stored, so the max boost is kept and the latest
        // progress applies when SetToCurrentPowerBoost runs.
        if (!_isMaxed)
            SetToCurrentPowerBoost();
    }

    public void SetToCurrentPowerBoost()
    {
        _isMaxed = false;
        _view.SetPowerBarFillRate(_currentPowerBoost.ToDouble());
        // The applied boost scales with the fill: a fill of 0.5 with a maximum of 0.5 applies
        // 0.25.
        _armyActionsManager.ApplyPowerBoost(_currentPowerBoost * _maxPowerBoost);
    }

    public void SetToMaxPowerBoost()
    {
        _isMaxed = true;
        _view.SetPowerBarFillRate(1);
        _armyActionsManager.ApplyPowerBoost(_maxPowerBoost);
    }
}
