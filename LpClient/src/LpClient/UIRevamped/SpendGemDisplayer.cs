/*
 * A popup asking the player to confirm a gem cost, showing either the cost or a free marker and
 * running a callback on confirm. A static field tracks the enabled instance so DismissActivePopup
 * can hide it from anywhere, and any hiding fires SpendGemDisplayerDismissedEvent.
 */
using System;

using LpClient.Combat.UI;
using LpClient.GameEvents;
using LpClient.GUI.Generic.AutoScripts;
using LpClient.GameEvents.InheritedGameEvents;
using LpClient.Localization;
using LpClient.Utility;
using UnityEngine;

namespace LpClient.UIRevamped
{
    public class SpendGemDisplayer : AbstractUIDisplayer
    {
        public UILabel MessageLabel;
        public UILabel CostLabel;
        public UILabel FreeLabel;
        public Transform FreeContainer;
        public Transform CostContainer;
        public AutoCenterUIRects AutoCenter;

        private static SpendGemDisplayer _activeSpendGemDisplayer;
        protected int GemCost = 0;

        protected Action ConfirmCallBack = delegate { };

        private void Awake()
        {
            if (FreeLabel != null)
            {
                FreeLabel.text = LocalizationManager.Instance.UITexts.Free;
            }
        }

        private void OnEnable()
        {
            _activeSpendGemDisplayer = this;
        }

        private void OnDisable()
        {
            // Cleared on any disable, even if another instance had become active since.
            _activeSpendGemDisplayer = null;
            Events.Fire(new SpendGemDisplayerDismissedEvent());
        }

        public static void DismissActivePopup()
        {
            if (_activeSpendGemDisplayer != null)
            {
                _activeSpendGemDisplayer.gameObject.SetActive(false);
            }
        }

        public void Display(string msg, int gemCost, Action callBack)
        {
            MessageLabel.text = msg;
            CostLabel.text = gemCost.ToString("0");
            // Before the player exists every prompt is free: GemCost becomes 0 and only the free
            // container shows.
            if (ClientCache.IsPlayerCreated)
            {
                FreeContainer.SetState(gemCost <= 0);
                CostContainer.SetState(gemCost > 0);

                GemCost = gemCost;
            }
            else
            {
                GemCost = 0;
                FreeContainer.SetState(true);
                CostContainer.SetState(false);
            }
            ConfirmCallBack = callBack;
            AutoCenter.ReCenter();

            gameObject.SetState(true);
        }

        public void Confirm()
        {
            gameObject.SetState(false);

            // With 50 gems and a cost of 80, the callback is skipped and the gem shop opens if a
            // UserInfoDisplayer exists; the popup is already hidden either way.
            if (ClientCache.OwnPlayer.Gems < GemCost)
            {
                if (UserInfoDisplayer.Instance != null)
                {
                    UserInfoDisplayer.Instance.GemShop.SetState(true);
                }
            }
            else
            {
                ConfirmCallBack();
                // Gems are deducted locally only after the callback has run.
                ClientCache.OwnPlayer.Gems -= GemCost;
            }
        }
    }
}
