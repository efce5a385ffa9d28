using System;

namespace Agilent.TMFramework.InstrumentIO.Tracing
{
    /// <summary>
    /// Thrown when a named object can't be made for any reason but another process holding it.
    /// </summary>
    internal class NkoServerException : Exception
    {
        internal NkoServerException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
