/*
 * Component on the tutorial pointer that rotates it about the z axis to match an ArrowDirection
 * and exposes the depth of its NGUI panel.
 */
using System.Collections.Generic;
using LpClient.ClientLogic;
using LpClient.Utility.Generic;
using UnityEngine;

namespace LpClient.Tutorial
{
    public class TutorialArrow : MonoBehaviour
    {
        [SerializeField]
        private ArrowDirection _arrowDirection;
        [SerializeField]
        private UIPanel _uiPanel;

        public ArrowDirection ArrowDirection
        {
            get { return _arrowDirection; }
            set
            {
                _arrowDirection = value;
                // Setting the direction rotates the transform immediately, using the angle table
                // below.
                transform.rotation  = Quaternion.Euler(0, 0, ArrowRotation[ArrowDirection]);
            }
        }

        public int PanelDepth
        {
            get { return _uiPanel.depth; }
            set { _uiPanel.depth = value; }
        }

        private static Dictionary<ArrowDirection, float> _arrowRotation;
        /// <summary>
        /// Built once and cached in a static field. Each enum value, cast from its index, gets 45
        /// degrees more than the previous one, so index 0 maps to 0°, 1 to 45° and 2 to 90°. This
        /// requires the enum values to run 0, 1, 2 and so on.
        /// </summary>
        private static Dictionary<ArrowDirection, float> ArrowRotation
        {
            get
            {
                if (_arrowRotation == null)
                {
                    _arrowRotation = new Dictionary<ArrowDirection, float>();
                    float anchorAngle = 0f;
                    for (int arrowNumber = 0; arrowNumber < System.Enum.GetNames(typeof(ArrowDirection)).Length; arrowNumber ++)
                    {
                        _arrowRotation.Add((ArrowDirection)arrowNumber, anchorAngle);
                        anchorAngle += 360f / 8f;
                    }

                } 
                return _arrowRotation;
            }

        }


    }
}
