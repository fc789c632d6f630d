/*
 * Each frame, picks one of eight sprites from the direction toward LookTarget, measured
 * counter-clockwise from the +x axis. DirectionSprites needs at least eight entries.
 */
using UnityEngine;

namespace LpClient.Utility
{
    public class Sprite8Direction : MonoBehaviour
    {
        private Vector2 direction = new Vector2(0, -1);
        public SpriteRenderer SelfSprite;
        public Transform LookTarget;
        public float offsetAngle = 45;

        public Sprite[] DirectionSprites;

        private void Update()
        {
            if (SelfSprite != null && LookTarget != null)
            {
                if (LookTarget != null)
                {
                    direction = ((Vector2)(LookTarget.position - transform.position)).normalized;
                }

                float angle = getAngle360(new Vector2(1, 0), direction);
                // Each sprite covers a 45° sector. Adding 22.5 centres the sectors on the eight
                // directions, and offsetAngle shifts them. Example with offset 45: angle 0 gives
                // 67.5/45 = 1.5, so index 1. Angle 350 gives 417.5/45 = 9.27, and 9 % 8 = 1.
                int index = (int)((angle + 22.5f + offsetAngle) / 45f) % 8;

                SelfSprite.sprite = DirectionSprites[index];
            }
        }

        /// <summary>
        /// Same computation as MathUtilsClient.GetAngle180, and the one below matches GetAngle360.
        /// </summary>
        public static float getAngle180(Vector3 vector1, Vector3 vector2)
        {
            return Mathf.Sign(Vector3.Cross(vector1, vector2).z)
                * Vector3.Angle(vector1, vector2);
        }

        public static float getAngle360(Vector3 vector1, Vector3 vector2)
        {
            var angle = getAngle180(vector1, vector2);
            return (angle < 0) ? angle + 360 : angle;
        }
    }
}
