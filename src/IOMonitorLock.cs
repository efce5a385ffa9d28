/*
 * Stops more than one monitor from running by creating a named global event and keeping its handle
 * in a static field. CreateIOMonitorLock returns true only on the call that obtains a valid
 * handle. A later call, an invalid handle, or an NkoServerException gives false, and both
 * exception cases are logged.
 */
namespace Agilent.TMFramework.InstrumentIO.Tracing
{
    internal static class IOMonitorLock
    {
        private const string _eventName = @"Global\_Agilent_IO_Monitor_running";
        /// <summary>
        /// Stays non-null after a successful call, so every later call in the process returns
        /// false.
        /// </summary>
        private static NkoEventHandle _nkoEvent;

        internal static bool CreateIOMonitorLock()
        {
            try
            {
                if (_nkoEvent == null)
                {
                    _nkoEvent = new NkoEventHandle(false, false, _eventName, 0);
                    if (_nkoEvent.IsInvalid)
                    {
                        // Reset to null so that a later call can try again.
                        _nkoEvent = null;
                        throw new IOMonitorLockException();
                    }
                    return true;
                }
                else
                {
                    return false;   // already running
                }
            }
            catch (IOMonitorLockException ex)
            {
                NkoLog.WriteEntry("IOMonitorLock.CreateIOMonitorLock() caught IOMonitorLockException: " + ex.Message);
                return false;       // already running
            }
            catch (NkoServerException ex)
            {
                NkoLog.WriteEntry("IOMonitorLock.CreateIOMonitorLock() caught NkoServerException: " + ex.Message);
                return false;
            }
        }
    }
}
