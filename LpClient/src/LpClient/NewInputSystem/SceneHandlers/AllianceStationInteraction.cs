/*
 * Carries out station actions by building a game event for each one, attaching success and reverse
 * callbacks, and firing it through Events. Heal and start-heal update the station building UI
 * before the reply, then finalise or reverse it when the callbacks run. Start-heal and raid also
 * deduct alliance credit up front. Activate, deactivate and raid share SetupStationEvent, whose
 * completion handler re-enters the current game state, and a successful raid reloads that state
 * after a delay. All members are virtual, so a derived type can replace any step.
 */
using CommonData.EntityCommons;
using CommonData.TypeEnums;
using Common.Constants;
using Common.Enum;
using Common.NetworkCodes;
using LpClient.BuildingSystem.Building;
using LpClient.Drone;
using LpClient.GameEvents;
using LpClient.GameEvents.InheritedGameEvents.AllianceStationEvents;
using LpClient.GameState;
using LpClient.GUI.Toast;
using LpClient.UIRevamped;
using LpClient.Utility;
using LpClient.Utility.Generic;
using System;

namespace LpClient.NewInputSystem.SceneHandlers
{
    public class AllianceStationInteraction : IStationInteraction
    {
        /// <summary>
        /// Supplies the station data, UI handler, overlay and animation settings that every action
        /// reads.
        /// </summary>
        protected AllianceStationInteractionHandler AllianceStationInteractionHandler;
        
        public AllianceStationInteraction(AllianceStationInteractionHandler allianceStationInteractionHandler)
        {
            AllianceStationInteractionHandler = allianceStationInteractionHandler;
        }

        public virtual void StartHeal()
        {
            var credit = Conf.Instance.AllianceRaidConstant.StartHealCost;
            var startHealEvent = new StationBuildingHealStartEvent(credit)
            {
                StationCommon = AllianceStationInteractionHandler.StationCommon
            };
            // The building is captured here, so the callbacks act on the building that was
            // selected when the action began, even if the selection changes before the reply.
            var currentProp = BuildingManagementHandler.Instance.CurrentSelectedBuilding.GetComponent<BuildingProperties>();
            startHealEvent.StationBuildingCommon = currentProp.BuildingCommon;
            
            startHealEvent.callBack = result =>
            {
                if (result)
                {
                    AllianceStationInteractionHandler.UIHandler.stationBuildingActions.FinalizeStartHeal(currentProp.BuildingCommon);
                    var e = new StationBuildingStartHealDoneEvent();
                    Events.Fire(e);
                }
            };
            startHealEvent.ReverseCallBack = (er, s) =>
            {
                AllianceStationInteractionHandler.UIHandler.stationBuildingActions.ReverseStartHeal(currentProp.BuildingCommon);
            };

            // The UI is changed and the credit is deducted before the event is fired, ahead of any
            // reply.
            AllianceStationInteractionHandler.UIHandler.stationBuildingActions.ShortCircuitStartHeal();
            ClientCache.AllianceCache.OwnAllianceData.AddAllianceCredit(-credit);
            Events.Fire(startHealEvent);
        }

        public virtual void Heal()
        {
            var healEvent = new StationBuildingHealEvent
            {
                StationCommon = AllianceStationInteractionHandler.StationCommon
            };
            var currentProp = BuildingManagementHandler.Instance.CurrentSelectedBuilding.GetComponent<BuildingProperties>();
            healEvent.StationBuildingCommon = currentProp.BuildingCommon;
            AllianceStationInteractionHandler.UIHandler.stationBuildingActions.ShortCircuitHeal();
            healEvent.callBack = result =>
            {
                if (result)
                {
                    // On success a repair drone is spent and health data is refreshed before the
                    // UI is finalised.
                    DroneController.Instance.TryExpend(DroneType.Repair);
                    AllianceStationInteractionHandler.RefreshStationBuildingHealths();
                    AllianceStationInteractionHandler.UIHandler.stationBuildingActions.FinalizeHeal(currentProp.BuildingCommon);
                }
            };
            healEvent.ReverseCallBack = (er, s) =>
            {
                AllianceStationInteractionHandler.UIHandler.stationBuildingActions.ReverseHeal(currentProp.BuildingCommon);
            };

            Events.Fire(healEvent);
        }

        public virtual void DeactivateStation()
        {
            var deactivateEvent = new StationDeactivateEvent(AllianceStationInteractionHandler.StationCommon);
            SetupStationEvent(deactivateEvent);
            Events.Fire(deactivateEvent);
        }

        public virtual void ActivateStation()
        {
            var deactivateEvent = new StationActivateEvent(AllianceStationInteractionHandler.StationCommon);
            SetupStationEvent(deactivateEvent);
            Events.Fire(deactivateEvent);
        }

        public virtual void StartRaid()
        {
            var credit = Conf.Instance.AllianceRaidConstant.RaidCost;
            var raidEvent = new StationRaidStartEvent(credit, (AllianceStationType)AllianceStationInteractionHandler.StationCommon.SubType, AllianceStationInteractionHandler.StationCommon.Level);
            SetupStationEvent(raidEvent);
            // The overlay goes up and credit is taken before the reply; a failed result hides
            // the overlay, returns the credit and reloads the scene.
            AllianceStationInteractionHandler.OverlayDeactivate.SetState(true);
            ClientCache.AllianceCache.OwnAllianceData.AddAllianceCredit(-credit);

            // Assigning callBack after SetupStationEvent replaces HandleStationEventComplete, so
            // the failure branch calls it explicitly.
            raidEvent.callBack = result =>
            {
                if (result)
                {
                    ClientCache.AllianceCache.OwnAllianceData.OwnAllianceRaidCache.AddRaids(raidEvent.callBackRaidCommon);
                    GameObjectUtils.SetState(AllianceStationInteractionHandler.StartRaidAnimation, true);
                    // The state reload is delayed by AnimationLength seconds while the start
                    // animation is shown.
                    ReloadScene(AllianceStationInteractionHandler.AnimationLength);
                }
                else
                {
                    AllianceStationInteractionHandler.OverlayDeactivate.SetState(false);
                    ClientCache.AllianceCache.OwnAllianceData.AddAllianceCredit(credit);
                    HandleStationEventComplete(result);
                }
            };

            Events.Fire(raidEvent);
        }

        public virtual void ViewStationRaidProgress(Action<bool, AllianceRaidCommon[]> callBack)
        {
            var e = new StationRaidRefreshEvent(AllianceStationInteractionHandler.StationCommon, defenderRaids =>
            {
                // The wrapped callback always reports true along with the defender raids.
                callBack.Invoke(true, defenderRaids);
            });
            Events.Fire(e);
        }

        protected virtual void SetupStationEvent(StationEvent e)
        {
            e.StationCommon = AllianceStationInteractionHandler.StationCommon;
            // Each station event completes through HandleStationEventComplete, unless the caller
            // replaces callBack afterwards as StartRaid does.
            e.callBack = HandleStationEventComplete;
        }

        protected virtual void HandleStationEventComplete(bool result)
        {
            // Switches to the state that is already current, with the second argument true, so the
            // scene is entered again whatever the result.
            GameStateManager.Instance.SwitchState(GameStateManager.Instance.CurrentState(), true);
        }

        protected virtual void ReloadScene(float delay)
        {
            GameStateManager.Instance.ReloadStateDelayed(GameStateManager.Instance.CurrentState(), delay);
        }
    }
}
