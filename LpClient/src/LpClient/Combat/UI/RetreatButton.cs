/*
 * Label view for the retreat button: it reads cancel from Awake, and SetConfirm and SetRetreat
 * switch it to the localized confirm or retreat text.
 */
using Combat;
using LpClient.Localization;
using UnityEngine;

namespace LpClient.Combat.UI
{
	public class RetreatButton : MonoBehaviour, IRetreatView
    {
        public UILabel RetreatLabel;
        
        public void SetConfirm()
        {
            // A null or empty localized confirm text falls back to the literal word.
            if (string.IsNullOrEmpty(LocalizationManager.Instance.UITexts.Confirm))
            {
                RetreatLabel.text = "Confirm";
            }
            else
            {
                RetreatLabel.text = LocalizationManager.Instance.UITexts.Confirm;
            }
        }

        public void SetRetreat()
        {
            RetreatLabel.text = LocalizationManager.Instance.UITexts.Retreat;
        }
        
        void Awake()
        {
            RetreatLabel.text = LocalizationManager.Instance.UITexts.Cancel;
        }
	}
}
