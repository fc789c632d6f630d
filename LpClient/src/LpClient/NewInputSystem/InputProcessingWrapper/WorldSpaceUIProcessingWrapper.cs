/*
 * Claims an input when an event-system raycast at the input point hits an interactable Button. The
 * answer is stored in IsProcessing and returned. When no EventSystem is set, false is returned
 * without touching IsProcessing.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace LpClient.NewInputSystem.InputProcessingWrapper
{
    public class WorldSpaceUIProcessingWrapper : BaseInputProcessingWrapper
    {
        public EventSystem eventSystem;

        public override bool CheckEligibleInput(Vector3 inputPos)
        {
            if (eventSystem != null)
            {
                IsProcessing = false;
                var hitResults = new List<RaycastResult>();
                var ped = new PointerEventData(eventSystem);
                ped.position = inputPos;
                eventSystem.RaycastAll(ped, hitResults);

                if (hitResults != null && hitResults.Count > 0)
                {
                    foreach (var hit in hitResults)
                    {
                        if (hit.gameObject != null)
                        {
                            // Only a Button on the hit object itself counts; every hit is checked,
                            // and one interactable Button is enough.
                            var btn = hit.gameObject.GetComponent<Button>();
                            if (btn != null)
                            {
                                IsProcessing = IsProcessing || btn.interactable;
                            }
                        }
                    }
                }

                return IsProcessing;
            }
            return false;
        }
    }
}
