/*
 * Counts up to a configured number of seconds, then raises OnTimerFinished and shows the
 * fast-forward button. Reset clears its state and hides the button, and StartTimer always resets
 * before starting.
 */
using Combat;
using Combat.Timers;
using Common.Constants;
using Common.MathUtils.FixedPointMath;

public class FastForwardTimer
{
    public delegate void FastForwardTimerEvent();
    public event FastForwardTimerEvent OnTimerFinished = () => { };

    private bool _isOn;
    private bool _isFinished;
    private readonly IFastForwardTimerView _view;
    private FInt _timer;

    public FastForwardTimer(IFastForwardTimerView view)
    {
        _view = view;
    }

    public FInt TotalTime { get; set; }

    public bool IsStarted
    {
        // True while running and after finishing, until the next Reset or StartTimer.
        get { return _isOn || _isFinished; }
    }

    public void StartTimer()
    {
        Reset();

        // A zero or negative configured value falls back to 5 seconds.
        if (Conf.Instance.CombatConstant.FastForwardSeconds <= 0)
        {
            TotalTime = new FInt(5.0);
            CombatLog.Debug("FastForwardSeconds zero or not defined, setting to 5s");
        }
        else
        {
            TotalTime = new FInt(Conf.Instance.CombatConstant.FastForwardSeconds);
        }

        _isOn = true;
    }

    public void OnUpdate(FInt deltaTime)
    {
        if (!_isOn)
            return;

        _timer += deltaTime;

        // Reaching TotalTime stops the ticking, so OnTimerFinished fires only once per start.
        if (_timer >= TotalTime)
        {
            DisableTimer();
        }
    }

    public void Reset()
    {
        _isOn = false;
        _isFinished = false;
        _timer = new FInt(0);
        _view.HideButton();
    }

    private void DisableTimer()
    {
        OnTimerFinished.Invoke();
        _view.ShowButton();
        _isFinished = true;
        _isOn = false;
    }

    public void ShowButton()
    {
        _view.ShowButton();
    }

    /// <summary>
    /// Only changes the view's pressed state; timing is unaffected.
    /// </summary>
    public void ButtonPressed()
    {
        _view.SetPressed();
    }

    public void ButtonNotPressed()
    {
        _view.SetNotPressed();
    }
}
