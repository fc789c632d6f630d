/*
 * Represents one squad's deploy button: it holds the squad number and portal id, shows the unit
 * count and a Roman squad numeral, and toggles a pressed scale. A click activates the button if
 * needed and raises OnButtonPressed with true every time. Once disabled, either by a zero unit
 * count or directly, it ignores clicks, Activate and Deactivate.
 */
using System;
using Combat;
using LpClient.BuildingSystem;
using LpClient.GUI;
using UnityEngine;

namespace LpClient.Combat.UI
{
	public class SquadButton : MonoBehaviour
    {
		bool _isDisabled;
		bool _isActive;
		CombatButtonScale _buttonScale;
		int _unitCount;
		
		public event Action<bool> OnButtonPressed = (a) => {};

		public UILabel SquadLabel;
		public UILabel SquadNumberLabel;

		public int UnitCount
		{
			get
			{
				return _unitCount;
			}
			set
			{
				_unitCount = value;
				
				SquadLabel.text = _unitCount.ToString();
				// A count of zero disables the button, and nothing in this class re-enables it.
				if (_unitCount == 0)
					Disable();
			}
		}
		
		public int SquadNumber { get; private set; }
		public Guid PortalId { get; private set; }

		void Awake()
        {
			_buttonScale = GetComponent<CombatButtonScale>();
        }
		
		public void Initialize(int squadNumber, Guid portalId)
		{
			SquadNumber = squadNumber;
			PortalId = portalId;
		}

		public void OnClick()
		{
			Handle();
		}
		
		public void SetSquadNumber(int squadNumber)
		{
			SquadNumberLabel.text = BarrackUnitPresenter.Roman(squadNumber);
		}

        void Handle()
        {
			if (_isDisabled) return;
			
			// A click never deactivates the button, so the event argument is always true; only
			// Deactivate clears the active state.
			if (!_isActive)
			{
				_buttonScale.OnPressed(true);
				_isActive = true;
			}

			OnButtonPressed(_isActive);
        }

		public void Activate()
        {
			if (_isDisabled) return;
				
			_isActive = true;
			_buttonScale.OnPressed(true);
        }
		
		public void Deactivate()
        {
			if (_isDisabled) return;
				
			_isActive = false;
			_buttonScale.OnPressed(false);
        }

		public void Disable()
        {
			_isDisabled = true;

            _buttonScale.OnPressed(false);
            GetComponent<UIButton>().SetIsEnabled(false);
			GetComponent<UIButton>().SetState(UIButtonColor.State.Disabled, true);
        }

        /// <summary>
        /// Blocks clicks and state changes but leaves the scale and the button's look unchanged.
        /// </summary>
        public void DisableWithoutChangingGraphic()
        {
            _isDisabled = true;
        }
    }
}
