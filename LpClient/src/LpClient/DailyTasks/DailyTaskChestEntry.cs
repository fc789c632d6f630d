/*
 * Renders one daily-task chest slot from a DailyTaskChestEntryData. All three icon variants get
 * the chest type, and exactly one of the unredeemed, locked or redeemed views is shown. Its redeem
 * action forwards to DailyTaskController only for an unlocked chest that is not yet redeemed.
 */
using CommonData.EntityCommons;
using CommonData.TypeEnums;
using LpClient.GUI;
using LpClient.Localization;
using LpClient.UIRevamped;
using LpClient.Utility;
using LpClient.Utility.Generic;
using UnityEngine;

namespace LpClient.DailyTasks
{
    public class DailyTaskChestEntry : MonoBehaviour
    {


        public UIButton RedeemButton;

        public ChestTypeIcons ChestIconUnredeemed;
        public ChestTypeIcons ChestIconLocked;
        public ChestTypeIcons ChestIconRedeemed;

        public Transform ChestUnRedeemed;
        public Transform ChestLocked;
        public Transform ChestRedeemed;

        public UILabel ExplainLocked;
        public UILabel ExplainRedeemed;

        DailyTaskChestEntryData _data;

        void Awake()
        {
            ExplainLocked.text = LocalizationManager.Instance.UITexts.BubbleTexts.DailyTaskLockedChest;
            ExplainRedeemed.text = LocalizationManager.Instance.UITexts.BubbleTexts.DailyTaskClaimedChest;
        }

        /// <summary>
        /// Arguments of any other type are ignored and the previous data is kept. A null Chest
        /// counts as redeemed, so an unlocked slot shows the redeemed view, and the button is
        /// enabled only when the slot is unlocked with a chest not yet redeemed.
        /// </summary>
        public void DisplayData(object o)
        {
            if (o is DailyTaskChestEntryData)
            {
                _data = (DailyTaskChestEntryData)o;

                if (_data != null)
                {
                    bool chestUnredeemed = (_data.Chest != null && !_data.Chest.IsRedeemed);
                    RedeemButton.SetIsEnabled(_data.IsUnlocked && chestUnredeemed);
                    ChestIconUnredeemed.SetChestType(_data.ChestType);
                    ChestIconLocked.SetChestType(_data.ChestType);
                    ChestIconRedeemed.SetChestType(_data.ChestType);

                    ChestUnRedeemed.SetState(_data.IsUnlocked && chestUnredeemed);
                    ChestLocked.SetState(!_data.IsUnlocked);
                    ChestRedeemed.SetState(_data.IsUnlocked && !chestUnredeemed);
                }
            }
        }

        /// <summary>
        /// Relies on DisplayData having stored data first.
        /// </summary>
        public void RedeemChest()
        {
            if (_data.IsUnlocked && !_data.Chest.IsRedeemed)
            {
                Singleton<DailyTaskController>.Instance.RedeemDailyTaskChest(_data.Chest);
            }
        }


    }

    /// <summary>
    /// Plain carrier passed to DisplayData; Chest may be null.
    /// </summary>
    public class DailyTaskChestEntryData
    {
        public ChestCommon Chest { get; set; }
        public ChestType ChestType { get; set; }
        public bool IsUnlocked { get; set; }
    }
}
