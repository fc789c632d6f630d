/*
 * Shows or hides the assigned selection indicator object.
 */
using LpClient.GameEvents;
using UnityEngine;
using Combat;

namespace LpClient.Combat.Units
{
    public class SelectionIndicatorActivator : MonoBehaviour
    {
        public GameObject SelectionIndicator;

        public void EnableIndicator(bool e)
        {
            SelectionIndicator.SetActive(e);
        }
    }
}
