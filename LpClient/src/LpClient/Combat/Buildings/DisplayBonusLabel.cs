/*
 * Once a registered building's health reaches zero, waits DisplayDelay seconds. It then adds a
 * BonusLabel under the scene's UIRoot, placed over the building.
 */
using System.Collections;
using LpClient.Combat.Health;
using LpClient.NewInputSystem.InputProcessingWrapper.UI;
using UnityEngine;

namespace LpClient.Combat.Buildings
{
    public class DisplayBonusLabel : MonoBehaviour
    {
        public GameObject BonusLabel;
        public float DisplayDelay = 0.5f;

        public void RegisterBuilding(Transform building)
        {
            var health = building.GetComponent<HealthComponent>();
            health.OnHealthZero += Display;
        }

        public void Display(Transform t)
        {
            // The position is taken now, so the label appears where the building stood even if it
            // is removed before the delay ends.
            StartCoroutine(WaitAndDisplay(t.position));
        }

        private IEnumerator WaitAndDisplay(Vector2 position)
        {
            yield return new WaitForSeconds(DisplayDelay);

            // A UIRoot is looked up on each display and must exist in the scene; the label prefab
            // needs a UIBuildingFollowing component.
            GameObject g = NGUITools.AddChild(FindObjectOfType<UIRoot>().gameObject, this.BonusLabel);
            g.GetComponent<UIBuildingFollowing>().SetUiPosition(position);
        }
    }
}
