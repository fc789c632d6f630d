/*
 * Shows the number of available commands. Awake fills the caption once from the localized UI
 * texts. SetCurrentCommands then writes each new count as plain integer text into Label.
 */
namespace LpClient.Combat.Command
{
    #region Usings

    using global::Combat;

    using LpClient.Localization;

    using UnityEngine;

    #endregion

    public class CommandPoolComponent : MonoBehaviour, ICommandPoolView
    {
        public UILabel Label;
        public UILabel CommandAvailable;

        private void Awake()
        {
            this.CommandAvailable.text = LocalizationManager.Instance.UITexts.CommandAvailable;
        }

        #region Implementation of ICommandPoolView

        public void SetCurrentCommands(int commands)
        {
            // Plain integer text; for example, 3 shows "3".
            this.Label.text = commands.ToString();
        }

        #endregion
    }
}
