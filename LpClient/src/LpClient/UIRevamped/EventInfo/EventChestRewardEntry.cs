/*
 * Shows one chest of an event's reward track and opens a popup about it when tapped. DisplayData
 * copies the chest's state into _data and styles the icon from it. The current unlocked chest is
 * enlarged and has its effect shown, earlier unlocked chests use PastChestColor, and locked chests
 * use LockedChestColor. ShowChestPopup reads the same _data, so DisplayData must run first. The
 * popup then says either how many more participants the chest needs or that it is the current
 * reward.
 */
using CommonData.TypeEnums;
using LpClient.GUI.Generic;
using LpClient.GUI.Generic.CollectionEntries;
using LpClient.Localization;
using LpClient.Utility;
using LpClient.UIRevamped.UiSpawner;

using UnityEngine;

namespace LpClient.UIRevamped.EventInfo
{
    public class EventChestRewardEntry : MonoBehaviour, ICollectionEntry
    {
        public ChestTypeIcons ChestIcon;
        public GameObject PopupPrefab;
        public Transform CurrentChestEffect;
        /// <summary>
        /// Uniform scale applied to the icon of the current unlocked chest; the other chests are
        /// reset to scale 1.
        /// </summary>
        public float CurrentChestScale = 1.2f;

        public Color LockedChestColor = Color.black;
        public Color PastChestColor = Color.black;

        private EventChestRewardEntryData _data;

        /// <summary>
        /// Input of any other type is ignored, and the entry keeps its previous look and data.
        /// </summary>
        public void DisplayData(object o)
        {
            if (o is EventChestRewardEntryData)
            {
                _data = (EventChestRewardEntryData)o;
                ChestIcon.SetIcon(_data.Type);
                // Scale, effect and tint are reset before the state is applied, so each call
                // starts from the same look whatever was shown before.
                ChestIcon.transform.localScale = Vector3.one;
                CurrentChestEffect.SetState(false);
                ChestIcon.Sprite.color = Color.white;

                if (_data.IsUnlocked)
                {
                    if (_data.IsCurrentUnlockedChest)
                    {
                        ChestIcon.transform.localScale = new Vector3(CurrentChestScale, CurrentChestScale, CurrentChestScale);
                        CurrentChestEffect.SetState(true);
                    }
                    else
                    {
                        SetPastChestColor();
                    }
                }
                else
                {
                    SetLockChestColor();
                }
            }
        }

        public void SetPastChestColor()
        {
            ChestIcon.Sprite.color = PastChestColor;
        }

        public void SetLockChestColor()
        {
            ChestIcon.Sprite.color = LockedChestColor;
        }

        /// <summary>
        /// Chests already passed have zero participants remaining but are not current, so tapping
        /// them opens nothing. Locked chests and the current chest do open a popup.
        /// </summary>
        public void ShowChestPopup()
        {
            // participant starts at 0, chest before the first chest is flagged as needed to unlock
            if (_data.ParticipantsRemaining == 0 && !_data.IsCurrentUnlockedChest)
            {
                return;
            }

            var popup = UiSpawner.UiSpawner.Instance.SpawnUiPrefab(PopupPrefab, true);
            popup.GetComponent<TouchClose>().DestroyInstead = true;

            // move it vertically by some value
            var y = _data.IsFinalChestAfterEventEnded ? 300 : -100;
            popup.transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y + y, transform.localPosition.z);

            DisplayEventChestRewardsContent(popup);
        }

        /// <summary>
        /// The entry's ParticipantsRemaining decides the text. A non-zero count is put into the
        /// "Amount" placeholder, so 10 remaining yields the unlock text with 10. Zero yields the
        /// current-reward text.
        /// </summary>
        private void DisplayEventChestRewardsContent(GameObject popup)
        {
            var message = string.Empty;
            if (_data.ParticipantsRemaining != 0)
            {
                var localized = LocalizationManager.Instance.UITexts.BubbleTexts.EventChestAmountNeededToUnlock;
                message = localized.ProcessConstantString(new System.Collections.Generic.Dictionary<string, string>
                {
                    { "Amount", _data.ParticipantsRemaining.ToString() }
                });
            }
            else
            {
                message = LocalizationManager.Instance.UITexts.BubbleTexts.EventChestCurrentReward;
            }

            popup.GetComponent<PopupExtraInfo>().SetMessage(message);
        }
    }

    /// <summary>
    /// State for one chest entry, built by EventInfoDisplayerRevamped for both the ongoing track
    /// and the single chest shown after the event has ended.
    /// </summary>
    public class EventChestRewardEntryData
    {
        public ChestType Type { get; set; }
        /// <summary>
        /// Participants still missing before this chest unlocks. It is never negative when built by
        /// the ongoing view.
        /// </summary>
        public int ParticipantsRemaining { get; set; }
        public bool IsCurrentUnlockedChest { get; set;}
        public bool IsFinalChestAfterEventEnded { get; set; }
        public bool IsUnlocked { get; set; }
    }
}
