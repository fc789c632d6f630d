/*
 * Creates the client-side objects for an army: one inactive dropship per portal, and unit prefabs
 * chosen by unit type and parented under their dropship. When Initialize supplied a VCR, each
 * created object's StateRecorder is registered with it, and unit recorders are also kept by unit
 * id so RemoveUnit can unregister them. Squad button requests are passed on to SquadButtonManager,
 * with the game mode choosing event or normal buttons. AddShip must run for a portal before
 * AddUnit is called for units of that dropship.
 */
using System;
using System.Collections.Generic;
using Combat;
using Combat.Army;
using Combat.Units;
using CommonData.EntityCommons;
using CommonData.TypeEnums;
using LpClient.Combat.DeterministicSimulation;
using LpClient.Combat.Units.Squad;
using LpClient.Combat.UI;
using LpClient.Combat.Units.Unit;
using UnityEngine;

namespace LpClient.Combat.Units.Army
{
    // ReSharper disable once CheckNamespace
    public class ArmySpawnerComponent : MonoBehaviour, IArmySpawnerView
    {
        public SquadButtonManager SquadButtonManager;

        /// <summary>
        /// Optional recorder; while it is null, no state recording happens here.
        /// </summary>
        private VCR _vcr;
        /// <summary>
        /// Dropship objects by portal id; AddUnit parents units under these.
        /// </summary>
        private readonly Dictionary<Guid, GameObject> _dropships = new Dictionary<Guid, GameObject>();
        /// <summary>
        /// Recorders by unit id, kept only when a VCR is set, so RemoveUnit can unregister them.
        /// </summary>
        private readonly Dictionary<Guid, StateRecorder> _stateRecorders = new Dictionary<Guid, StateRecorder>();

        public GameObject Dropship;

        public GameObject Fighter;
        // ReSharper disable once InconsistentNaming
        public GameObject FixBot;
        public GameObject Rocketeer;
        public GameObject Sniper;
        public GameObject Stealth;
        public GameObject Tank;
        public GameObject TeslaGuy;
        public GameObject AntiShield;

        public void Initialize(VCR vcr)
        {
            // Clearing both maps lets the component be reused for a new battle without
            // duplicate-key exceptions from Add.
            _dropships.Clear();
            _stateRecorders.Clear();

            _vcr = vcr;
        }

        public ISquadView AddShip(Guid portalId)
        {
            GameObject ship = Instantiate(Dropship);
            ship.transform.parent = transform;
            // Created inactive; SquadComponent.DeploySquad later activates it and moves it into
            // place.
            ship.SetActive(false);

            // Add throws ArgumentException if this portal already has a dropship.
            _dropships.Add(portalId, ship);

            if (_vcr != null)
            {
                StateRecorder sr = ship.GetComponent<StateRecorder>();
                _vcr.AddStateRecorder(sr);
            }

            return ship.GetComponent<SquadComponent>();
        }

        public void ActivateNextSquad(Guid[] notDeployedPortals)
        {
            SquadButtonManager.ActivateNextSquad(notDeployedPortals);
        }

        public IUnitView AddUnit(UnitCommon unitCommon)
        {
            GameObject unit;

            switch (unitCommon.Type)
            {
                // unitCommon.Type is an int, so each case casts the enum; any type not listed
                // throws.
                case (int)UnitType.Fighter:
                    unit = Instantiate(Fighter);
                    break;
                case (int)UnitType.Tank:
                    unit = Instantiate(Tank);
                    break;
                case (int)UnitType.Sniper:
                    unit = Instantiate(Sniper);
                    break;
                case (int)UnitType.TeslaGuy:
                    unit = Instantiate(TeslaGuy);
                    break;
                case (int)UnitType.AntiShield:
                    unit = Instantiate(AntiShield);
                    break;
                case (int)UnitType.FixBot:
                    unit = Instantiate(FixBot);
                    break;

                case (int)UnitType.Stealth:
                    // Stealth and Rocketeer still get their prefabs, but a warning is logged
                    // first.
                    global::Combat.CombatLog.Warning(((UnitType)unitCommon.Type) + " not supported in the game!");
                    unit = Instantiate(Stealth);
                    break;
                case (int)UnitType.Rocketeer:
                    global::Combat.CombatLog.Warning(((UnitType)unitCommon.Type) + " not supported in the game!");
                    unit = Instantiate(Rocketeer);
                    break;

                default:
                    throw new Exception("Unit type not supported");
            }

            // The indexer throws KeyNotFoundException if AddShip was not called for this dropship
            // id.
            GameObject ds = _dropships[unitCommon.DropshipId];
            unit.transform.parent = ds.transform;
            unit.transform.localPosition = Vector2.zero;

            if (_vcr != null)
            {
                StateRecorder sr = unit.GetComponent<StateRecorder>();
                _vcr.AddStateRecorder(sr);
                _stateRecorders.Add(unitCommon.Id, sr);
            }

            return unit.GetComponent<UnitComponent>();
        }

        public void AddSquadButtons(UnitCommon[] units, Guid[] portalIds, GameMode gameMode)
        {
            // Event and event tutorial modes build event buttons at once (instantiateSlowly false)
            // with a no-op completion callback; both paths pass displayInRows false, so the
            // buttons stay in one row.
            if (gameMode == GameMode.Event || gameMode == GameMode.EventTutorial)
                SquadButtonManager.AddEventSquadButtons(units, portalIds, false, false, () => { });
            else
                SquadButtonManager.AddSquadButtons(units, false, portalIds);
        }

        public void DeactivateSquadButton(Guid portalId)
        {
            SquadButtonManager.Deactivate(portalId);
        }

        public void StopSquadButton(Guid portalId)
        {
            SquadButtonManager.Stop(portalId);
        }

        public void PressFirstSquadButton()
        {
            SquadButtonManager.ActivateAndPressFirstButton();
        }

        public void DisableSquadButtons()
        {
            SquadButtonManager.DisableAll();
        }

        public void ModifySquadButton(System.Guid portalId)
        {
            // Each call lowers the squad's counter by one.
            SquadButtonManager.ModifyUnitCounter(portalId, -1);
        }

        public void RemoveUnit(Guid portalId, Guid unitId)
        {
            // Units created without a VCR have no entry, so nothing happens for them; portalId is
            // not used.
            if (_stateRecorders.ContainsKey(unitId))
            {
                StateRecorder sr = _stateRecorders[unitId];
                _stateRecorders.Remove(unitId);
                _vcr.RemoveStateRecorder(sr);
            }
        }
    }
}
