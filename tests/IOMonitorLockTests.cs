/*
 * Checks that the single-instance lock is taken once and then refused, both in this process and in
 * a second IO Monitor started beside it. Also checks that NkoEventHandle turns a failure to create
 * its file into NkoServerException.
 */
using System.Diagnostics;
using System.IO;
using System.Threading.Tasks;
using Xunit;

namespace Agilent.TMFramework.InstrumentIO.Tracing
{
    public class IOMonitorLockTests
    {
        [Fact]
        public void LockIsTakenOnceThenRefusedInThisProcessAndInIOMonitorStartedBeside()
        {
            Assert.True(IOMonitorLock.CreateIOMonitorLock());
            // A second take in the same process is refused.
            Assert.False(IOMonitorLock.CreateIOMonitorLock());

            ProcessStartInfo start = new ProcessStartInfo("mono", "IOMonitor.exe");
            start.WorkingDirectory = Path.GetDirectoryName(typeof(IOMonitorLockTests).Assembly.Location);
            start.UseShellExecute = false;
            start.RedirectStandardError = true;
            // Mono sends Trace output, which NkoLog writes through, to standard error, so the
            // refusal logged by the second process can be read here.
            start.EnvironmentVariables["MONO_TRACE_LISTENER"] = "Console.Error";
            using (Process second = Process.Start(start))
            {
                // The second IO Monitor logs the refusal, then waits on its message box.
                Task<string> entry = second.StandardError.ReadLineAsync();
                bool logged = entry.Wait(30000);
                // Killed whether or not the line came, since it stays open on its message box. The
                // wait for the line is at most 30 seconds.
                second.Kill();
                Assert.True(logged);
                Assert.Equal("IOMonitorLock.CreateIOMonitorLock() caught IOMonitorLockException: IO Monitor is already running.", entry.Result);
            }
        }

        [Fact]
        public void EventThatCannotBeMadeThrowsNkoServerException()
        {
            // A name longer than a file name may be.
            Assert.Throws<NkoServerException>(() => new NkoEventHandle(false, false, @"Global\" + new string('x', 300), 0));
        }
    }
}
