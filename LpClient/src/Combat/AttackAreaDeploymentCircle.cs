/*
 * Sets up the ring of the attack area where units may be deployed. Its inner radius comes from a
 * given minimum distance, or from the configured asteroid ring radius plus a gap. Its outer radius
 * lies 90% of the view's zone width beyond that, and the view receives the inner radius as a
 * double.
 */
using Common.Constants;
using Common.MathUtils.FixedPointMath;

namespace Combat
{
    public class AttackAreaDeploymentCircle : DeploymentCircle
    {
        public AttackAreaDeploymentCircle(IDeploymentCircleView view) : base(view)
        {
            View = view;
        }

        /// <summary>
        /// Distance and MaxDistance keep their default values until this runs. Example: minDistance
        /// 100 with a zone width of 20 gives MaxDistance 100 + 18 = 118.
        /// </summary>
        public void Initialize(FInt minDistance)
        {
            Distance = minDistance;
            View.SetDistances(Distance.ToDouble());

            MaxDistance = minDistance + new FInt(View.GetDeploymentZoneWidth() * 0.9);
        }

        protected virtual void CreateDeploymentCircle(GameMode mode)
        {
            FInt distanceFromAsteroid = new FInt(Conf.Instance.CombatConstant.DistanceFromAsteroidToDeploymentCircle);
            // The first-overseer tutorial takes its ring radius from the tutorial constants; every
            // other mode uses the planet constants.
            if (mode != GameMode.TutorialFirstOverseer)
            {
                Distance = new FInt(Conf.Instance.PlanetConstant.AsteroidRingRadius) + distanceFromAsteroid;
            }
            else
            {
                Distance = new FInt(Conf.Instance.TutorialConstant.AsteroidRingRadius) + distanceFromAsteroid;
            }
            MaxDistance = Distance + new FInt(View.GetDeploymentZoneWidth() * 0.9);
            View.SetDistances(Distance.ToDouble());
        }
    }
}
