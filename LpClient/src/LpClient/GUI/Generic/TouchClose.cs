/*
 * Closes this object, either by destroying it through NGUITools or by deactivating it, as
 * DestroyInstead selects. It closes when the first touch ends or when the component is disabled.
 */
using UnityEngine;

namespace LpClient.GUI.Generic
{
    public class TouchClose : MonoBehaviour
    {
        public bool DestroyInstead; // Else we just deactivate the object.
        
        public TouchClose()
		{
			
		}

        /// <summary>
        /// Disabling also closes the object, so with DestroyInstead a deactivated object is
        /// destroyed rather than kept.
        /// </summary>
        void OnDisable()
        {
            Close();
        }

        void Update()
        {
            // Only touch index 0 is checked, and it can end anywhere on the screen, not just over
            // this object.
            if (UnityEngine.Input.touchCount > 0)
            {
                if (UnityEngine.Input.GetTouch(0).phase == TouchPhase.Ended)
                {
                    Close();
                }
            }
        }

        public void Close()
        {
            if (DestroyInstead)
            {
                NGUITools.Destroy(gameObject);
            }
            else
            {
                this.gameObject.SetActive(false);
            }
        }
    }
}
