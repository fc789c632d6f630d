/*
 * Turns each update's CombatAction into calls on the combat managers. Handling runs in a fixed
 * order: play speed first, then the empty-modifier error, taps, retreat, squad and modifier
 * buttons, and finally building health and damage states. An action with HasAction false only
 * increments the idle-update counter. A tap first goes to modifier placement, then to squad
 * deployment, and only then to building targeting or a waypoint; targets and waypoints each spend
 * a command from the CommandPool. SetUpdatePump must be called before the first ProcessAction
 * whose HasAction is true, because every such call reads or changes play speed through the pump.
 */
using System;
using System.Linq;
using Combat.Exceptions;
using Common.MathUtils.FixedPointMath;
using CommonData.EntityCommons;
using CommonData.TypeEnums;

namespace Combat
{
    public class CombatActionProcessor
    {
        public delegate void CombatActionProcessorEvent(UnitShootTarget target);

        /// <summary>
        /// The empty delegate lets the event be raised without a null check when nothing is
        /// subscribed. It is raised by tutorial target taps and by normal target taps that the
        /// command pool accepts.
        /// </summary>
        public event CombatActionProcessorEvent OnTargetTapped = delegate { }; 

        private readonly ModifierManager _modifierManager;
        private readonly IArmySpawner _armySpawner;
        private readonly ArmyControl _armyControl;
        private readonly CommandPool _commandPool;
        private readonly CombatBuildingManager _combatBuildingManager;
        private readonly DeploymentCircle _deploymentCircle;
        private readonly IErrorMessageDisplayer _errorMessageDisplayer;
        private readonly IHealDroneManager _healDroneManager;
        private readonly FastForwardManager _fastForwardManager;
        private readonly RetreatManager _retreatManager;

        /// <summary>
        /// The pump is not a constructor argument, so it is null until SetUpdatePump runs.
        /// </summary>
        private IUpdatePump _updatePump;

        //How many updates have there been sinceon the last action happened
        private int _updatesBeforeAction;

        public CombatActionProcessor(CommandPool commandPool, ModifierManager modifierManager,
                                     AttackAreaDeploymentCircle attackAreaDeploymentCircle,
                                     IArmySpawner armySpawner, ArmyControl armyControl,
                                     CombatBuildingManager combatBuildingManager,
                                     IErrorMessageDisplayer errorMessageDisplayer, IHealDroneManager healDroneManager,
                                     FastForwardManager fastForwardManager,
                                     RetreatManager retreatManager)
        {
            _commandPool = commandPool;
            _modifierManager = modifierManager;
            _deploymentCircle = attackAreaDeploymentCircle;
            _armySpawner = armySpawner;
            _armyControl = armyControl;
            _combatBuildingManager = combatBuildingManager;
            _errorMessageDisplayer = errorMessageDisplayer;
            _healDroneManager = healDroneManager;
            _fastForwardManager = fastForwardManager;
            _retreatManager = retreatManager;
        }
		
        /// <summary>
        /// Both tutorial flags may be true at the same time. HandleTap then runs both tutorial
        /// behaviours and skips the normal one.
        /// </summary>
        public bool TutorialTargetOnlyMode { get; set; }

        public bool TutorialWaypointOnlyMode { get; set; }
		
        public void SetUpdatePump(IUpdatePump updatePump)
        {
            _updatePump = updatePump;
        }

        public void ProcessAction(CombatAction action)
        {
            if (action.HasAction)
            {
                // Any real action resets the idle counter to zero, and the counter is incremented
                // again for each later empty update.
                _updatesBeforeAction = 0;

                if (action.IsFFPressed)
                {
                    CombatLog.Debug("Fast-Forward Pressed");
                    var playSpeed = _updatePump.TogglePlaySpeed();
                    if (playSpeed == PlaySpeed.X1)
                    {
                        _fastForwardManager.DisableFastForward();
                    }
                    else
                    {
                        _fastForwardManager.ActivateFastForward();
                    }
                }
                else if(_updatePump.GetCurrentPlaySpeed() != PlaySpeed.X1 
					 && action.HealthStates == null 
					 && action.DamageStates == null)
                {
                    CombatLog.Debug("Disabling Fast-Forward");
                    _updatePump.SetPlaySpeed(PlaySpeed.X1);
                    _fastForwardManager.DisableFastForward();
                }

                if (action.IsEmptyModifierPressed)
                {
                    CombatLog.Debug("Pressed empty modifier!");
                    _errorMessageDisplayer.ShowEmptyModifier();
                }

                if (action.TapLocation.HasValue)
                {
                    CombatLog.Debug("Tap location: " + action.TapLocation.Value);
                    var location = action.TapLocation.Value;
                    HandleTap(location);
                }

                // Retreat is handled after the speed branch above. A retreat action with no state
                // data therefore first drops the speed to X1, and then a confirmed retreat raises
                // it to X2.
                if (action.IsRetreatPressed)
                {
                    CombatLog.Debug("Retreat");
                    _retreatManager.HandleRetreatPressed();

                    if (_retreatManager.RetreatConfirmed)
                    {
                        _updatePump.SetPlaySpeed(PlaySpeed.X2);
                        _fastForwardManager.ActivateFastForward();
                    }
                }

                // A null collection means no buttons were pressed this update. Each entry passes
                // its Guid key and bool value straight to the spawner.
                if (action.PressedSquadButtons != null)
                {
                    CombatLog.Debug("Pressed squad buttons");

                    if (action.PressedSquadButtons.Any())
                    {
                        foreach (var buttonPressed in action.PressedSquadButtons)
                        {
                            _armySpawner.ChooseSquadToSpawn(buttonPressed.Key, buttonPressed.Value);
                        }
                    }
                }

                if (action.ModifierButtons != null)
                {
                    CombatLog.Debug("Modifier buttons");

                    if (action.ModifierButtons.Any())
                    {
                        foreach (var modifier in action.ModifierButtons)
                        {
                            CombatLog.Debug("Selected " + modifier);
                            _modifierManager.HandleModifierSelected(modifier);
                        }
                    }
                }

                // Total healths are set before CheckDestroyed runs on the same states. The heal
                // drone check follows, so it sees the updated buildings.
                if (action.HealthStates != null)
                {
                    CombatLog.Debug("Action: Health states");
                    _combatBuildingManager.SetNewTotalHealths(action.HealthStates);
                    _combatBuildingManager.CheckDestroyed(action.HealthStates);
                    _healDroneManager.CheckIfEnded();
                }

                if (action.DamageStates != null)
                {
                    CombatLog.Debug("Action: Damage states");
                    _combatBuildingManager.SetNewTotalDamages(action.DamageStates);
                }
            }
            else
            {
                // This counts consecutive updates without an action, because every real action
                // resets it to zero.
                _updatesBeforeAction++;
            }
        }

