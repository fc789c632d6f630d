/*
 * Once at Start, places this object at an edge or the center of the main camera's orthographic
 * view, measured from the world origin, then adds fixed offsets. Later changes to the screen size
 * are not followed.
 */
using UnityEngine;

namespace LpClient.CombatProto
{
    public class RepositionAccordingScreen : MonoBehaviour
    {
        public enum VerticalPosition
        {
            NOT_SET, TOP, CENTER, BOTTOM
        }

        public enum HorizontalPosition
        {
            NOT_SET, LEFT, CENTER, RIGHT
        }

        public float VerticalOffset;
        public float HorizontalOffset;

        public VerticalPosition Vertical;
        public HorizontalPosition Horizontal;

        private void Start()
        {
            reposition();
        }

        private void reposition()
        {
            //-- See-through code
            float orthographicsSize = Camera.main.GetComponent<Camera>().orthographicSize * 2;
            // Visible height times the screen's aspect ratio. For example, orthographic size 5 at
            // 1920 by 1080 gives a height of 10 and a width of about 17.78, so RIGHT sets x to
            // about 8.89 and TOP sets y to 5.
            float width = orthographicsSize * Screen.width / Screen.height;

            // NOT_SET leaves that axis at its current value, and z is never changed.
            Vector3 position = transform.position;

            //-- Vertical
            if (Vertical == VerticalPosition.TOP)
            {
                position.y = orthographicsSize / 2;
                
            }
            else if (Vertical == VerticalPosition.CENTER)
            {
                position.y = 0;
            }
            else if(Vertical == VerticalPosition.BOTTOM)
            {
                position.y = -orthographicsSize / 2;
            }

            //-- Horizontal
            if (Horizontal == HorizontalPosition.LEFT)
            {
                position.x = -width / 2;
            }
            else if (Horizontal == HorizontalPosition.CENTER)
            {
                position.x = 0;
            }
            else if(Horizontal == HorizontalPosition.RIGHT)
            {
                position.x = width / 2;
            }

            // Offsets apply to every choice, including NOT_SET.
            position.x += HorizontalOffset;
            position.y += VerticalOffset;

            transform.position = position;
        }
    }
}
