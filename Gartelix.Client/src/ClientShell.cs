using System;
using System.ComponentModel;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Resources;
using System.Runtime.InteropServices;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Ipc;
using System.Runtime.Remoting.Channels.Tcp;
using System.Runtime.Serialization.Formatters;
using System.Security.Permissions;
using System.Security.Principal;
using System.Threading;
using System.Windows.Forms;

using Microsoft.Win32;
using Tanagra.Utility;
using XMLSettings;

using System.Configuration;

namespace Gartelix.Client
{
    /// <summary>
    /// Base functionality for all client shells.
    /// </summary>
    /// <remarks>
    /// The remoting content of this class allows an
    /// implementor of this class to simply specify the
    /// type used as the main window. Implementors really
    /// should use BaseThreadedForm as the main window
    /// as it has the remoting stuff wrapped up nicely.
    /// </remarks>
    [PermissionSet(SecurityAction.LinkDemand, Name = "FullTrust")]
    public abstract class ClientShell
    {
        #region Statics

        /// <summary>
        /// Strings for consumption by other classes.
        /// </summary>
        protected static ResourceManager resourcesFormStrings = new ResourceManager("Gartelix.Client.FormStrings2", Assembly.GetExecutingAssembly());

        /// <summary>
        /// Friendly name for this product.
        /// </summary>
        protected static string mProductName = string.Empty;

        public static string ProductName { get { return mProductName; } }

        #endregion

        #region ClientShell ctor

        /// <summary>
        /// Initializes a new instance of the <see cref="ClientShell"/> class.
        /// </summary>
        protected ClientShell()
        {

            System.Threading.Thread.CurrentThread.CurrentUICulture = new CultureInfo(Branding.Instance.Language, false); // Fixes Bug 5188 : Issue with French language when compiled in English.


            // Get rid of ugly stuff like "1.#QNAN"
            _controlfp(_MCW_EW, _EM_INVALID);
        }

        #endregion

        #region Run()

