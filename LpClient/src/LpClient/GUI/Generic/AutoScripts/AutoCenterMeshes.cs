/*
 * Moves this object along local x to minus half of (the summed renderer widths plus offset). For
 * example, widths 2 and 4 with offset 2 give x = -4. ReCenter does nothing while the component is
 * disabled.
 */
using System.Linq;
using UnityEngine;

namespace LpClient.GUI.Generic.AutoScripts
{
    public class AutoCenterMeshes : MonoBehaviour
    {
        public Renderer[] renderers;
        public float offset;

        public void ReCenter()
        {
            if (!enabled)
            {
                return;
            }

            var width = 0f;
            for (int i = 0; i < renderers.Count(); i++)
            {
                width += renderers[i].bounds.size.x;
            }

            transform.localPosition = new Vector3(-(width + offset) / 2f, transform.localPosition.y, transform.localPosition.z);
        }
    }
}
