// Stand-in for SpriteColorFX (sprite colour-mask shader effect): skeleton, filled from callers.
using UnityEngine;

namespace SpriteColorFX
{
    public class SpriteColorMasks3 : MonoBehaviour { }
    public static class SpriteColorHelper { }
}
