using UnityEngine;
using LpClient.GUI.Generic.CollectionEntries;

namespace LpClient.UIRevamped.UnitCountEntry
{
    /// <summary>
    /// Empty component with no behaviour of its own.
    /// </summary>
    public class UnitCountEntry : MonoBehaviour
    {
        // Use this for initialization
        void Start()
        {
            
        }
	
        // Update is called once per frame
        void Update()
        {
            
        }
    }
}
