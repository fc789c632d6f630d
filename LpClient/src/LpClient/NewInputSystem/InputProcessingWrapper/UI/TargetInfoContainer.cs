/*
 * Refreshes the target panel every frame from the client cache. A selected player takes precedence
 * and fills both name and level. Otherwise a selected galaxy object fills only the name, and the
 * level label keeps its old text. The alliance label, when assigned, is cleared every frame.
 */
using LpClient.GameEvents;
using UnityEngine;

namespace LpClient.NewInputSystem.InputProcessingWrapper.UI
{
    public class TargetInfoContainer : MonoBehaviour
    {
        public UILabel AllianceNameLabel;
        public UILabel AlloyAmountText;
        public UILabel GemsAmountText;
        public UILabel UserLevelText;
        public UILabel UserNameText;

        #region MonoBehaviours

        private void Update()
        {
            if (ClientCache.CurrentSelectedPlayer != null)
            {
                UserNameText.text = ClientCache.CurrentSelectedPlayer.Name;
                UserLevelText.text = ClientCache.CurrentSelectedPlayer.Level.ToString();
            }
            else if (ClientCache.CurrentSelectedNewGalaxyObjectCommon != null)
            {
                UserNameText.text = ClientCache.CurrentSelectedNewGalaxyObjectCommon.Name;
            }

            if (AllianceNameLabel != null)
            {
                AllianceNameLabel.text = string.Empty;
            }
        }

        #endregion
    }
}
