using System;

namespace Agilent.TMFramework.InstrumentIO.Tracing
{
    /// <summary>
    /// Thrown when another IO Monitor holds the single-instance lock.
    /// </summary>
    internal class IOMonitorLockException : Exception
    {
        internal IOMonitorLockException()
            : base("IO Monitor is already running.")
        {
        }
    }
}
