using UnityEngine;

namespace LpClient.Combat
{
    public class FollowMovingDirection : MonoBehaviour
    {
        public enum FacingDirection
        {
            /// <summary>
            /// Values are whole-degree offsets added to the velocity angle in Update, which
            /// relies on the int cast.
            /// </summary>
            UP = 270, DOWN = 90, LEFT = 180, RIGHT = 0
        }

        public FacingDirection facing = FacingDirection.UP;

        // Update is called once per frame
        void Update()
        {
            // Rotation changes only while moving. At zero velocity, Atan2 would give 0 and snap
            // the sprite, so the last facing is kept.
            if (GetComponent<Rigidbody2D>() && GetComponent<Rigidbody2D>().velocity != Vector2.zero)
            {
                Vector2 lookDir = GetComponent<Rigidbody2D>().velocity;
                float angle = Mathf.Atan2(lookDir.y, lookDir.x) * Mathf.Rad2Deg;
                angle += (int)facing;// get the angle offset based on the facing of the sprite
                transform.rotation = Quaternion.AngleAxis(angle, Vector3.forward);
            }
        }
    }
}
