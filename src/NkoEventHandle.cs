using System;
using System.IO;
using Microsoft.Win32.SafeHandles;

namespace Agilent.TMFramework.InstrumentIO.Tracing
{
    /// <summary>
    /// A named event, one object for the whole machine: a file in the machine's temp folder, named
    /// after the event, whose lock is seen by every process. The handle is invalid when another
    /// process holds that lock; the lock is let go when the handle is closed or the process ends.
    /// </summary>
    internal class NkoEventHandle : SafeHandleZeroOrMinusOneIsInvalid
    {
        private FileStream m_file;

        internal NkoEventHandle(bool manualReset, bool initialState, string name, int flags)
            : base(true)
        {
            // The name's backslash is escaped, so the name stays one file even under MONO_IOMAP.
            string path = Path.Combine(Path.GetTempPath(), Uri.EscapeDataString(name));
            try
            {
                m_file = new FileStream(path, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.ReadWrite);
            }
            catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException)
            {
                throw new NkoServerException("Event '" + name + "' can't be created: " + ex.Message, ex);
            }
            try
            {
                m_file.Lock(0, 1);
                SetHandle(m_file.SafeFileHandle.DangerousGetHandle());
            }
            catch (IOException)
            {
                // Another process holds the event.
                m_file.Close();
            }
        }

        protected override bool ReleaseHandle()
        {
            m_file.Close();
            return true;
        }
    }
}
