/*
 * A user control for starting a backup. When the start button is clicked, it reads which file
 * categories are checked on the chart control and pairs them with the destination picked in the
 * destination control. It then raises events for the host to act on. The advanced-options and
 * cancel buttons raise their own events to change views. Fonts and button styles are applied once,
 * on the first Enter.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Windows.Forms;
using Tanagra.Utility;

namespace Gartelix.Client.UI
{
    public partial class CreateBackupCtrl : UserControl
    {
        public event SwitchViewHander OnSwitchViewHander;
        public event CreateBackupHandler OnCreateBackup;
        public event AdvancedOptionsHandler OnAdvancedOptionsHandler;
        public delegate void OnlineBackupInfoHandler();
        public event OnlineBackupInfoHandler ShowOnlineBackupInfo;
       
        /// <summary>
        /// Keys are compared case-insensitively. The same table instance is rewritten on each start
        /// click and then passed to every CreateBackupEventArgs.
        /// </summary>
        private Hashtable mSelectedFileTypes = CollectionsUtil.CreateCaseInsensitiveHashtable();
        /// <summary>
        /// Set after DoBranding has run, so later Enter events skip the restyling.
        /// </summary>
        private bool bBranded = false;

        public CreateBackupCtrl()
        {
            InitializeComponent();
            // Must come after InitializeComponent, which creates mCreateDestinationInfoCtrl.
            InitBackupDestinationPanel();                        
        }

        public DestinationInfoCtrl CreateDestinationInfoCtrl
        {
            get { return mCreateDestinationInfoCtrl; }
            set { }
        }

        private void InitBackupDestinationPanel()
        {
            mCreateDestinationInfoCtrl.DisplayViewMode( true );
        }
        
        private void UpdateSelectedFileTypes()
        {
            // If a check throws, the entries set so far keep their new values and the rest keep
            // their old ones. The error is logged and the backup still goes ahead.
            try
            {
                mSelectedFileTypes[FileType.Photos] = OnlinePlusChartCtrl.IsChecked(FileType.Photos);
                mSelectedFileTypes[FileType.Videos] = OnlinePlusChartCtrl.IsChecked(FileType.Videos);
                mSelectedFileTypes[FileType.Songs] = OnlinePlusChartCtrl.IsChecked(FileType.Songs);
                mSelectedFileTypes[FileType.Office] = OnlinePlusChartCtrl.IsChecked(FileType.Office);
                mSelectedFileTypes[FileType.Others] = OnlinePlusChartCtrl.IsChecked(FileType.Others);
            }
            catch (System.Exception e)
            {
                DBG.ERROR("CreateBackupPanelCtrl::UpdateSelectedFileTypes" + e.ToString());
            }
        }

        // Fire an event to create backup.
        private void mStartBackupBtn_Click( object sender, EventArgs e )
        {
            UpdateSelectedFileTypes();
            
            DBG.INFO("CreateBackupCtrl::mStartBackupBtn_Click");
            DestinationItem destinationItem = mCreateDestinationInfoCtrl.DestinationItem;
            CreateBackupEventArgs ea = new CreateBackupEventArgs(destinationItem, mSelectedFileTypes);

            // For an online destination with a valid user, the info event is raised before
            // OnCreateBackup.
            if (ea.DestinationItem.DriveItem.DriveType == MDriveInfo.DeviceType.TANAGRAONLINE &&
                ConfigManager.Instance.IsValidUser()
                )
            {
                if (ShowOnlineBackupInfo != null)
                    ShowOnlineBackupInfo();
            }

            if (OnCreateBackup != null)
            {
                OnCreateBackup(this, ea);
            }
        }

        public void EnableCancelButton(bool b)
        {
            mCancelBtn.Enabled = b;
        }

        public void AddToDestinationList(ArrayList destinationList)
        {
            mCreateDestinationInfoCtrl.AddToDestinationList( destinationList );
        }

        // Fire an event to go to advanced option panel.
        private void mAdvancedOptionButton_Click( object sender, EventArgs e )
        {
            if (OnAdvancedOptionsHandler != null)
            {
                OnAdvancedOptionsHandler(this);
            }
        }

        private void mCancelBtn_Click( object sender, EventArgs e )
        {
            // Asks the host to switch back to the plans view.
            OnSwitchViewHander(this, UIView.PLANS_VIEW );
        }

        private void DoBranding()
        {
            Branding branding = Branding.Instance;
            branding.SetFont(this);
            mStartBackupBtn.SetButtonStyle(CustomButton.ButtonStyle.BrightGreen);
            mCancelBtn.SetButtonStyle(CustomButton.ButtonStyle.Blue);
        }

        private void CreateBackupCtrl_Enter(object sender, EventArgs e)
        {
            // Enter can fire each time focus comes back, so the flag limits branding to the first
            // time.
            if (!bBranded)
            {
                DoBranding();
                bBranded = true;
            }
        }
    }
}
