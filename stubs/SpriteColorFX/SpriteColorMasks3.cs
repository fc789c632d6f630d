// Stand-in for SpriteColorFX's SpriteColorMasks3 (tints a sprite through a three-channel mask texture):
// keeps the mask settings set on it; nothing is drawn.
using UnityEngine;

namespace SpriteColorFX
{
    public static class SpriteColorHelper
    {
        public enum PixelOp
        {
            Luminosity,
        }
    }

    public class SpriteColorMasks3 : MonoBehaviour
    {
        public float strength = 1f;
        public Texture2D textureMask;
        public Color colorMaskRed = Color.white;
        public Color colorMaskGreen = Color.white;
        public Color colorMaskBlue = Color.white;
        public float strengthMaskRed = 1f;
        public float strengthMaskGreen = 1f;
        public float strengthMaskBlue = 1f;
        public SpriteColorHelper.PixelOp pixelOp = SpriteColorHelper.PixelOp.Luminosity;

        public void SetPixelOp(SpriteColorHelper.PixelOp op)
        {
            pixelOp = op;
        }
    }
}
