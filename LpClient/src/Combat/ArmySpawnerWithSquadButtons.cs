/*
 * Wraps an ArmySpawner and adds squad-button handling to it. Each call is forwarded to the inner
 * spawner first, and the button view is then updated from the inner spawner's resulting state,
 * such as its remaining NotDeployed squads.
 */
using System;
using Combat.Army;
using CommonData.EntityCommons;
using Common.MathUtils.FixedPointMath;

namespace Combat
{
    public class ArmySpawnerWithSquadButtons : IArmySpawner
    {
        private readonly ArmySpawner _armySpawner;
        private readonly IArmySpawnerView _view;

        public ArmySpawnerWithSquadButtons(IArmySpawnerView view, ArmySpawner armySpawner)
        {
            _armySpawner = armySpawner;
            _view = view;
        }

        /// <summary>
        /// Copied from the inner spawner in AddUnits, and null before that.
        /// </summary>
        public Guid[] PortalIds { get; private set; }
        
        public void StartSimulation()
        {
            // The inner spawner's StartSimulation does nothing; only this wrapper touches the view
            // here.
            _view.PressFirstSquadButton();
        }
        
        public bool FirstSquadDeployed => _armySpawner.FirstSquadDeployed;

        public void HandleTargetDamaged(Unit unit)
        {
            _armySpawner.HandleTargetDamaged(unit);
        }

        public void HandleRetreatedUnit(Unit unit)
        {
            _armySpawner.HandleRetreatedUnit(unit);
            // The button for the unit's dropship is refreshed after the inner spawner has removed
            // the unit.
            _view.ModifySquadButton(unit.UnitModel.UnitCommon.DropshipId);
        }

        public void RemoveUnit(Unit unit)
        {
            _armySpawner.RemoveUnit(unit);
            _view.ModifySquadButton(unit.UnitModel.UnitCommon.DropshipId);
        }

        public void AddUnits(UnitCommon[] units, InitialBoostCalculator initialBoostCalculator, GameMode gameMode)
        {
            _armySpawner.AddUnits(units, initialBoostCalculator, gameMode);
            PortalIds = _armySpawner.PortalIds;
            // The view receives all units, buildings included, together with the portal ids of the
            // squads just built.
            _view.AddSquadButtons(units, _armySpawner.PortalIds, gameMode);
        }

        public bool TryDeploySquad(FVector worldPosition)
        {
            var deployed = _armySpawner.TryDeploySquad(worldPosition);
            if (deployed)
            {
                // SquadToDeploy still names the squad just deployed, because the inner spawner
                // does not clear it. NotDeployed already excludes that squad.
                _view.StopSquadButton(_armySpawner.SquadToDeploy);
                var leftSquads = _armySpawner.NotDeployed;
                _view.ActivateNextSquad(leftSquads);
                return true;
            }

            return false;
        }

        public void ChooseSquadToSpawn(Guid portalId, bool isEnabled)
        {
            _armySpawner.ChooseSquadToSpawn(portalId, isEnabled);
            var leftSquads = _armySpawner.NotDeployed;
            // Every other waiting squad's button is deactivated, even when the choice was ignored
            // for an unknown id or a false isEnabled.
            foreach (var leftSquad in leftSquads)
            {
                if (leftSquad != portalId)
                {
                    _view.DeactivateSquadButton(leftSquad);
                }                
            }
        }
    }
}
