using UnityEngine;

namespace LpClient.UIRevamped.UnitCountEntry
{
    /// <summary>
    /// Empty component with no data or behaviour of its own.
    /// </summary>
    public class UnitCountEntryData : MonoBehaviour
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
