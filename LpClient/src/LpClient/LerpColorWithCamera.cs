/*
 * Fades a sprite between transparent and its starting color as the main camera's orthographic size
 * changes. The blend factor is the amount the size exceeds ZoomResolutionStartingPoint, clamped to
 * ZoomResolutionSpectrumWidth and divided by it. With the defaults 3 and 2, a size of 4 gives 0.5,
 * sizes of 3 or less give 0 and sizes of 5 or more give 1.
 */
using UnityEngine;

namespace LpClient
{
    public class LerpColorWithCamera : MonoBehaviour
    {
        /// <summary>
        /// When true the mapping flips: the sprite is fully colored at small orthographic sizes and
        /// transparent at large ones.
        /// </summary>
        public bool IsReverseLerp = false;

        private SpriteRenderer _spriteRenderer;
        private Color _highlightColor;
        private Color _transparentColor;
        private Camera _camera;

        private const float DefaultZoomResolutionStartingPoint = 3f;
        private const float DefaultZoomResolutionSpectrumWidth = 2f;

        public float ZoomResolutionStartingPoint = DefaultZoomResolutionStartingPoint;
        public float ZoomResolutionSpectrumWidth = DefaultZoomResolutionSpectrumWidth;

        private void OnEnable ()
        {
            _spriteRenderer = GetComponent<SpriteRenderer>();
            // The color captured here each time the component is enabled becomes the full-strength
            // end. The transparent end keeps the same RGB with alpha 0.
            _highlightColor = _spriteRenderer.color;
            _transparentColor = new Color(_highlightColor.r, _highlightColor.g, _highlightColor.b, 0);
            _camera = Camera.main;
        }

        /// <summary>
        /// Reset to static params - default.
        /// </summary>
        public void ResetParams()
        {
            ZoomResolutionStartingPoint = DefaultZoomResolutionStartingPoint;
            ZoomResolutionSpectrumWidth = DefaultZoomResolutionSpectrumWidth;
        }

        private void Update()
        {
            Color newColor;
            
            if (!IsReverseLerp)
            {
                newColor = Color.Lerp(_transparentColor, _highlightColor, Mathf.Clamp((_camera.orthographicSize - ZoomResolutionStartingPoint), 0, ZoomResolutionSpectrumWidth) / ZoomResolutionSpectrumWidth);
            }
            else
            {
                newColor = Color.Lerp(_highlightColor, _transparentColor, Mathf.Clamp((_camera.orthographicSize - ZoomResolutionStartingPoint), 0, ZoomResolutionSpectrumWidth) / ZoomResolutionSpectrumWidth);
            }
            
            if (_spriteRenderer.enabled)
            {
                _spriteRenderer.color = newColor;
            }
            else
            {
                // When the sprite renderer is disabled, the color goes instead to the material of
                // the first MeshRenderer under the first child.
                if (transform.childCount > 0)
                {
                    var child = transform.GetChild(0);
                    var renderer = child.GetComponentInChildren<MeshRenderer>();
                    renderer.material.color = newColor;
                }
            }
        }
    }
}
