// Stand-in for the Unity engine: UnityEngine.Profiling.Profiler, reporting the .NET heap.
using System;

namespace UnityEngine.Profiling
{
    public static class Profiler
    {
        public static long GetMonoUsedSize()
        {
            return GC.GetTotalMemory(false);
        }

        public static long GetMonoHeapSize()
        {
            return GC.GetGCMemoryInfo().HeapSizeBytes;
        }

        public static long GetTotalAllocatedMemory()
        {
            return GC.GetTotalMemory(false);
        }

        public static long GetTotalReservedMemory()
        {
            return GC.GetGCMemoryInfo().TotalCommittedBytes;
        }

        public static long GetTotalUnusedReservedMemory()
        {
            return Math.Max(0, GC.GetGCMemoryInfo().TotalCommittedBytes - GC.GetTotalMemory(false));
        }

        /// <summary>
        /// Always 0 in this stub, while Unity reports the object's actual memory size.
        /// </summary>
        public static long GetRuntimeMemorySize(Object o)
        {
            return 0;
        }
    }
}
