/*
 * A gem-spend prompt that also shows a resource group: it fills and re-centers the currency
 * display before the base Display sets the message, cost and callback and shows the popup.
 */
using LpClient.GUI.Generic.AutoScripts;
using CommonData.SharedDataInterfaces;
using LpClient.UIRevamped.Currency;
using System;

namespace LpClient.UIRevamped
{
    public class SpendGemCompensateDisplayer : SpendGemDisplayer
    {
        public CurrencyGroupDisplayer CurrencyDisplayer;
        public AutoCenterUIRects CurrencyAutoCenter;

        public void DisplayUpgradeConfirm(IResourceGroup resource, string msg, int gemCost, Action callBack)
        {
            CurrencyDisplayer.Display(resource);
            CurrencyAutoCenter.ReCenter();
            Display(msg, gemCost, callBack);
        }
    }
}
