/*
 * Starts IO Monitor. It stops when the single-instance lock is not taken and sends unhandled
 * exceptions from the UI thread and from the rest of the domain to one handler object. It then
 * fills settings for the logging dialog and, when the user presses OK, writes the chosen log file
 * and size to the console.
 */
using System;
using System.IO;
using System.Windows.Forms;

namespace Agilent.TMFramework.InstrumentIO.Tracing
{
    /// <summary>
    /// IO Monitor's start: takes the single-instance lock, hooks the unhandled-exception handler and
    /// shows the logging dialog.
    /// </summary>
    internal static class Program
    {
        [STAThread]
        private static void Main(string[] args)
        {
            // When the lock is not taken, the message text comes from a new IOMonitorLockException
            // and Main returns before any handler is hooked or the dialog is shown.
            if (!IOMonitorLock.CreateIOMonitorLock())
            {
                MessageBox.Show(new IOMonitorLockException().Message, IOMonitorStrings.IOMonitorTitle);
                return;
            }
            IOMonitorExceptionHandler handler = new IOMonitorExceptionHandler();
            Application.ThreadException += handler.ThreadExceptionHandler;
            AppDomain.CurrentDomain.UnhandledException += handler.UnhandledExceptionHandler;

            IOMonitorSettings settings = new IOMonitorSettings();
            // The first command-line argument, if given, names the log file; otherwise it is
            // IOMonitor.xml in the user's Documents folder.
            settings.LogFile = (args.Length > 0) ? args[0]
                : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), "IOMonitor.xml");
            // 10 MB in bytes: 10 * 1048576 = 10485760.
            settings.MaxLogFileSize = 10 * 1048576;
            LoggingDialog dialog = new LoggingDialog(settings);
            if (dialog.ShowDialog() == DialogResult.OK)
            {
                // Only OK copies the dialog's path back into settings; MaxLogFileSize is printed
                // as settings holds it.
                settings.LogFile = dialog.LogFile;
                Console.WriteLine("Log file: " + settings.LogFile);
                Console.WriteLine("MaxLogFileSize: " + settings.MaxLogFileSize);
            }
        }
    }
}
