// Stands in for UnityEngine.Profiler: memory figures from the .NET runtime.
using System;

namespace UnityEngine
{
    public static class Profiler
    {
        public static uint usedHeapSize => (uint)Math.Min(GC.GetTotalMemory(false), uint.MaxValue);
        public static uint GetTotalAllocatedMemory() => usedHeapSize;
        public static uint GetTotalReservedMemory() => (uint)Math.Min(GC.GetGCMemoryInfo().HeapSizeBytes, uint.MaxValue);
    }
}
