/*
 * Tap step on the capture control of a utility loot ship. FindNonUITarget locates the ship,
 * returns its CaptureLoot transform and stores its collect button. On enable, a coroutine may wait
 * until the ship no longer exists. The step then advances and asks the tutorial checker to try
 * starting a tutorial.
 */
using System.Collections;
using CommonData.TypeEnums;
using LpClient.GameEvents;
using LpClient.LootDelivery;
using LpClient.Utility.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace LpClient.Tutorial.TUT_Extensions
{
    public class TUT_ClaimLootship : TUT_TapNonNGUIElement
    {
        /// <summary>
        /// Set only by FindNonUITarget; remains null if no utility loot ship was found.
        /// </summary>
        private Button _collectButton;

        protected override void OnEnable()
        {
            base.OnEnable();
            StartCoroutine(WaitTillLootshipIsClaimed());
        }

        private IEnumerator WaitTillLootshipIsClaimed()
        {
            // Checked once when the coroutine starts. A null or non-interactable collect button
            // skips the wait, and the step advances at once.
            if (_collectButton != null && _collectButton.interactable)
            {
                // Polled every frame until the manager no longer returns a utility loot ship.
                while (SingletonMonobehaviourAwake<LootDeliveryManager>.Instance.GetLootShip(LootShipType.Utility) != null)
                {
                    yield return null;
                }
            }

            GoToNextStep(() =>
            {
                // Runs as the completion callback of the advance.
                TutorialManager.TutorialChecker.TryStartTutorial();
            });
        }

        protected override GameObject FindNonUITarget()
        {
            GameObject lootShip = SingletonMonobehaviourAwake<LootDeliveryManager>.Instance.GetLootShip(LootShipType.Utility);
            if (lootShip != null)
            {
                LootDeliveryShip lootDeliveryShip = lootShip.GetComponent<LootDeliveryShip>();
                Transform returnTransform = lootDeliveryShip.DeliveryButton.CaptureLoot;
                _collectButton = lootDeliveryShip.DeliveryButton.CollectButton;
                return returnTransform.gameObject;
            }

            // No utility loot ship means no target.
            return null;
        }
    }
}
