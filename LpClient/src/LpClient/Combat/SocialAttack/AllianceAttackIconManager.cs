/*
 * Shows a floating number over a building whenever its health is changed from outside, using a
 * damage prefab or a heal prefab. The number is shown only while the UI root exists and is active.
 */
using System.Collections;
using LpClient.NewInputSystem.InputProcessingWrapper.UI;
using LpClient.Utility;
using LpClient.Utility.Generic;
using UnityEngine;

namespace LpClient.Combat.SocialAttack
{
    
public class AllianceAttackIconManager : MonoBehaviour
{
    public void Initialize(Health.HealthComponent healthComponent)
    {
        // Initialize must run before any icon can appear.
        healthComponent.Health.OnHealthExternallyModified += HandleBuildingHealthExternallyModified;
    }

    private void HandleBuildingHealthExternallyModified(ExternalHealthModificationType type, int amount, global::Combat.Health health)
    {
        // Icons are skipped while the UI root is missing or inactive.
        if (SingletonMonoBehaviourSimple<UIRevamped.UiSpawner.UiSpawner>.Instance.UiRoot != null && SingletonMonoBehaviourSimple<UIRevamped.UiSpawner.UiSpawner>.Instance.UiRoot.gameObject.activeSelf)
        {

            GameObject iconInstance;
            if (type == ExternalHealthModificationType.Damaged)
            {
                iconInstance = (GameObject)Instantiate(CombatPrefabContainer.Instance.BeingDamagedEffect);
            }
            else if (type == ExternalHealthModificationType.Healed)
            {
                iconInstance = (GameObject)Instantiate(CombatPrefabContainer.Instance.BeingHealedEffect);
            }
            else
            {
                // Any other modification type produces no icon.
                return;
            }

            UILabel label = iconInstance.GetComponentInChildren<UILabel>();
            if (label != null)
            {
                // The integer amount is shown as a plain whole number, for example 25 as "25".
                label.text = amount.ToString("0");
            }


            Vector3 localSwordPosition = HealthBarPositionSolver.GetSwordsLocalPosition(transform);

            UIBuildingFollowing follower = iconInstance.GetComponent<UIBuildingFollowing>();
            // The follower targets the building's world position plus the sword offset from the
            // solver.
            follower.SetTarget(transform.position + localSwordPosition);

            StartCoroutine(DoItTheUnityWay(iconInstance));
        }

    }

    IEnumerator DoItTheUnityWay(GameObject effect)
    {
        // Waits one frame before activating the icon.
        yield return null;
        effect.SetState(true);
    }
}

}
