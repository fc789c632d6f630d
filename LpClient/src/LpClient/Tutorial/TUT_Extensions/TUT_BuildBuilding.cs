/*
 * Tap step over the build menu. It scans every BuildMenuEntry in the scene, enables only the
 * select button of the entry whose BuildingType matches, and disables all others. The matching
 * entry's "BuildSelectButton" child widget is returned as the tap target. Leaving the step returns
 * the build menu displayer to automatic mode.
 */
using CommonData.TypeEnums;
using LpClient.GUI;
using LpClient.UIRevamped.BuildMenu;
using UnityEngine;
using Object = UnityEngine.Object;

namespace LpClient.Tutorial.TUT_Extensions
{
    public class TUT_BuildBuilding : TUT_TapNGUIElement
    {
        [Header("Target Building Info")]
        public BuildingType BuildingType;

        protected override UIWidget FindNGUITarget()
        {
            // Stays null when no entry matches; when several entries match, the last one scanned
            // is returned.
            UIWidget returnWidget = null;
            BuildMenuEntry[] buildingDisplayerCellList = Object.FindObjectsOfType<BuildMenuEntry>();
            foreach (BuildMenuEntry buildingDisplayerCell in buildingDisplayerCellList)
            {
                if (buildingDisplayerCell.BuildingType == BuildingType)
                {
                    NGUIExtensions.SetIsEnabled(buildingDisplayerCell.BuildSelectButton, true);
                    // Found by child name, so the entry must have a child called
                    // "BuildSelectButton" with a UIWidget.
                    returnWidget = buildingDisplayerCell.transform.Find("BuildSelectButton").GetComponent<UIWidget>();
                }
                else
                {
                    NGUIExtensions.SetIsEnabled(buildingDisplayerCell.BuildSelectButton, false);
                }
            }

            return returnWidget;
        }

        public override void GoToNextStep()
        {
            base.GoToNextStep();
            // Runs after the base advance.
            BuildMenuDisplayer.SetBackToAutomatic();
        }
    }
}
