/*
 * Reports an element's 2D size and its bounds for layout.
 */
using UnityEngine;

namespace LpClient.GUI.Generic.CollectionEntries
{
    public interface ISizeable
    {
        Vector2 GetSize();
        Bounds GetBounds();
    }
}
