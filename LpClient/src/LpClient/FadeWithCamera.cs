using UnityEngine;

namespace LpClient
{
    /// <summary>
    /// Fades the texts and sprites under this object out as the main camera zooms out: fully
    /// visible at an orthographic size of FadeStart or less, invisible at FadeStart + FadeWidth or
    /// more. Disabling the component gives the children their full colours back, which is how the
    /// shapes keep an object's info always visible.
    /// </summary>
    public class FadeWithCamera : MonoBehaviour
    {
        public float FadeStart = 3f;
        public float FadeWidth = 2f;

        private TextMesh[] _texts;
        private SpriteRenderer[] _sprites;
        private Color[] _textColors;
        private Color[] _spriteColors;

        private void OnEnable()
        {
            _texts = GetComponentsInChildren<TextMesh>(true);
            _sprites = GetComponentsInChildren<SpriteRenderer>(true);
            _textColors = new Color[_texts.Length];
            _spriteColors = new Color[_sprites.Length];
            for (int i = 0; i < _texts.Length; i++)
            {
                _textColors[i] = _texts[i].color;
            }
            for (int i = 0; i < _sprites.Length; i++)
            {
                _spriteColors[i] = _sprites[i].color;
            }
            UpdateAlpha();
        }

        private void Update()
        {
            UpdateAlpha();
        }

        private void OnDisable()
        {
            SetAlphaFactor(1f);
        }

        private void UpdateAlpha()
        {
            if (Camera.main == null)
            {
                return;
            }
            float zoomedOut = Mathf.Clamp(Camera.main.orthographicSize - FadeStart, 0, FadeWidth) / FadeWidth;
            SetAlphaFactor(1f - zoomedOut);
        }

        private void SetAlphaFactor(float factor)
        {
            if (_texts == null)
            {
                return;
            }
            // Only the alpha fades: a colour that a shape sets later (a friend's, the own player's)
            // stays.
            for (int i = 0; i < _texts.Length; i++)
            {
                Color c = _texts[i].color;
                _texts[i].color = new Color(c.r, c.g, c.b, _textColors[i].a * factor);
            }
            for (int i = 0; i < _sprites.Length; i++)
            {
                Color c = _sprites[i].color;
                _sprites[i].color = new Color(c.r, c.g, c.b, _spriteColors[i].a * factor);
            }
        }
    }
}