        /// <summary>
        /// Expected public API method.
        /// Sets up exception handling, logging, and creates the DoMain() to show the app.
        /// </summary>
        /// <param name="args">Command line arguments.</param>
        protected void Run(string[] args)
        {
            #region public void Run ( args )
            try
            {
                if (Thread.CurrentThread.Name == null)
                {
                    Thread.CurrentThread.Name = "ClientShell";
                }

                // Catch unhandled exceptions
                AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(CurrentDomain_UnhandledException);
                Application.ThreadException += new ThreadExceptionEventHandler(Application_ThreadException);

                string logFileNameAndPath = Path.GetFileName(Application.ExecutablePath) + ".log";
                DBG.AddListener(logFileNameAndPath);

                // Launch the app
                try
                {
                    // Windows XP is version NT 5.1.  However, The MonitorShell is not acting like a Windows app and it is not possible to change the settings.  They do not take effect untile after the MonitorApp.exe is restarted after upgrade.
                    if (Environment.OSVersion.Platform == PlatformID.Win32NT)
                    {
                        if ((Environment.OSVersion.Version.Major == 5 && Environment.OSVersion.Version.Minor > 0) || Environment.OSVersion.Version.Major > 5)
                        {
                            Application.EnableVisualStyles();
                        }
                    }

                    mProductName = Path.GetFileName(Path.GetDirectoryName(Application.ExecutablePath));
                    try
                    {
                        mProductName = Branding.Instance.GetName(Branding.NameType.Gartelix);
                    }
                    catch
                    {
                        // eat branding exception
                    }

                    try
                    {
                        System.Threading.Thread.CurrentThread.CurrentUICulture = new CultureInfo(Branding.Instance.Language, false); // Fixes Bug 5188 : Issue with French language when compiled in English.
                    }
                    catch (Exception ex)
                    {
                        DBG.ERROR("### ClientShell::Run() - Error reading .config file - " + ex.ToString());
                        MsgBox.ShowMsg(null, String.Format(resourcesFormStrings.GetString("LaunchErrorCaption.Text"), mProductName), String.Format(resourcesFormStrings.GetString("LaunchErrorMsg.Text"), mProductName) + "  (Branding.xml)", MsgBox.MsgIcons.Error, MsgBox.MsgButtons.OK);
                        return;
                    }

                    DBG.INFO("ClientShell::Run() - OS Type = " + Tanagra.Utility.OSVersion.GetOSVersion().ToString());

                    bool isSupported = Tanagra.Utility.OSVersion.IsSupportedOS();
                    if (!isSupported)
                    {
                        DBG.ERROR("### ClientShell::Run() - Unsupported OS = " + Tanagra.Utility.OSVersion.GetOSVersion().ToString());
                        MsgBox.ShowMsg((IWin32Window)null, resourcesFormStrings.GetString("UnsupportedOperatingSystemCaption.Text"), String.Format(resourcesFormStrings.GetString("UnsupportedOperatingSystemMsg.Text"), mProductName), MsgBox.MsgIcons.Error, MsgBox.MsgButtons.OK);
                        return;
                    }

                    // Make sure the product data directory structure exists, in case it is the first run.
                    try
                    {
                        string productDataPath = Branding.GetProductDataPath();
                        string instancesPath = Path.Combine(productDataPath, "instances");
                        string logsPath = Path.Combine(productDataPath, "logs");

                        if (!Directory.Exists(instancesPath))
                        {
                            Directory.CreateDirectory(instancesPath);
                        }

                        if (!Directory.Exists(logsPath))
                        {
                            Directory.CreateDirectory(logsPath);
                        }
                    }
                    catch (Exception ex)
                    {
                        // Display error message to the user.
                        try
                        {
                            DBG.ERROR("### ClientShell::Run() - Error launching app - Could not get/create data paths for instances and logs - " + ex.ToString());
                        }
                        catch
                        {
                            // Tanagra.Utility.DBG may throw if it can not get the path.
                        }

                        MsgBox.ShowMsg(null, String.Format(resourcesFormStrings.GetString("LaunchErrorCaption.Text"), mProductName), String.Format(resourcesFormStrings.GetString("LaunchErrorMsg.Text"), mProductName), MsgBox.MsgIcons.Error, MsgBox.MsgButtons.OK);
                        return;
                    }

                    // Verify single instance of app running
                    try
                    {
                        // Multiple users signed in at the same time might launch this app.
                        // The first one wins and subsequent requests will be ignored.
                        string applicationIdentifier = ConfigurationManager.AppSettings["ApplicationIdentifier"];
                        DBG.INFO("ClientShell::Run() - Product: " + mProductName + " - Application Identifier: " + applicationIdentifier);

                        using (SingleInstance singleInstance = new SingleInstance(applicationIdentifier))
                        {
                            if (singleInstance.IsSingleInstance)
                            {
                                DoMain(args);
                            }
                            else
                            {
                                DBG.WARNING(String.Format("*** ClientShell::Run() - another instance of {0} is already running.  Opening the other instance.", mProductName));
                                // Allow the other instance to come to the foreground.
                                singleInstance.RaiseOtherProcess();
                            }
                        }
                    }
                    // Bug 2326, ApplicationException is thrown when running under a non-Windows sign-in profile.
                    // Bug 2462, sometimes we get an UnauthorizedAccessException.  F1 help for the exception mentions concurrent runtimes.
                    catch (Exception ex)
                    {
                        if (ex is ApplicationException || ex is UnauthorizedAccessException)
                        {
                            DBG.ERROR("### BMUMonitorApp::Main() - Unable to acquire single-instance mutex. There is another instance running in a different user session.");
                            MsgBox.ShowMsg(null, String.Format(resourcesFormStrings.GetString("SingleInstanceCaption.Text"), mProductName), String.Format(resourcesFormStrings.GetString("SingleInstanceMsg.Text"), mProductName), MsgBox.MsgIcons.Warning, MsgBox.MsgButtons.OK);
                        }
                        else
                        {
                            DBG.ERROR("### BMUMonitorApp::Main() - Unable to launch app, displaying message to user - " + ex.ToString());
                            MsgBox.ShowMsg(null, String.Format(resourcesFormStrings.GetString("LaunchErrorCaption.Text"), mProductName), String.Format(resourcesFormStrings.GetString("LaunchErrorMsg.Text"), mProductName), MsgBox.MsgIcons.Error, MsgBox.MsgButtons.OK);
                        }
                    }
                }
                catch (Exception ex)
                {
                    try
                    {
                        MsgBox.ShowMsg(null, String.Format(resourcesFormStrings.GetString("LaunchErrorCaption.Text"), mProductName), String.Format(resourcesFormStrings.GetString("LaunchErrorMsg.Text"), mProductName), MsgBox.MsgIcons.Error, MsgBox.MsgButtons.OK);
                        DBG.ERROR("### ClientShell::Run() - Error launching app " + ex.ToString());
                    }
                    catch
                    {
                        // eat possible exception if can' show error message
                    }
                }
            }
            catch
            {
                // eat possible exceptions
            }
            #endregion
        }

