/*
 * Message step that only shows when loot ships have been captured and a utility loot ship exists.
 * In that case the camera moves to the ship first. base.OnEnable runs in the move's completion
 * callback, so the message appears after the camera arrives. Otherwise the step is skipped.
 */
using CommonData.TypeEnums;
using Common.Constants;
using LpClient.LootDelivery;
using LpClient.Utility.Generic;
using UnityEngine;

namespace LpClient.Tutorial.TUT_Extensions
{
    public class TUT_ExplainLootShip : MessageStep
    {
        protected override void OnEnable()
        {
            // A null or empty captured list skips the step.
            if (LootDeliveryController.Instance.CapturedLootShips != null && LootDeliveryController.Instance.CapturedLootShips.Count > 0)
            {
                GameObject lootShip = SingletonMonobehaviourAwake<LootDeliveryManager>.Instance.GetLootShip(LootShipType.Utility);
                if (lootShip != null)
                {
                    // base.OnEnable is deferred to the completion callback; the skip branches
                    // never call it.
                    SingletonMonoBehaviourSimple<CameraWrapper>.Instance.LerpToTargetWithSpeed(lootShip.transform.localPosition,
                        Conf.Instance.ZoomConstant.ObjectFocuserSpeed, Conf.Instance.ZoomConstant.ObjectFocuserTargetZoom, false, () => { base.OnEnable(); });
                }
                else
                {
                    GoToNextStep();
                }
            }
            else
            {
                GoToNextStep();
            }
        }
    }
}
