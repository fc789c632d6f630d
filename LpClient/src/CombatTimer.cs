/*
 * Counts elapsed attack time upward toward a total read from configuration, refreshing the view
 * about once per second of accumulated time. On reaching the total it raises OnTimerFinished,
 * hides the timer and marks the time as over.
 */
using Combat;
using Combat.Timers;
using Common.Constants;
using Common.MathUtils.FixedPointMath;
using CommonData.TypeEnums;

public class CombatTimer
{
    public delegate void CombatTimerEvent();
    public event CombatTimerEvent OnTimerFinished = () => { };

    protected ICombatTimerView View;
    protected bool IsOn;
    private readonly FInt _timerUpdateFrequency = new FInt(1.0);
    private FInt _timerUpdateAccumulation;

    public CombatTimer(ICombatTimerView view)
    {
        View = view;
        View.DisableTimer();
        _timerUpdateAccumulation = (FInt)0;
    }

    public FInt Timer { get; set; }

    public FInt TotalTime { get; set; }

    public virtual void StartTimer()
    {
        TotalTime = new FInt(Conf.Instance.CombatConstant.AttackTimeSeconds);
        View.StartGameTimer(TotalTime);
        IsOn = true;
    }

    public void OnUpdate(FInt deltaTime)
    {
        if (!IsOn)
            return;

        Timer += deltaTime;
        _timerUpdateAccumulation += deltaTime;

        if (Timer >= TotalTime)
        {
            DisableTimer();
        }
        else if (_timerUpdateAccumulation > _timerUpdateFrequency)
        {
            View.DisplayTimer(Timer, TotalTime);
            _timerUpdateAccumulation = new FInt(0);
        }
    }
    
    private void DisableTimer()
    {
        OnTimerFinished.Invoke();
        View.DisableTimer();
        View.SetTimeOver();
        IsOn = false;
    }

    public void Reset()
    {
        View.DisableTimer();
        IsOn = false;
    }

    /// <summary>
    /// Ignores both arguments; the signature matches ArmySpawner.OnSquadDeployed, which
    /// DeploymentTimer subscribes it to.
    /// </summary>
    protected void Interrupt(UnitType[] unitTypes, FVector position)
    {
        DisableTimer();
    }
}