        #endregion
        #region DoMain()

        /// <summary>
        /// Prepares the app for display.
        /// </summary>
        /// <param name="args">Command line arguments.</param>
        protected virtual void DoMain(string[] args)
        {
            #region protected virtual void DoMain ( arg )
            // Windows XP is version NT 5.1.  However, The MonitorShell is not acting like a Windows app and it is not possible to change the settings.  They do not take effect untile after the MonitorApp.exe is restarted after upgrade.
            if (Environment.OSVersion.Platform == PlatformID.Win32NT)
            {
                if (Environment.OSVersion.Version.Major >= 5 && Environment.OSVersion.Version.Minor > 0)
                {
                    Application.EnableVisualStyles();
                }
            }

            Application.DoEvents();

            try
            {
                Initialize();

                mFacade = new GartelixClientFacade();

                Application.Run(CreateMainWindow(args));
            }
            catch (TypeInitializationException ex)
            {
                DBG.ERROR("### ClientShell::DoMain() - " + ex.ToString());

                // Typically this is due to Gartelix.Client.UI not loading.

                string launchErrorMsg = String.Format(resourcesFormStrings.GetString("LaunchErrorMsg.Text"), ConfigurationManager.AppSettings["App Name"]);
                MsgBox.ShowMsg(null, resourcesFormStrings.GetString("LaunchErrorCaption.Text"), launchErrorMsg, MsgBox.MsgIcons.Error, MsgBox.MsgButtons.OK);
            }
            finally
            {
                if (mFacade != null)
                {
                    mFacade.Dispose();
                }
            }
            #endregion
        }

        #endregion

        #region Initialize()

        /// <summary>
        /// Initializes this app, for specialization by derived classes.
        /// Derived classes control visibility state of the main window.
        /// </summary>
        protected virtual void Initialize()
        {
            DBG.INFO("ClientShell::Initialize() - Beginning initialization");

            DBG.INFO("ClientShell::Initialize() - Initializing remoting...");
            InitializeRemoting();

            DBG.INFO("ClientShell::Initialize() - Loading Settings");
            LoadSettings();
        }

        #endregion

        #region InitializeRemoting()

        ///<summary>
        ///Creates and Registers a custom security IPC channel for .NET remoting.
        ///</summary>
        private void InitializeRemoting()
        {
            // Create and register an IPC Channel for remoting.
            BinaryServerFormatterSinkProvider binaryServer = new BinaryServerFormatterSinkProvider();
            binaryServer.TypeFilterLevel = TypeFilterLevel.Low;
            BinaryClientFormatterSinkProvider binaryClient = new BinaryClientFormatterSinkProvider();

            // Hashtable to object with various properties of the discovery channel.
            IDictionary _properties = new Hashtable();
            string dataAccessName = ConfigurationManager.AppSettings["Remoting Name"];
            if (dataAccessName == null || dataAccessName.Length == 0)
            {
                throw new ConfigurationErrorsException("Missing required setting in app.config: 'Remoting Name'");
            }
            string remotingName = ConfigurationManager.AppSettings["Remoting Name"];
            if (remotingName == null || remotingName.Length == 0)
            {
                throw new ConfigurationErrorsException("Missing required setting in app.config: 'Remoting Name'");
            }
            _properties["name"] = dataAccessName;
            _properties["portName"] = remotingName;

            // Set the authorized group for this channel. 
            SecurityIdentifier gs = new SecurityIdentifier(WellKnownSidType.WorldSid, null);
            string authorizedGroup = gs.Translate(typeof(NTAccount)).ToString();
            _properties["authorizedGroup"] = authorizedGroup;

            // Do not require exclusive use of the named pipe.
            _properties["exclusiveAddressUse"] = false;

            DBG.INFO("ClientShell::InitializeRemoting() - Remoting channel/port name = " + _properties["name"].ToString() + ", Account name = " + authorizedGroup);

            IpcChannel ipc = new IpcChannel(_properties, binaryClient, binaryServer);
            ChannelServices.RegisterChannel(ipc);
        }
        #endregion
        #region LoadSettings()

