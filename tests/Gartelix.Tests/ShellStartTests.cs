/*
 * Launches the program under mono as separate processes, with HOME and TMPDIR set to a fresh
 * folder per test instance, and checks the log it writes there. WaitFor polls that log until a
 * given text appears. Read opens the log with shared access so the running program can keep
 * writing. Tests kill what they start in finally blocks, and Dispose then deletes the folder.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Threading;
using Xunit;

namespace Gartelix.Tests
{
    /// <summary>
    /// Starts the program as a new user would (a fresh home and temp folder) on the test's display
    /// and follows its log.
    /// </summary>
    public class ShellStartTests : IDisposable
    {
        private readonly string mHome = Path.Combine(Path.GetTempPath(), "GartelixHome" + Guid.NewGuid().ToString("N"));

        /// <summary>
        /// The path lies under .local/share of the test's home, since Start clears the XDG
        /// variables.
        /// </summary>
        private string Log
        {
            get { return Path.Combine(mHome, ".local/share/Gartelix/logs/Gartelix.Client.BackupLite.exe.log"); }
        }

        [Fact]
        public void StartShowsTheMainWindowAndASecondStartRaisesIt()
        {
            using (Process first = Start())
            {
                try
                {
                    // Waiting for the main-window line first ensures that the startup lines
                    // checked next are already written.
                    WaitFor("SwanForm::InitSwan() - Initializing main window");
                    string log = Read();
                    Assert.Contains("MonitorShellBase::CheckTimeBomb() - Expired = False", log);
                    Assert.Contains("EngineController::EngineController() - 0 plans", log);
                    Assert.DoesNotContain("DisplayExpirationNotice", log);

                    using (Process second = Start())
                    {
                        // Gives the second process up to 60 seconds to end; it must exit rather
                        // than keep running.
                        Assert.True(second.WaitForExit(60000), "the second start did not end");
                    }
                    // The second start ends after asking the first, which opens its window.
                    WaitFor("SingleInstance::OnRaise()");
                    Assert.False(first.HasExited);
                    Assert.DoesNotContain("Exception()", Read());
                }
                finally
                {
                    first.Kill();
                }
            }
        }

        [Fact]
        public void AnExpiredTrialWithAKeyTheLicenceServerRefusesShowsTheExpirationNoticeAtStart()
        {
            Directory.CreateDirectory(Path.Combine(mHome, ".local/share/Gartelix"));
            // Writes a FirstRun date 40 days back, in round-trip format so it parses under any
            // culture, plus a product key. The trial then counts as expired and registration is
            // checked.
            File.WriteAllText(Path.Combine(mHome, ".local/share/Gartelix/Session.xml"),
                "<settings name=\"Session\"><section name=\"Trial\"><key name=\"FirstRun\">"
                + DateTime.Now.AddDays(-40).ToString("o", CultureInfo.InvariantCulture) + "</key></section>"
                + "<section name=\"Account\"><key name=\"ProductKey\">AAAA-BBBB-CCCC</key></section></settings>");
            using (Process shell = Start())
            {
                try
                {
                    WaitFor("DisplayExpirationNotice() - Display Expiration toaster message");
                    Assert.Contains("MonitorShellBase::CheckTimeBomb() - Expired = True", Read());
                    Assert.Contains("MonitorShellBase::CheckRegistration() - Registered = False", Read());
                }
                finally
                {
                    shell.Kill();
                }
            }
        }

        [Fact]
        public void WithTheSeagateOemTheStartListsTheDrivesOfTheDashboardService()
        {
            Directory.CreateDirectory(Path.Combine(mHome, ".local/share/Gartelix"));
            // Sets the OEM key in UserPrefs.xml before the shell starts.
            File.WriteAllText(Path.Combine(mHome, ".local/share/Gartelix/UserPrefs.xml"),
                "<settings name=\"UserSettings\"><section name=\"ProductInfo\"><key name=\"OEM\">sgm</key></section></settings>");
            using (MediaMount mount = new MediaMount())
            using (Process service = Start("GartelixDashboardService.exe"))
            {
                // Waits up to 10 seconds for the service to create its channel file in the home
                // folder before starting the shell.
                Assert.True(SpinWait.SpinUntil(() => File.Exists(Path.Combine(mHome, "GartelixDashRChannel")), 10000));
                using (Process shell = Start())
                {
                    try
                    {
                        WaitFor("GetPidVidFromService - Product Name");
                        // The expected line joins the mount root's last folder name with the full
                        // root. For example, root "/media/x/" gives "x (/media/x/)".
                        WaitFor("added to combo box = " + Path.GetFileName(mount.Root.TrimEnd('/')) + " (" + mount.Root + ")");
                    }
                    finally
                    {
                        shell.Kill();
                        // The service is sent TERM through kill and waited for, rather than killed
                        // outright.
                        MediaMount.Run("kill", "-TERM " + service.Id);
                        service.WaitForExit();
                    }
                }
            }
        }

        private Process Start(string program = "Gartelix.Client.BackupLite.exe")
        {
            ProcessStartInfo info = new ProcessStartInfo("mono", program);
            info.WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory;
            info.UseShellExecute = false;
            // With HOME and TMPDIR both set to mHome and the XDG overrides removed, the program's
            // data and temp files land in the test folder.
            info.EnvironmentVariables["HOME"] = mHome;
            info.EnvironmentVariables["TMPDIR"] = mHome;
            info.EnvironmentVariables.Remove("XDG_DATA_HOME");
            info.EnvironmentVariables.Remove("XDG_CONFIG_HOME");
            Directory.CreateDirectory(mHome);
            return Process.Start(info);
        }

        private string Read()
        {
            // FileShare.ReadWrite lets the log be opened while the program still has it open for
            // writing.
            using (FileStream stream = new FileStream(Log, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            using (StreamReader reader = new StreamReader(stream))
                return reader.ReadToEnd();
        }

        private void WaitFor(string text)
        {
            // Polls up to 600 times at 100 ms (about a minute). The final Contains shows the log
            // text, or "no log" if none was written.
            for (int i = 0; i < 600 && !(File.Exists(Log) && Read().Contains(text)); i++)
                Thread.Sleep(100);
            Assert.Contains(text, File.Exists(Log) ? Read() : "no log");
        }

        public void Dispose()
        {
            // Waits half a second after the processes are killed before deleting the folder
            // recursively.
            Thread.Sleep(500);
            Directory.Delete(mHome, true);
        }
    }
}
