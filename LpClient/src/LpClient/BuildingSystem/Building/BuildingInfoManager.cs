/*
 * Each frame shows the building info panel over the building selected in
 * BuildingManagementHandler, retargeting its TransformFollowing, and hides the panel when nothing
 * is selected or no handler instance exists.
 */
using LpClient.NewInputSystem;
using LpClient.WorldSpaceUI;
using UnityEngine;

namespace LpClient.BuildingSystem.Building
{
    public class BuildingInfoManager : MonoBehaviour
    {
        public GameObject BuildingInfoUI;

        private void Update()
        {
            Transform selectedBuilding = null;
            if (BuildingManagementHandler.Instance != null)
            {
                selectedBuilding = BuildingManagementHandler.Instance.CurrentSelectedBuilding;
            }

            if (selectedBuilding != null)
            {
                BuildingInfoUI.GetComponent<TransformFollowing>().Target = selectedBuilding;
                BuildingInfoUI.gameObject.SetActive(true);
            }
            else
            {
                BuildingInfoUI.gameObject.SetActive(false);
            }
        }
    }
}
