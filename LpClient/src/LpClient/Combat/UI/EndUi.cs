/*
 * Fills the combat result screen: SetInfo sets the victory or defeat text, shows resource rewards
 * only after a win, and shows either the unit casualties or a no-casualties label. Reward rows
 * come from each resource amount above zero. Alliance credit and achievement points are added when
 * the cached end-attack response flags them. Each button toggle starts a coroutine on the
 * MonoBehaviour passed to SetInfo, and that coroutine repositions the buttons table one frame
 * later. SetInfo must therefore run before ToggleHomeButton, because _monoBehaviour is assigned
 * only there.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Combat;
using CommonData;
using CommonData.EntityCommons;
using CommonData.TypeEnums;
using Common.Constants;
using LpClient.Audio;
using LpClient.BuildingSystem;
using LpClient.Combat.Data;
using LpClient.GameEvents;
using LpClient.GameState;
using LpClient.GUI;
using LpClient.GUI.Generic.CollectionEntries;
using LpClient.Localization;
using LpClient.UIRevamped;
using LpClient.UIRevamped.Currency;
using LpClient.UIRevamped.UiSpawner;
using LpClient.Utility;
using LpClient.Utility.Generic;
using UnityEngine;

namespace LpClient.Combat.UI
{
	public class EndUi : AbstractEndUi
    {
        public ListEntries RewardEntries;
        public ListEntries UnitCasualtyEntries;
        public UILabel NoCasualtiesLabel;
        public UITable ButtonsTable;
        public UIButton HomeButton;
        public UIButton AttackAgainButton;
        [Header("labels")]
        public UILabel ResultLabel;
        public UILabel RewardLabel;
        public UILabel CasualtyLabel;
        public UILabel NoCasualtyLabel;
        public Transform WinEffect;

		/// <summary>
		/// Host that runs the reposition coroutines; it stays null until SetInfo assigns it.
		/// </summary>
		MonoBehaviour _monoBehaviour;
		
		/// <summary>
		/// Only the fixed section headings are set here; the result-dependent texts are set in
		/// SetInfo.
		/// </summary>
		private void Awake()
        {
            RewardLabel.text = LocalizationManager.Instance.UITexts.OverseerReward;
            CasualtyLabel.text = LocalizationManager.Instance.UITexts.EventAttackProgressCasualty;
            NoCasualtyLabel.text = LocalizationManager.Instance.UITexts.NoCasualty;
        }

        public void SetInfo (MonoBehaviour monoBehaviour, bool attackerWon, UnitCommon[] unitCasualties, ResourceGroupCommon resourceRewards)
		{
			_monoBehaviour = monoBehaviour;
			
            var uiTexts = LocalizationManager.Instance.UITexts;
            // The attack-again button shows the back-to-view text; whether it is visible depends
            // on the result below.
            AttackAgainButton.SetText(uiTexts.BackToView);
            ResultLabel.gameObject.SetActive(true);

            if (attackerWon)
			{
				WinEffect.gameObject.SetActive(true);
                ResultLabel.text = LocalizationManager.Instance.UITexts.Victory;
				var rewards = CreateResourceDataCollection(resourceRewards);
				RewardEntries.DisplayCollection(rewards);
				
				// After a win this button is hidden; after a defeat it is shown.
				ToggleButton(AttackAgainButton, false);
            }
			else
            {
                ResultLabel.text = LocalizationManager.Instance.UITexts.Defeat;
                ToggleButton(AttackAgainButton, true);
            }

			// The casualty entries are built by the base class; an empty result shows the
			// no-casualties label instead of the list.
			var casualtyDatas = CreateUnitCasualtyDatas(unitCasualties);

			if (casualtyDatas.Length == 0) 
			{
				NoCasualtiesLabel.gameObject.SetActive(true);
			}
			else
            {
                UnitCasualtyEntries.DisplayCollection(casualtyDatas);
            }
		}

        public void ToggleHomeButton(bool isActive)
        {
			ToggleButton(HomeButton, isActive);
        }

        private void ToggleButton(UIButton button, bool isActive)
		{
			button.SetState(isActive);
			_monoBehaviour.StartCoroutine(RepositionOnSetStateDone());
		}

		/// <summary>
		/// Waits one frame after the button's SetState call before the table lays out its children
		/// again.
		/// </summary>
		IEnumerator RepositionOnSetStateDone()
		{
			yield return null;
			
			ButtonsTable.Reposition ();
		}

		/// <summary>
		/// Adds one entry for each resource above zero, in the order credit, plastic, alloy, exo.
		/// For example, Credit 500, Plastic 0, Alloy 20 and Exo 0 give two entries: credit 500,
		/// then alloy 20.
		/// </summary>
		private RewardData[] CreateResourceDataCollection (ResourceGroupCommon resourceRewards)
		{
			var rewards = new List <RewardData> ();

			if (resourceRewards.Credit > 0)
            {
				rewards.Add (new RewardData (RewardType.Credit, resourceRewards.Credit));
			}

			if (resourceRewards.Plastic > 0)
            {
				rewards.Add (new RewardData (RewardType.Plastic, resourceRewards.Plastic));
			}

			if (resourceRewards.Alloy > 0)
            {
				rewards.Add (new RewardData (RewardType.Alloy, resourceRewards.Alloy));
			}

			if (resourceRewards.Exo > 0)
            {
				rewards.Add (new RewardData (RewardType.Exo, resourceRewards.Exo));
			}
						
			// When no end-attack response is cached, only the resource entries are returned. The
			// alliance credit amount is read from the configured table, indexed by the own
			// player's level.
			if (ClientCache.EndAttackResponse != null) {
				if (ClientCache.EndAttackResponse.AllianceCreditWon)
				{
					rewards.Add (new RewardData (RewardType.AllianceCredit, Conf.Instance.AllianceConstant.AllianceCreditFromAttack[ClientCache.OwnPlayer.Level]));
				}
				if (ClientCache.EndAttackResponse.AchivementPointsWon)
				{
					rewards.Add (new RewardData (RewardType.AchievementPoint, Conf.Instance.PlayerConstant.AchievementPointsFromAttack));
				}
			}
			
			return rewards.ToArray ();
		}
	}
}
