/*
 * Scales its object every frame to match the main camera's orthographic size, and can optionally
 * slide it between two positions. Afterwards it asks an AutoCenterMeshes on the same object to
 * recenter.
 */
using LpClient.GUI.Generic.AutoScripts;
using UnityEngine;

namespace LpClient
{
    public class ScaleWithCamera : MonoBehaviour
    {
        private Transform _transform;
        private AutoCenterMeshes _textCenterer;

        public float MinScale = 1f;
        public float MaxScale = 10f;

        public bool LerpPosition = false;
        public Vector3 MinPos;
        public Vector3 MaxPos;

        public void SetScale(float minScale = 1f, float maxScale = 10f)
        {
            MinScale = minScale;
            MaxScale = maxScale;
        }

        public void SetPosition(Vector3 minPos, Vector3 maxPos)
        {
            MinPos = minPos;
            MaxPos = maxPos;
        }

        void Awake()
        {
            _transform = transform;
            _textCenterer = _transform.GetComponent<AutoCenterMeshes>();
        }

        void OnEnable()
        {
            UpdateScale();
        }

        void Update()
        {
            UpdateScale();
        }

        private void UpdateScale()
        {
            if (Camera.main == null)
            {
                return;
            }
            // Orthographic size minus 15, clamped to MinScale..MaxScale, while the z scale is
            // kept. With the defaults, size 20 gives 5, size 12 gives -3 clamped to 1, and size 40
            // gives 25 clamped to 10.
            float camSize = Mathf.Clamp(Camera.main.orthographicSize - 15f, MinScale, MaxScale);
            _transform.localScale = new Vector3 (camSize, camSize, _transform.localScale.z);

            if (LerpPosition)
            {
                // The blend factor is camSize over the range width; with the defaults, scale 5
                // gives 5/9 ≈ 0.56, and Vector3.Lerp clamps the factor to 0..1.
                _transform.localPosition = Vector3.Lerp(MinPos, MaxPos, (camSize)/(MaxScale - MinScale));
            }

            if (_textCenterer != null) _textCenterer.ReCenter();
        }
    }
}