        private void LoadSettings()
        {
            mBackupSettings = new Settings(String.Empty, ConfigManager.Instance.PathToConfig(@"config\BackMeUp.xml"));
            mUserSettings = new Settings(String.Empty, ConfigManager.Instance.PathToUserData("UserPrefs.xml"));
        }

        #endregion

        #region Application_ThreadException()

        /// <summary> 
        /// Handle thread-related uncaught exceptions
        /// </summary> 
        /// <param name="sender">Sender of this event.</param>
        /// <param name="e">Event arguments specifying the thread exception.</param> 
        private static void Application_ThreadException(
            object sender, ThreadExceptionEventArgs e)
        {
            #region private static void Application_ThreadException ( sender, e )

            DBG.ERROR("### ClientShell::Application_ThreadException() - " + e.Exception.ToString());

            if (e.Exception is ExternalException)
            {
                DBG.INFO("ClientShell::Application_ThreadException() - Ignoring System.Runtime.InteropServices.ExternalException");

                // Display the window to the user to indicate there is an error in the communication with the app
                // and inform the user to start the app and to not use the context menu as it communicates directly
                // with the app.
                // Bug 5019
                try
                {
                    string productName = Path.GetFileName(Path.GetDirectoryName(Application.ExecutablePath));
                    try
                    {
                        productName = Branding.Instance.GetName(Branding.NameType.Gartelix);
                    }
                    catch
                    {
                        // eat branding exception
                    }

                    string errorMessage = String.Format(resourcesFormStrings.GetString("BadRequest.Text"), productName);
                    MsgBox.ShowMsg(null, resourcesFormStrings.GetString("Error.Text"), errorMessage, MsgBox.MsgIcons.Warning, MsgBox.MsgButtons.OK);
                }
                catch
                {
                    // eat possible exceptions
                }

                return;
            }

            // Bug 4549 & 4552
            if (e.Exception is ArithmeticException)
            {
                DBG.INFO("ClientShell::Application_ThreadException() - Arithmetic exception: spyware installed?");
                return;
            }

            // Bug 4997
            if (e.Exception is ObjectDisposedException)
            {
                DBG.INFO("ClientShell::Application_ThreadException() - ObjectDisposed exception: Trying to access a non-existent item");
                return;
            }

            // Bugs with error reports that do not get sent should not stop our app.  
            // The user started the app not to send an error report...
            ErrorReportForm errorReport;
            try
            {
                errorReport = new ErrorReportForm(e.Exception);
                DialogResult result = errorReport.ShowDialog(null);
                if (result == DialogResult.OK)
                {
                    Cursor.Current = Cursors.WaitCursor;

                    errorReport.Report.UserDescription = errorReport.Report.Description;
                    DBG.VERBOSE("ClientShell::Application_ThreadException() - Sending error report - " + String.Format("User description = {0}", String.IsNullOrEmpty(errorReport.Report.UserDescription) ? "<none>" : errorReport.Report.UserDescription));
                    errorReport.Report.Submit();
                    Cursor.Current = Cursors.Default;
                }
            }
            catch
            {
                DBG.ERROR("### ClientShell::Application_ThreadException() - Unable to send error report");
            }
            finally
            {
                errorReport = null;
            }

            Application.Exit();
            #endregion
        }

        #endregion
        #region CurrentDomain_UnhandledException()

        /// <summary> 
        /// Handle untrapped exceptions that would otherwise kill the app.
		///		AccessViolationException: May have problems with Windows Explorer, or another hooking software.
		///		          Bug 5021
		/// <see cref="http://msdn.microsoft.com/library/en-us/cpguide/html/cpconthreadexceptionhandling.asp">Microsoft thread exception handling documentation</see>
        /// </summary> 
        /// <param name="sender">Sender of this event.</param>
        /// <param name="e">Event arguments specifying the thread exception.</param> 
        private static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            #region private static void CurrentDomain_UnhandledException ( sender, e )

            DBG.ERROR("### ClientShell::CurrentDomain_UnhandledException() - " + e.ExceptionObject.ToString());

            if (e.ExceptionObject is ThreadAbortException)
            {
                DBG.INFO("ClientShell::CurrentDomain_UnhandledException() - A thread is aborting: " + e.ExceptionObject.ToString());
                return;
            }

            // Bug 4803
            if (e.ExceptionObject is ArithmeticException)
            {
                DBG.INFO("ClientShell::CurrentDomain_UnhandledException() - ArithmeticException: spyware installed?");
                return;
            }

