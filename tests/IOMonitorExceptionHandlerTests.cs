using System;
using System.Windows.Forms;
using Xunit;

namespace Agilent.TMFramework.InstrumentIO.Tracing
{
    public class IOMonitorExceptionHandlerTests
    {
        // Hooked as the start hooks it, then Browse on a log file with no backslash, whose exception
        // nothing else catches; returns what the dialog ended with.
        private static DialogResult BrowseWithNoBackslash(params Func<bool>[] steps)
        {
            IOMonitorExceptionHandler handler = new IOMonitorExceptionHandler();
            Application.ThreadException += handler.ThreadExceptionHandler;
            try
            {
                LoggingDialog dialog = new LoggingDialog(new IOMonitorSettings { LogFile = "/tmp/IOMonitor.xml" });
                DialogResult result = DialogResult.None;
                Ui.Run(() => result = dialog.ShowDialog(), steps);
                return result;
            }
            finally
            {
                Application.ThreadException -= handler.ThreadExceptionHandler;
            }
        }

        [Fact]
        public void OkGoesOnAndTheDialogStillWorks()
        {
            IOMonitorExceptionHandler.ErrorOccurred.Reset();
            DialogResult result = BrowseWithNoBackslash(Ui.Click("btnFileBrowse"), Ui.Answer("Agilent IO Monitor", DialogResult.OK),
                Ui.Click("btnCancel"));
            Assert.Equal(DialogResult.Cancel, result);
            Assert.False(IOMonitorExceptionHandler.ErrorOccurred.WaitOne(0));
        }

        [Fact]
        public void CancelShowsTheReportThenSetsErrorOccurredAndEnds()
        {
            string report = null;
            BrowseWithNoBackslash(Ui.Click("btnFileBrowse"), Ui.Answer("Agilent IO Monitor", DialogResult.Cancel),
                () => (report = Ui.Find("txtReport")?.Text) != null, Ui.Click("btnClose"));
            Assert.Contains("System.ArgumentOutOfRangeException", report);
            Assert.True(IOMonitorExceptionHandler.ErrorOccurred.WaitOne(0));
        }
    }
}
