/*
 * Disables a combat building for a set time: Deactivate stops the current shot and starts the view
 * effect, OnUpdate accumulates time, and once the total is reached the counter is zeroed and
 * Reactivate asks the building to remove this deactivation and stops the effect. Defence buildings
 * skip targeting while a deactivation is present.
 */
using Common.MathUtils.FixedPointMath;

namespace Combat
{
    public class DefenceDeactivation
    {
        private FInt _totalDuration;
        private FInt _currentDuration;

        private readonly IDefenceDeactivationView _view;
        private readonly CombatBuilding _building;

        public DefenceDeactivation(IDefenceDeactivationView view, CombatBuilding building)
        {
            _view = view;
            _building = building;
        }

        public void Deactivate(FInt duration)
        {
            _totalDuration = duration;

            if (_building.Shoot != null)
            {
                _building.Shoot.StopShoot();
            }

            _view.StartDeactivation();
        }

        public void OnUpdate(FInt deltaTime)
        {
            _currentDuration += deltaTime;
            if (_currentDuration >= _totalDuration)
            {
                _currentDuration = new FInt(0);
                Reactivate();
            }
        }

        public void Reactivate()
        {
            _building.RemoveDefenceDeactivation();
            _view.StopDeactivation();
        }
    }
}
