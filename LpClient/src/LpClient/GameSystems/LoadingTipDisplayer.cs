/*
 * Puts one randomly picked localized game tip into TipLabel; InitPreliminary calls DisplayTip.
 */
using Common.Localization;
using LpClient.Localization;
using LpClient.Utility.Generic;
using UnityEngine;

namespace LpClient.GameSystems
{
    public class LoadingTipDisplayer : SingletonMonobehaviourAwake<LoadingTipDisplayer>
    {
        public UILabel TipLabel;
        GameTipLocalizationData[] _tips => LocalizationManager.Instance.GameTips;
        
        public void DisplayTip()
        {
            if (_tips != null && _tips.Length > 0)
            {
                // The integer Random.Range excludes its maximum, so the index spans 0 to Length-1;
                // with no tips, the label is left unchanged.
                int seed = Random.Range(0, _tips.Length);
                TipLabel.text = _tips[seed].Message;
            }
        }
    }
}
