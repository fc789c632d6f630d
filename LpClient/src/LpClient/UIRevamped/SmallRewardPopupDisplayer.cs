/*
 * Fills a reward popup with a message and reward list and routes both its confirm and
 * overlay-cancel buttons to one caller-supplied callback.
 */
using System;
using CommonData;
using LpClient.Combat.UI;
using LpClient.GUI.Generic.CollectionEntries;
using UnityEngine;

namespace LpClient.UIRevamped
{
    public class SmallRewardPopupDisplayer : AbstractUIDisplayer
    {
        public UILabel MessageLabel;
        public ListEntries Rewards;

        [UnityEngine.Header("buttons")]
        public UIButton ConfirmButton;
        public UIButton OverlayCancelButton;

        private Action _confirmCallBack = delegate { };
        private EventDelegate _callBack = new EventDelegate();

        public void Display(string message, RewardData[] rewards, Action confirmCallBack)
        {
            MessageLabel.text = message;

            Rewards.DisplayCollection(rewards);

            _confirmCallBack = confirmCallBack;

            // NGUI binds the delegate by method name, so renaming CallTheCallBack breaks both
            // buttons; the single reused delegate plus the Contains checks keep repeated Display
            // calls from adding it twice.
            _callBack.Set(this, "CallTheCallBack");
            if (!ConfirmButton.onClick.Contains(_callBack))
            {
                ConfirmButton.onClick.Add(_callBack);
            }
            if (!OverlayCancelButton.onClick.Contains(_callBack))
            {
                OverlayCancelButton.onClick.Add(_callBack);
            }
        }

        public void CallTheCallBack()
        {
            _confirmCallBack();
        }
    }
}
