/*
 * Cycles through the localized loading texts, moving to the next one every Interval seconds. The
 * current text goes to a uGUI Text, an NGUI UILabel, or both, as assigned.
 */
using System.Linq;
using LpClient.Localization;
using UnityEngine;
using UnityEngine.UI;

namespace LpClient.GUI
{
    public class LoadingTextAnimator : MonoBehaviour
    {
        public Text loadingText;
        public UILabel LoadingLabel;
        public float Interval = .6f;

        private string[] loadingTexts
        {
            get
            {
                return LocalizationManager.Instance.LoadingText.LoadingTexts;
            }
        }
        private float _timer;

        public LoadingTextAnimator()
        {
            
        }

        void Update()
        {
            _timer += Time.deltaTime;
            // Elapsed time picks the slot and wraps around. With Interval 0.6 and 4 texts, 2.0
            // seconds gives slot 3 and 2.5 seconds gives 4 % 4 = 0. At least one text is needed,
            // since % 0 throws.
            int index = (int)(_timer / Interval) % loadingTexts.Length;
            if (loadingText != null)
            {
                loadingText.text = loadingTexts.ElementAt(index);
            }
            if(LoadingLabel != null)
            {
                LoadingLabel.text = loadingTexts.ElementAt(index);
            }
        }
    }
}
