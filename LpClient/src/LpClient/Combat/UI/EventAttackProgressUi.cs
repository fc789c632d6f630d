/*
 * Fills the event-attack result screen: localized headings, the medal or a no-medal container, the
 * event reward list, the unit casualties and a claim button. The header text depends on whether
 * the attacker won, but the victory sound plays in both cases. The claim button reads claim when
 * there are rewards and OK otherwise.
 */
using System;
using CommonData;
using CommonData.EntityCommons;
using CommonData.TypeEnums;
using CommonData.TypeEnums.Events;
using LpClient.Audio;
using LpClient.GUI.Generic.CollectionEntries;
using LpClient.Localization;
using LpClient.UIRevamped;
using LpClient.Utility;
using LpClient.Utility.Generic;
using UnityEngine;

namespace LpClient.Combat.UI
{
    public class EventAttackProgressUi : AbstractEndUi, IEventAttackProgressUi
    {
		public MedalIcon Medal;
		public Transform NoMedalContainer;
		public ListEntries RewardEntries;
		public ListEntries UnitCasualtyEntries;
		
		public UILabel HeaderLabel;
		public UILabel RewardLabel;
		public UILabel CasualtyLabel;
		public UILabel ClaimLabel;
		public UILabel NoMedalLabel;

		public UIButton ClaimButton;

		EventDelegate _claimButtonHandler;

		public void SetInfo(bool attackerWon, UnitCommon[] casualties, EventMedaltRewardData eventMedalRewardData, Action claimCallBack)
        {
	        RewardLabel.text = LocalizationManager.Instance.UITexts.EventAttackProgressReward;
			CasualtyLabel.text = LocalizationManager.Instance.UITexts.EventAttackProgressCasualty;
			NoMedalLabel.text = LocalizationManager.Instance.UITexts.EventAttackProgressNoMedal;

			// A null or empty reward array counts as nothing to claim.
			if (eventMedalRewardData.Rewards != null && eventMedalRewardData.Rewards.Length > 0)
	        {
		        ClaimLabel.text = LocalizationManager.Instance.UITexts.Claim;
	        }
	        else
	        {
		        ClaimLabel.text = LocalizationManager.Instance.UITexts.Ok;
	        }

			// Exactly one of the medal and the no-medal container is shown, chosen by whether
			// MedalType is None.
			Medal.SetState(eventMedalRewardData.MedalType != EventMedalType.None);
			NoMedalContainer.SetState(eventMedalRewardData.MedalType == EventMedalType.None);

			Medal.SetIcon(eventMedalRewardData.MedalType);
			RewardEntries.DisplayCollection(eventMedalRewardData.Rewards);
            UnitCasualtyEntries.DisplayCollection(CreateUnitCasualtyDatas(casualties));

			if (attackerWon)
			{
				HeaderLabel.text = LocalizationManager.Instance.UITexts.EventAttackProgressHeaderVictory;
			}
			else
			{
				HeaderLabel.text = LocalizationManager.Instance.UITexts.EventAttackProgressHeader;
			}

			// Clearing first stops handlers from earlier SetInfo calls from piling up. The handler
			// clears itself before invoking the callback, so the callback runs at most once per
			// SetInfo and later clicks do nothing.
			ClaimButton.onClick.Clear();
			ClaimButton.onClick.Add(new EventDelegate(() =>
			{
				ClaimButton.onClick.Clear();
				claimCallBack.Invoke();
			}));

			SingletonMonoBehaviourSimple<AudioManager>.Instance.PlaySound(SoundName.CombatVictory);
		}
	}
}
