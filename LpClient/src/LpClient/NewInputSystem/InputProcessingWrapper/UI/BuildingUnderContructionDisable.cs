/*
 * Each frame, enables or disables the button on this GameObject depending on whether the currently
 * selected building is upgrading. If nothing is selected, or the selected visual has no
 * BuildingCommon, the button keeps its current state.
 */
using CommonData.EntityCommons;
using LpClient.BuildingSystem.Building;
using LpClient.GUI;
using UnityEngine;

namespace LpClient.NewInputSystem.InputProcessingWrapper.UI
{
    public class BuildingUnderContructionDisable : MonoBehaviour
    {
        private UIButton _button;

        // Use this for initialization
        private void Start()
        {
            _button = GetComponent<UIButton>();
        }

        // Update is called once per frame
        private void Update()
        {
            Transform currentSelectedGB = BuildingManagementHandler.Instance.CurrentSelectedBuilding;

            if (currentSelectedGB != null)
            {
                BuildingCommon bc = BuildingManager.instance.GetBuildingCommonFromVisual(currentSelectedGB);
                if (bc != null)
                {
                    _button.SetIsEnabled(!bc.IsUpgrading);
                }
            }
        }
    }
}
