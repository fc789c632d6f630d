/*
 * Moves a newly placed unit at the fixed deployment speed from its start to a target point, one
 * update at a time. Initialize stores the target, marks the unit deployed and starts the view's
 * deployment. OnUpdate then steps UnitData.Position towards the target, checks for mines at each
 * step and raises OnUnitDeployed on arrival. StopDeployment ends the movement early and releases
 * the view's forced direction.
 */
using Combat.Units;
using Common.MathUtils.FixedPointMath;

namespace Combat
{
    public class UnitDeploy
    {
        public delegate void UnitDeployEvent();
        /// <summary>
        /// Starts with an empty handler, so raising it with no subscribers is still a valid call.
        /// </summary>
        public event UnitDeployEvent OnUnitDeployed = () => { };

        public bool Deployed { get; private set; }

        public UnitDeploy(IUnitView view, UnitData unitData, MineManager mineManager)
        {
            _unitData = unitData;
            _view = view;
            _mineManager = mineManager;
        }

        public void SetStartingPosition(FVector currentPosition)
        {
            _unitData.Position = currentPosition;
        }

        public void Initialize(FVector currentPosition, FVector targetPosition)
        {
            _targetPosition = targetPosition;
            _moving = true;
            // Deployed is set when deployment starts, not when it arrives; arrival is reported
            // only through OnUnitDeployed.
            Deployed = true;

            _view.StartDeployment(currentPosition);
            _view.ForceDirection(FVector.zero, CombatSettings.UnitDeploymentSpeed.ToDouble());
        }

        public void OnUpdate(FInt deltaTime)
        {
            if (_moving)
            {
                _unitData.Position = FVector.MoveTowards(_unitData.Position, _targetPosition, CombatSettings.UnitDeploymentSpeed * deltaTime);
                // The event fires only once per deployment because _moving is cleared right after
                // it.
                if (FVector.Distance(_unitData.Position, _targetPosition) < new FInt(0.01f))
                {
                    OnUnitDeployed();
                    _moving = false;
                }

                // Mines are checked on every moving update, including the one that arrives.
                _mineManager.CheckForMines(_unitData.Position);
            }
        }

        public void StopDeployment()
        {
            _moving = false;
            _view.StopForcingDirection();
        }

        private readonly UnitData _unitData;
        private readonly IUnitView _view;
        private readonly MineManager _mineManager;

        private bool _moving;

        private FVector _targetPosition;
    }
}
