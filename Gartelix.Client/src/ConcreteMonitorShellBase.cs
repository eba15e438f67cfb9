/*
 * Supplies a concrete MonitorShellBase whose overrides shown here have empty bodies or return
 * fixed values, so code in the base class can run with no window, menu, message box or controller
 * attached. The only state is a string behind AbstractProperty, which no other member here reads
 * or changes, and no call order is required.
 */
using System;
using System.Windows.Forms;

using Gartelix.Client;

namespace Gartelix.Client
{
	/// <summary>
	/// Internal, so only code in this assembly can create it.
	/// </summary>
	internal class ConcreteMonitorShellBase : MonitorShellBase
	{
		/// <summary>
		/// Holds null until AbstractProperty is first assigned.
		/// </summary>
		string _abstractProperty;

		#region AbstractProperty
		/// <summary>
		/// Returns whatever was last assigned, with no checks; null and empty strings pass through
		/// unchanged.
		/// </summary>
		public override string AbstractProperty
		{
			get
			{
				return _abstractProperty;
			}
			set
			{
				_abstractProperty = value;
			}
		}
		#endregion
		/// <summary>
		/// Empty, so this class attaches nothing to a controller.
		/// </summary>
		protected override void AttachToController()
		{
		}
		#region MessageSinkController_OnProcessingBegin
		/// <summary>
		/// This handler and the processing, status, notification, error and destination handlers
		/// below ignore their sender and arguments.
		/// </summary>
		protected override void MessageSinkController_OnProcessingBegin( object sender, Tanagra.DataClad.ProcessingEventArgs args )
		{
		}
		#endregion
		#region MessageSinkController_OnProcessingProgress
		protected override void MessageSinkController_OnProcessingProgress( object sender, Tanagra.DataClad.ProcessingProgressEventArgs args )
		{
		}
		#endregion  
		#region MessageSinkController_OnProcessingFinish
		protected override void MessageSinkController_OnProcessingFinish( object sender, Tanagra.DataClad.ProcessingEventArgs args )
		{
		}
		#endregion
		#region MessageSinkController_OnStatusChanged
		protected override void MessageSinkController_OnStatusChanged( object sender, Tanagra.DataClad.EngineControllerStatusChangedEventArgs args )
		{
		}
		#endregion 
		#region MessageSinkController_OnNotifyUser
		protected override void MessageSinkController_OnNotifyUser( object sender, Tanagra.DataClad.Providers.NotifyUserEventArgs args )
		{
		}
		#endregion
		#region msc_OnError
		protected override void msc_OnError( EventArgs msg )
		{
		}
		#endregion 
		#region msc_OnNotifyDestinationStatus
		protected override void msc_OnNotifyDestinationStatus( object sender, Tanagra.DataClad.Providers.NotifyDestinationStatusEventArgs args )
		{
		}
		#endregion 
		#region DoCloseMainWindowFromBalloon
		protected override void DoCloseMainWindowFromBalloon()
		{
		}
		#endregion
		#region CalculateBackOffTime
		protected override DateTime CalculateBackOffTime()
		{
			// Returns the moment of the call, so the back-off time adds no delay.
			return DateTime.Now;
		}
		#endregion 
		#region UpdateMenuOptions()
		protected override void UpdateMenuOptions()
		{
		}
		#endregion
		#region ShowMainWindow
		public override void ShowMainWindow()
		{
		}
		#endregion 
		#region CheckAccount
		protected override void CheckAccount(bool showOnlinePage)
		{
		}
		#endregion 
		#region DoRestoreFiles
		public override void DoRestoreFiles()
		{
		}
		#endregion 
		#region Reactivate
		public override void DoReactivate()
		{
		}
		#endregion
		#region ShowMessage
		protected override DialogResult ShowMessage( string title, string text, Tanagra.Utility.MsgBox.MsgIcons icons, Tanagra.Utility.MsgBox.MsgButtons okButton )
		{
			// Both overloads return Abort without showing anything, so a caller testing for OK
			// takes its non-OK path.
			return DialogResult.Abort;
		}
		protected override DialogResult ShowMessage( string title, string text, Tanagra.Utility.MsgBox.MsgIcons icons, Tanagra.Utility.MsgBox.MsgButtons okButton, Tanagra.Utility.MsgBox.MsgButtons cancelButton )
		{
			return DialogResult.Abort;
		}
		#endregion
		#region UIUpdateAutoDeleteCheck
		protected override void UIUpdateAutoDeleteCheck( bool isChecked )
		{
		}
		#endregion
		#region SetMainMenuSettingsOptions
		public override void SetMainMenuSettingsOptions()
		{
		}
		#endregion
		#region DoUIRefreshRegistrationStatus(bool isRegistered, bool allowUpdates)
		protected override void DoUIRefreshRegistrationStatus( bool isRegistered, bool allowUpdates )
		{
		}
		#endregion
		#region DoUIShowPauseBackupsOption()
		protected override void DoUIShowPauseBackupsOption()
		{
		}
		#endregion
		#region DoUIShowResumeBackupsOption()
		protected override void DoUIShowResumeBackupsOption( bool suspendUntilSystemIdle )
		{
		}
		#endregion
		#region IsUIDIsplayed
		protected override bool IsUIDisplayed()
		{
			// Always reports that no UI is displayed.
			return false;
		}
		#endregion
		#region RegisterQuitMessage
		protected override void RegisterQuitMessage()
		{
		}
		#endregion
		#region GetUIHandle
		protected override IntPtr GetUIHandle()
		{
			// Returns a zero handle because this class creates no window.
			return IntPtr.Zero;
		}
		#endregion
		#region DisplayExpirationNotice
		/// <summary>
		/// Empty, so no expiration notice is ever shown.
		/// </summary>
		protected override void DisplayExpirationNotice()
		{
		}
		#endregion
	}
}
