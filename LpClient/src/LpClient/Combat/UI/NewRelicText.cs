/*
 * Sets a UnityEngine.UI.Text to the localized NewRelic string once, in Awake.
 */
using UnityEngine;

using LpClient.Localization;

namespace LpClient.Combat.UI
{
	public class NewRelicText : MonoBehaviour
    {
        public UnityEngine.UI.Text NewRelic;

        void Awake()
        {
            NewRelic.text = LocalizationManager.Instance.UITexts.NewRelic;
        }
	}
}
