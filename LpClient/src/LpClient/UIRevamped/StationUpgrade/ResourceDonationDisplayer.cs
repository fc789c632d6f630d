/*
 * Drives one resource's donation bar on the station-upgrade screen. It shows the current fill and
 * costs, and animates a pending contribution as a highlight sized against the maximum before the
 * bar grows to it. Button presses are passed back to the parent displayer tagged with this
 * displayer's currency. Display should run before any increase or decrease so the bar starts from
 * a known fill.
 */
using System;
using Common.Logic;
using LpClient.GUI;
using LpClient.UIRevamped._Generic;
using LpClient.Utility;
using UnityEngine;

namespace LpClient.UIRevamped.StationUpgrade
{
    public class ResourceDonationDisplayer : MonoBehaviour
    {
        /// <summary>
        /// Sent to the parent on every button press, so it must match the currency key under which
        /// the parent registers this displayer.
        /// </summary>
        public CommonData.TypeEnums.CurrencyType Type;

        public StationUpgradeDonationDisplayer Displayer;

        [Header("Bar")]
        public BarChangeEffect BarChanger;
        public AbstractBar ResourceBar;
        public ColorChangeEffect BarColorChanger;

        [Header("Contribution visual")]
        public UIWidget ContributionMax;
        public UIWidget ContributionContainer;
        public ColorChangeEffect ContributionColorChanger;

        [Header("Speed setting - small = faster")]
        public float BarNormalSpeedDuration;
        public float BarFastSpeedDuration;

        public float ColorChangeNormalSpeedDuration;
        public float ColorChangeFastSpeedDuration;

        [Header("Buttons")]
        public UIButton ContributeResourceButton;
        public UILabel ResourceCost;
        public UIButton ContributeGemButton;
        public UILabel GemCost;

        [Header("")]
        public Transform ButtonContainer;
        public Transform CompletedContainer;

        private void OnEnable()
        {

        }

        private void OnDisable()
        {
            // Hides the contribution highlight so an increase cut short by disabling does not
            // leave it showing on the next enable.
            ContributionContainer.SetState(false);
        }


        public void Display(int current, int max, int resourceCost, int gemCost)
        {
            // start current from 0
            ResourceBar.FillRate = 0;
            // The fill is reset to 0 first so the effect animates up from empty, e.g. current 30
            // and max 120 grows the bar to 0.25.
            BarChanger.StartEffect((float)current / max, () => { }); // set the bar to its current state

            ResourceCost.text = resourceCost.ToString();

            GemCost.text = gemCost.ToString();

        }

        public void SetContributionFull(bool isFull)
        {
            ButtonContainer.SetState(!isFull);
            CompletedContainer.SetState(isFull);
        }

        public void SetCoolDown(bool isOnCooldown)
        {
            // Cooldown hides only the resource button; the gem button stays available.
            ContributeResourceButton.SetState(!isOnCooldown);
        }

        public void SetButtonsState(bool state)
        {
            // Unlike SetCoolDown, this keeps both buttons visible and only toggles whether they
            // respond.
            ContributeResourceButton.SetIsEnabled(state);
            ContributeGemButton.SetIsEnabled(state);
        }

        public void DisplayIncrease(int nextTotal, int max, Action OnDisplayingCompleted)
        {
            // The highlight height is the share of ContributionMax's height given by nextTotal
            // clamped to 0..max, truncated to int, e.g. max height 200 with nextTotal 150 of max
            // 100 clamps to 100 and gives 200.
            ContributionContainer.height = (int) ((float)(ContributionMax.height) * Mathf.Clamp(nextTotal, 0, max) / max);
            ContributionContainer.SetState(true);

            // The steps run in order: the highlight colour effect finishes, the highlight hides,
            // the bar grows to nextTotal/max, and only then does the completion callback fire,
            // which lets the parent chain its animations.
            ContributionColorChanger.StartEffect(() =>
            {
                ContributionContainer.SetState(false);

                BarChanger.StartEffect((float)nextTotal / max, () =>
                {
                    if (OnDisplayingCompleted != null) OnDisplayingCompleted();
                }); // set the bar to its current state
            });

           
        }

        public void DisplayDecrease(int nextTotal, int max)
        {
            // Uses the bar's own colour effect rather than the highlight's, then moves the bar to
            // the leftover value; nothing is reported on completion.
            BarColorChanger.StartEffect(() =>
            {
                ContributionContainer.SetState(false);
                BarChanger.StartEffect((float)nextTotal / max, () => 
                {
                    
                }); // set the bar to its current state
            });
        }
        /// <summary>
        /// Only the bar and highlight durations change; BarColorChanger keeps its own duration.
        /// </summary>
        public void ToggleFastSpeed(bool useFastSpeed)
        {
            if (useFastSpeed)
            {
                BarChanger.Duration = BarFastSpeedDuration;
                ContributionColorChanger.Duration = ColorChangeFastSpeedDuration;
            }
            else
            {
                BarChanger.Duration = BarNormalSpeedDuration;
                ContributionColorChanger.Duration = ColorChangeNormalSpeedDuration;
            }
        }



        public void Contribute()
        {
            // False asks the parent to confirm a donation paid with resources; ContributeUseGem
            // passes true for an instant gem donation.
            Displayer.DisplayDonate(Type, false);
        }

        public void ContributeUseGem()
        {
            Displayer.DisplayDonate(Type, true);
        }
    }
}
