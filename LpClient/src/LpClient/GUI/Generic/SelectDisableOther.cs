/*
 * Shows this object alone among a set. select deactivates either the transforms listed in all or,
 * when all is empty, every transform under the parent, then reactivates this object.
 */
using UnityEngine;

namespace LpClient.GUI.Generic
{
    public class SelectDisableOther : MonoBehaviour 
    {

        public Transform[] all;
        
        public SelectDisableOther()
		{
			
		}

        public void select()
        {
            disableOther();
            transform.gameObject.SetActive(true);
        }

        void disableOther()
        {
            if(all.Length == 0)
            {
                // The search includes the parent itself, so the parent is switched off and then
                // reactivated. Its other descendants stay inactive, and this object is reactivated
                // by select.
                Transform[] items = transform.parent.GetComponentsInChildren<Transform>();
                foreach(Transform item in items)
                {
                    item.gameObject.SetActive(false);
                }
                transform.parent.gameObject.SetActive(true);
            }
            else
            {
                foreach(Transform item in all)
                {
                    item.gameObject.SetActive(false);
                }
            }
        }
    }
}
