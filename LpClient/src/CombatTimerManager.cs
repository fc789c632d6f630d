/*
 * Groups the attack, deployment, replay and fast-forward timers and forwards each frame's delta to
 * all four in that order; each timer returns early when it is not running.
 */
using Common.MathUtils.FixedPointMath;

public class CombatTimerManager
{
    public CombatTimerManager(CombatTimer attackTimer, DeploymentTimer deployTimer, CombatTimer replayTimer, FastForwardTimer fftimer)
    {
        AttackTimer = attackTimer;
        DeployTimer = deployTimer;
        ReplayTimer = replayTimer;
        FFTimer = fftimer;
    }

    public CombatTimer AttackTimer { get; private set; }

    public DeploymentTimer DeployTimer { get; private set; }

    /// <summary>
    /// The only timer that can be replaced after construction.
    /// </summary>
    public CombatTimer ReplayTimer { get; set; }

    public FastForwardTimer FFTimer { get; private set; }

	public void OnUpdate(FInt deltaTime)
    {
        AttackTimer.OnUpdate(deltaTime);
        DeployTimer.OnUpdate(deltaTime);
        ReplayTimer.OnUpdate(deltaTime);
        FFTimer.OnUpdate(deltaTime);
    }
}
