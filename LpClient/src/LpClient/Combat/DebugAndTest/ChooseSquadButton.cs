/*
 * Debug button that opens the unit selection UI for one squad. Each instance gets its own random
 * id when created, and passes it to ChooseUnitUi.TurnOn together with SquadNumber.
 */
namespace LpClient.Combat.DebugAndTest
{
    #region Usings

    using System;

    using UnityEngine;

    #endregion

    public class ChooseSquadButton : MonoBehaviour
    {
        public int SquadNumber;

        public ChooseUnitUi ChooseUnitUi;

        private Guid _buildingId = Guid.NewGuid();

        public void EnableUi()
        {
            this.ChooseUnitUi.TurnOn(this._buildingId, this.SquadNumber);
        }
    }
}