            // Bug 4669
            if (e.ExceptionObject is IOException)
            {
                DBG.INFO("ClientShell::CurrentDomain_UnhandledException() - IOException: " + e.ExceptionObject.ToString());
                return;
            }

            // Bug 4997
            if (e.ExceptionObject is ObjectDisposedException)
            {
                DBG.INFO("ClientShell::CurrentDomain_UnhandledException() - ObjectDisposed exception: Trying to access a non-existent item");
                return;
            }

            // Bug 5021
            if (e.ExceptionObject is BadImageFormatException || e.ExceptionObject is AccessViolationException)
            {
                DBG.INFO("ClientShell::CurrentDomain_UnhandledException() - " + e.ExceptionObject.ToString());

                // Produce a message box to the user to indicate something bad has happened.  The product may
                // not be working because of an install problem.  If so, then someone needs to fix it.

                try
                {
                    string productName = Path.GetFileName(Path.GetDirectoryName(Application.ExecutablePath));
                    try
                    {
                        productName = Branding.Instance.GetName(Branding.NameType.Gartelix);
                    }
                    catch
                    {
                        // eat branding exception
                    }

                    string verifyAllBackups = resourcesFormStrings.GetString("VerifyAllBackups.Text");
                    string productErrorMessage = String.Format(resourcesFormStrings.GetString("FileWatcherErrorMsg.Text"), productName, verifyAllBackups);
                    MsgBox.ShowMsg(null, resourcesFormStrings.GetString("ErrorOccured.Text"), productErrorMessage, MsgBox.MsgIcons.Warning, MsgBox.MsgButtons.OK);
                }
                catch
                {
                    // eat possible exceptions
                }
            }

            // Bugs with error reports that do not get sent should not stop our app.  
            // The user started the app not to send an error report...
            ErrorReportForm errorReport;
            try
            {
                errorReport = new ErrorReportForm((Exception)e.ExceptionObject);
                DialogResult result = errorReport.ShowDialog(null);
                if (result == DialogResult.OK)
                {
                    Cursor.Current = Cursors.WaitCursor;

                    errorReport.Report.UserDescription = errorReport.Report.Description;
                    DBG.VERBOSE("ClientShell::CurrentDomain_UnhandledException() - Sending error report - " + String.Format("User description = {0}", String.IsNullOrEmpty(errorReport.Report.UserDescription) ? "<none>" : errorReport.Report.UserDescription));
                    errorReport.Report.Submit();
                    Cursor.Current = Cursors.Default;
                }
            }
            catch
            {
                DBG.ERROR("### ClientShell::CurrentDomain_UnhandledException() - Unable to send error report");
            }
            finally
            {
                errorReport = null;
            }
            #endregion
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the client facacde object.
        /// </summary>
        public IGartelixClientFacade Facade
        {
            #region public IGartelixClientFacade Facade
            get
            {
                return mFacade;
            }
            #endregion
        }

        /// <summary>
        /// Gets a settings instance representing the client configuration settings.
        /// </summary>
        public Settings BackupSettings
        {
            #region public Settings BackupSettings
            get
            {
                return mBackupSettings;
            }
            #endregion
        }

        /// <summary>
        /// Gets a settings instance representing the client user configuration settings.
        /// </summary>
        public Settings UserSettings
        {
            #region public Settings UserSettings
            get
            {
                return mUserSettings;
            }
            #endregion
        }

        #endregion
        #region Windows Native Methods

        [DllImport("msvcrt.dll")] private static extern int _controlfp(int IN_New, int IN_Mask);
        private const int _MCW_EW = 0x0008001F;
        private const int _EM_INVALID = 0x00000010;

        #endregion

        #region Abstracts

        /// <summary>
        /// Create the main window for the client shell client.
        /// </summary>
        /// <param name="args">Command line arguments as passed to this program.</param>
        /// <returns>A form.</returns>
        protected abstract Form CreateMainWindow(string[] args);

        #endregion

        #region Members

        /// <summary>
        /// A facade allowing direct access outside process.
        /// This allows us to simplify the interface to remote
        /// code. Each expanded local client gets it's own facade.
        /// </summary>
        protected IGartelixClientFacade mFacade;

        /// <summary>
        /// Various settings.
        /// </summary>
        private Settings mBackupSettings;

        /// <summary>
        /// More settings.
        /// </summary>
        private Settings mUserSettings;

        #endregion
    }
}
