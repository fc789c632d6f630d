/*
 * Sets a label to the localized loading text in Awake, using a UILabel on the same object if none
 * is assigned, and doing nothing if neither exists.
 */
using LpClient.Localization;
using UnityEngine;

namespace LpClient.Combat.UI
{
    public class LoadingText : MonoBehaviour
    {
        public UILabel Label;

        void Awake()
        {
            if (Label == null)
            {
                Label = GetComponent<UILabel>();
            }
            if (Label != null)
            {
                Label.text = LocalizationManager.Instance.UITexts.LoadingText;
            }
        }
    }
}
