using System;

namespace Tanagra.Interop
{
    /// <summary>
    /// Shell helpers of the program.
    /// </summary>
    public static class Shell32
    {
        /// <summary>
        /// Gives unused memory back: a full garbage collection after pending finalizers.
        /// </summary>
        public static void FlushMemory()
        {
            GC.Collect();
            GC.WaitForPendingFinalizers();
            GC.Collect();
        }
    }
}
