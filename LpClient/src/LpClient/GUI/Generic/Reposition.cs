/*
 * Once, at Start, this pins the object to an edge of the main orthographic camera's view. It finds
 * the world-space edges from the camera's half-height and the screen's aspect ratio, measured
 * around world x 0, y 0.
 */
using UnityEngine;

namespace LpClient.GUI.Generic
{
    public class Reposition : MonoBehaviour
    {
        public float verticalMargin;
        public float horizontalMargin;
        /// <summary>
        /// Only "top" and "bottom" are recognised here, and only "left" and "right" for
        /// horizontalReposition. Any other string leaves that axis where it was.
        /// </summary>
        public string verticalReposition;
        public string horizontalReposition;
        private float _worldVerticalLength;
        private float _worldHorizontalLength;
        
        public Reposition()
		{
			
		}

        void Start()
        {
            _worldVerticalLength = Camera.main.GetComponent<Camera>().orthographicSize * 2; // Gets the size of the screen.
            // Visible width is height times aspect. For example, orthographicSize 5 on a 1920x1080
            // screen gives height 10 and width about 17.78, so "right" with margin 1 puts x at
            // about 7.89.
            _worldHorizontalLength = _worldVerticalLength * Screen.width / Screen.height;
            reposition();
        }

        void reposition()
        {
            Vector3 targetPosition = this.transform.position;
            if (verticalReposition == "top")
            {
                targetPosition.y = (_worldVerticalLength / 2) - verticalMargin;
            }
            else if (verticalReposition == "bottom")
            {
                targetPosition.y = -(_worldVerticalLength / 2) + verticalMargin;
            }

            if (horizontalReposition == "left")
            {
                targetPosition.x = -(_worldHorizontalLength / 2) + horizontalMargin;
            }
            else if (horizontalReposition == "right")
            {
                targetPosition.x = _worldHorizontalLength / 2 - horizontalMargin;
            }
            this.transform.position = targetPosition;
        }
    }

}
