/*
 * Drives LoggingDialog through the Ui helper, covering OK on a new or existing path, refusals that
 * keep the dialog open, and Cancel. It also covers the Browse save dialog, the size box's megabyte
 * range and Help. Paths are given with backslashes, and each run works in its own temp folder.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace Agilent.TMFramework.InstrumentIO.Tracing
{
    public class LoggingDialogTests
    {
        // MONO_IOMAP=all lets the dialog's backslash paths reach these folders.
        private static readonly string s_folder = Path.Combine(Path.GetTempPath(), "LoggingDialogTests", Guid.NewGuid().ToString());

        private static string Backslashed(string path)
        {
            // Turns a path such as /tmp/x/a.xml into \tmp\x\a.xml.
            return path.Replace('/', '\\');
        }

        [Fact]
        public void OkOnNewFileInNewFolderCreatesFolderAndTakesPathAndSize()
        {
            string path = Backslashed(Path.Combine(s_folder, "a", "b", "IOMonitor.xml"));
            IOMonitorSettings settings = new IOMonitorSettings { LogFile = path, MaxLogFileSize = 3 * 1048576 };
            LoggingDialog dialog = new LoggingDialog(settings);
            DialogResult result = DialogResult.None;
            // Steps run in order: click OK, then answer the Create Directory? box raised for the
            // missing a and b folders.
            Ui.Run(() => result = dialog.ShowDialog(), Ui.Click("btnOK"), Ui.Answer("Create Directory?", DialogResult.OK));
            Assert.Equal(DialogResult.OK, result);
            Assert.Equal(path, dialog.LogFile);
            Assert.True(Directory.Exists(Path.Combine(s_folder, "a", "b")));
            // The 3 * 1048576 = 3145728 bytes given in settings are still there after OK.
            Assert.Equal(3 * 1048576, settings.MaxLogFileSize);
        }

        [Fact]
        public void OkOnExistingFileDeletesItWhenOverwriteIsChosen()
        {
            Directory.CreateDirectory(s_folder);
            string file = Path.Combine(s_folder, "old.xml");
            File.WriteAllText(file, "old log");
            LoggingDialog dialog = new LoggingDialog(new IOMonitorSettings { LogFile = Backslashed(file) });
            DialogResult result = DialogResult.None;
            // Answering OK to the overwrite box removes the old file before the dialog closes with
            // OK.
            Ui.Run(() => result = dialog.ShowDialog(), Ui.Click("btnOK"), Ui.Answer("Overwrite Existing File?", DialogResult.OK));
            Assert.Equal(DialogResult.OK, result);
            Assert.False(File.Exists(file));
        }

        /// <summary>
        /// Each row names the box that OK raises and the answer given. A bare file name is refused
        /// as invalid, and declining to create a missing folder or to overwrite kept.xml stops the
        /// OK. A folder under kept.xml, which is a file, fails when the folder is created.
        /// </summary>
        [Theory]
        [InlineData("IOMonitor.xml", "Invalid File Name", DialogResult.OK)]
        [InlineData("missing/IOMonitor.xml", "Create Directory?", DialogResult.Cancel)]
        [InlineData("kept.xml", "Overwrite Existing File?", DialogResult.Cancel)]
        [InlineData("kept.xml/sub/IOMonitor.xml", "Creating Log File Directory", DialogResult.OK)]
        public void RefusalKeepsDialogOpenAndTakesNothing(string file, string caption, DialogResult answer)
        {
            Directory.CreateDirectory(s_folder);
            File.WriteAllText(Path.Combine(s_folder, "kept.xml"), "old log");
            // The bare name has no folder, so it is passed as is rather than joined to the test
            // folder.
            string path = (file == "IOMonitor.xml") ? file : Backslashed(Path.Combine(s_folder, file));
            IOMonitorSettings settings = new IOMonitorSettings { LogFile = path, MaxLogFileSize = 1048576 };
            LoggingDialog dialog = new LoggingDialog(settings);
            DialogResult result = DialogResult.None;
            // Only the last row needs Create Directory? answered first; the other rows put a step
            // that passes at once in its place.
            Ui.Run(() => result = dialog.ShowDialog(), Ui.Click("btnOK"),
                caption == "Creating Log File Directory" ? Ui.Answer("Create Directory?", DialogResult.OK) : () => true,
                Ui.Answer(caption, answer), Ui.Click("btnCancel"));
            Assert.Equal(DialogResult.Cancel, result);
            // After a refused OK and then Cancel, LogFile is empty, kept.xml is still there and no
            // folder named missing was made.
            Assert.Equal(string.Empty, dialog.LogFile);
            Assert.True(File.Exists(Path.Combine(s_folder, "kept.xml")));
            Assert.False(Directory.Exists(Path.Combine(s_folder, "missing")));
        }

        [Fact]
        public void CancelLeavesLogFileEmptyAndSettingsUnchanged()
        {
            IOMonitorSettings settings = new IOMonitorSettings { LogFile = @"\tmp\IOMonitor.xml", MaxLogFileSize = 1048576 };
            LoggingDialog dialog = new LoggingDialog(settings);
            DialogResult result = DialogResult.None;
            // The size box is changed to 20 before Cancel, and the change must not reach settings.
            Ui.Run(() => result = dialog.ShowDialog(), () => { ((NumericUpDown)Ui.Find("updownMaxFileSize")).Value = 20; return true; }, Ui.Click("btnCancel"));
            Assert.Equal(DialogResult.Cancel, result);
            Assert.Equal(string.Empty, dialog.LogFile);
            Assert.Equal(@"\tmp\IOMonitor.xml", settings.LogFile);
            Assert.Equal(1048576, settings.MaxLogFileSize);
        }

        [Fact]
        public void BrowseStartsInTheLogFilesFolderAndPutsTheChosenFileInTheBox()
        {
            Directory.CreateDirectory(s_folder);
            LoggingDialog dialog = new LoggingDialog(new IOMonitorSettings { LogFile = Backslashed(Path.Combine(s_folder, "IOMonitor.xml")) });
            string folderShown = null;
            string chosen = null;
            Ui.Run(() => dialog.ShowDialog(), Ui.Click("btnFileBrowse"), () =>
            {
                // The save dialog is found by its title. Until it is open the step returns false
                // and is tried again on the next tick.
                Form save = Application.OpenForms.Cast<Form>().LastOrDefault(form => form.Text == IOMonitorStrings.DlgMsgLogToFile);
                if (save == null)
                    return false;
                // The save dialog shows the current folder's name in its DirComboBox. It has plain
                // combo boxes for the file name and the filter, and the file name box is the one
                // whose text isn't the filter.
                folderShown = save.Controls.OfType<ComboBox>().Single(box => box.GetType().Name == "DirComboBox").Text;
                ComboBox[] boxes = save.Controls.OfType<ComboBox>().Where(box => box.GetType() == typeof(ComboBox)).ToArray();
                Assert.Contains(boxes, box => box.Text == "Log Files (*.xml)");
                boxes.Single(box => box.Text != "Log Files (*.xml)").Text = "chosen.xml";
                save.Controls.OfType<Button>().Single(button => button.Text == "Save").PerformClick();
                return true;
            }, () => (chosen = Ui.Find("txtFilePath").Text).EndsWith("chosen.xml"), Ui.Click("btnCancel"));
            // The save dialog opened in the log file's folder, shown by the folder's last name.
            Assert.Equal(Path.GetFileName(s_folder), folderShown);
            Assert.Equal(Path.Combine(s_folder, "chosen.xml"), chosen);
        }

        [Fact]
        public void BrowseOnALogFileWithNoBackslashOpensTheSaveDialog()
        {
            // A log file with no backslash has no folder to start in, yet Browse still opens the
            // save dialog, which is then cancelled.
            LoggingDialog dialog = new LoggingDialog(new IOMonitorSettings { LogFile = "IOMonitor.xml" });
            Ui.Run(() => dialog.ShowDialog(), Ui.Click("btnFileBrowse"), Ui.Answer(IOMonitorStrings.DlgMsgLogToFile, DialogResult.Cancel),
                Ui.Click("btnCancel"));
        }

        /// <summary>
        /// Bytes become whole megabytes, rounded down and held to 1 through 1024. 0 gives 1, and
        /// 15728639 is one byte short of 15 MB, so it gives 14. 2000 MB gives 1024.
        /// </summary>
        [Theory]
        [InlineData(0L, 1)]
        [InlineData(15728639L, 14)]
        [InlineData(2000L * 1048576, 1024)]
        public void SizeBoxShowsWholeMegabytesHeldToRange(long bytes, int megabytes)
        {
            LoggingDialog dialog = new LoggingDialog(new IOMonitorSettings { LogFile = "", MaxLogFileSize = bytes });
            Assert.Equal(megabytes, ((NumericUpDown)dialog.Controls.Find("updownMaxFileSize", false)[0]).Value);
        }

        [Fact]
        public void HelpHandsTheHelpFileBesideTheLibraryAndTheTopicToTheViewer()
        {
            Directory.CreateDirectory(s_folder);
            string viewer = Path.Combine(s_folder, "viewer");
            string request = Path.Combine(s_folder, "request");
            // The viewer script writes its first argument to the request file, so the test can
            // read what Help asked to open.
            File.WriteAllText(viewer, "#!/bin/sh\nprintf %s \"$1\" > \"" + request + "\"\n");
            System.Diagnostics.Process.Start("chmod", "+x " + viewer).WaitForExit();
            // Sends help requests to the script above.
            Environment.SetEnvironmentVariable("MONO_HELP_VIEWER", viewer);
            LoggingDialog dialog = new LoggingDialog(new IOMonitorSettings { LogFile = "" });
            Ui.Run(() => dialog.ShowDialog(), Ui.Click("btnHelp"), () => File.Exists(request), Ui.Click("btnCancel"));
            string chm = Path.Combine(Path.GetDirectoryName(typeof(LoggingDialog).Assembly.Location), "IOMonitor.chm");
            Assert.True(File.Exists(chm));
            // The request is the .chm beside the library joined to the topic by ::, the form for a
            // page inside a compiled help file.
            Assert.Equal(chm + "::/Using IO Monitor/Log Data.htm", File.ReadAllText(request));
        }
    }
}
