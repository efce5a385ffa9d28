/*
 * Shows an exception's message in a message box and, based on the user's choice and whether a
 * debugger is attached, continues, breaks into the debugger, or shows an error report dialog,
 * signals a shared event and exits the application. The two event handlers adapt the
 * unhandled-exception and Windows Forms thread-exception signatures onto HandleException. The
 * static ManualResetEvent, exposed through ErrorOccurred, is shared by every instance; it starts
 * unsignalled and is set only on the terminate path.
 */
using System;
using System.Diagnostics;
using System.Threading;
using System.Windows.Forms;
using Agilent.TMFramework.InternalUtils.WinForms;

namespace Agilent.TMFramework.InstrumentIO.Tracing
{
    internal class IOMonitorExceptionHandler
    {
        /// <summary>
        /// Static and created unsignalled, so all handler instances set the same event and anything
        /// waiting on it is released only when the user chooses to terminate.
        /// </summary>
        private static ManualResetEvent _ioMonitorErrorOccurred = new ManualResetEvent(false);
        string m_messageCaption = "Agilent IO Monitor";

        internal IOMonitorExceptionHandler()
        {
        }

        internal static ManualResetEvent ErrorOccurred
        {
            get { return _ioMonitorErrorOccurred; }
        }

        #region IOMonitorExceptionHandler Event Members

        // Called when unhandled exception in .NET managed code occurred.
        internal void UnhandledExceptionHandler(object sender, UnhandledExceptionEventArgs e)
        {
            // ExceptionObject is typed as object, so this cast throws if a non-Exception object
            // was thrown.
            HandleException((Exception)e.ExceptionObject);
        }

        // Called when unhandled exception in Windows Forms occurred.
        internal void ThreadExceptionHandler(object sender, System.Threading.ThreadExceptionEventArgs e)
        {
            HandleException(e.Exception);
        }

        internal void HandleException(Exception ex)
        {
            MessageBoxButtons buttons = MessageBoxButtons.OKCancel;
            // Without a debugger the default is Button2, which is Cancel, so pressing Enter takes
            // the terminate and report path.
            MessageBoxDefaultButton defButton = MessageBoxDefaultButton.Button2;
            MessageBoxIcon icon = MessageBoxIcon.Exclamation;
            string addText = "\n\n* Press OK to continue\n* Press Cancel to terminate and send an error report";
            // Check whether debugger is attached - reconfigure message box if so
            if (Debugger.IsAttached)
            {
                // With a debugger, Abort, Retry and Ignore replace OK and Cancel, and the default
                // becomes Abort.
                buttons = MessageBoxButtons.AbortRetryIgnore;
                defButton = MessageBoxDefaultButton.Button1;
                addText = "\n\n* Press Abort to terminate and send an error report\n* Press Retry to debug\n* Press Ignore to continue";
            }
            string messageText = ex.Message + addText;
            DialogResult res = MessageBox.Show(messageText, m_messageCaption, buttons, icon, defButton);
            // OK and Ignore both mean continue: the exception is dropped and control returns to
            // the caller.
            if ((res == DialogResult.Ignore) || (res == DialogResult.OK))
                return;
            else if (res == DialogResult.Retry)
            {
                // Goes into debugger
                if (Debugger.IsAttached)
                    Debugger.Break();
            }
            else  // must be .Abort or .Cancel
            {
                // Abort or Cancel: the report dialog is modal, so the event is set and the exit
                // starts only after it closes.
                ErrorReporter errorReporter = new ErrorReporter("Support:error-reports@vendor.example", m_messageCaption, ex);
                ErrorReporterForm errorForm = new ErrorReporterForm(errorReporter);
                errorForm.ShowDialog();

                // The event is set only if its handle is still valid.
                if (!_ioMonitorErrorOccurred.SafeWaitHandle.IsInvalid)
                    _ioMonitorErrorOccurred.Set();

                Thread.Sleep(5000); // Give IOMonitor.exe time to process the ManualResetEvent set above 
                Application.Exit();
            }
        }

        #endregion
    }
}
