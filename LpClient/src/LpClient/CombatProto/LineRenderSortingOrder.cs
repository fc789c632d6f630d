/*
 * Applies the inspector SortingOrder to this object's LineRenderer once at Start; later edits to
 * the field are not applied.
 */
using UnityEngine;

namespace LpClient.CombatProto
{
    public class LineRenderSortingOrder : MonoBehaviour
    {
        public int SortingOrder;
        // Use this for initialization
        private void Start()
        {
            GetComponent<LineRenderer>().sortingOrder = SortingOrder;
        }
    }
}
