/*
 * Lays out the combat modifier buttons in a row to the left of this transform, with slot i at x =
 * -(i+1)*PositionOffset, and forwards their presses as OnButtonPressed. The slots start as empty
 * buttons from InitEmptySlots, and pressing one raises OnEmptyButtonPressed. A caller first
 * reserves a slot for a modifier number with GetNextButtonPosition, then calls AddButton with the
 * same number, which replaces that empty slot with the typed button. Disable destroys a modifier's
 * button and puts an empty slot back in its place.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Combat;
using CommonData.TypeEnums;
using LpClient.Audio;
using LpClient.Utility.Generic;
using UnityEngine;

namespace LpClient.Combat.UI
{
	public class ModifierUi : MonoBehaviour
    {
		/// <summary>
		/// Record for one slot, keyed by slot index in _buttons; GetNextButtonPosition creates it
		/// with only the modifier number, and AddButton fills in the rest.
		/// </summary>
		internal class ModifierButtons
		{
			public int ModifierNumber { get; set; }
			public GameObject ButtonObject { get; set; }
			public ModifierButton Button { get; set; }
			public CombatModifierType ModifierType { get; set; }
		}

		public GameObject BattleRadarButtonPrefab;
		public GameObject EmpButtonPrefab;
		public GameObject ExplosiveRoundsButtonPrefab;
		public GameObject OverchargeButtonPrefab;
		public GameObject RepairBlastButtonPrefab;
		public GameObject EmptyButtonPrefab;
		/// <summary>
		/// Horizontal spacing in local units; with 125, slot 0 sits at x -125 and slot 2 at x -375.
		/// </summary>
		public int PositionOffset = 125;
		public delegate void ModifierEvent(CombatModifierType type);
		public event ModifierEvent OnButtonPressed = (a) => {};
		public event Action OnEmptyButtonPressed = () => {};
		
		private readonly Dictionary<int, ModifierButtons> _buttons = new Dictionary<int, ModifierButtons>();
		private readonly Dictionary<int, GameObject> _emptyButtons = new Dictionary<int, GameObject>();

		public bool Disabled { get; set; }

        public void AddButton(int modifierNumber, CombatModifierType modifierType)
        {
	        // Looks up the slot reserved for this modifier number; if no slot matches,
	        // FirstOrDefault gives key 0.
	        var buttonNumber = _buttons.Where(bt => bt.Value.ModifierNumber == modifierNumber).Select(bt => bt.Key).FirstOrDefault();
            var button = InstantiateButton(buttonNumber, modifierType);
            var script = button.GetComponent<ModifierButton>();
            // The button's press reaches HandleButton, which re-raises it as this UI's
            // OnButtonPressed.
            script.OnButtonPressed += HandleButton;

            _buttons[buttonNumber].ModifierType = modifierType;
            _buttons[buttonNumber].Button = script;
            _buttons[buttonNumber].ButtonObject = button;
        }

        private void HandleButton(CombatModifierType type)
        {
	        OnButtonPressed(type);
        }

		void HandleEmptyButton()
        {
	        OnEmptyButtonPressed();
        }
		
		/// <summary>
		/// Activates only the first button of a matching type; all other buttons keep their current
		/// state.
		/// </summary>
		public void Select(CombatModifierType type)
		{
			foreach (var button in _buttons)
            {
				if (button.Value.ModifierType == type)
                {
					button.Value.Button.Activate();
					break;
                }
            }
		}
		
		public void Deselect()
		{
			foreach (var button in _buttons)
            {
				button.Value.Button.Deactivate();
            }
		}

		/// <summary>
		/// The break right after Remove ends the loop before the changed dictionary is enumerated
		/// again. The freed slot index can then be handed out again by GetNextButtonPosition.
		/// </summary>
		public void Disable(CombatModifierType type)
        {
			foreach (var button in _buttons)
            {
				if (button.Value.ModifierType == type)
                {
					button.Value.Button.Disable();
					DestroyImmediate(button.Value.ButtonObject);

					InitEmptySlot(button.Key);
					_buttons.Remove(button.Key);
					break;
                }
            }
        }

		/// <summary>
		/// Picks the first free slot: the scan stops at the first missing key in 0..Count-1, or at
		/// Count when the keys are contiguous. For example, with keys {0,2}, Count is 2, key 0 is
		/// present and key 1 is missing, so slot 1 at x -250 is reserved. The reservation is stored
		/// immediately, so each call takes a new slot.
		/// </summary>
		public Vector3 GetNextButtonPosition(int modifierNumber)
		{
			var i = 0;
			for (; i < _buttons.Count; i++)
			{
				if (!_buttons.ContainsKey(i)) break;
			}

			_buttons[i] = new ModifierButtons
			{
				ModifierNumber = modifierNumber,
			};

			return new Vector3(-(i + 1) * PositionOffset, 0, 0);
		}

		void InitEmptySlot(int number)
		{
			// An empty slot uses the same position formula as a modifier button and is tracked by
			// slot number so InstantiateButton can remove it.
			var go = Instantiate(EmptyButtonPrefab);
			go.transform.parent = transform;
			go.transform.localPosition = new Vector3(-(number + 1) * PositionOffset, 0, 0);
			// Assigning a parent keeps the world transform, so the local position and scale are
			// set after it.
			go.transform.localScale = new Vector3(1, 1, 1);
			
			var button = go.GetComponent<GenericButton>();
			button.OnButtonPressed += HandleEmptyButton;

			_emptyButtons[number] = go;
		}

		void RemoveEmptySlot(int number)
		{
			if (_emptyButtons.ContainsKey(number))
			{
				DestroyImmediate(_emptyButtons[number]);
				_emptyButtons.Remove(number);
			}
		}
		
		/// <summary>
		/// Creates MaxModifiers empty slots, with indices 0 to MaxModifiers-1.
		/// </summary>
		public void InitEmptySlots()
		{
			for (int i = 0; i < CombatSettings.MaxModifiers; ++i)
			{
				InitEmptySlot(i);
			}
		}

        /// <summary>
        /// Removes the empty slot at this index before creating the typed button in its place. A
        /// type without a prefab case throws, and by then the empty slot has already been removed.
        /// </summary>
        private GameObject InstantiateButton(int number, CombatModifierType modifierType)
        {
	        RemoveEmptySlot(number);
	        
            GameObject button;
            switch (modifierType)
            {
	            case CombatModifierType.BattleRadar:
		            button = Instantiate(BattleRadarButtonPrefab);
		            break;
				case CombatModifierType.EMP:
		            button = Instantiate(EmpButtonPrefab);
		            break;
	            case CombatModifierType.ExplosiveRounds:
					button = Instantiate(ExplosiveRoundsButtonPrefab);
		            break;
	            case CombatModifierType.OverCharge:
					button = Instantiate(OverchargeButtonPrefab);
		            break;
	            case CombatModifierType.RepairBlast:
					button = Instantiate(RepairBlastButtonPrefab);
		            break;
	            default:
		            throw new Exception("Not supported button type");
            }

            button.transform.parent = transform;
            button.transform.localPosition = new Vector3(-(number + 1) * PositionOffset, 0, 0);
            button.transform.localScale = new Vector3(1, 1, 1);
            button.GetComponent<ModifierButton>().Initialize(modifierType);
			
			return button;
        }
	}
}
