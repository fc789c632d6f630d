/*
 * Lets a UI camera take touch and mouse input only when a ray from the input point hits a collider
 * on a layer it can receive events from. The result is stored in IsProcessing and returned.
 */
using UnityEngine;

namespace LpClient.NewInputSystem.InputProcessingWrapper
{
    public class UIProcessingWrapper : BaseInputProcessingWrapper
    {
        public UICamera ProcessingUICamera;

        public override bool CheckEligibleInput(Vector3 inputPos)
        {
            if (ProcessingUICamera != null)
            {
                // Any event type other than UI_3D leaves this false, which also turns off the
                // camera's touch and mouse input below.
                IsProcessing = false;
                if (ProcessingUICamera.eventType == UICamera.EventType.UI_3D)
                {
                    var cameraMask = ProcessingUICamera.GetComponent<Camera>().cullingMask;

                    var settableMask = (int) ProcessingUICamera.eventReceiverMask;

                    var ray = ProcessingUICamera.GetComponent<Camera>().ScreenPointToRay(inputPos);
                    

                    RaycastHit hit;
                    // Only layers in both masks count; for example, culling 0b0110 and receiver
                    // 0b0011 give 0b0010.
                    var intersection = cameraMask & settableMask;
                    if (Physics.Raycast(ray, out hit, 1000f, intersection))
                    {
                        IsProcessing = true;
                    }
                }

                ProcessingUICamera.useTouch = IsProcessing;
                ProcessingUICamera.useMouse = IsProcessing;
                return IsProcessing;
            }
            return false;
        }
    }
}
