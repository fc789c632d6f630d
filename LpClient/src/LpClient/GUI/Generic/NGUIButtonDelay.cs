/*
 * Keeps a newly shown button from being clicked by disabling its BoxCollider in Awake and enabling
 * it again delay seconds after Start.
 */
using UnityEngine;

namespace LpClient.GUI.Generic
{
    public class NGUIButtonDelay : MonoBehaviour 
    {
        public float delay = 0.5f;
        
        public NGUIButtonDelay()
		{
			
		}

        void Awake()
        {
            GetComponent<BoxCollider>().enabled = false;
        }

        void Start()
        {
            Invoke("Activate", delay);
        }

        void Activate()
        {
            GetComponent<BoxCollider>().enabled = true;
        }
    }
}
