using System.Diagnostics;

namespace Agilent.TMFramework.InstrumentIO.Tracing
{
    /// <summary>
    /// Writes log entries through System.Diagnostics.Trace.
    /// </summary>
    internal static class NkoLog
    {
        internal static void WriteEntry(string entry)
        {
            Trace.WriteLine(entry);
        }
    }
}
