/*
 * Reports the size that UIGroupAlign uses to lay out this object. When UseCollider is set, which
 * the constructor turns on by default, that is the BoxCollider's x and y size; otherwise it is
 * CustomWidth and CustomHeight.
 */
using UnityEngine;

namespace LpClient.GUI.Generic.GroupAlign
{
    public class UIGroupAlignMember : MonoBehaviour 
    {

        public float Width
        {
            get
            {
                if(UseCollider)
                {
                    return GetComponent<BoxCollider>().size.x;
                }
                return CustomWidth;
            }
        }

        public float Height
        {
            get
            {
                if(UseCollider)
                {
                    return GetComponent<BoxCollider>().size.y;
                }
                return CustomHeight;
            }
        }

        public float CustomWidth;
        public float CustomHeight;

        public bool UseCollider;

        public UIGroupAlignMember()
        {
            UseCollider = true;
        }

        
    }
}
