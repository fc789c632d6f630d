/*
 * Declares the contracts between combat logic and its presentation: views for units, buildings,
 * projectiles, shields, timers and squad buttons, plus the simulation pump and state recording.
 * Some views hand out other views. A unit view yields its shoot and health views, a shoot view
 * yields projectile views, and an outpost view yields its deployment circle. IUpdatePump holds a
 * settable ISimulator and starts, stops and speeds it. ISimulator receives the combat managers
 * through Initialize and advances through OnUpdate with a fixed-point time step.
 */
using System;
using Combat.Army;
using Combat.Units;
using Common.MathUtils.FixedPointMath;

namespace Combat
{
    /// <summary>
    /// Has one parameterless method per failure case, so the caller chooses the message by which
    /// method it calls.
    /// </summary>
    public interface IErrorMessageDisplayer
    {
        void ShowInvalidSpawnPosition();
        void ShowCapturedOutpostTargeted();
        void ShowWaypointFailed();
        void ShowEmptyModifier();
    }

    /// <summary>
    /// Markers are created and disabled through their container objects but removed by Guid, so an
    /// implementer needs a way to find a marker from its id.
    /// </summary>
    public interface IWaypointManagerView
    {
        void Initialize();
        void InstantiateTarget(BuildingTargetContainer targetContainer);
        /// <summary>
        /// The success flag lets the same call show a waypoint that was placed and one that failed.
        /// </summary>
        void InstantiateWaypoint(FVector targetPosition, bool success, WaypointTargetContainer targetContainer);
        void RemoveTarget(Guid buildingId);
        void RemoveWaypoint(Guid waypointId);
        void RemoveAllWaypointsAndTargets();
        void DisableWaypoint(WaypointTargetContainer targetContainer);
    }

    public interface IRetreatView
    {
        void SetRetreat();
        void SetConfirm();
    }

    /// <summary>
    /// Inherits IBuildingView, so an outpost view can be used wherever a building view is expected.
    /// </summary>
    public interface IOutpostView : IBuildingView
    {
        void SetAsCaptured(bool captured, bool isAttack);
        /// <summary>
        /// Hands out the outpost's deployment circle, which is then driven through
        /// IDeploymentCircleView.
        /// </summary>
        IDeploymentCircleView GetDeploymentCircleView();
    }

    public interface IHealthView
    {
        /// <summary>
        /// Initialize receives the Health logic object, while the two setters take plain int
        /// values.
        /// </summary>
        void Initialize(Health health);
        void SetOriginalHealth(int health);
        void SetHealth(int health);
    }
    
    namespace Army
    {
        /// <summary>
        /// Sits in a nested namespace, so its full name is Combat.Army.IArmySpawnerView.
        /// </summary>
        public interface IArmySpawnerView
        {
            /// <summary>
            /// Returns the created unit view so the caller can keep it and drive it through
            /// IUnitView.
            /// </summary>
            IUnitView AddUnit(CommonData.EntityCommons.UnitCommon unitCommon);
            ISquadView AddShip(Guid portalId);
            /// <summary>
            /// Receives the portals not yet deployed; squad buttons are identified by portal Guid
            /// throughout this interface.
            /// </summary>
            void ActivateNextSquad(Guid[] notDeployedPortals);
            void DeactivateSquadButton(Guid portalId);
            void StopSquadButton(Guid portalId);
            void AddSquadButtons(CommonData.EntityCommons.UnitCommon[] units, Guid[] portalIds, GameMode gameMode);
            void PressFirstSquadButton();
            void DisableSquadButtons();
            void RemoveUnit(Guid portalId, Guid unitId);
            void ModifySquadButton(Guid portalId);
            /// <summary>
            /// Takes the same VCR type that ISimulator.Initialize receives.
            /// </summary>
            void Initialize(VCR vcr);
        }
    }
    
    public interface IDeploymentCircleView
    {
        /// <summary>
        /// Distances and width are doubles here, not fixed-point values.
        /// </summary>
        void SetDistances(double distance);
        double GetDeploymentZoneWidth();
        void StopBlinking();
        void StartBlinking();
    }
    
