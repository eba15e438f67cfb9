/*
 * Drives the shell's account, licence, update and log-sending calls against GartelixServers.exe,
 * started under mono on a free loopback port. Start launches it and waits for its "Listening on"
 * line. It then saves the current values of the mKeys settings and points the three server URLs at
 * the process. Dispose writes the saved values back, kills the process and deletes the accounts
 * file. Shell subclasses BackupLiteMonitorShell to record message titles instead of showing them
 * and to expose protected calls. xUnit builds a new instance for each test, so every test gets its
 * own process, accounts file and shell.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Windows.Forms;
using Gartelix.Client.BackupLite;
using Tanagra.Utility;
using Xunit;

namespace Gartelix.Tests
{
    /// <summary>
    /// The shell's calls to the online servers, answered by their stand-in started on a free port
    /// with the servers' settings pointed at it.
    /// </summary>
    public class ServersTests : IDisposable
    {
        /// <summary>
        /// Setting sends keys starting with "Servers" to the Backup config file and the rest to
        /// Session. Start sets indices 0 to 2 to the URLs, so this order matters.
        /// </summary>
        private static readonly string[] mKeys = { "Servers/AccountServerUrl", "Servers/LicenceServerUrl", "Servers/UpdateServerUrl",
            "Account/UserName", "Account/FirstName", "Account/LastName", "Account/ClientEmail", "Account/MaxStorage",
            "Account/AvailableStorage", "Account/ProductKey" };
        /// <summary>
        /// Matches mKeys index by index and holds each value as it was before Start.
        /// </summary>
        private readonly string[] mSaved = new string[mKeys.Length];
        /// <summary>
        /// GetTempFileName creates an empty file, which is passed to the server as its accounts
        /// store and deleted in Dispose.
        /// </summary>
        private readonly string mAccounts = Path.GetTempFileName();
        private readonly Shell mShell = new Shell();
        private Process mServer;

        private class Shell : BackupLiteMonitorShell
        {
            public string Shown;

            public Shell() : base(new string[0]) { }

            /// <summary>
            /// Records the title and answers OK, so no dialog blocks the test; Shown keeps the last
            /// title.
            /// </summary>
            protected override DialogResult ShowMessage(string title, string text, MsgBox.MsgIcons icons, MsgBox.MsgButtons okButton)
            {
                Shown = title;
                return DialogResult.OK;
            }

            public bool Register() { return CheckRegistration(); }

            public void Updates() { CheckUpdates(); }

            /// <summary>
            /// Calls the menu handler directly with a null sender.
            /// </summary>
            public void SendLogFiles() { mSendLogFilesMenuItem_Click(null, EventArgs.Empty); }
        }

        [Fact]
        public void AnAccountMadeSignsInAndItsStorageIsKept()
        {
            Start("1.0");
            string email = Guid.NewGuid().ToString("N") + "@example.com";
            Assert.True(mShell.CreateUser(null, new TextBox { Text = email }, new TextBox { Text = "pw" }, true, null));
            Assert.True(mShell.LoginUser(null, new TextBox { Text = email }, new TextBox { Text = "pw" }, 0, null));
            Assert.Equal(email, ConfigManager.Instance.UserName);
            Assert.Equal(email, ConfigManager.Instance.ClientEmail);
            // 2147483648 bytes is 2 GiB, the maximum storage this account reports after signing
            // in.
            Assert.Equal(2147483648UL, ConfigManager.Instance.MaxStorage);
        }

        [Fact]
        public void SigningInFromTheOnlineSettingsKeepsTheAccountAsTheHelpMenuDoes()
        {
            Start("1.0");
            string email = Guid.NewGuid().ToString("N") + "@example.com";
            mShell.CreateUser(null, new TextBox { Text = email }, new TextBox { Text = "pw" }, false, null);
            // Clearing ClientEmail lets the final check prove that the sign-in dialog set it
            // again.
            ConfigManager.Instance.ClientEmail = String.Empty;
            EventHandler signIn = null;
            // Runs on each Application.Idle while the wizard's dialog is up. It waits for a form
            // titled "Sign In" and unhooks itself so it acts once. It fills the first two text
            // boxes in control order with email and password, then clicks Sign In.
            signIn = delegate
            {
                Form dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Text == "Sign In");
                if (dialog == null)
                    return;
                Application.Idle -= signIn;
                TextBox[] boxes = dialog.Controls.OfType<TextBox>().ToArray();
                boxes[0].Text = email;
                boxes[1].Text = "pw";
                dialog.Controls.OfType<Button>().First(b => b.Text == "Sign In").PerformClick();
            };
            Application.Idle += signIn;
            // RunWizard blocks in its dialog until the handler clicks, and OK means the sign-in
            // went through.
            Assert.Equal(DialogResult.OK, new Tanagra.BMU.Login.LoginWizard().RunWizard(null));
            Assert.Equal(email, ConfigManager.Instance.ClientEmail);
        }

        [Fact]
        public void AWrongPasswordIsRefusedWithTheServersMessage()
        {
            Start("1.0");
            string email = Guid.NewGuid().ToString("N") + "@example.com", error = null;
            mShell.CreateUser(null, new TextBox { Text = email }, new TextBox { Text = "pw" }, false, null);
            // The error callback's message argument is kept in error for the next check.
            Assert.False(mShell.LoginUser(null, new TextBox { Text = email }, new TextBox { Text = "wrong" }, 0, (c, code, message, data) => error = message));
            Assert.Equal("The e-mail address or the password is not correct.", error);
        }

        [Fact]
        public void TheLicenceServerRefusesAKey()
        {
            Start("1.0");
            ConfigManager.Instance.ProductKey = "AAAA-BBBB-CCCC";
            Assert.False(mShell.Register());
            // Killing the process first lets ReadToEnd reach the end of its output instead of
            // waiting for more.
            mServer.Kill();
            Assert.Contains("licence: refused", mServer.StandardOutput.ReadToEnd());
        }

        [Fact]
        public void ANewerVersionIsAnUpdate()
        {
            // A major version one above the program's own, such as "3.0" for a 2.x build, is
            // offered.
            Start(new Version(Application.ProductVersion).Major + 1 + ".0");
            mShell.Updates();
            Assert.Equal("New Version of Gartelix Software Available", mShell.Shown);
        }

        [Fact]
        public void TheSameVersionIsNoUpdate()
        {
            // Offering exactly the program's own version must give no update.
            Start(Application.ProductVersion);
            mShell.Updates();
            Assert.Equal("No Updates", mShell.Shown);
        }

        [Fact]
        public void SendLogFilesHandsOnAMailWithTheProgramsPackedLog()
        {
            // An xdg-open of the test's own notes the link it is handed.
            string bin = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N")), said = Path.Combine(bin, "said");
            Directory.CreateDirectory(bin);
            // The script writes its first argument to a .new file and renames it, so said only
            // appears once complete and the polling loop never reads a partial line.
            File.WriteAllText(Path.Combine(bin, "xdg-open"), "#!/bin/sh\necho \"$1\" > " + said + ".new && mv " + said + ".new " + said + "\n");
            // Marks the script executable so the PATH lookup can run it.
            MediaMount.Run("chmod", "+x " + Path.Combine(bin, "xdg-open"));
            string log = Path.Combine(ConfigManager.Instance.LogDir, Path.GetFileName(Application.ExecutablePath) + ".log");
            Directory.CreateDirectory(ConfigManager.Instance.LogDir);
            File.AppendAllText(log, "a line\n");
            string path = Environment.GetEnvironmentVariable("PATH");
            // Putting bin first on PATH makes a lookup of xdg-open find the script; finally
            // restores PATH.
            Environment.SetEnvironmentVariable("PATH", bin + ":" + path);
            try
            {
                mShell.SendLogFiles();
                // Waits up to about 10 seconds for the script to be run.
                for (int i = 0; i < 100 && !File.Exists(said); i++)
                    System.Threading.Thread.Sleep(100);
                Assert.StartsWith("mailto:", File.ReadAllText(said));
                // The mailto link must carry the escaped path of the gzipped log, and that file
                // must exist beside the log.
                Assert.Contains(Uri.EscapeDataString(log + ".gz"), File.ReadAllText(said));
                Assert.True(File.Exists(log + ".gz"));
            }
            finally
            {
                Environment.SetEnvironmentVariable("PATH", path);
                Directory.Delete(bin, true);
            }
        }

        /// <summary>
        /// Starts the stand-in with its accounts in a file of the test and the given version on
        /// offer, and points the servers' settings at it.
        /// </summary>
        private void Start(string version)
        {
            // Port 0 lets the system choose a free port. The listener is stopped right away so the
            // server process can bind that port.
            TcpListener free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            string url = "http://127.0.0.1:" + ((IPEndPoint)free.LocalEndpoint).Port + "/";
            free.Stop();
            ProcessStartInfo info = new ProcessStartInfo("mono", "GartelixServers.exe Url=" + url + " UpdateVersion=" + version + " Accounts=" + mAccounts);
            info.WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory;
            info.UseShellExecute = false;
            info.RedirectStandardOutput = true;
            mServer = Process.Start(info);
            // The first output line must name the URL, and reading it blocks until the server
            // prints that line.
            Assert.Equal("Listening on " + url, mServer.StandardOutput.ReadLine());
            // Current values are saved only after the server started, and Dispose writes them back
            // only when mServer is set.
            for (int i = 0; i < mKeys.Length; i++)
                mSaved[i] = Setting(i, null);
            Setting(0, url + "account");
            Setting(1, url + "licence");
            Setting(2, url + "update");
        }

        private string Setting(int i, string value)
        {
            // "Servers/AccountServerUrl" splits into section "Servers" and name
            // "AccountServerUrl".
            string[] key = mKeys[i].Split('/');
            ConfigManager.ConfigFile file = key[0] == "Servers" ? ConfigManager.ConfigFile.Backup : ConfigManager.ConfigFile.Session;
            // A null value only reads, as Start does to save values; a missing setting reads as
            // empty.
            if (value != null)
                ConfigManager.Instance.SaveSettingStr(file, key[0], key[1], value);
            return ConfigManager.Instance.GetSettingStr(file, key[0], key[1], String.Empty);
        }

        public void Dispose()
        {
            // A test that never called Start leaves mServer null, so no settings are rewritten.
            for (int i = 0; mServer != null && i < mKeys.Length; i++)
                Setting(i, mSaved[i]);
            if (mServer != null && !mServer.HasExited)
                mServer.Kill();
            File.Delete(mAccounts);
        }
    }
}
