/*
 * Shows one daily reward slot. DisplayData first hides every icon, marker and border. It then
 * shows the currency or chest icon for the reward's kind, chooses content and border colors from
 * the reward's status, and sets the localized text from GetExplantionText. Resource rewards keep
 * the shared Border and the default unredeemed colors. Chest rewards switch to the normal or
 * special chest border and colors, depending on whether the chest is the final one. A Missed
 * reward shows the separate missed icon instead of the normal one.
 */
namespace LpClient.GUI.DailyRewardUI
{
    using Common.Enum;
    using CommonData.TypeEnums;
    using DailyReward;
    using Generic.CollectionEntries;
    using Localization;
    using UIRevamped;
    using UIRevamped.Currency;
    using UnityEngine;
    using Utility;
    using Logging;
    public class DailyRewardEntry : MonoBehaviour, ICollectionEntry
    {
        public UILabel AmountLabel;

        [Header("Icons")]
        public ChestTypeIcons        ChestIcon;
        public CurrencyIcon          CurrencyIcon;
        /// <summary>
        /// Each missed icon is the counterpart of the icon above it, and DisplayData switches on at
        /// most one icon of each pair.
        /// </summary>
        public ChestTypeIcons        ChestIconMissed;
        public CurrencyIcon          CurrencyIconMissed;

        // GameObjects
        [Header("Components")]
        public Transform             Lock;
        public Transform             RedeemedCheck;
        public Transform             CurrentDayReward;
        /// <summary>
        /// Content and the chosen border sprite are recolored on every DisplayData call, and every
        /// sprite in AdditionalOuters gets the same color as the border.
        /// </summary>
        public UI2DSprite            Content;
        public UI2DSprite            Border;
        public UI2DSprite            BorderNormalChest;
        public UI2DSprite            BorderSpecialChest;
        public Transform             Visible;
        public UI2DSprite[]          AdditionalOuters;

        // Colors
        [Header("Color States")]
        public Color                 UnRedeemedContent;
        /// <summary>
        /// AvailableLater and CurrentlyAvailable use the unredeemed pair for the reward's kind.
        /// Redeemed and CurrentDayRedeemed use the Redeemed pair, and Missed uses the Missed pair.
        /// </summary>
        public Color                 UnRedeemedBorder;
        public Color                 RedeemedContent;
        public Color                 RedeemedBorder;
        public Color                 MissedContent;
        public Color                 MissedBorder;
        /// <summary>
        /// For chests, the two chest pairs below replace the plain UnRedeemed pair.
        /// </summary>
        public Color                 NormalChestUnRedeemedContent;
        public Color                 NormalChestUnRedeemedBorder;
        public Color                 SpecialChestUnRedeemedContent;
        public Color                 SpecialChestUnRedeemedBorder;

        // Explanation
        [Header("Explanation")]
        public UILabel               ExplainationMessage;

        /// <summary>
        /// DisplayData sets this whenever it is given a DailyRewardDataBase, and the explanation
        /// text is built from it.
        /// </summary>
        public DailyRewardDataBase Data 
        { 
            get; 
            private set; 
        }

