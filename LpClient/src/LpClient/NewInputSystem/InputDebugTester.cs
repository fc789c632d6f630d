/*
 * On each left mouse press, logs the mouse position beside its round trip through
 * NewInputController.ConvertWorldPosition and ConvertCameraPosition, so the two can be compared.
 */
using UnityEngine;

namespace LpClient.NewInputSystem
{
    public class InputDebugTester : MonoBehaviour
    {
        private void Update()
        {
            if (Input.GetMouseButtonDown(0))
            {
                Vector3 inputPositionBefore = Input.mousePosition;
                var cameraPosition = NewInputController.ConvertWorldPosition(inputPositionBefore);
                Vector3 inputPositionAfter = NewInputController.ConvertCameraPosition(cameraPosition);
                Debug.Log("DEBUG before " + inputPositionBefore+" after: "+inputPositionAfter);
            }
        }
    }
}
