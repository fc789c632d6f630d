/*
 * Ring centred on the origin where units may be deployed, bounded by Distance and MaxDistance,
 * with a spawn flag that gates the view's blinking.
 */
using Common.MathUtils.FixedPointMath;

public class DeploymentCircle
{
    protected FInt Distance;
    protected FInt MaxDistance;

    protected bool CanSpawn;

    public DeploymentCircle(Combat.IDeploymentCircleView view)
    {
        View = view;
        CanSpawn = true;
    }

    protected Combat.IDeploymentCircleView View { get; set; }

    /// <summary>
    /// Both bounds are exclusive, so a point exactly at Distance or MaxDistance is rejected.
    /// </summary>
    public virtual bool CheckIfOnDeploymentCircle(FVector position)
    {
        if (position.magnitude > Distance && position.magnitude < MaxDistance)
        {
            return true;
        }
        return false;
    }

    public bool CheckIfInsideDeploymentCircle(FVector position)
    {
        if (position.magnitude < Distance)
        {
            return true;
        }
        return false;
    }

    public virtual FVector AdjustPosition(FVector position)
    {
        return position;
    }

    /// <summary>
    /// Stops the view only if spawning was still allowed, then turns spawning off. Nothing in this
    /// class sets CanSpawn back to true, including StartBlinking.
    /// </summary>
    public void StopBlinking()
    {
        if (CanSpawn)
        {
            View.StopBlinking();
        }
        CanSpawn = false;
    }

    public void StartBlinking()
    {
        View.StartBlinking();
    }
}
