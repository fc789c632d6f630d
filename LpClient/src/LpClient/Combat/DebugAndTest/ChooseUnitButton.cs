/*
 * Debug control for one unit type in the current test squad. When enabled, it shows that type's
 * count from ChooseUnitUi's current squad. SetTroopAmount parses the input field and writes the
 * number back to the same squad.
 */
namespace LpClient.Combat.DebugAndTest
{
    #region Usings

    using System.Globalization;

    using CommonData.TypeEnums;

    using UnityEngine;

    #endregion

    public class ChooseUnitButton : MonoBehaviour
    {
        public UnitType Type;

        public UILabel UnitCountLabel;
        public UIInput UnitCountInput;

        private ChooseUnitUi _chooseUnitUi;

        private void Awake()
        {
            this._chooseUnitUi = FindObjectOfType<ChooseUnitUi>();
        }

        private void OnEnable()
        {
            // Looked up again on every enable, so the count always comes from the ChooseUnitUi
            // found in the scene.
            this._chooseUnitUi = FindObjectOfType<ChooseUnitUi>();
            int count = this._chooseUnitUi.Squads[this._chooseUnitUi.CurrentSquadNumber].GetTypeCount(this.Type);
            // The "0" format shows the count as a whole number.
            this.UnitCountInput.value = count.ToString("0");
        }

        public void SetTroopAmount()
        {
            int count = 0;
            // If parsing fails, count is left at 0, so input that cannot be read clears the type's
            // count. For example, "12" gives 12, while "abc" gives 0.
            int.TryParse(
                    this.UnitCountInput.value,
                    NumberStyles.Any,
                    new NumberFormatInfo(),
                    out count);

            // Writes to the squad selected at the time of the call, not the squad that was current
            // at enable.
            this._chooseUnitUi.Squads[this._chooseUnitUi.CurrentSquadNumber].SetTypeCount(this.Type, count);
        }
    }
}
