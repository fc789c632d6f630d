/*
 * Tracks the attacker's squads from creation through deployment to the death of their units.
 * AddUnits groups every non-building unit into one squad per DropshipId and holds the squads in
 * _notDeployed. ChooseSquadToSpawn selects the current squad. TryDeploySquad checks a point
 * against the deployment circle or an outpost, snaps it, and moves the squad into
 * _armyData.Deployed. OnUpdate and OnPause only tick deployed squads. RemoveUnit and
 * HandleRetreatedUnit clear a unit from the grid and the view and raise events, and OnUnitsDead is
 * raised whenever no deployed squad has units and none is waiting.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.UnityPackages.Common.Attack.Initialization;
using Assets.UnityPackages.Common.Attack.Units.Army;
using CommonData.EntityCommons;
using CommonData.TypeEnums;
using Combat;
using Combat.Army;
using Combat.Units;
using Common.MathUtils.FixedPointMath;


public class ArmySpawner : IArmySpawner
{
    /// <summary>
    /// Null until ChooseSquadToSpawn selects a waiting squad, so reading SquadToDeploy before that
    /// throws. The field is not cleared after deployment.
    /// </summary>
    private SquadManager _squadToDeploy;
    /// <summary>
    /// Waiting squads keyed by dropship id; DeploySquad removes a squad from here as it adds it to
    /// _armyData.Deployed.
    /// </summary>
    private readonly Dictionary<Guid, SquadManager> _notDeployed = new Dictionary<Guid, SquadManager>();
    private readonly AttackAreaDeploymentCircle _deploymentCircle;
    private readonly GridManager _gridManager;
    private readonly OutpostManager _outpostManager;
    private readonly UnitFactory _unitFactory;
    private readonly ArmyData _armyData;
    private readonly IArmySpawnerView _view;
    private readonly SquadFactory _squadFactory;
    private readonly DeploymentCirclePositionFinder _deploymentCirlcePositionFinder;
    
    /// <summary>
    /// Every event starts with an empty handler, so it can be raised without a null check even when
    /// nobody subscribed.
    /// </summary>
    public event Action<UnitCommon> OnUnitCreated = (a) => { };
    public event Action<UnitCommon> OnUnitDead = (a) => { };
    public event Action<UnitCommon> OnUnitRemoved = (a) => { };
    public event Action<UnitType[], FVector> OnSquadDeployed = (a, b) => { };
    public event Action OnUnitsDead = () => { };
    public event Action<Unit> OnUnitDamaged = (a) => { };
    

    /// <summary>
    /// The circle starts blinking here and stops in DeploySquad once the last waiting squad is
    /// deployed.
    /// </summary>
    public ArmySpawner(IArmySpawnerView view, AttackAreaDeploymentCircle deploymentCircle, GridManager gridManager,
        OutpostManager outpostManager, VCR vcr, ArmyData armyData, UnitFactory unitFactory, SquadFactory squadFactory)
    {
        _view = view;
        _deploymentCircle = deploymentCircle;
        _gridManager = gridManager;
        _outpostManager = outpostManager;
        _view.Initialize(vcr);
        _squadFactory = squadFactory;
        _unitFactory = unitFactory;
        _armyData = armyData;
        _deploymentCircle.StartBlinking();
        _deploymentCirlcePositionFinder = new DeploymentCirclePositionFinder(_deploymentCircle);
    }

    public Guid[] NotDeployed => _notDeployed.Select(s => s.Key).ToArray();
    public Guid SquadToDeploy => _squadToDeploy.SquadId;
    /// <summary>
    /// Set by the first successful TryDeploySquad and never cleared in this class.
    /// </summary>
    public bool FirstSquadDeployed { get; private set; }

    public void OnUpdate(FInt deltaTime)
    {
        for (int i = 0; i < _armyData.Deployed.Count; i++)
        {
            _armyData.Deployed[i].OnUpdate(deltaTime);
        }
    }

    public void OnPause()
    {
        for (int i = 0; i < _armyData.Deployed.Count; i++)
        {
            _armyData.Deployed[i].OnPause();
        }
    }

    /// <summary>
    /// portalIds is local to this call, so a dropship id that is already waiting from an earlier
    /// call would make Dictionary.Add throw.
    /// </summary>
    public void AddUnits(UnitCommon[] units, InitialBoostCalculator initialBoostCalculator, GameMode gameMode)
    {
        var portalIds = new List<Guid>();

        foreach (var unitCommon in units)
        {
            // Buildings get no squad, view or creation event.
            if (unitCommon.IsBuilding)
                continue;

            SquadManager squad;
            // The first unit with a new dropship id creates the ship view and the squad, and later
            // units with that id join it. For units with ids A, A, B this makes two squads and
            // PortalIds [A, B].
            if (!portalIds.Contains(unitCommon.DropshipId))
            {
                var shipView = _view.AddShip(unitCommon.DropshipId);
                squad = _squadFactory.Create(shipView, initialBoostCalculator, unitCommon.DropshipId);
                _notDeployed.Add(unitCommon.DropshipId, squad);
                portalIds.Add(unitCommon.DropshipId);
            }
            else
            {
                squad = _notDeployed[unitCommon.DropshipId];
            }
            
            var unitView = _view.AddUnit(unitCommon);
            var unit = _unitFactory.Create(unitView, squad, unitCommon);
            // Subscribers hear about the unit before the squad initializes it.
            OnUnitCreated(unitCommon);
            squad.InitializeUnit(unit, unitCommon);
        }

        // Squads are initialized only after all their units are added, and this includes squads
        // still waiting from earlier calls.
        foreach (var kp in _notDeployed)
        {
            kp.Value.Initialize();
        }

        PortalIds = portalIds.ToArray();
    }

    /// <summary>
    /// Returns false when no squad was chosen or the chosen squad has already left _notDeployed.
    /// When both checks pass, the outpost adjustment wins over the circle one.
    /// </summary>
    public bool TryDeploySquad(FVector worldPosition)
    {
        if (_notDeployed.ContainsValue(_squadToDeploy))
        {
            var canSpawnOnDeploymentCircle = _deploymentCircle.CheckIfOnDeploymentCircle(worldPosition);
            var canSpawnOnOutpost = _outpostManager.CheckIfCanSpawnOnOutpost(worldPosition);
            if (canSpawnOnDeploymentCircle || canSpawnOnOutpost)
            {
                if (canSpawnOnOutpost)
                {
                    worldPosition = _outpostManager.AdjustPosition(worldPosition);
                }
                else
                {
                    // The finder records each accepted circle position, so later squads dropped on
                    // the circle are spaced away from it.
                    worldPosition = _deploymentCirlcePositionFinder.AdjustPosition(worldPosition);
                }
                
                FirstSquadDeployed = true;
                DeploySquad(worldPosition);
                return true;
            }
        }
        
        return false;  
    }

    private void DeploySquad(FVector worldPosition)
    {
        var deployedUnits = _squadToDeploy.DeploySquad(worldPosition);
        OnSquadDeployed(deployedUnits, worldPosition);
        // The key is found by value because only the SquadManager is held. First cannot fail here,
        // since TryDeploySquad checked ContainsValue.
        var campObj = _notDeployed.First(squad => squad.Value == _squadToDeploy);
        _notDeployed.Remove(campObj.Key);
        _armyData.Deployed.Add(campObj.Value);
        // Both blinking indicators stop only after the last waiting squad leaves.
        if (_notDeployed.Count == 0)
        {
            _deploymentCircle.StopBlinking();
            _outpostManager.StopBlinking();
        }
    }

    public Guid[] PortalIds { get; private set; }


    public void StartSimulation()
    {
    }

    /// <summary>
    /// An unknown portal id, or isEnabled set to false, leaves the current choice unchanged.
    /// </summary>
    public void ChooseSquadToSpawn(Guid portalId, bool isEnabled)
    {
        if (_notDeployed.TryGetValue(portalId, out var squadManager))
        {
            if (isEnabled)
            {
                _squadToDeploy = squadManager;
            }
        }
    }

    public void HandleTargetDamaged(Unit unit)
    {
        OnUnitDamaged(unit);
    }


    /// <summary>
    /// Unlike RemoveUnit, a retreat does not notify squads and does not raise OnUnitDead. It only
    /// clears the grid and view and raises OnUnitRemoved.
    /// </summary>
    public void HandleRetreatedUnit(Unit unit)
    {
        if (unit != null)
        {
            _gridManager.RemoveUnit(unit.UnitModel.UnitCommon.Id);
            _view.RemoveUnit(unit.UnitModel.UnitCommon.DropshipId, unit.UnitModel.UnitCommon.Id);
            OnUnitRemoved(unit.UnitModel.UnitCommon);
        }
    }

    public void RemoveUnit(Unit unit)
    {
        // Squads are notified even when unit is null, before any null check.
        foreach (var squad in _armyData.Deployed)
        {
            squad.NotifyUnitDestroyed(unit);
        }
        
        if (unit != null)
        {
            _gridManager.RemoveUnit(unit.UnitModel.UnitCommon.Id);
            OnUnitDead(unit.UnitModel.UnitCommon);
            OnUnitRemoved(unit.UnitModel.UnitCommon);
        }

        // This runs after the grid and event updates, so the count of squads with units already
        // reflects this death. Waiting squads keep the army alive.
        var squadsWithUnits = _armyData.Deployed.Where(squad => squad.HasUnits);
        if (!squadsWithUnits.Any() && !_notDeployed.Any())
        {
            OnUnitsDead();
        }
        
        if (unit != null)
        {
            // The view removal runs last, after OnUnitsDead may already have been raised.
            _view.RemoveUnit(unit.UnitModel.UnitCommon.DropshipId, unit.UnitModel.UnitCommon.Id); 
        }
    }

    /// <summary>
    /// Returns the first deployed squad, or the default value when none has been deployed.
    /// </summary>
    public SquadManager GetDeployedAnySquad()
    {
        return _armyData.Deployed.FirstOrDefault();
    }

    public void DisableSquadButtons()
    {
        _view.DisableSquadButtons();
    }
}
