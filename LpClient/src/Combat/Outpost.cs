/*
 * A capturable building: when its health reaches zero it becomes captured, and when health returns
 * to max it is released. While captured it cannot be attacked and its deployment circle allows
 * spawning, with positions adjusted through the circle's position finder. Initialize must run
 * before SetAsCaptured, since it creates the circle and subscribes to the health events.
 */
using Common.MathUtils.FixedPointMath;

namespace Combat
{
    public class Outpost : CombatBuilding
    {
        private bool _isCaptured;
        private OutpostDeploymentCircle _outpostDeploymentCircle;
        
        private readonly IOutpostView _outpostView;
        private Assets.UnityPackages.Common.Attack.Units.Army.DeploymentCirclePositionFinder _outpostDeploymentCirclePositionFinder;
        
        public override bool IsAttackable => !_isCaptured;

        public Outpost(IBuildingView view, BuildingModel buildingModel, Health health, ArmyActionsManager armyActionsManager, Shield shield, BuildingShoot buildingShoot) : base(view, buildingModel, health, armyActionsManager, shield, buildingShoot)
        {
            // Throws InvalidCastException unless the view implements IOutpostView.
            _outpostView = (IOutpostView) view;
        }

        private void HealthOnOnHealthZero(Health health)
        {
            SetAsCaptured(true);
        }

        private void HandleHealthMax(Health health)
        {
            SetAsCaptured(false);
        }

        public override void Initialize(InitialBoostCalculator initialBoostCalculator)
        {
            base.Initialize(initialBoostCalculator);

            IDeploymentCircleView deploymentCircleView = _outpostView.GetDeploymentCircleView();

            _outpostDeploymentCircle = new OutpostDeploymentCircle(deploymentCircleView, BuildingModel.CenterPosition);
            _outpostDeploymentCirclePositionFinder = new Assets.UnityPackages.Common.Attack.Units.Army.DeploymentCirclePositionFinder(_outpostDeploymentCircle);

            // From here on health events drive capture; OutpostManager sets the starting state.
            Health.OnHealthZero += HealthOnOnHealthZero;
            Health.OnHealthMax += HandleHealthMax;
        }

        public void SetAsCaptured(bool captured)
        {
            _outpostDeploymentCircle.SetAsCaptured(captured);
            _outpostView.SetAsCaptured(captured, true);
            // Circle and view are updated before the flag that IsAttackable and CheckIfCanSpawn
            // read.
            _isCaptured = captured;
        }

        public FVector AdjustPosition(FVector worldPosition)
        {
            return _outpostDeploymentCirclePositionFinder.AdjustPosition(worldPosition);
        }

        public bool CheckIfCanSpawn(FVector position)
        {
            // An uncaptured outpost refuses spawning at any position.
            if (!_isCaptured)
            {
                return false;
            }
            
            
            if (_outpostDeploymentCircle.CheckIfOnDeploymentCircle(position))
            {
                return true;
            }

            return false;
        }

        public void StopBlinking()
        {
            // Blinking is stopped only on captured outposts.
            if (_isCaptured)
            {
                _outpostDeploymentCircle.StopBlinking();
            }
        }
    }
}
