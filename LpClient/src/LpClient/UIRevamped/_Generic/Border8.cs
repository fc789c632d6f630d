/*
 * Places up to eight border sprites around the object's origin, each offset by BorderWidth in one
 * fixed straight or diagonal direction. ExecuteInEditMode makes OnEnable run in the editor too.
 */
using UnityEngine;

namespace LpClient.UIRevamped._Generic
{

    [ExecuteInEditMode]
    public class Border8 : MonoBehaviour
    {

        /// <summary>
        /// Order runs clockwise from top-left; BorderSprites[i] takes Directions[i], so the sprite
        /// order in the inspector must match.
        /// </summary>
        public static Vector2[] Directions =
        {
            new Vector2(-1, 1),     // TOP-LEFT
            new Vector2(0, 1),      // TOP-CENTER
            new Vector2(1, 1),      // TOP-RIGHT
            new Vector2(1, 0),      // CENTER-RIGHT
            new Vector2(1, -1),     // BOTTOM-RIGHT
            new Vector2(0, -1),     // BOTTOM-CENTER
            new Vector2(-1, -1),    // BOTTOM-LEFT
            new Vector2(-1, 0),     // CENTER-LEFT
        };

        public int BorderWidth;
        public Transform[] BorderSprites;

        void OnEnable()
        {
            UpdateBorder();
        }

        private void UpdateBorder()
        {
            // Stops at the shorter of the two arrays; e.g. BorderWidth 4 puts sprite 4 at (4, -4,
            // 0), since a Vector2 gives z 0.
            for (int i = 0; i < ((BorderSprites.Length < Directions.Length) ? BorderSprites.Length : Directions.Length); i++)
            {
                BorderSprites[i].localPosition = Directions[i] * BorderWidth;
            }
        }

    }
}
