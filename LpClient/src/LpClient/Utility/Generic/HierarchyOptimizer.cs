/*
 * Sets the inspector value ExpectedHierarchyCount as this transform's hierarchy capacity when the
 * object wakes. The private ReportHierarchyCount copies the live hierarchy count into
 * CurrentHierarchyCount for viewing in the inspector.
 */
using UnityEngine;

namespace LpClient.Utility.Generic
{
    /// <summary>
    /// Quick comments and trick:
    /// Hierarchies are the structure of how our objects are arranged in the game world. The relationship between
    /// objects in the hierarchy are used in rendering, transform coordinates, and usually represents logical grouping
    /// that we want all the visible pieces of to share. 
    ///
    /// We can gain significant performance improvements from optimizing how we modify the hierarchy. Moving data around
    /// in memory is typically the fastest way to optimize something, however the hierarchy system is constantly calling
    /// backwards compatible code that makes the extensive data movement not as efficient, so we have added an option to
    /// communicate the size of our hierarchies so that the backwards compatible moves are as few as possible.
    /// </summary>
    public class HierarchyOptimizer : MonoBehaviour
    {
        [Header("Settings")] public int ExpectedHierarchyCount;

        [Header("Tracking")] public int CurrentHierarchyCount;

        void Awake()
        {
            // Reserving capacity up front means adding transforms up to this count doesn't have to
            // grow the hierarchy's storage piece by piece.
            transform.hierarchyCapacity = ExpectedHierarchyCount;
        }

        void ReportHierarchyCount()
        {
            // hierarchyCount is read at call time, so the field shows the count from its last
            // call.
            CurrentHierarchyCount = transform.hierarchyCount;
        }
    }
}
