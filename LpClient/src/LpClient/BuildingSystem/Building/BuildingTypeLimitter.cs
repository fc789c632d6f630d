/*
 * Shows either a build button or a limit icon for one building type, depending on how many
 * buildings of that type exist compared with Limit. It also writes the count as text, and it
 * rechecks every frame.
 */
using CommonData;
using CommonData.EntityCommons;
using TypeEnums = CommonData.TypeEnums;
using UnityEngine;

namespace LpClient.BuildingSystem.Building
{
    public class BuildingTypeLimitter : MonoBehaviour
    {
        /// <summary>
        /// -1 turns the limit off and leaves the UI untouched; 0 always hides the button.
        /// </summary>
        public int Limit = -1;
        public TypeEnums.BuildingType Type;
        public TextMesh LimitDisplay;
        public Transform BuildButton;
        public Transform BuildReachLimitIcon;

        void Update()
        {
            if (Limit != -1) {
                var count = getBuildingCount(Type);

                if (count >= Limit) {
                    disableBuilding();
                }
                else {
                    enableBuilding();
                }
                
                // The text is count/limit, so 3 buildings with Limit 5 gives "3/5". The button
                // hides once the count reaches 5.
                displayBuildingLimit(count, Limit);
            }
        }

        /// <summary>
        /// Counts every building in BuildingManager.instance.Buildings whose int Type equals this
        /// component's Type field.
        /// </summary>
        private int getBuildingCount(TypeEnums.BuildingType type)
        {
            var count = 0;
            foreach (var queryBuilding in BuildingManager.instance.Buildings) {
                if (queryBuilding.Type == (int) Type) count++;
            }

            return count;
        }

        private void enableBuilding()
        {
            BuildButton.gameObject.SetActive(true);
            BuildReachLimitIcon.gameObject.SetActive(false);
        }

        private void disableBuilding()
        {
            BuildButton.gameObject.SetActive(false);
            BuildReachLimitIcon.gameObject.SetActive(true);
        }

        private void displayBuildingLimit(int count, int limit)
        {
            LimitDisplay.text = count + @"/" + limit;
        }
    }
}
