/*
 * Row view for one achievement. DisplayData fills the labels, progress bar, stars and claim state
 * from an AchievementEntryData, and ClaimReward plays a reward effect and hands the claim to the
 * owning panel.
 */
using CommonData.TypeEnums;
using LpClient.Effects;
using LpClient.GUI.Generic.CollectionEntries;
using LpClient.Localization;
using LpClient.UIRevamped._Generic;
using LpClient.UIRevamped.UiSpawner;
using LpClient.Utility;
using LpClient.Utility.Generic;
using UnityEngine;

namespace LpClient.Achievement
{
    public class AchievementEntry : MonoBehaviour, ICollectionEntry
    {
        public UILabel Name;
        public UILabel Description;
        public UILabel RewardAmount;
        public UILabel CurrentProgress;

        public AbstractBar ProgressBar;
        public UILabel ClaimButtonLabel;

        public UIButton ClaimButton;
        public Transform Claimable;
        public Transform NonClaimable;
        public Transform[] Stars;

        private AchievementEntryData _data;
        private AchievementDisplayer _displayer;

        private void OnEnable()
        {
            ClaimButtonLabel.text = LocalizationManager.Instance.UITexts.Claim;
        }

        public void DisplayData(object o)
        {
            // The owning panel is looked up from this transform on every display, so ClaimReward
            // needs DisplayData to have run first.
            _displayer = transform.GetComponentInParentRecursive<AchievementDisplayer>();

            // Any other object type keeps the previous data, so the row redraws what it had
            // before; it stays blank if there was none.
            if (o is AchievementEntryData)
            {
                _data = (AchievementEntryData)o;
            }

            if (_data != null)
            {
                Name.text = _data.Name;
                Description.text = _data.Description;
                RewardAmount.text = _data.RewardAmount.ToString();
                // Shows progress against the tier target, e.g. "3/10".
                CurrentProgress.text = _data.CurrentProgress + "/" + _data.TierCompletionProgress;

                ClaimButton.SetState( _data.IsClaimable);

                // Both values are cast to float to avoid integer division, so 3 of 10 fills 0.3
                // rather than 0. A zero target gives a non-finite rate.
                ProgressBar.FillRate = (float)_data.CurrentProgress / (float)_data.TierCompletionProgress;

                Claimable.SetState( _data.IsClaimable);
                NonClaimable.SetState( !_data.IsClaimable);

                for (int i = 0; i < Stars.Length; i++)
                {
                    // Star i is lit when i is below the current tier, e.g. tier 2 lights the first
                    // two stars.
                    Stars[i].SetState( i < _data.CurrentTier);
                }

            }
        }

        public void ClaimReward()
        {
            // Hiding the button right away blocks a second press; the redraw triggered by the
            // claim shows it again if the next tier is already claimable.
            ClaimButton.SetState( false);

            ResourceCollectionEffectController effectController =
            new ResourceCollectionEffectController(UiSpawner.Instance);

            effectController.StartEffect(RewardAmount.transform,
            _data.RewardAmount,
            CurrencyType.Diamonds,
            false,
            false);

            // The panel's claim throws if the achievement is no longer claimable, and it is called
            // after the effect has started.
            _displayer.ClaimReward(_data);
        }

        public AchievementEntryData GetData()
        {
            return _data;
        }
    }
}
