namespace Agilent.TMFramework.InstrumentIO.Tracing
{
    /// <summary>
    /// The log file and its largest size, which LoggingDialog shows and sets.
    /// </summary>
    internal class IOMonitorSettings
    {
        /// <summary>
        /// Full path of the log file.
        /// </summary>
        internal string LogFile { get; set; }

        /// <summary>
        /// Largest size of the log file, in bytes.
        /// </summary>
        internal long MaxLogFileSize { get; set; }
    }
}
