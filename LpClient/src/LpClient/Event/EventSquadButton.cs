/*
 * Shows the units of a squad for an event as one list entry per unit type, with the number of
 * units of that type, and displays the squad button when the game is in the View state.
 */
using CommonData.EntityCommons;
using CommonData.TypeEnums;
using LpClient.Combat.Data;
using LpClient.GUI.Generic.CollectionEntries;
using LpClient.Utility;
using LpClient.Utility.Generic;
using LpClient.Utility.UnityDataClasses;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using LpClient.GameState;

namespace LpClient.Event
{
    public class EventSquadButton : MonoBehaviour
    {
        public Transform ViewSceneDisplayContainer;
        public ListEntries SquadUnitEntries;
        public Transform ViewSceneSquadButton;

        public UnityScene ViewScene;
        private void OnEnable()
        {
            // Outside the View state the button's state is left as it is.
            if(GameStateManager.Instance.CurrentState() == GameState.GameState.View)
                ViewSceneSquadButton.SetState(true);
        }

        /// <summary>
        /// Counts units by type first. For example, units of types A, A, B give A:2 and B:1, which
        /// become two entries. The list is shown only in the View state; in other states the counts
        /// are built and dropped.
        /// </summary>
        public void DisplayUnits(UnitCommon[] units)
        {

            Dictionary<UnitType, int> unitCount = new Dictionary<UnitType, int>();
            foreach (UnitCommon unit in units)
            {
                UnitType type = (UnitType) unit.Type;
                if (unitCount.ContainsKey(type))
                {
                    unitCount[type]++;
                }
                else
                {
                    unitCount.Add(type, 1);
                }
            }

            if (GameStateManager.Instance.CurrentState() == GameState.GameState.View)
            {
                List<UnitCasualtyData> list = new List<UnitCasualtyData>();
                foreach (var kVp in unitCount)
                {
                    UnitCasualtyData unitData = new UnitCasualtyData{UnitType = kVp.Key, Amount = kVp.Value};
                    list.Add(unitData);
                }
                SquadUnitEntries.DisplayCollection(list.ToArray());
            }
        }


    }
}
