/*
 * Deployment countdown whose length comes from DeploymentTimeSeconds; the first squad deployment
 * calls Interrupt, which ends it like a timeout, and when it finishes Disable drops that
 * subscription.
 */
using Combat;
using Combat.Timers;
using Common.Constants;
using Common.MathUtils.FixedPointMath;

public class DeploymentTimer : CombatTimer
{
    private readonly ArmySpawner _armySpawner;

    public DeploymentTimer(ArmySpawner armySpawnerComponent, ICombatTimerView view) : base(view)
    {
        _armySpawner = armySpawnerComponent;

        _armySpawner.OnSquadDeployed += Interrupt;
        View.DisableTimer();
    }

    public override void StartTimer()
    {
        
        TotalTime = new FInt(Conf.Instance.CombatConstant.DeploymentTimeSeconds);
        View.StartDeploymentTimer(TotalTime);
        // Each call adds another Disable handler to OnTimerFinished.
        OnTimerFinished += Disable;
        IsOn = true;
    }

    public void Disable()
    {
        _armySpawner.OnSquadDeployed -= Interrupt;
    }
}
