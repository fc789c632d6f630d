/*
 * Shows a confirmation popup for one station contribution and forwards the player's choice to
 * StationUpgradeDonationDisplayer.ConfirmDonate. Display stores the currency, the compensated
 * amount, the instant flag and the gem cost. It then shows one of three modes: instant with a
 * fixed gem cost, compensate with the missing resources priced in gems by GemConversionLogic, or a
 * plain confirmation. Confirm uses the same stored values and order. It opens the gem shop instead
 * when the player has too few gems.
 */
using Common.Enum;
using Common.Logic.GemConversion;
using CommonData.EntityCommons;
using CommonData.TypeEnums;
using LpClient.GameEvents;
using LpClient.IAP;
using LpClient.UIRevamped.Currency;
using LpClient.Utility;
using UnityEngine;
using LocalizationManager = LpClient.Localization.LocalizationManager;

namespace LpClient.UIRevamped.StationUpgrade
{
    public class ResourceContributionConfirmPopup : MonoBehaviour
    {
        public StationUpgradeDonationDisplayer Displayer;
        [Header("Controlled elements")]
        public UILabel Message;
        public CurrencyGroupDisplayer CompensatedEntries;
        public Transform NormalOkButton;
        public Transform SpendGemOkButton;
        public UILabel GemAmount;
        private int _compensated = 0;
        private bool _instant = false;
        private int _instantGemCost = 0;
        private CurrencyType _type = CurrencyType.CREDIT;
        
        private GemConversionLogic _gemConversionLogic = new GemConversionLogic();

        /// <summary>
        /// Clearing on disable keeps compensated resource entries from a previous display out of
        /// the next one.
        /// </summary>
        private void OnDisable()
        {
            CompensatedEntries.ClearEntries();
        }
        /// <summary>
        /// Both OK buttons are hidden first and exactly one is shown again, depending on the mode.
        /// The instant flag wins over a positive compensated amount.
        /// </summary>
        public void Display(CurrencyType type, int compensated, bool instant, int instantGemCost)
        {

            _type = type;
            _compensated = compensated;
            _instant = instant;
            _instantGemCost = instantGemCost;

            NormalOkButton.SetState(false);
            SpendGemOkButton.SetState(false);
            CompensatedEntries.ClearEntries();

            if (instant)
            {
                var localizationData1 = LocalizationManager.Instance.GetPopupLocalizationData(PopupType.ContributeInstantly); 
                Message.text = localizationData1.Content;

                GemAmount.text = instantGemCost.ToString();
                SpendGemOkButton.SetState(true);
            }
            else if (compensated > 0)
            {
                var localizationData = LocalizationManager.Instance.GetPopupLocalizationData(PopupType
                    .ContributeCompensateMissingResource); 
                Message.text = localizationData.Content;
                ResourceGroupCommon resourceGroup = new ResourceGroupCommon();
                ResourceLogic.GainResource(resourceGroup, type, compensated);

                CompensatedEntries.Display(resourceGroup);
                // The gem price shown is recomputed from the compensated amount with the same
                // conversion that Confirm uses.
                GemAmount.text = _gemConversionLogic.MaterialToGem(compensated).ToString();
                SpendGemOkButton.SetState(true);
            }
            else
            {
                var localizationData = LocalizationManager.Instance.GetPopupLocalizationData(PopupType
                    .ContributeConfirm); 
                Message.text = localizationData.Content;
                NormalOkButton.SetState(true);
            }
            transform.SetState(true);
        }

        /// <summary>
        /// Gems are checked at confirm time, not at display time. If the player cannot pay, the gem
        /// shop opens and the popup stays open so the player can confirm again after buying.
        /// </summary>
        public void Confirm()
        {
            if (_instant)
            {
                if (ClientCache.OwnPlayer.Gems < _instantGemCost)
                {
                    UserInfoDisplayer.Instance.GemShop.SetState(true);
                }
                else
                {
                    Displayer.ConfirmDonate(_type, _compensated, _instant);
                    transform.SetState(false);
                }
            }
            else if (_compensated > 0)
            {
                var gems = _gemConversionLogic.MaterialToGem(_compensated);
                if (ClientCache.OwnPlayer.Gems < gems)
                {
                    UserInfoDisplayer.Instance.GemShop.SetState(true);
                }
                else
                {
                    Displayer.ConfirmDonate(_type, _compensated, _instant);
                    transform.SetState(false);
                }
            }
            else
            {
                // The plain mode costs no gems, so it confirms without a check.
                Displayer.ConfirmDonate(_type, _compensated, _instant);
                transform.SetState(false);
            }
        }
    }
}
