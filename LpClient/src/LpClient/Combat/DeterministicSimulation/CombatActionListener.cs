/*
 * Gathers player input between polls into one CombatAction. Handlers for squad, retreat,
 * fast-forward and modifier buttons, screen taps and social-attack health and damage states only
 * record into pending fields; PopAction packs them, passes the action through the VCR's
 * RecordAction and returns its result, then clears everything for the next interval. Initialize
 * must run before PopAction, which calls _vcr, and OnRetreat detaches every input handler.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Combat;
using Common.MathUtils.FixedPointMath;
using CommonData.EntityCommons;
using CommonData.TypeEnums;
using LpClient.Combat.UI;
using LpClient.NewInputSystem;
using LpClient.NewInputSystem.InputProcessingWrapper;
using LpClient.Utility.UnityDataClasses;
using UnityEngine;

namespace LpClient.Combat.DeterministicSimulation
{
    public class CombatActionListener : MonoBehaviour, IActionListener
    {
        public SquadButtonManager ButtonManager;
        public GenericButton RetreatButton;
        public GenericButton FastForwardButton;
        public ModifierUi ModifierUi;

        public UnityLayer BuildingVisualLayer;

        private Vector2? _tapLocation;
        private readonly Dictionary<Guid, bool> _pressedSquadButtons = new Dictionary<Guid, bool>(); //true = enabled; false = disabled
        private readonly List<CombatModifierType> _buttonOfModifierTypePressed = new List<CombatModifierType>();
        private bool _isRetreatPressed;
        private bool _isFFPressed;
        private bool _isEmptyModifierPressed;

        private VCR _vcr;
        private PositionConverter _positionConverter;
        private SocialAttackManager _socialAttackManager;

        /// <summary>
        /// Each holds the latest array received since the last PopAction; a newer array overwrites
        /// an older one.
        /// </summary>
        private BuildingHealthStateCommon[] _healthStates;
        private EventBuildingDamageStateCommon[] _damageStates;

        public void Initialize(VCR vcr, SocialAttackManager socialAttackManager)
        {
            // Only the button and modifier collections are cleared here; pending flags, tap and
            // states keep their values until the next PopAction.
            _pressedSquadButtons.Clear();
            _buttonOfModifierTypePressed.Clear();
            _vcr = vcr;
            _socialAttackManager = socialAttackManager;
            // Each Initialize subscribes again, so two calls without OnRetreat between them attach
            // every handler twice.
            SubscribeToInputs(true);
        }

        private void SubscribeToInputs(bool subscribe)
        {
            _positionConverter = FindObjectOfType<PositionConverter>();
            var gestureProcessingWrapper = FindObjectOfType<GestureProcessingWrapper>();
            // If the gesture wrapper, RetreatButton or FastForwardButton is missing, nothing is
            // subscribed or unsubscribed and no error is raised; ButtonManager and ModifierUi are
            // not checked.
            if (gestureProcessingWrapper == null
                || RetreatButton == null)
            {
                return;
            }

            if (FastForwardButton == null)
            {
                return;
            }

            if (subscribe)
            {
                ButtonManager.OnButtonPressed += HandleSquadButtonPressed;
                gestureProcessingWrapper.OnTapRecognizedAndFinished += HandleTap;
                RetreatButton.OnButtonPressed += HandleRetreatButton;
                FastForwardButton.OnButtonPressed += HandleFFButton;
                ModifierUi.OnButtonPressed += HandleModifierButton;
                ModifierUi.OnEmptyButtonPressed += HandleEmptyModifierButton;
                // With no social attack manager, no health or damage states ever arrive.
                if (_socialAttackManager != null)
                {
                    _socialAttackManager.HealthStatesReceived += HandleHealthStatesReceived;
                    _socialAttackManager.DamageStatesReceived += HandleDamageStatesReceived;
                }
            }
            else
            {
                ButtonManager.OnButtonPressed -= HandleSquadButtonPressed;
                gestureProcessingWrapper.OnTapRecognizedAndFinished -= HandleTap;
                RetreatButton.OnButtonPressed -= HandleRetreatButton;
                FastForwardButton.OnButtonPressed -= HandleFFButton;
                ModifierUi.OnButtonPressed -= HandleModifierButton;
                ModifierUi.OnEmptyButtonPressed -= HandleEmptyModifierButton;
                if (_socialAttackManager != null)
                {
                    _socialAttackManager.HealthStatesReceived -= HandleHealthStatesReceived;
                    _socialAttackManager.DamageStatesReceived -= HandleDamageStatesReceived;
                }
            }
        }

        private void HandleDamageStatesReceived(EventBuildingDamageStateCommon[] damageStates)
        {
            _damageStates = damageStates;
        }

        private void HandleHealthStatesReceived(BuildingHealthStateCommon[] healthStates)
        {
            _healthStates = healthStates;
        }

        public CombatAction PopAction()
        {
            var hasValue = SolveIfHasValue();
            // PressedSquadButtons is null instead of empty when no squad button was pressed,
            // otherwise a copy, and modifiers are copied too, so ResetState clearing the fields
            // leaves this action intact.
            var combatAction = new CombatAction
            {
                HasAction = hasValue,
                PressedSquadButtons = _pressedSquadButtons.Count > 0 ? new Dictionary<Guid, bool>(_pressedSquadButtons) : null,
                IsRetreatPressed = _isRetreatPressed,
                IsFFPressed = _isFFPressed,
                ModifierButtons = new List<CombatModifierType>(_buttonOfModifierTypePressed),
                HealthStates = _healthStates,
                DamageStates = _damageStates,
                IsEmptyModifierPressed = _isEmptyModifierPressed
            };
            // TapLocation is converted to fixed point only when a tap was recorded; otherwise it
            // keeps its default.
            if (_tapLocation.HasValue)
            {
                combatAction.TapLocation = FPointConversionUtilities.Convert(_tapLocation.Value);
            }

            // Callers get the action returned by RecordAction, which replaces the one built above.
            combatAction = _vcr.RecordAction(combatAction);
            ResetState();
            return combatAction;
        }

        private bool SolveIfHasValue()
        {
            // Received health or damage states count as an action even without player input, so an
            // interval with only states still sets HasAction.
            return _pressedSquadButtons.Any() || _buttonOfModifierTypePressed.Any() || _tapLocation.HasValue || _isRetreatPressed || _isFFPressed || _isEmptyModifierPressed ||
                   _healthStates != null || _damageStates != null;
        }

        private void ResetState()
        {
            _pressedSquadButtons.Clear();
            _buttonOfModifierTypePressed.Clear();
            _tapLocation = null;
            _isRetreatPressed = false;
            _isFFPressed = false;
            _isEmptyModifierPressed = false;
            _healthStates = null;
            _damageStates = null;
        }

        private void HandleSquadButtonPressed(Guid portalId, bool isEnabled, bool userPressed)
        {
            // Dictionary.Add throws if the same portal id is pressed again before PopAction clears
            // the dictionary; userPressed is not stored.
            _pressedSquadButtons.Add(portalId, isEnabled);
        }

        private void HandleRetreatButton()
        {
            _isRetreatPressed = true;
        }

        public void OnRetreat()
        {
            SubscribeToInputs(false);
        }

        private void HandleFFButton()
        {
            _isFFPressed = true;
        }

        private void HandleTap(GestureInfo info)
        {
            var transform = GetBuildingTransformFromPositionOnScreen(info.touchLocation);

            if (transform != null)
            {
                // A tap on a building snaps to the building's transform position, dropping z, so
                // any point on its collider gives the same location; other taps use the converted
                // touch position.
                _tapLocation = transform.position;
            }
            else
            {
                var convertedWorldPosition = NewInputController.ConvertWorldPosition(info.touchLocation);
                _tapLocation = convertedWorldPosition;
            }
        }

        private void HandleModifierButton(CombatModifierType type)
        {
            // Repeated presses of one modifier type stay as repeated entries, in press order.
            _buttonOfModifierTypePressed.Add(type);
        }

        private void HandleEmptyModifierButton()
        {
            _isEmptyModifierPressed = true;
        }

        public Transform GetBuildingTransformFromPositionOnScreen(Vector2 position)
        {
            var convertedWorldPosition = NewInputController.ConvertWorldPosition(position);

            // Every 2D collider at the world point is checked; the first whose layer equals
            // BuildingVisualLayer wins, and null means no building there.
            var collisions = Physics2D.OverlapPointAll(convertedWorldPosition);
            foreach (var collision in collisions)
            {
                if (BuildingVisualLayer.layer == collision.gameObject.layer)
                {
                    return collision.transform;
                }
            }

            return null;           
        }
    }
}
