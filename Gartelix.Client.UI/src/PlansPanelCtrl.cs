/*
 * Hosts a row of backup action buttons with captions above an expandable list of backup plans.
 * Clicks on restore and settings are turned into this control's RestoreClicked and
 * OnSettingsHandler events. The other buttons, the list box and the expandable panel are exposed
 * through properties so that outside code can attach its own handlers. The list title switches
 * between show and hide texts as the panel expands, and SwitchButton flips the pause button
 * between pause and resume.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using XMLSettings;
using Tanagra.Utility;
using Tanagra.DataClad.UI;
using Gartelix.Client.UI.Resx;

namespace Gartelix.Client.UI
{
	public partial class PlansPanelCtrl : UserControl
	{
		#region events

        public delegate void RestoreHandler();
		public event RestoreHandler RestoreClicked;
		/// <summary>
		/// Raised with this panel as the argument when the settings button is clicked.
		/// </summary>
		public event AdvancedOptionsHandler OnSettingsHandler;
		#endregion

		#region member variables
		/// <summary>
		/// Captions are read once from FormStrings in the constructor and reused by
		/// SetBackupListTitle and SwitchButton.
		/// </summary>
		private string mHideBackupsText = string.Empty;
		private string mShowBackupsText = string.Empty;
		private string mPauseText = string.Empty;
		private string mResumeText = string.Empty;
		#endregion

		#region properties
		/// <summary>
		/// The designer wires Click only for restore and settings, so any handling for create,
		/// verify, pause, remove and log must be attached through these properties.
		/// </summary>
		public CustomButton CreateButton
		{
			get
			{
				return mCreateCustomButton;
			}
		}

		public CustomButton RestoreButton
		{
			get
			{
				return mRestoreCustomButton;
			}
		}

		public CustomButton VerifyButton
		{
			get
			{
				return mVerifyCustomButton;
			}
		}

		public CustomButton PauseButton
		{
			get
			{
				return mPauseCustomButton;
			}
		}

		public CustomButton SettingsButton
		{
			get
			{
				return mSettingsCustomButton;
			}
		}

		public CustomButton RemoveButton
		{
			get
			{
				return mRemoveCustomButton;
			}
		}
		public CustomButton LogButton
		{
			get
			{
				return mLogCustomButton;
			}
		}

		public PanelListBox BackupPlansPanelListBox
		{
			get
			{
				return mPlansListBox;
			}
		}

		public ExpandablePanel ExpandableListPanel
		{
			get
			{
				return mExpandableListPanel;
			}
		}
		#endregion

		public PlansPanelCtrl()
		{
			InitializeComponent();

			mHideBackupsText = FormStrings.HideBackupList_Text;
            mShowBackupsText = FormStrings.ShowBackupList_Text;
			mPauseText = FormStrings.Pause_Text;
			mResumeText = FormStrings.Resume_Text;
			// Must run after the captions are loaded; otherwise the title would be the empty
			// default text.
			SetBackupListTitle();
		}

		private void PlansPanelCtrl_Load( object sender, EventArgs e )
		{
			// Overrides the designer's black selection colour once the control loads.
			mPlansListBox.SelectColor = System.Drawing.Color.DodgerBlue;
			mPlansListBox.Border = 2;
		}

		/// <summary>
		/// PAUSE shows the pause image and caption, while RESUME shows the start image and the
		/// resume caption; any other action leaves the button unchanged.
		/// </summary>
		public void SwitchButton(OnlinePlusUIAction action)
		{
			switch (action)
			{
				case OnlinePlusUIAction.PAUSE:
					mPauseCustomButton.NormalImage = FormStrings.t_pause_normal;
					mPauseLabel.Text = mPauseText;
					break;
				case OnlinePlusUIAction.RESUME:
					mPauseLabel.Text = mResumeText;
					mPauseCustomButton.NormalImage = FormStrings.t_startbackup_normal;
					break;
			}
		}

		/************* Event Handlers *************/
		private void mRestoreButton_Click( object sender, EventArgs e )
		{
			if( RestoreClicked != null )
				RestoreClicked( );
		}

		private void mExpandableListPanel_ExpandedChanged( object sender, ExpandedChangeEventArgs e )
		{
			SetBackupListTitle();
		}

		void SetBackupListTitle()
		{
			// An expanded list offers the hide text and a collapsed one offers the show text, so
			// the title always names the next toggle.
			if (mExpandableListPanel.Expanded)
				mExpandableListPanel.TitleText = mHideBackupsText;
			else
				mExpandableListPanel.TitleText = mShowBackupsText;
		}

		private void mSettingsCustomButton_Click( object sender, EventArgs e )
		{
			if( OnSettingsHandler != null )
				OnSettingsHandler( this );
		}
	}
}
