/*
 * Holds memory-logging entry points alongside GetMemoryInfo, which joins five Unity Profiler
 * memory counters into one labelled, newline-separated string.
 */
using UnityEngine;
using UnityEngine.Profiling;

namespace LpClient.AssetStreaming
{
    public class ProfilingLog
    {
        public static void LogMemory()
        {
        }

        public static void LogMemory(string markerInput)
        {
        }


        /// <summary>
        /// The figures are byte counts from Profiler, in this order: Mono used, Mono heap, total
        /// allocated, total reserved and unused reserved.
        /// </summary>
        private static string GetMemoryInfo()
        {
            return
                "Mono used size: " + Profiler.GetMonoUsedSize() +
                "\n Mono heap size: " + Profiler.GetMonoHeapSize() +
                "\n Total Allocated size: " + Profiler.GetTotalAllocatedMemory() +
    "\n Total Reserved size: " + Profiler.GetTotalReservedMemory() +
    "\n Total reserved unused size: " + Profiler.GetTotalUnusedReservedMemory();
        }


    }
}
