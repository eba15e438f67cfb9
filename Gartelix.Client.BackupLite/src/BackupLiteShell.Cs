using System;
using System.Reflection;
using System.Resources;
using System.Security.Permissions;
using System.Threading;
using System.Windows.Forms;
using Gartelix.Client.BackupLite;
using Gartelix.Client.UI;
using Gartelix.Client.UI.SplashPages;
using Tanagra.Interop;
using Tanagra.Utility;

namespace Gartelix.Client.BackupLite
{
	/// <summary>
	/// This is the main client shell for all of the front-end UI for Gartelix Backup.  This singleton launches in 
	/// the main entry point and is the parent of all of the forms and elements of the front-end process.  
	/// </summary>
	[PermissionSet(SecurityAction.LinkDemand, Name = "FullTrust")]
	public class BackupLiteShell : ClientShell
	{

		/// <summary>
		/// Singleton.  The single instance for the Backup client.  There is no need for wireup or configuration in
		/// the Main() method because as soon as the class is referenced, this is run.  The Run() method is the only entry 
		/// point outside of the class for anything in the app.
		/// </summary>
		public static readonly BackupLiteShell Instance = new BackupLiteShell();

		protected BackupLiteShell()
		{
		}

		/// <summary>
		/// Main entry point of the application
		/// </summary>
		[STAThread]
		private static void Main(string[] args)
		{
			try
			{
				//Make sure the UI thread has a name, which is handy for Watson reports
				if (string.IsNullOrEmpty(Thread.CurrentThread.Name))
					Thread.CurrentThread.Name = "BackupLiteShell";

				DBG.INFO("BackupLiteShell::Main() - BackupLiteShell launched");

				//Launch the backup shell
				BackupLiteShell.Instance.Run(args);
			}
			catch (Exception caughtEx)
			{
				try
				{
					MsgBox.ShowMsg(null,
						string.Format(resourcesFormStrings.GetString("LaunchErrorCaption.Text"), ProductName),
						string.Format(resourcesFormStrings.GetString("LaunchErrorMsg.Text"), ProductName),
						MsgBox.MsgIcons.Error,
						MsgBox.MsgButtons.OK);

					//Log it
					DBG.ERROR("### BackupLiteShell::Main() - Error launching app " + caughtEx.ToString());
				}
				catch
				{ }
			}
		}

        /// <summary>
        /// create the main window
        /// </summary>
        /// <returns></returns>
        protected override Form CreateMainWindow(string[] args)
        {
            return new BackupLiteMonitorShell(args)
            {
                ShowSplashForm = ShowSplashScreen,
                CloseSplashForm = CloseSplashScreen,
                OnSetStatusToSplashWindow = SetSplashStatusMessage,
                OnSetPercentageToSplashWindow = SetSplashPercentage
            };
        }

		#region SplashScreen
		#region Static Memebers

		private static BackupSplashForm mSplashForm = null;
		private static Thread mSplashFormThread = null;
		private static readonly object SplashFormLockObject = new object();

		private static void ShowSplashScreen()
		{
			if (mSplashForm != null)
				return;

            mSplashFormThread = new Thread(ShowSplashForm);
            mSplashFormThread.IsBackground = true;
            mSplashFormThread.SetApartmentState(ApartmentState.STA);
            mSplashFormThread.Start();
		}

		private static void ShowSplashForm()
		{
		    lock (SplashFormLockObject)
		    {
		        mSplashForm = new BackupSplashForm();
		    }

            Application.Run(mSplashForm);
		}

		private static void CloseSplashScreen()
		{
			lock (SplashFormLockObject)
			{
				try
				{
					if (mSplashForm != null)
					{
						mSplashForm.CloseForm();
						mSplashForm = null;
						mSplashFormThread = null;
					}
				}
				catch { }
			}
		}

		private static void SetSplashStatusMessage(string message, int current, int total)
		{
		    lock (SplashFormLockObject)
		    {
		        try
		        {
		            if (mSplashForm != null && !mSplashForm.IsDisposed)
		            {
		                if (mSplashForm.InvokeRequired)
		                {
		                    mSplashForm.Invoke((MethodInvoker) delegate() { mSplashForm.OnSetStatusMessage(message, current, total); });
		                }
		                else
		                {
		                    mSplashForm.OnSetStatusMessage(message, current, total);
		                }
		            }
		        }
		        catch { }
		    }
		}

		private static void SetSplashPercentage(int current, int total)
		{
		    lock (SplashFormLockObject)
		    {
		        try
		        {
		            if (mSplashForm != null && !mSplashForm.IsDisposed)
		            {
		                if (mSplashForm.InvokeRequired)
		                {
		                    mSplashForm.Invoke((MethodInvoker) delegate() { mSplashForm.OnSetPercentage(current, total); });
		                }
		                else
		                {
		                    mSplashForm.OnSetPercentage(current, total);
		                }
		            }
		        }
		        catch{}
		    }
		}
		#endregion
		#endregion
    }
}
