// Stand-in for the Unity engine's profiler: the memory figures are the process's own.
using System;

namespace UnityEngine.Profiling
{
    public static class Profiler
    {
        /// <summary>The memory the process holds, in bytes.</summary>
        public static long GetTotalReservedMemoryLong() => Environment.WorkingSet;
    }
}