        private void HandleTap(FVector tapLocation)
        {
            CombatLog.Debug("Handling tap");
            if (TutorialTargetOnlyMode)
            {
                CombatLog.Debug("Doing tutorial target only tap");
                DoTutorialTargetTapBehavior(tapLocation);
            }

            if (TutorialWaypointOnlyMode)
            {
                CombatLog.Debug("Doing tutorial waypoint only tap");
                DoTutorialWaypointTapBehavior(tapLocation);
            }

            // The normal tap path runs only when neither tutorial flag is set.
            if(!TutorialTargetOnlyMode && !TutorialWaypointOnlyMode)
            {
                CombatLog.Debug("Doing normal tap");
                DoNormalTapBehavior(tapLocation);
            }
        }

        /// <summary>
        /// Unlike the normal path, this neither spends a command nor sets an army target. It only
        /// reports the tapped building, and does so only if one is found.
        /// </summary>
        private void DoTutorialTargetTapBehavior(FVector tapLocation)
        {
            var building = _combatBuildingManager.GetBuildingFromVisualGridPosition(tapLocation);
            if (building != null)
            {
                OnTargetTapped(building);
            }
        }

        private void DoTutorialWaypointTapBehavior(FVector tapLocation)
        {
            TrySetWaypoint(tapLocation);
        }

        /// <summary>
        /// Each step runs only if the step before it declined the tap: modifier placement, then
        /// squad deployment, then targeting. Until the first squad is deployed, a tap that places
        /// nothing just shows the invalid spawn error.
        /// </summary>
        private void DoNormalTapBehavior(FVector tapLocation)
        {
            if (!_modifierManager.TrySetPositionForModifier(tapLocation))
            {
                if (!_armySpawner.TryDeploySquad(tapLocation))
                {
                    if (!_armySpawner.FirstSquadDeployed)
                    {
                        _errorMessageDisplayer.ShowInvalidSpawnPosition();
                        return;
                    }

                    try
                    {
                        UnitShootTarget building =
                            _combatBuildingManager.GetBuildingFromVisualGridPosition(tapLocation);
                        
                        // A tap on empty ground becomes a waypoint attempt.
                        if (building == null)
                        {
                            TrySetWaypoint(tapLocation);
                        }
                        else
                        {
                            // The target is set and the event raised only when the pool accepts a
                            // Success command.
                            if (_commandPool.UseCommand(CommandType.Success, true))
                            {
                                _armyControl.SetTarget(building);
                                
                                OnTargetTapped(building);
                            }
                        }
                    }
                    catch (CapturedOutpostTargetedException)
                    {
                        _commandPool.UseCommand(CommandType.Fail, false);
                        _errorMessageDisplayer.ShowCapturedOutpostTargeted();
                    }
                }
            }
        }

        /// <summary>
        /// Taps outside the deployment circle are ignored without any message. Inside it,
        /// ArmyControl decides whether the waypoint counts as Success or Fail. The pool is charged
        /// that type either way. If the pool accepts, the waypoint is set even for Fail, and then
        /// the failure message follows.
        /// </summary>
        private void TrySetWaypoint(FVector tapLocation)
        {
            if (_deploymentCircle.CheckIfInsideDeploymentCircle(tapLocation))
            {
                CommandType waypointCommand = _armyControl.CheckIfWaypointSuccess(tapLocation);

                if (_commandPool.UseCommand(waypointCommand, false))
                {
                    _armyControl.SetWaypoint(tapLocation);

                    if (waypointCommand == CommandType.Fail)
                    {
                        _errorMessageDisplayer.ShowWaypointFailed();
                    }
                }
            }
        }
    }
}
