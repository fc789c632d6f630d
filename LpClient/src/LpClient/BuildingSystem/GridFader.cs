/*
 * Every frame, shows the grid in the visible colour while a building is selected or being placed,
 * and in the faded colour otherwise. It does nothing until both the renderer and the handler
 * exist.
 */
using LpClient.NewInputSystem;
using UnityEngine;

namespace LpClient.BuildingSystem
{
    public class GridFader : MonoBehaviour
    {
        public Renderer gridRenderer;
        public Color visibleColor = Color.white;
        public Color fadedColor = new Color(1, 1, 1, 0.3f);

        private void Update()
        {
            if (gridRenderer != null && BuildingManagementHandler.Instance != null)
            {
                if (BuildingManagementHandler.Instance.CurrentSelectedBuilding != null ||
                    BuildingManagementHandler.Instance.CurrentPlacingBuilding != null)
                {
                    gridRenderer.material.color = visibleColor;
                }
                else
                {
                    gridRenderer.material.color = fadedColor;
                }
            }
        }
    }
}
