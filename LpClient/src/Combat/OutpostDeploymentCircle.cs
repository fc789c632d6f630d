/*
 * A deployment circle centred on an outpost's world position rather than the origin, sized from
 * the alliance raid constants. The inner radius is the spawn area distance, and the outer radius
 * adds the spawn area thickness. Placement is accepted anywhere within the outer radius, and
 * positions inside the inner radius get pushed out to it.
 */
using Common.Constants;
using Common.MathUtils.FixedPointMath;

namespace Combat
{
    public class OutpostDeploymentCircle : DeploymentCircle
    {
        private readonly IDeploymentCircleView _view;
        private readonly FVector _outpostWorldPosition;

        public OutpostDeploymentCircle(IDeploymentCircleView view, FVector position) : base(view)
        {
            _view = view;
            _outpostWorldPosition = position;
            Initialize();
        }

        public void Initialize()
        {
            AllianceRaidConstant allianceRaidConstant = Conf.Instance.AllianceRaidConstant;
            Distance = new FInt(allianceRaidConstant.OutpostSpawnAreaDistance);
            FInt thickness = new FInt(allianceRaidConstant.OutpostSpawnAreaThickness);
            MaxDistance = Distance + thickness;
        }

        /// <summary>
        /// Any point closer than MaxDistance to the outpost counts, including points inside the
        /// inner radius. With distance 10 and thickness 5, a point 3 away is accepted.
        /// </summary>
        public override bool CheckIfOnDeploymentCircle(FVector position)
        {
            position = _outpostWorldPosition - position;

            if (position.Magnitude() < MaxDistance)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Capture starts blinking only while spawning is still allowed; release always stops it.
        /// </summary>
        public void SetAsCaptured(bool captured)
        {
            if (captured)
            {
                if (CanSpawn)
                {
                    View.StartBlinking();
                }
            }
            else
            {
                View.StopBlinking();
            }
        }

        /// <summary>
        /// A point 3 units from the outpost, with Distance 10, is moved along the same line to 10
        /// units away. Points at or beyond Distance come back unchanged.
        /// </summary>
        public override FVector AdjustPosition(FVector worldPosition)
        {
            FVector toWorldPos = _outpostWorldPosition - worldPosition;
            if (toWorldPos.Magnitude() < Distance)
            {
                toWorldPos = toWorldPos.Normalize() * Distance;

                return _outpostWorldPosition - toWorldPos;
            }

            return worldPosition;
        }
    }
}