        /// <summary>
        /// Possibilities:
        /// 1. Resource:
        ///     - AmountLabel
        ///     - Icon
        ///     - Border (too)
        /// 2. Chest:
        ///     - Border
        /// </summary>
        public void DisplayData(object o)
        {
            // The entry may be shown again with a different reward, so everything is switched off
            // first and each branch below turns on only what it needs.
            ChestIcon.SetState(false);
            CurrencyIcon.SetState(false);
            ChestIconMissed.SetState(false);
            CurrencyIconMissed.SetState(false);
            AmountLabel.SetState(false);
            Border.SetState(false);
            BorderNormalChest.SetState(false);
            BorderSpecialChest.SetState(false);
            Lock.SetState(false);
            RedeemedCheck.SetState(false);
            CurrentDayReward.SetState(false);

            var content = Content;
            var border  = Border;
            // These defaults hold for resource rewards and for any reward type that matches
            // neither branch; only the chest branch overrides them.
            var c       = UnRedeemedContent;
            var b       = UnRedeemedBorder;
			
            if (o is DailyRewardDataBase)
            {
                // Any DailyRewardDataBase is stored, even one that is neither a resource nor a
                // chest. Such a reward gets no icon or amount but still gets status colors and a
                // border.
                Data = (DailyRewardDataBase) o;
				
                if (o is DailyResourceRewardData)
                {
                    var resourceReward = (DailyResourceRewardData) o;
					
                    CurrencyIcon.SetIcon(resourceReward.RewardType.ToCurrencyType());
                    // The status decides which one of the normal and missed currency icons is
                    // visible.
                    CurrencyIcon.SetState(resourceReward.Status != DailyRewardStatus.Missed);
                    CurrencyIconMissed.SetIcon(resourceReward.RewardType.ToCurrencyType());
                    CurrencyIconMissed.SetState(resourceReward.Status == DailyRewardStatus.Missed);
                    AmountLabel.text = resourceReward.Amount.ToString();
                    AmountLabel.SetState(true);
                }
                else if (o is DailyChestRewardData)
                {
                    var chestReward = (DailyChestRewardData) o;
					
                    ChestIcon.SetChestType(chestReward.ChestType);
                    ChestIcon.SetState(chestReward.Status != DailyRewardStatus.Missed);                	
                    ChestIconMissed.SetState(chestReward.Status == DailyRewardStatus.Missed);


                    // For example, a chest whose IsFinalChest is true uses BorderSpecialChest with
                    // the special colors, and any other chest uses the normal chest border and
                    // colors.
                    if (!chestReward.IsFinalChest)
                    {
                        border = BorderNormalChest;
                        c      = NormalChestUnRedeemedContent;
                        b      = NormalChestUnRedeemedBorder;
                    }
                    else
                    {
                        border = BorderSpecialChest;
                        c      = SpecialChestUnRedeemedContent;
                        b      = SpecialChestUnRedeemedBorder;
                    }
                }
                //else invisible
            }

            if (Visible != null)
            {
                // The slot is hidden only for NotVisible. If Visible is not assigned, visibility
                // is left alone.
                Visible.SetState(Data.Status != DailyRewardStatus.NotVisible);
            }

            // A status the switch does not handle, such as NotVisible, keeps the unredeemed colors
            // c and b chosen above.
            var color  = c;
            var border_color = b;

            switch (Data.Status)
            {
                case DailyRewardStatus.AvailableLater:
                    color  = c;
                    border_color = b;
                    Lock.SetState(true);
                    break;

                case DailyRewardStatus.CurrentlyAvailable:
                    color  = c;
                    border_color = b;
                    CurrentDayReward.SetState(true);
                    break;

                case DailyRewardStatus.Redeemed:
                    color  = RedeemedContent;
                    border_color = RedeemedBorder;
                    RedeemedCheck.SetState(true);
                    break;
				
                // A reward for the current day that is already redeemed shows both the check and
                // the current-day marker.
                case DailyRewardStatus.CurrentDayRedeemed:
                    color  = RedeemedContent;
                    border_color = RedeemedBorder;
                    RedeemedCheck.SetState(true);
                    CurrentDayReward.SetState(true);
                    break;
				
				
                // For example, a missed chest gets MissedContent and MissedBorder, and no lock,
                // check or current-day marker.
                case DailyRewardStatus.Missed:
                    color  = MissedContent;
                    border_color = MissedBorder;
                    break;
            }

            content.color = color;
            // Only the chosen border is recolored and re-enabled; the other two borders stay
            // hidden from the reset above.
            border.color = border_color;
            
            foreach (var a in AdditionalOuters)
            {
                a.color = border_color;
            }

            border.SetState(true);
			

            ExplainationMessage.text = GetExplantionText(Data);
        }

        /// <summary>
        /// Returns an empty string for reward types other than resource and chest. Resource text
        /// depends only on the status; chest text also depends on ChestNumber.
        /// </summary>
        public string GetExplantionText(DailyRewardDataBase reward)
        {
            var message = string.Empty;

            if (reward is DailyResourceRewardData)
            {
                message = LocalizationManager.Instance.DailyReward
                        .GetCurrencyLocalization(reward.Status).Message;
            }
            else if (reward is DailyChestRewardData)
            {
                var d = (DailyChestRewardData) reward;
                message = LocalizationManager.Instance.DailyReward
                        .GetChestLocalization(d.ChestNumber, d.Status).Message;
            }

            return message;
        }
    }
}
