using UnityEngine;

namespace LpClient.NewInputSystem.InputProcessingWrapper
{
    /// <summary>
    /// Data for one gesture event; deltas are per event, not totals since the gesture began.
    /// </summary>
    public class GestureInfo
    {
        public Vector2 touchLocation = new Vector2(0, 0);
        public Vector2 OriginalTouchLocation;
        /// <summary>
        /// Translation delta already converted to Screen Pixels.
        /// </summary>
        public Vector2 deltaTranslation = new Vector2(0f, 0f);
        /// <summary>
        /// Scale delta ratio.
        /// </summary>
        public float deltaScale;
    }
}
