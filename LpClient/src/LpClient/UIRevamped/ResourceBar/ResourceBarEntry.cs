/*
 * Shows one currency in the resource bar with its amount, maximum and protected values, animating
 * the shown amount up toward the real amount. DisplayData keeps the data and sets the labels and
 * fill rate. Each frame, Update raises CurrentDisplayAmount after a delay while it is below
 * Amount, and UpdateBar redraws the label and bar only when the shown amount changed. The shown
 * amount and the delay timer live on the CurrencyInfoEntryData, and a game state switch snaps the
 * shown amount to the real one.
 */
using LpClient.GUI.Generic.CollectionEntries;
using LpClient.Localization;
using LpClient.UIRevamped.Currency;
using LpClient.UIRevamped._Generic;
using LpClient.Utility.Generic;
using System.Xml.Schema;
using CommonData.TypeEnums;
using UnityEngine;
using LpClient.GameEvents;
using LpClient.GameEvents.InheritedGameEvents;

namespace LpClient.UIRevamped.ResourceBar
{
    public class ResourceBarEntry : MonoBehaviour, ICollectionEntry
    {
        public CurrencyIcon Icon;
        public UILabel AmountLabel;
        public UILabel MaxLabel;
        public UILabel ProtetedLabel;
        public AbstractBar Bar;
        /// <summary>
        /// Shown amount at the last redraw; UpdateBar skips work while the shown amount equals it.
        /// </summary>
        private int _previousAmount;

        [Header("Description labels")]
        public UILabel MaxDescription;
        public UILabel ProtectedDescription;

        /// <summary>
        /// Seconds the shown amount waits below the real amount before it starts rising.
        /// </summary>
        public float TimeBeforeFillingStarts = 1.2f;
        /// <summary>
        /// Fixed step added every frame once rising, on top of the proportional boost.
        /// </summary>
        public int AmountFillsEachUpdate = 3;
        /// <summary>
        /// Share of the remaining gap added per frame; a gap of 1000 at 0.02 adds 20.
        /// </summary>
        public float FillBoostCoefficient = 0.02f;

        public ResourceBarEntryData Data
        {
            get { return _data; }
        }

        void Awake()
        {
            // The listener added here is removed in OnDestroy, so a destroyed entry receives no
            // more state switch events.
            Events.AddListener<GameStatePostSwitchEvent>(HandleGameStatePostSwitch);

            if (MaxDescription != null)
                MaxDescription.text = LocalizationManager.Instance.UITexts.ResourceBarMax;

            if (ProtectedDescription != null)
                ProtectedDescription.text = LocalizationManager.Instance.UITexts.ResourceBarProtected;
        }

        void OnDestroy()
        {
            Events.RemoveListener<GameStatePostSwitchEvent>(HandleGameStatePostSwitch);
        }

        /// <summary>
        /// After a game state switch the animation is skipped: the shown amount jumps to the real
        /// one and the bar redraws.
        /// </summary>
        private void HandleGameStatePostSwitch(GameStatePostSwitchEvent e)
        {
            SetDisplayAsData();
			UpdateBar();
        }

        private ResourceBarEntryData _data;

        public void DisplayData(object o)
        {
            if (o is ResourceBarEntryData)
            {
                var data = (ResourceBarEntryData)o;

                MaxLabel.text = data.Max.ToString("0");
                ProtetedLabel.text = data.Protected.ToString("0");

                Icon.SetIcon(data.CurrencyInfoData.Type);

                _data = data;

                AmountLabel.text = data.CurrencyInfoData.CurrentDisplayAmount.ToString("0");
                // The fill rate is the shown amount over the maximum; 250 of 1000 gives 0.25.
                Bar.FillRate = (float)_data.CurrencyInfoData.CurrentDisplayAmount / _data.Max;
            }
        }

        void Update()
        {
            if (_data != null)
            {
                // Only a positive gap animates; a gap of zero or less leaves the shown amount and
                // timer untouched.
                var difAmountChanged = _data.CurrencyInfoData.Amount - _data.CurrencyInfoData.CurrentDisplayAmount;

                if (difAmountChanged > 0)
                {
                    // The timer is stored on the data object, so it keeps counting across frames
                    // and is reset only by SetDisplayAsData.
                    _data.CurrencyInfoData.Time += Time.deltaTime;

                    if (_data.CurrencyInfoData.Time >= TimeBeforeFillingStarts)
                    {
                        // The step is the fixed amount plus the truncated boost; a gap of 1000
                        // gives 3 + 20 = 23 per frame.
                        var boostFillsColdown = (int)(difAmountChanged * FillBoostCoefficient);
                        _data.CurrencyInfoData.CurrentDisplayAmount += AmountFillsEachUpdate + boostFillsColdown;

                        // An overshoot is corrected by snapping to the real amount, which also
                        // resets the timer so the next rise waits again.
                        if (_data.CurrencyInfoData.CurrentDisplayAmount >= _data.CurrencyInfoData.Amount)
                        {
                            SetDisplayAsData();
                        }
                    }
                }

                // Runs every frame while data exists; UpdateBar itself skips frames where the
                // shown amount is unchanged.
                UpdateBar();
            }
        }

        private void UpdateBar()
        {
            if (_data != null && _previousAmount != _data.CurrencyInfoData.CurrentDisplayAmount)
            {
                _previousAmount = _data.CurrencyInfoData.CurrentDisplayAmount;

                AmountLabel.text = _data.CurrencyInfoData.CurrentDisplayAmount.ToString("0");
                Bar.FillRate = (float)_data.CurrencyInfoData.CurrentDisplayAmount / _data.Max;
            }
        }

        private void SetDisplayAsData()
        {
            if (_data != null)
            {
                // Makes the shown amount equal the real amount and resets the delay timer.
                _data.CurrencyInfoData.CurrentDisplayAmount = _data.CurrencyInfoData.Amount;
                _data.CurrencyInfoData.Time = 0;
            }
        }
    }

    /// <summary>
    /// Per-currency values for one bar entry; CurrencyInfoData holds the real amount, the shown
    /// amount and the timer.
    /// </summary>
    public class ResourceBarEntryData
    {
        public CurrencyInfoEntryData CurrencyInfoData;

        /// <summary>
        /// Maximum, also the denominator of the fill rate.
        /// </summary>
        public long Max;

        public int Protected;
    }
}