    public interface ICorroderShootView : IShootView
    {
        void StartEffect(double range);
        void StopEffect();
    }
    
    public interface IFastShooterShootView : IShootView
    {
        void InitializeEffect(FVector[] projectilePositions);
        void SetTarget(ShootTarget target);
        void RemoveTarget();
    }
    
    public interface IMineView : IBuildingView
    {
        void InstantiateExplosion();
        void DoBattleRadarBlink();
        void ShowMine();
        void DestroyMine();
    }
    
    public interface IFixBotProjectileView : IProjectileView
    {
        void InstantiateHealEffect(FVector position, FInt radius);
    }
    
    public interface IHealDroneManager
    {
        void CheckIfEnded();
    }
    
    public interface IPowerSystemView
    {
        void SetInitialPowerBarFillRate(double fillRate);
        void SetPowerBarFillRate(double fillRate);
    }
    
    /// <summary>
    /// Has two Initialize overloads, and the second also takes the current facing as an int.
    /// </summary>
    public interface IProjectileView
    {
        void Initialize(ProjectileData projectileData);
        void Initialize(ProjectileData projectileData, int currentFacing);
        /// <summary>
        /// Mixes a double flight time with a float velocity.
        /// </summary>
        void SetTargetInfo(FVector targetPosition, double flightTime, float velocity);
        void DestroyProjectile();
        void OnUpdate(FInt deltaTime);
    }
    
    public interface ILongDistanceAoeProjectileView : IProjectileView
    {
        void InstantiateExplosion(FVector position);
        /// <summary>
        /// Has the same signature as IProjectileView.OnUpdate, so it hides that member; one public
        /// OnUpdate in an implementing class satisfies both.
        /// </summary>
        void OnUpdate(FInt deltaTime);
    }
    
    public interface IShieldView
    {
        /// <summary>
        /// Takes the shielded building's size, the shield building's position, size and Guid, and
        /// the shielded building's type and level.
        /// </summary>
        void InstantiateShield(FVector shieldedBuildingSize,
                               FVector shieldBuildingPosition,
                               FVector shieldBuildingSize,
                               Guid shieldBuildingId,
                               CommonData.TypeEnums.BuildingType shieldedBuildingType,
                               int shieldedBuildingLevel);

        void DestroyTrail(Guid shieldBuildingsId);
        void DestroyShield();
        /// <summary>
        /// Health is a float here, unlike the int values in IHealthView.
        /// </summary>
        void SetStartHealth(float currentCombinedHealth);
        void UpdateCombinedHealth(float currentCombinedHealth);
    }
    
    public interface IShootView
    {
        void InitializeWithLogic(Shoot shoot);
        /// <summary>
        /// Returns an IProjectileView for a projectile at the given position, which the caller then
        /// initializes and updates.
        /// </summary>
        IProjectileView InitializeProjectileView(FVector projectilePosition);
        void TryCreateTeslaLightingEffect(FVector currentPosition, FVector targetPosition);
    }
    
    public interface ITeslaGuyShootView : IShootView
    {
        void InstantiateEffect(FVector currentPosition, FVector targetPosition);
    }
    
    public interface ISquadView
    {
        void SetSquadData(SquadData squadData);
        void DeploySquad();
        void SetTargetType(TargetType targetType);
    }
    
    public delegate void UpdateStoppedDelegate();
    
    /// <summary>
    /// Simulator has a setter, so the pump can be given its simulator after construction.
    /// </summary>
    public interface IUpdatePump
    {
        void StartSimulation();
        /// <summary>
        /// Takes an Action to be called back as part of stopping.
        /// </summary>
        void StopSimulation(Action callBack);
        ISimulator Simulator { get; set; }
        PlaySpeed TogglePlaySpeed();
        PlaySpeed GetCurrentPlaySpeed();
        void SetPlaySpeed(PlaySpeed speed);
    }
    
