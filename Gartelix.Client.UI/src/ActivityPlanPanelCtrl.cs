/*
 * Shows the live state of one backup plan in a small panel and passes a snapshot of that state to
 * whoever subscribes to OnUpdateGuiNotify. Initialize loads the localized texts, hooks the
 * controller's processing and destination events, and fills in the plan name and destination. The
 * Load event then starts a 500 ms timer, and each tick calls UpdateView. UpdateView polls the
 * controller for status, queue and storage figures, rewrites the labels and raises the snapshot
 * event, but only while ActivePanel is true. The controller event handlers only record the current
 * file, its progress and whether the destination is reachable. UpdateView reads those fields on
 * its next tick.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Resources;
using System.Reflection;
using System.Web;

using Tanagra.DataClad;
using Tanagra.DataClad.Providers;
using Tanagra.DataClad.Providers.ResultCodes;
using Tanagra.DataClad.Utility;
using Tanagra.Utility;

namespace Gartelix.Client.UI
{
	/// <summary>
	/// Summary description for ActivityPlanPanelCtrl.
	/// </summary>
	[System.Security.Permissions.PermissionSet( System.Security.Permissions.SecurityAction.LinkDemand, Name="FullTrust" )]
	[System.Security.Permissions.PermissionSet( System.Security.Permissions.SecurityAction.InheritanceDemand, Name="FullTrust" )]
	public class ActivityPlanPanelCtrl : System.Windows.Forms.UserControl
	{
		#region Private Members

		#region Designer Members
		private System.ComponentModel.IContainer	components;
		private System.Windows.Forms.Panel			mBackupPlanPanel;
		private System.Windows.Forms.Label			mFilesBackedUpLabel;
		private System.Windows.Forms.Label			mDestinationDeviceLabel;
		private System.Windows.Forms.Label			mStatusLabel2;
		private System.Windows.Forms.Label			mStatusLabel1;
		private System.Windows.Forms.Label			mFilesPendingLabel;
		private System.Windows.Forms.Label			mBackupPlanNameLabel;
		private System.Windows.Forms.PictureBox		mBackupStatusImage;
		/// <summary>
		/// Drives the polling. Each tick stops it and starts it again after UpdateView has
		/// finished.
		/// </summary>
		private System.Windows.Forms.Timer			mUpdateTimer;
		private System.Windows.Forms.Timer			mFinishedTimer;
		private System.Windows.Forms.ToolTip		mToolTip;
		#endregion

		#region String Members
		// These values are retrieved from the resx file that matches the current user's
		//    locale on this machine...
		private  string mIdleText             			= String.Empty;
		private  string mPendingText          			= String.Empty;
		private  string mVerifyingText        			= String.Empty;
		private  string mBackingUpText        			= String.Empty;
		private  string mUserInterventionText 			= String.Empty;
		private  string mRemainingText        			= String.Empty;
		private  string mNoRemainingText      			= String.Empty;
		private  string mItemText             			= String.Empty;
		private  string mItemsText            			= String.Empty;
		private  string mStoredText           			= String.Empty;
		private  string mFreeText             			= String.Empty;
		private  string mLastUpdateTimeText   			= String.Empty;
		private  string mBackupCompleteText   			= String.Empty;
		private  string mScanningText         			= String.Empty;
		private  string mBackupToText         			= String.Empty;
		private  string mBackupPausedText     			= String.Empty;
		private  string mBackupInProgressText 			= String.Empty;
		private  string mShowSourceText       			= String.Empty;
		private  string mShowDestText         			= String.Empty;
		private  string mPauseText            			= String.Empty;
		private  string mVerifyBackupText     			= String.Empty;
		private  string mStopBackupText       			= String.Empty;
		private  string mChangeFilesText      			= String.Empty;
		private  string mChangeSettingsText   			= String.Empty;
		private  string mRemoveBackupText     			= String.Empty;
		private  string mShowLogText          			= String.Empty;
		private  string mChangePasswordText   			= String.Empty;
		#endregion

		/// <summary>
		/// Set only by Initialize, and only when it is given a non-null controller. UpdateView and
		/// the destination handler return early while it is null.
		/// </summary>
		private IMessageSinkController			mMSC				= null;
		/// <summary>
		/// Maps StatusImage values to the images shown in mBackupStatusImage. It is supplied from
		/// outside through BackupStatusImageList, and UpdateView and ShowLastUpdateTime look images
		/// up in it.
		/// </summary>
		private	Hashtable						mBackupStatusImageList = null;

		#region Current State
		// Available state variables that determine GUI state of Backup Panel
		private UpdateGuiNotifyHandler      mOnUpdateGuiNotify          = null;
		/// <summary>
		/// Set once the completion text and last update time have been shown for the current idle
		/// period, so that later idle ticks leave those labels alone. UpdateView clears it whenever
		/// the status is anything other than Idle.
		/// </summary>
		private bool			            bAlreadyBackupComplete      = false;
		private bool						bAlreadyPausedUntilTime		= false;

		/// <summary>
		/// Last free-space figure read by UpdateView.
		/// </summary>
		private ulong						mDiskFreeSpace				= 0;
		/// <summary>
		/// Status reduced to a single base state. UpdateView writes it on every tick, and the
		/// destination handler may write it between ticks.
		/// </summary>
		private	StatusCode					mCurrentStatusCode;
		/// <summary>
		/// True when the controller reported at least one file error or warning at the last update
		/// that counted them. It is passed on in every snapshot event.
		/// </summary>
		private bool						mbWarningsOrErrors			= false;

		#endregion

		#region Backup Plan Panel Data
		/// <summary>
		/// The Synchronized accessors lock on this instance while adding or removing a handler, so
		/// concurrent subscriptions do not lose each other's delegates.
		/// </summary>
		public event UpdateGuiNotifyHandler OnUpdateGuiNotify
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			add
			{
				mOnUpdateGuiNotify += value;
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			remove
			{
				mOnUpdateGuiNotify -= value;
			}
		}

		/// <summary>
		/// These display fields mirror the labels and are what UpdateView and the finish handler
		/// pass to subscribers. The property setters change only the field, not the visible label.
		/// </summary>
		private string							mPlanName									= String.Empty;
		private string							mFilesPendingText							= String.Empty;
		private Image							mStatusImage								= null;
		private string							mStatusInfo1								= String.Empty;
		private string							mStatusInfo2								= String.Empty;
		private string							mDestinationName							= String.Empty;
		private string							mFilesBackedUpText							= String.Empty;
		/// <summary>
		/// Null until the first processing-begin or progress event arrives. While it is null, an
		/// Executing status shows the controller's progress text instead of a per-file percentage.
		/// </summary>
		private string							mCurrentFile								= null;
		/// <summary>
		/// Percentage from the last progress event. UpdateView displays it only when it is between
		/// 1 and 100, and resets it to 0 after showing 100.
		/// </summary>
		private int								mCurrentFileProgress						= 0;
		private bool							mActivePanel								= false;
		#endregion

		/// <summary>
		/// The MessageSinkController passed in through Initialize.
		/// </summary>
		public IMessageSinkController MessageSinkController
		{ 
			get {return mMSC;}
		}

		#region Properties
		public Hashtable BackupStatusImageList
		{
			set { mBackupStatusImageList = value; }
		}

		public Panel ActivitiyPlanPanel
		{
			get {return mBackupPlanPanel;}
			set {mBackupPlanPanel = value;}
		}

		public string PlanName
		{
			get {return mPlanName;}
			set {mPlanName = value;}
		}

		public string FilesPendingText
		{
			get {return mFilesPendingText;}
			set {mFilesPendingText = value;}
		}

		public Image StatusImage
		{
			get {return mStatusImage;}
			set {mStatusImage = value;}
		}

		public string StatusInfo1
		{
			get {return mStatusInfo1;}
			set {mStatusInfo1 = value;}
		}		
	
		public string StatusInfo2
		{
			get {return mStatusInfo2;}
			set {mStatusInfo2 = value;}
		}

		public string DestinationName
		{
			get {return mDestinationName;}
			set {mDestinationName = value;}
		}

		public string FilesBackedUpText
		{
			get {return mFilesBackedUpText;}
			set {mFilesBackedUpText = value;}
		}

		public bool ActivePanel
		{
			get {return mActivePanel;}
			set {mActivePanel = value;}
		}
		/// <summary>
		/// Returns the same value as ActivePanel. DoUpdateGuiNotify checks it before raising the
		/// event.
		/// </summary>
		public bool IsActivePanel() { return mActivePanel; }
		#endregion
		#endregion
		/// <summary>
		/// Looks up the panel texts in this assembly's FormStrings resources. The language found
		/// depends on the thread's UI culture, which Initialize sets to ci before the lookups.
		/// </summary>
		private System.Resources.ResourceManager resourcesFormStrings = new System.Resources.ResourceManager(
			"Gartelix.Client.UI.FormStrings",
			System.Reflection.Assembly.GetExecutingAssembly() );

		/// <summary>
		/// Culture named by the branding language, created without user overrides. It is used both
		/// for resource lookup and for formatting the last update time.
		/// </summary>
		private System.Globalization.CultureInfo ci = 
			new System.Globalization.CultureInfo( Tanagra.Utility.Branding.Instance.Language, false );
		/// <summary>
		/// Construct a NULL ActivityPlanPanel
		/// </summary>
		public ActivityPlanPanelCtrl()
		{
			InitializeComponent();
		
		}

		#region ActivityPlanPanelCtrl.Initialize
		/// <summary>
		/// Initialize the control for a particular back up plan.
		/// </summary>
		/// <param name="controller"></param>
		public void Initialize( IMessageSinkController controller )
		{
			// Fails at once on a disposed control instead of writing to disposed labels.
			if( this.IsDisposed )
			{
				throw new System.ObjectDisposedException("Object Disposed");
			}

			// Any exception during setup is swallowed without logging, which leaves whatever
			// strings, labels and subscriptions were set before it.
			try
			{
				// Must run before the GetString calls, because GetString without a culture
				// argument uses the current thread's UI culture. This changes the calling thread's
				// culture as a whole, not only for this control.
				System.Threading.Thread.CurrentThread.CurrentUICulture = ci;

				mRemoveBackupText =		resourcesFormStrings.GetString("RemoveBackupPlan.Text");
				mShowLogText =			resourcesFormStrings.GetString("ShowBackupLog.Text");
				mStopBackupText =		resourcesFormStrings.GetString("StopBackup.Text");
				mIdleText =				resourcesFormStrings.GetString("Idle.Text");
				mPendingText =			resourcesFormStrings.GetString("Pending.Text");
				mVerifyingText =		resourcesFormStrings.GetString("Verifying.Text");
				mBackingUpText =		resourcesFormStrings.GetString("BackingUp.Text");
				mRemainingText =		resourcesFormStrings.GetString("Remaining.Text");
				mNoRemainingText =		resourcesFormStrings.GetString("NoRemaining.Text");
				mItemText =				resourcesFormStrings.GetString("Item.Text");
				mItemsText =			resourcesFormStrings.GetString("Items.Text");
				mStoredText =			resourcesFormStrings.GetString("Stored.Text");
				mFreeText =				resourcesFormStrings.GetString("Free.Text");
				mLastUpdateTimeText =	resourcesFormStrings.GetString("LastUpdateTime.Text");
				mBackupCompleteText = resourcesFormStrings.GetString("BackupComplete.Text");
				mScanningText =			resourcesFormStrings.GetString("Scanning.Text");
				mBackupToText =			resourcesFormStrings.GetString("BackupTo.Text");
				mBackupPausedText =		resourcesFormStrings.GetString("BackupIsPaused.Text");
				mBackupInProgressText = resourcesFormStrings.GetString("BackupInProgress.Text");

				// initialize display strings
				mPlanName = string.Empty;
				mFilesPendingText = string.Empty;
				mStatusInfo1 = string.Empty;
				mStatusInfo2 = string.Empty;
				mDestinationName = string.Empty;
				mFilesBackedUpText = string.Empty;

				// Clears all visible labels before the controller supplies fresh values.
				mBackupPlanNameLabel.Text = mPlanName;
				mFilesPendingLabel.Text = mFilesPendingText;
				mStatusLabel1.Text = mStatusInfo1;
				mStatusLabel2.Text = mStatusInfo2;
				mDestinationDeviceLabel.Text = mDestinationName;
				mFilesBackedUpLabel.Text = mFilesBackedUpText;

				// initialize panel
				if( controller != null )
				{
					// After subscribing, these handlers keep the processing and destination fields
					// current between timer ticks.
					mMSC = controller;
					mMSC.OnProcessingBegin += new ProcessingEventHandler(mMSC_OnProcessingBegin);
					mMSC.OnProcessingProgress += new ProcessingProgressEventHandler(mMSC_OnProcessingProgress);
					mMSC.OnStatusChanged += new EngineControllerStatusChangedHandler(mMSC_OnStatusChanged);
					mMSC.OnNotifyDestinationStatus += new MessageSinkControllerNotifyDestinationStatusHandler(mMSC_OnNotifyDestinationStatus);
					mMSC.OnProcessingFinish += new ProcessingEventHandler(mMSC_OnProcessingFinish);
				}

				// The plan name comes from the controller and is also what ToString returns.
				mBackupPlanNameLabel.Text = mPlanName = controller.GetName();
				// Needs mMSC to be set, because it asks the controller for its provider.
				SetDestinationInfo();
			}
			catch(System.Exception)
			{
			}
		}
		#endregion
		//----------------------------------------------------------------------
		#region mMSC_OnProcessingFinish
		private void mMSC_OnProcessingFinish(
			object sender,
			Tanagra.DataClad.ProcessingEventArgs args )
		{
			try
			{
				// A cancelled backup is only logged. The snapshot below is raised for every
				// result.
				ResultCode RES = args.Result;
				if( RES == ResultCode.CancelBackup  )
				{
					DBG.VERBOSE( "ActivityPlanPanel::mMSC_OnProcessingFinish() - Nothing to do for " +
						Path.GetFileName( args.File ) );
				}

				// Reports the plan as Idle at 100 percent, with fresh per-type counts, sizes and
				// free space from the controller. The text fields keep the values from the last
				// UpdateView.
				DoUpdateGuiNotify( new BackUpActivityEventArgs(
					mbDestinationAvail,
					mbWarningsOrErrors,
					StatusCode.Idle,
					mPlanName,
					mFilesPendingText,
					100,
					mStatusInfo1,
					mStatusInfo2,
					mFilesBackedUpText,
					mMSC.GetBackedUpFileTypeCount(),
					mMSC.GetBackedUpFileTypeSize(),
					mMSC.GetFreeSpace()));
			}
			catch( System.Exception x )
			{
				DBG.ERROR( x.ToString());
			}
		}
		#endregion
		#region DoUpdateGuiNotify
		/// <summary>
		/// Raises the snapshot only for the active panel. An inactive panel still refreshes its own
		/// labels in UpdateView but notifies no one.
		/// </summary>
		private void DoUpdateGuiNotify( BackUpActivityEventArgs eventArgs )
		{
			if( this.IsActivePanel() )
			{
				mOnUpdateGuiNotify( this,eventArgs );
			}
		}
		#endregion
		#region SetCurrentStatusImage
		/// <summary>
		/// Shows the Complete image and keeps it in mStatusImage. It does nothing until an image
		/// table has been supplied.
		/// </summary>
		private void SetCurrentStatusImage( )
		{
			if( mBackupStatusImageList != null )
			{
				mBackupStatusImage.Image = mStatusImage =
					(Image)mBackupStatusImageList[ Gartelix.Client.UI.StatusImage.Complete ];
			}
		}
		#endregion

		#region Message Sink controller Event handlers
		private void mMSC_OnProcessingBegin( 
			object sender,
			Tanagra.DataClad.ProcessingEventArgs args )
		{
			DBG.VERBOSE( "OnlineActivityPanelCtrl::mMSC_OnProcessingBegin() - Processing began on " + args.File );
			// Recording the file makes the next Executing tick show per-file progress instead of
			// the progress text.
			mCurrentFile = args.File;
		}
	
		#region mMSC_OnProcessingProgress

		private void mMSC_OnProcessingProgress(
			object sender,
			Tanagra.DataClad.ProcessingProgressEventArgs args )
		{
			// Only stores values; UpdateView turns them into label text on the next timer tick.
			mCurrentFile = args.File;
			mCurrentFileProgress = args.Progress;
			Console.WriteLine( string.Format( "mMSC_OnProcessingProgress: {0} {1} ", mCurrentFile, mCurrentFileProgress ) );
		}
		#endregion

		private void mMSC_OnStatusChanged(
			object sender,
			Tanagra.DataClad.EngineControllerStatusChangedEventArgs args )
		{
		}


		#region mMSC_OnNotifyDestinationStatus
		/// <summary>
		/// Starts true. Only the destination handler below changes it, and it is passed in every
		/// snapshot event.
		/// </summary>
		private bool	mbDestinationAvail	= true;
		private void mMSC_OnNotifyDestinationStatus(
			object sender,
			NotifyDestinationStatusEventArgs args )
		{
			if( mMSC == null )
			{
				return;
			}

			// Copies the controller status for Idle, Paused and Executing only. Any other status
			// leaves mCurrentStatusCode as it was.
			switch( mMSC.GetStatus() )
			{
				case StatusCode.Idle:
					mCurrentStatusCode = StatusCode.Idle;
					break;
					
				case StatusCode.Paused:
					mCurrentStatusCode = StatusCode.Paused;
					break;

				case StatusCode.Executing: 
					mCurrentStatusCode = StatusCode.Executing;
					break;
			}
			switch( args.Status )
			{
				case NotifyDestinationStatusEventArgs.State.Unavailable:
					{
						// Only the first Unavailable notice after being available tries to
						// reconnect, and the result of that attempt sets the flag. While the flag
						// is false, further Unavailable notices are ignored.
						if( !mbDestinationAvail )
						{
							return;
						}
						mbDestinationAvail = mMSC.GetProvider().Connect();
						break;
					}

				case NotifyDestinationStatusEventArgs.State.Available:
					{
						// An Available notice only turns a false flag back to true; repeated
						// notices change nothing.
						if( mbDestinationAvail == true )
						{
							return;
						}
						mbDestinationAvail = true;
						break;
					}
			}
		}
		#endregion

		#endregion
		#region private void SetDestinationInfo()
		/// <summary>
		/// Reads the provider's "dest" setting. A null or empty value leaves the destination label
		/// unchanged. The value Online is shown as it is. Anything else is treated as a drive and
		/// shown as its volume label followed by its free space in parentheses, formatted by
		/// BytesToKBMBGB. A trailing space is added in both cases.
		/// </summary>
		private void SetDestinationInfo()
		{
			Tanagra.DataClad.Providers.IProvider provider = mMSC.GetProvider();
			System.Collections.Hashtable config = provider.GetConfig();
			string backupDrive = (string)config["dest"];
			if( backupDrive != null && backupDrive != String.Empty )
			{
				if( backupDrive == "Online" )
				{
					mDestinationDeviceLabel.Text = mDestinationName = String.Format( "{0} ", backupDrive );
				}
				else
				{
					// Get the backup drive name and available space.
					MDriveInfo driveInfo = new MDriveInfo( backupDrive );
					mDestinationDeviceLabel.Text = mDestinationName = String.Format(
						"{0} ({1}) ",
						driveInfo.Label, 
						Tanagra.Utility.Formatter.Instance.BytesToKBMBGB( driveInfo.FreeSpace ) );
				}
			}
		}
		#endregion

		#region Component Designer generate code

		#region Dispose( bool disposing )
		/// <summary>
		/// Disposing the designer container also disposes both timers and the tooltip, which were
		/// created with it. The base control disposes the child panel and labels.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#endregion

		/// <summary>
		/// Designer layout: sizes and positions come from the control's resources. The behavior
		/// wired here is the 500 ms update timer's Tick handler and the Load handler that starts
		/// the timer.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ActivityPlanPanelCtrl));
			this.mBackupPlanPanel = new System.Windows.Forms.Panel();
			this.mBackupStatusImage = new System.Windows.Forms.PictureBox();
			this.mFilesBackedUpLabel = new System.Windows.Forms.Label();
			this.mDestinationDeviceLabel = new System.Windows.Forms.Label();
			this.mStatusLabel2 = new System.Windows.Forms.Label();
			this.mStatusLabel1 = new System.Windows.Forms.Label();
			this.mFilesPendingLabel = new System.Windows.Forms.Label();
			this.mBackupPlanNameLabel = new System.Windows.Forms.Label();
			this.mUpdateTimer = new System.Windows.Forms.Timer(this.components);
			this.mFinishedTimer = new System.Windows.Forms.Timer(this.components);
			this.mToolTip = new System.Windows.Forms.ToolTip(this.components);
			this.mBackupPlanPanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.mBackupStatusImage)).BeginInit();
			this.SuspendLayout();
			// 
			// mBackupPlanPanel
			// 
			this.mBackupPlanPanel.BackColor = System.Drawing.Color.White;
			this.mBackupPlanPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.mBackupPlanPanel.Controls.Add(this.mBackupStatusImage);
			this.mBackupPlanPanel.Controls.Add(this.mFilesBackedUpLabel);
			this.mBackupPlanPanel.Controls.Add(this.mDestinationDeviceLabel);
			this.mBackupPlanPanel.Controls.Add(this.mStatusLabel2);
			this.mBackupPlanPanel.Controls.Add(this.mStatusLabel1);
			this.mBackupPlanPanel.Controls.Add(this.mFilesPendingLabel);
			this.mBackupPlanPanel.Controls.Add(this.mBackupPlanNameLabel);
			resources.ApplyResources(this.mBackupPlanPanel, "mBackupPlanPanel");
			this.mBackupPlanPanel.Name = "mBackupPlanPanel";
			// 
			// mBackupStatusImage
			// 
			resources.ApplyResources(this.mBackupStatusImage, "mBackupStatusImage");
			this.mBackupStatusImage.Name = "mBackupStatusImage";
			this.mBackupStatusImage.TabStop = false;
			// 
			// mFilesBackedUpLabel
			// 
			resources.ApplyResources(this.mFilesBackedUpLabel, "mFilesBackedUpLabel");
			this.mFilesBackedUpLabel.Name = "mFilesBackedUpLabel";
			// 
			// mDestinationDeviceLabel
			// 
			resources.ApplyResources(this.mDestinationDeviceLabel, "mDestinationDeviceLabel");
			this.mDestinationDeviceLabel.Name = "mDestinationDeviceLabel";
			// 
			// mStatusLabel2
			// 
			resources.ApplyResources(this.mStatusLabel2, "mStatusLabel2");
			this.mStatusLabel2.Name = "mStatusLabel2";
			// 
			// mStatusLabel1
			// 
			resources.ApplyResources(this.mStatusLabel1, "mStatusLabel1");
			this.mStatusLabel1.Name = "mStatusLabel1";
			// 
			// mFilesPendingLabel
			// 
			resources.ApplyResources(this.mFilesPendingLabel, "mFilesPendingLabel");
			this.mFilesPendingLabel.Name = "mFilesPendingLabel";
			// 
			// mBackupPlanNameLabel
			// 
			resources.ApplyResources(this.mBackupPlanNameLabel, "mBackupPlanNameLabel");
			this.mBackupPlanNameLabel.Name = "mBackupPlanNameLabel";
			// 
			// mUpdateTimer
			// 
			this.mUpdateTimer.Interval = 500;
			this.mUpdateTimer.Tick += new System.EventHandler(this.mUpdateTimer_Tick);
			// 
			// mFinishedTimer
			// 
			this.mFinishedTimer.Interval = 5000;
			// 
			// mToolTip
			// 
			this.mToolTip.AutomaticDelay = 0;
			this.mToolTip.AutoPopDelay = 3000;
			this.mToolTip.InitialDelay = 0;
			this.mToolTip.ReshowDelay = 0;
			// 
			// ActivityPlanPanelCtrl
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.White;
			this.Controls.Add(this.mBackupPlanPanel);
			this.Name = "ActivityPlanPanelCtrl";
			this.Load += new System.EventHandler(this.ActivityPlanPanelCtrl_Load);
			this.mBackupPlanPanel.ResumeLayout(false);
			this.mBackupPlanPanel.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.mBackupStatusImage)).EndInit();
			this.ResumeLayout(false);
		}
		#endregion

		#region To_String
		public override string ToString()
		{
			// Converting the control to text gives the plan name, which stays empty until
			// Initialize has run.
			return mPlanName;
		}
		#endregion

		#region Timer Functions
		public void StartUIUpdateTimer()
		{
			// Starts the polling. From then on, each tick restarts the timer itself.
			mUpdateTimer.Start();
		}
		#endregion

		#region UpdateView

		#region ActivityPlanPanelCtrl_Load
		private void ActivityPlanPanelCtrl_Load(object sender, System.EventArgs e)
		{
			StartUIUpdateTimer();
		}
		#endregion
		#region mUpdateTimer_Tick
		private void mUpdateTimer_Tick(object sender, System.EventArgs e)
		{
			try
			{
				// Stopping first keeps ticks from piling up while UpdateView runs. Restarting
				// afterwards means the 500 ms interval counts from the end of each update.
				mUpdateTimer.Stop();
				this.UpdateView();
				// delay new update call for 500ms after this method completes
				if( mUpdateTimer != null )
				{
					mUpdateTimer.Start();
				}
			}
			catch(System.Exception x)
			{
				// If UpdateView throws, including for a disposed control, Start is skipped and
				// polling stops until StartUIUpdateTimer is called again.
				if( x is System.ObjectDisposedException )
				{
					DBG.WARNING(
						"*** ActivityPlanPanelCtrl::mUpdateTimer_Tick() - object disposed.");
				}
				else
				{
					DBG.WARNING(
						"*** ActivityPlanPanelCtrl::mUpdateTimer_Tick()" + 
						" - " + x.ToString());
				}
			}
		}
		#endregion
		#region UpdateView
		/// <summary>
		/// Update the View for the GUI.
		/// </summary>
		public void UpdateView()
		{
			if( this.IsDisposed )
			{
				throw new System.ObjectDisposedException("Object Disposed");
			}

			if( mMSC == null )
			{
				DBG.ERROR("### ActivityPlanPanelCtrl::UpdateView() - Aborting update because MessageSinkController is null");
				return;
			}
			// Updates run only on the UI thread. A call from another thread is logged and dropped
			// rather than marshaled.
			if( InvokeRequired )
			{
				DBG.ERROR("### ActivityPlanPanelCtrl::UpdateView() - UpdateView called on non-UI thread");
				return;
			}

			try
			{
				// Get the pending file count and bytes.
				QueueStats status = mMSC.GetPendingQueueStats();
				// The pending count and bytes feed the remaining-items line at the end of this
				// method.
				long backupPlanCount = status.count;
				ulong backupPlanBytes = status.bytes;

				int backupPlanCompleted = mMSC.GetBackedUpCount();
				ulong bytesUsed = 0L;
				ulong bytesFree = 0L;
				//
				// Get the backup file count and bytes.
				bytesUsed = mMSC.GetUsedSpace();
				// Free space is stored in mDiskFreeSpace and also sent with the snapshot.
				bytesFree = mDiskFreeSpace = mMSC.GetFreeSpace();

				StatusCode status1 = mMSC.GetStatus();
				Hashtable backedUpFileSummary = mMSC.GetBackedUpFileTypeCount();
				Hashtable backedUpFileBytes = mMSC.GetBackedUpFileTypeSize();
				int backupErrorCount = mMSC.GetFileErrorCount();
				int backupWarningCount = mMSC.GetFileWarningCount();
				bool bShowStatusMessage = false;
				//
				// Get the current progress file.
				// Used for Backup Plan Progress Panel
				//
				string currentProgressFile = mMSC.GetCurrentProgress();
				
				// Clears all bits outside these base states, so the switch compares only them. A
				// value that matches no single case falls to default.
				mCurrentStatusCode = status1 & ( StatusCode.Error
					| StatusCode.Paused
					| StatusCode.Disabled
					| StatusCode.Executing
					| StatusCode.Idle
					| StatusCode.Pending
					| StatusCode.Aborted );

				// Leaving Idle re-arms the completion message for the next idle period.
				if( mCurrentStatusCode != StatusCode.Idle )
				{
					bAlreadyBackupComplete = false;
				}

				// The Disabled and Aborted cases set this to false, so the warnings flag keeps its
				// last value through those states.
				bool bUpdateWarningsOrErrors = true;

				switch(mCurrentStatusCode)
				{
					// Error is shown exactly like Paused, with the paused text and the warning
					// image.
					case StatusCode.Error:
					case StatusCode.Paused:
						mStatusLabel1.Text = mBackupPausedText;
						mBackupStatusImage.Image = (Image)mBackupStatusImageList[ Gartelix.Client.UI.StatusImage.Warning ];
						break;

					case StatusCode.Pending:
						// A non-empty progress text takes precedence over the friendly status
						// text.
						if( currentProgressFile != null && currentProgressFile.Length > 0 )
						{
							bShowStatusMessage = ShowStatusMessage( currentProgressFile );
						}
						else
						{
							// Falls back to the pending text when the formatter returns nothing
							// for this status.
							mStatusLabel1.Text = StatusCodeFormatter.ToFriendlyString( status1, true );
							if( mStatusLabel1.Text == String.Empty )
							{
								mStatusLabel1.Text = mPendingText;
							}
						}
						break;

					case StatusCode.Idle:
						if( currentProgressFile != null && currentProgressFile.Length > 0 )
						{
							bShowStatusMessage = ShowStatusMessage( currentProgressFile );
						}
						else
						{
							string idleStatusText = StatusCodeFormatter.ToFriendlyString( status1, true );
							// Only the plain idle text counts as finished. The first such tick
							// shows the completion text and last update time; later ticks leave
							// those labels unchanged.
							if( idleStatusText.Equals( mIdleText ) )
							{
								if( !bAlreadyBackupComplete )
								{
									ShowBackupComplete();
								}
							}
							else
							{
								mStatusLabel1.Text = idleStatusText;
								if( mStatusLabel1.Text == String.Empty )
								{
									mStatusLabel1.Text = mIdleText;
								}
							}
						}
						break;

					case StatusCode.Disabled:
						// Shows the controller's progress text if there is one; otherwise the
						// label keeps its previous text.
						if( currentProgressFile != null && currentProgressFile != string.Empty )
						{
							mStatusLabel1.Text = currentProgressFile;
						}
						bUpdateWarningsOrErrors = false;
						break;

					case StatusCode.Aborted:
						{
							string abortedStatusText = StatusCodeFormatter.ToFriendlyString( status1, true );
							// Each tick adds " ." while the label still begins with the aborted
							// text. For example, a 7-character text grows to 9, 11 and so on. Once
							// the label reaches 70 characters, or holds other text, it is reset to
							// the aborted text, which animates the line.
							if( mStatusLabel1.Text.StartsWith( abortedStatusText ) && mStatusLabel1.Text.Length < 70 )
							{
								mStatusLabel1.Text += " .";
							}
							else
							{
								mStatusLabel1.Text = abortedStatusText;
							}
							bUpdateWarningsOrErrors = false;
						}
						break;

					case StatusCode.Executing:
						if( mCurrentFile != null )
						{
							mStatusLabel1.Text = mBackupInProgressText;
							mBackupStatusImage.Image = (Image)mBackupStatusImageList[
								Gartelix.Client.UI.StatusImage.BackingUp ];
						
							// For example, file C:\docs\a.txt at 42 gives "a.txt 42%". At 100,
							// progress is reset to 0, so the line is not rewritten until a new
							// progress event arrives.
							if( mCurrentFileProgress > 0 && mCurrentFileProgress <= 100 )
							{
								mStatusInfo2 = string.Format("{0} {1}%",
									System.IO.Path.GetFileName( mCurrentFile ),
									mCurrentFileProgress);
								mStatusLabel2.Text = mStatusInfo2;
								if( mCurrentFileProgress == 100 )
								{
									mCurrentFileProgress = 0;
								}
							}
						}
						else
						{
							// With no file recorded yet, the controller's progress text is shown
							// instead. ShowStatusMessage also accepts a null text.
							bShowStatusMessage = ShowStatusMessage( currentProgressFile );
						}
						break;

					default:
						mStatusLabel1.Text = StatusCodeFormatter.ToFriendlyString(
							status1, true );
						if( mStatusLabel1.Text == String.Empty )
						{
							mStatusLabel1.Text = mPendingText;
						}
						break;

				}

				if( bUpdateWarningsOrErrors )
				{
					if( backupErrorCount > 0 || backupWarningCount > 0 )
					{
						mbWarningsOrErrors = true;
					}
					else
					{
						mbWarningsOrErrors = false;
					}
				}

				// After a progress message, subscribers get the progress text cut to 40 characters
				// in place of the pending text, and the scanning text with an ellipsis as the
				// first status line.
				if( bShowStatusMessage == true )
				{
					DoUpdateGuiNotify( new BackUpActivityEventArgs(
						mbDestinationAvail,
						mbWarningsOrErrors,
						mCurrentStatusCode,
						mPlanName,
						this.TrimString( currentProgressFile, 40 ),
						mCurrentFileProgress,
						mScanningText + " ...",
						mStatusLabel2.Text,
						mFilesBackedUpText,
						backedUpFileSummary,
						backedUpFileBytes,
						bytesFree));
				}
				else
				{
					DoUpdateGuiNotify( new BackUpActivityEventArgs(
						mbDestinationAvail,
						mbWarningsOrErrors,
						mCurrentStatusCode,
						mPlanName,
						mFilesPendingText,
						mCurrentFileProgress,
						mStatusLabel1.Text,
						mStatusLabel2.Text,
						mFilesBackedUpText,
						backedUpFileSummary,
						backedUpFileBytes,
						bytesFree));
				}

				// For example, 3 pending items with nonzero bytes fill mRemainingText with the
				// count, the plural item word and the size in parentheses. A count of 1 uses the
				// singular word, and zero bytes leave the size part empty.
				if( backupPlanCount > 0 )
				{
					StringBuilder filesPendingTextStr = new StringBuilder();
					filesPendingTextStr.AppendFormat(string.Format(
						mRemainingText,
						string.Format( backupPlanCount.ToString(),"n"),
						backupPlanCount==1L?mItemText:mItemsText,
						(backupPlanBytes==0L?
						string.Empty	:
						string.Format("({0})",Formatter.Instance.BytesToKBMBGB( backupPlanBytes ) )
						)));
					mFilesPendingLabel.Text = mFilesPendingText = filesPendingTextStr.ToString();
					mFilesPendingLabel.Visible = true;
				}
				else
				{
					// With nothing pending, the label shows mNoRemainingText and its visibility is
					// left unchanged.
					mFilesPendingLabel.Text = mFilesPendingText = mNoRemainingText;
				}

				StringBuilder filesBackedUpText = new StringBuilder();
				// Fills the stored line the same way, using the backed-up count and the used
				// bytes.
				filesBackedUpText.AppendFormat(string.Format(mStoredText, 
					string.Format( backupPlanCompleted.ToString(),"n"),
					backupPlanCompleted==1?mItemText:mItemsText,
					(bytesUsed==0L?
					string.Empty:
					string.Format("({0})",Formatter.Instance.BytesToKBMBGB( bytesUsed ) )
					)));
				mFilesBackedUpLabel.Text = mFilesBackedUpText = filesBackedUpText.ToString();
			}
			catch( System.Exception )
			{
			}
		}
		#endregion

		private bool ShowStatusMessage( string message )
		{
			bool isMessageConverted = false;
			// The length check makes Substring(1) safe and requires a drive path such as C:\x to
			// have at least one character after the backslash.
			if( message != null && message.Length > 3 &&
				(message.StartsWith(mScanningText) ||
				message.Substring(1).StartsWith(":\\")) )
			{
				if( message.Substring(1).StartsWith(":\\") )
				{
					// A bare drive path gets the scanning text in front. Text that already begins
					// with the scanning text is shown as it is.
					mStatusLabel1.Text = mScanningText + " " + message;
				}
				else
				{
					mStatusLabel1.Text = message;
				}
				isMessageConverted = true;
			}
			else
			{
				mStatusLabel1.Text = message;
				isMessageConverted = true;
			}
			// Long messages are cut to 40 characters plus an ellipsis so they fit the label.
			mStatusLabel1.Text = TrimString( mStatusLabel1.Text, 40 );

			// Every path sets the flag, so callers always get true, including for a null message.
			return isMessageConverted;
		}
		/// <summary>
		/// If the string has at least position characters, it is cut to exactly position characters
		/// and "..." is added. For example, a 45-character string with position 40 becomes 43
		/// characters, and a 40-character string also gains the ellipsis. Null, empty and shorter
		/// strings come back unchanged.
		/// </summary>
		private string TrimString( string str, int position )
		{
			if( !string.IsNullOrEmpty( str ) && str.Length >= position )
			{
				return str.Remove( position ) + "...";
			}
			return str;
		}

		#region ShowBackupComplete
		private void ShowBackupComplete()
		{
			mStatusLabel1.Text = mBackupCompleteText;
			// The flag becomes true only if a last update time was found. Without one, the
			// completion text is rewritten on every idle tick.
			bAlreadyBackupComplete = ShowLastUpdateTime();
		}
		#endregion
		#region ShowLastUpdateTime
		private bool ShowLastUpdateTime()
		{
			bool result = false;
			// The setting is read per message sink, using the controller's sink id as the key,
			// with an empty default.
			string lastUpdateStr = Tanagra.Utility.InstanceManager.Instance.GetSettingStr(
				mMSC.GetMessageSinkId().ToString(),
				"Instance",
				"LastUpdateTime",
				String.Empty );

			if( lastUpdateStr != string.Empty )
			{
				try
				{
					// The stored text is parsed as an invariant-culture date and shown in the
					// branding culture's general date and time format.
					System.DateTime lastUpdateDate = System.Convert.ToDateTime( 
						lastUpdateStr,
						System.Globalization.CultureInfo.InvariantCulture );
					mStatusLabel2.Text = lastUpdateDate.ToString( "G", ci );
				}
				catch
				{
					// Text that cannot be parsed is shown as it is stored, and still counts as
					// found.
					mStatusLabel2.Text = lastUpdateStr;
				}

				result = true;
				// The Complete image appears only when a last update time exists.
				mBackupStatusImage.Image = (Image)mBackupStatusImageList[ Gartelix.Client.UI.StatusImage.Complete ];
			}
			return result;
		}
		#endregion

		#endregion
	}
}
