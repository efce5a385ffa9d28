/*
 * Checks how IOMonitorExceptionHandler answers an exception raised on the UI thread while the
 * logging dialog is open. With OK in the handler's "Agilent IO Monitor" message box, the dialog
 * carries on and ErrorOccurred stays unset. With Cancel, an error report is shown, and after it is
 * closed ErrorOccurred is set.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace Agilent.TMFramework.InstrumentIO.Tracing
{
    public class IOMonitorExceptionHandlerTests
    {
        // Hooked as the start hooks it, then an exception that nothing else catches, handed on from
        // the open dialog's message loop; returns what the dialog ended with.
        private static DialogResult ShowWithUnhandledException(params Func<bool>[] steps)
        {
            IOMonitorExceptionHandler handler = new IOMonitorExceptionHandler();
            Application.ThreadException += handler.ThreadExceptionHandler;
            try
            {
                LoggingDialog dialog = new LoggingDialog(new IOMonitorSettings { LogFile = @"\tmp\IOMonitor.xml" });
                DialogResult result = DialogResult.None;
                Func<bool> unhandled = () =>
                {
                    // Posted to the dialog so that the exception is raised inside the dialog's own
                    // message loop, where Application.OnThreadException fires the ThreadException
                    // event the handler is hooked to above.
                    dialog.BeginInvoke((Action)(() => Application.OnThreadException(new ArgumentOutOfRangeException("length"))));
                    return true;
                };
                Ui.Run(() => result = dialog.ShowDialog(), new[] { unhandled }.Concat(steps).ToArray());
                return result;
            }
            finally
            {
                // Unhooked so that each test's handler answers only the exception raised in that
                // test.
                Application.ThreadException -= handler.ThreadExceptionHandler;
            }
        }

        [Fact]
        public void OkGoesOnAndTheDialogStillWorks()
        {
            // Reset first, because the Cancel test leaves the event set. The dialog then ends by
            // Cancel, which shows it still takes clicks after the exception.
            IOMonitorExceptionHandler.ErrorOccurred.Reset();
            DialogResult result = ShowWithUnhandledException(Ui.Answer("Agilent IO Monitor", DialogResult.OK),
                Ui.Click("btnCancel"));
            Assert.Equal(DialogResult.Cancel, result);
            Assert.False(IOMonitorExceptionHandler.ErrorOccurred.WaitOne(0));
        }

        [Fact]
        public void CancelShowsTheReportThenSetsErrorOccurredAndEnds()
        {
            string report = null;
            ShowWithUnhandledException(Ui.Answer("Agilent IO Monitor", DialogResult.Cancel),
                () => (report = Ui.Find("txtReport")?.Text) != null, Ui.Click("btnClose"));
            Assert.Contains("System.ArgumentOutOfRangeException", report);
            Assert.True(IOMonitorExceptionHandler.ErrorOccurred.WaitOne(0));
        }
    }
}
