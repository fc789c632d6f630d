/*
 * Shows a relic's rarity name in its rarity color and fades it out over half a second once the
 * camera's orthographic size exceeds CameraFadingThreshold, fading it back in when the size drops
 * below. ToggleLabel hides it by dropping that threshold to 0 and restores the value saved in
 * Init, so Init must run first.
 */
using UnityEngine;
using UnityEngine.UI;

namespace LpClient.GalaxyMap.Objects.GalaxyObject
{
    public class RelicRarityLabel : MonoBehaviour
    {
        public Text RarityLabel;
        public float CameraFadingThreshold;

        private Camera _targetCamera;
        private float _backupCameraFadingThreshold;
        private bool _faded = false;

        public void Init(Camera targetCamera, string rarityName, Color rarityColor)
        {
            _faded = false;
            _backupCameraFadingThreshold = CameraFadingThreshold;

            _targetCamera = targetCamera;
            RarityLabel.text = rarityName;
            RarityLabel.color = rarityColor;
        }

        public void ToggleLabel(bool isActive)
        {
            CameraFadingThreshold = isActive == false ? 0 : _backupCameraFadingThreshold;
        }

        private void Update()
        {
            if (_targetCamera != null)
            {
                // A size exactly equal to the threshold triggers neither fade, and _faded stops a
                // fade restarting each frame. Example: threshold 8, size 10 fades out once;
                // zooming to 6 fades back in.
                if (_targetCamera.orthographicSize > CameraFadingThreshold && _faded == false)
                {
                    RarityLabel.CrossFadeAlpha(0, 0.5f, true);
                    _faded = true;
                }
                else if (_targetCamera.orthographicSize < CameraFadingThreshold && _faded == true)
                {
                    RarityLabel.CrossFadeAlpha(1, 0.5f, true);
                    _faded = false;
                }
            }
        }
    }
}
