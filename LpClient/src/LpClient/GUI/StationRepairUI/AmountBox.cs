/*
 * Holds a contribution amount that two buttons change in fixed steps, repeating while a button is
 * held, bounded by alliance config limits and an outside maximum. Update polls the
 * ButtonPressedListener on each button, steps the amount, clamps it and raises OnAmountChange. A
 * displayer calls SetMaxAmount to lower the cap as needed.
 */
using Common.Constants;
using LpClient.Localization;
using LpClient.Utility;
using System;
using UnityEngine;

namespace LpClient.GUI.StationRepairUI
{
    public class AmountBox : MonoBehaviour
    {
        private ButtonPressedListener _decreaseButtonPressedListener, _increaseButtonPressedListener;
        public int Amount
        {
            get { return _amount; }
            // Every assignment, including clamping, rewrites AmountLabel, so the label tracks the
            // value.
            private set
            {
                _amount = value;
                AmountLabel.text = _amount.ToString();
            }
        }

        public System.Action OnAmountChange = () => { };
        public UILabel AmountLabel;
        public UIButton DecreaseButton;
        public UIButton IncreaseButton;
        public int Increment;
        public float IncrementInverval = 0.2f;
        public int MaxAmount;
        public int MinAmount;
        private float _pressedTime = 0;
        private int _amount;
        private bool _firstIncrement = true;

        /// <summary>
        /// Both buttons must carry a ButtonPressedListener. Step and bounds come from alliance
        /// config, replacing any Inspector values, and the box starts at the minimum.
        /// </summary>
        void Awake()
        {
            _increaseButtonPressedListener = IncreaseButton.GetComponent<ButtonPressedListener>();
            _decreaseButtonPressedListener = DecreaseButton.GetComponent<ButtonPressedListener>();
            Increment = Conf.Instance.AllianceConstant.StationRepairContributionIncrement;
            MaxAmount = Conf.Instance.AllianceConstant.MaxStationRepairContribution;
            MinAmount = Conf.Instance.AllianceConstant.MinStationRepairContribution;
            Amount = MinAmount;
        }

        void Update()
        {
            if (_increaseButtonPressedListener.IsPressed || _decreaseButtonPressedListener.IsPressed)
            {
                _pressedTime += Time.deltaTime;
            }
            else
            {
                _firstIncrement = true;
                _pressedTime = 0;
            }

            // If both buttons are held, increase wins.
            if (_increaseButtonPressedListener.IsPressed)
            {
                // The first frame of a press steps at once. After that, SetValue zeroes the timer,
                // so while the button is held one step follows every IncrementInverval seconds,
                // 0.2 by default.
                if (_firstIncrement || _pressedTime >= IncrementInverval)
                {
                    Amount += Increment;
                    SetValue();
                }
            }
            else if (_decreaseButtonPressedListener.IsPressed)
            {
                if (_firstIncrement || _pressedTime >= IncrementInverval)
                {
                    Amount -= Increment;
                    SetValue();
                }
            }
        }

        /// <summary>
        /// The cap is the lower of the config maximum and the given value, and the current amount
        /// is revalidated against it.
        /// </summary>
        public void SetMaxAmount(int max)
        {
            MaxAmount = Math.Min(Conf.Instance.AllianceConstant.MaxStationRepairContribution, max);
            ValidateAmount();
        }

        private void SetValue()
        {
            _firstIncrement = false;
            _pressedTime = 0;
            ValidateAmount();
            OnAmountChange();
        }

        /// <summary>
        /// Over the cap, the amount steps back one increment: with step 100 and cap 500, 600
        /// returns to 500. Below the minimum, it is set to the minimum.
        /// </summary>
        private void ValidateAmount()
        {
            if (Amount > MaxAmount)
            {
                Amount -= Increment;
            }
            if (Amount < MinAmount)
            {
                Amount = MinAmount;
            }
        }
    }
}
