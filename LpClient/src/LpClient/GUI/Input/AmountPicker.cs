/*
 * Holds a number clamped to MinLimit through MaxLimit and shows it in AmountDisplay without
 * decimals. Awake applies StartingAmount, Increase and Decrease step by ChangeAmount, and
 * UserDoneInputCustomValue reads back text typed into the label.
 */
using UnityEngine;

namespace LpClient.GUI.Input
{
    public class AmountPicker : MonoBehaviour
    {
        public UILabel AmountDisplay;
        public float MaxLimit = 1000;
        public float MinLimit = 0;
        public float ChangeAmount = 100;

        public float StartingAmount = 100;
        private float _currentAmount;

        public AmountPicker()
		{
			
		}
        
        public float CurrentAmount
        {
            get
            {
                return _currentAmount;
            }
            set
            {
                // Clamping happens on every write, so Increase from 950 with step 100 and limit
                // 1000 gives 1000, not 1050.
                _currentAmount = Mathf.Clamp(value, MinLimit, MaxLimit);
                AmountDisplay.text = _currentAmount.ToString("0");
            }
        }

       
        void Awake()
        {
            CurrentAmount = StartingAmount;
        }

        public void Increase()
        {
            CurrentAmount += ChangeAmount;
        }

        public void Decrease()
        {
            CurrentAmount -= ChangeAmount;
        }

        public void UserDoneInputCustomValue()
        {
            try
            {
                // Text that does not parse as a float leaves the current amount unchanged.
                CurrentAmount = float.Parse(AmountDisplay.text);
            }
            catch
            {
            }
        }
    }
}
