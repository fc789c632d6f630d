/*
 * Bobs a tutorial marker up and down around its starting local position and pulses its tint
 * between two colors, applying the tint to an NGUI UI2DSprite, a SpriteRenderer, or both when
 * present. Time comes from realtimeSinceStartup, so the effect keeps running when the time scale
 * is zero.
 */
using UnityEngine;

namespace LpClient.Tutorial
{
    public class TransformBounce : MonoBehaviour
    {
        public float BouncingSpeed;
        public float BouncingRangeMultiplier;
        public Color BaseColor;
        public Color BouncingColor;


        private UI2DSprite _ui2DSprite;
        private SpriteRenderer _worldSpaceSprite;
        private Vector3 _originalPos;


        private void Awake()
        {
            _ui2DSprite = GetComponent<UI2DSprite>();
            _worldSpaceSprite = GetComponent<SpriteRenderer>();
            _originalPos = transform.localPosition;
        }

        private void OnDisable()
        {
            // Puts back the position cached in Awake so the marker does not stay at a bobbing
            // offset.
            transform.localPosition = _originalPos;
        }

        private void Update()
        {
            transform.localPosition = _originalPos + new Vector3(0, BouncingRangeMultiplier * Mathf.Sin(Time.realtimeSinceStartup * BouncingSpeed), 0);
            // The blend factor sin²(0.5·t·BouncingSpeed + 1.25π) stays in 0..1 and has the same
            // period as the bob; at t = 0 it is sin²(1.25π) = 0.5, halfway between the two colors.
            Color colorToChange = Color.Lerp(BouncingColor, BaseColor, Mathf.Pow(Mathf.Sin(Time.realtimeSinceStartup * BouncingSpeed * 0.5f + 1.25f * Mathf.PI), 2));

            if (_ui2DSprite != null)
            {
                _ui2DSprite.color = colorToChange;
            }
            if (_worldSpaceSprite != null)
            {
                _worldSpaceSprite.color = colorToChange;
            }
        }
    }
}
