/*
 * Pulses an Image between two colors each frame on a sine wave.
 */
using UnityEngine;
using UnityEngine.UI;

namespace LpClient.GalaxyMap.UI
{
    public class WorldSpaceUiButtonBlink : MonoBehaviour
    {
        public Color TargetColor;
        public Color OriginalColor;
        public float Speed;

        private CanvasRenderer _canvasRenderer;

        private void Start()
        {
            var image = GetComponent<Image>();
            _canvasRenderer = image.canvasRenderer;
        }

        private void Update()
        {
            // Maps the sine from -1..1 to 0..1, with one full cycle every 2π/Speed seconds of real
            // time, unaffected by time scale.
            float value = (Mathf.Sin(Time.realtimeSinceStartup * Speed) + 1) / 2f;
            var color = Color.Lerp(OriginalColor, TargetColor, value);

            _canvasRenderer.SetColor(color);
        }
    }
}
