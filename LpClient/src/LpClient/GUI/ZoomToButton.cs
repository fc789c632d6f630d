/*
 * Click handler that zooms the main camera to TargetZoom through the CameraWrapper singleton.
 */
using UnityEngine;
using LpClient.Utility.Generic;

namespace LpClient.GUI
{
    public class ZoomToButton : MonoBehaviour
    {
        public float TargetZoom;

        public void OnClick()
        {
            SingletonMonoBehaviourSimple<CameraWrapper>.Instance.ZoomMainCamera(TargetZoom);

        }
    }
}