    /// <summary>
    /// All three operations work on a MemoryStream, so state is recorded and compared as bytes in
    /// memory.
    /// </summary>
    public interface IStateRecorder
    {
        void RecordState(System.IO.MemoryStream stream);
        void LoadState(System.IO.MemoryStream stream);
        void AssertState(System.IO.MemoryStream stream);
    }
    
    public interface IUnitColorEffect
    {
        /// <summary>
        /// Read-only, so each effect object reports a single color effect for its whole life.
        /// </summary>
        ColorEffects ColorEffect { get; }
        void AddToColorController();
        void StartEffect();
        void StopEffect();
        /// <summary>
        /// Offered in addition to StopEffect, so an effect can be stopped temporarily or for good.
        /// </summary>
        void StopCompletely();
    }
    
    namespace Timers
    {
        /// <summary>
        /// Sits in the nested namespace Combat.Timers.
        /// </summary>
        public interface IFastForwardTimerView
        {
            void ShowButton();
            void HideButton();
            void SetPressed();
            void SetNotPressed();
        }
        
        public interface ICombatTimerView
        {
            /// <summary>
            /// Receives both the current and the total time as fixed-point values.
            /// </summary>
            void DisplayTimer(FInt timer, FInt totalTime);
            void DisableTimer();
            void StartDeploymentTimer(FInt totalTime);
            void StartGameTimer(FInt totalTime);
            void SetTimeOver();
        }
    }
    
    /// <summary>
    /// AutomaticTarget is 0, so it is the value of any TargetType that has not been set.
    /// </summary>
    public enum TargetType
    {
        AutomaticTarget,
        ManualTarget,
        Waypoint
    }
    
    /// <summary>
    /// Deals only in raw bytes by path, so the caller handles the data format.
    /// </summary>
    public interface IResourceLoader
    {
        byte[] Load(string path);
        void Save(string path, byte[] data);
    }
    
    public interface ISimulator
    {
        /// <summary>
        /// Takes both an ArmySpawner and an IArmySpawner as separate arguments, so the two may be
        /// different objects.
        /// </summary>
        void Initialize(ProjectileManager projectileManager, 
                        CommandPool commandPool,
                        VCR vcr, 
                        CombatActionProcessor combatActionProcessor,
                        CombatBuildingManager combatBuildingManager,
                        ArmySpawner armySpawner,
                        IArmySpawner armyDeploymentHandler,
                        WaypointManager waypointManager,
                        CombatTimerManager timerManager,
                        ModifierManager modifierManager, 
                        IActionListener actionListener,
                        SocialAttackManager socialAttackManager);
        
        bool GetOnlyInputs { get; set; }
        void OnUpdate(FInt deltaTime);
        void StartSimulation();
    }

    public interface IDefenceDeactivationView
    {
        void StartDeactivation();
        void StopDeactivation();
    }

    namespace Units
    {
        public interface IUnitView
        {
            void Initialize(UnitData unitData);
            void StartBlink();
            void StartAnimation();
            void StopAnimation();
            void StartDeployment(FVector position);
            void DestroyUnit();
            void ForceDirection(FVector forcedTargetPosition, double forcedSpeed);
            void StopForcingDirection();
            void SetCurrentDirection(FVector direction);
            void SetCurrentSpeed(double speed);
            /// <summary>
            /// Each Add method returns an IUnitColorEffect handle that the caller starts, stops or
            /// ends.
            /// </summary>
            IUnitColorEffect AddBlackHolePull();
            IUnitColorEffect AddCorrosion();
            IUnitColorEffect AddExplosiveRounds();
            IUnitColorEffect AddOverchargeBlink();
            /// <summary>
            /// Links a unit view to its shoot view, which in turn creates projectile views.
            /// </summary>
            IShootView GetShootView();
            IHealthView GetHealthView();
        }
    }

    /// <summary>
    /// Extends ICombatModifierView with a call that receives a whole array of explosion positions
    /// at once.
    /// </summary>
    public interface IOverChargeModifierView : ICombatModifierView
    {
        void InstantiateUnitExplosions(FVector[] positions, ModifierModel modifierProperties);
    }
}
