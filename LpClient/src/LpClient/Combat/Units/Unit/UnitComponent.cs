/*
 * Binds one simulated unit to its Unity object. Initialize stores the UnitData and hides the
 * object, StartDeployment places and shows it, and from then on Update copies the fixed-point
 * simulated position into the transform every frame. Direction and speed pushed in from outside
 * are kept for the child UnitAnimationController, which also receives the forced-direction and
 * animation start/stop calls forwarded from here. The color-effect, shoot and health accessors
 * hand out components assigned in the Inspector.
 */
using Common.MathUtils.FixedPointMath;
using LpClient.Combat.Health;
using LpClient.Combat.Shoot;
using LpClient.Combat.Units.Unit;
using LpClient.Combat.Units.ColorEffects;
using LpClient.Combat.Units.ExternalBehaviors;
using LpClient.Combat.Units.UnitSpesific;
using Combat;
using Combat.Units;
using UnityEngine;

namespace LpClient.Combat.Units.Unit
{
    public class UnitComponent : MonoBehaviour, IUnitView
    {
        public CorrosionComponent CorrosionComponent;
        public BlackHolePullComponent BlackHolePullComponent;
        public ShootComponent ShootComponent;
        public OverchargeBlink OverchargeBlink;
        public ExplosiveRoundsBoosterComponent ExplosiveRoundsBoosterComponent;
        public UnitBlink UnitBlink;
        public HealthComponent HealthComponent;
        public UnitData UnitData { get; private set; }
        public Vector2 CurrentDirection { get; private set; }
        public float Speed { get; private set; }

        private UnitAnimationController _unitAnimationController;

        private void Awake()
        {
            // Cached once here; every animation call below goes through this child controller.
            _unitAnimationController = GetComponentInChildren<UnitAnimationController>();
        }

        private void Update()
        {
            if (UnitData != null)
            {
                // The simulation owns the position, so the transform is overwritten each frame and
                // any other movement of this transform is lost on the next Update.
                transform.position = FPointConversionUtilities.Convert(UnitData.Position);
            }
        }

        public void Initialize(UnitData unitData)
        {
            UnitData = unitData;
            // The unit stays hidden after Initialize until StartDeployment activates it.
            gameObject.SetActive(false);
        }

        public void StartBlink()
        {
            UnitBlink.AddToColorController();
        }

        public void StartAnimation()
        {
            _unitAnimationController.StartAnimation();
        }

        public void StopAnimation()
        {
            _unitAnimationController.StopAnimation();
        }

        public void StartDeployment(FVector position)
        {
            transform.position = FPointConversionUtilities.Convert(position);
            gameObject.SetActive(true);
            // Passes (0,0) as a forced target position, not as a direction. While forcing is on,
            // the controller turns its facing toward the world origin at the deployment speed,
            // until StopForcingDirection is called.
            _unitAnimationController.ForceDirection(new Vector2(0, 0), (float)CombatSettings.UnitDeploymentSpeed.ToDouble());
        }

        public void DestroyUnit()
        {
            Destroy(gameObject);
        }

        public void ForceDirection(FVector forcedTargetPosition, double forcedSpeed)
        {
            _unitAnimationController.ForceDirection(FPointConversionUtilities.ToVector2(forcedTargetPosition), (float)forcedSpeed);
        }

        public void StopForcingDirection()
        {
            _unitAnimationController.StopForcingDirection();
        }

        /// <summary>
        /// Read by UnitAnimationController each frame in the Attack state when no forced target is
        /// set; SetCurrentSpeed feeds Speed the same way.
        /// </summary>
        public void SetCurrentDirection(FVector direction)
        {
            CurrentDirection = FPointConversionUtilities.ToVector2(direction);
        }
        
        public void SetCurrentSpeed(double speed)
        {
            Speed = (float)speed;
        }

        public IUnitColorEffect AddBlackHolePull()
        {
            // Returns the Inspector-assigned component; nothing is registered with a color
            // controller here.
            return BlackHolePullComponent;
        }

        public IUnitColorEffect AddCorrosion()
        {
            return CorrosionComponent;
        }

        public IUnitColorEffect AddExplosiveRounds()
        {
            return ExplosiveRoundsBoosterComponent;
        }

        public IUnitColorEffect AddOverchargeBlink()
        {
            return OverchargeBlink;
        }

        public IShootView GetShootView()
        {
            return ShootComponent;
        }

        public IHealthView GetHealthView()
        {
            return HealthComponent;
        }
    }
}
