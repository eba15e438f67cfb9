/*
 * Shows every file instance a backup provider reports, one checkable row per instance, so the user
 * can pick versions to prune. On Load, RecursiveEnumFiles walks the provider's folder tree from
 * the empty root path and buffers rows in mBackupItems. Those rows are then pushed into the list
 * view in one batch. Each row's Tag holds its FileInstance, and SelectedInstances reads those tags
 * back from the checked rows once the dialog closes with OK or Cancel.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;
using System.Security.Principal;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Text;
using System.IO;

using Tanagra.DataClad;
using Tanagra.DataClad.BackupDecisionFactors;
using Tanagra.DataClad.DataAccess;
using Tanagra.DataClad.DataController;
using Tanagra.DataClad.Providers;

using Tanagra.Utility;

namespace Gartelix.Client.UI.ErrorHandlerForms
{
	/// <summary>
	/// Summary description for PruneBackupsForm.
	/// </summary>
	public class PruneBackupsForm : System.Windows.Forms.Form
	{
		// This specifies which instances to prune (delete)
		public Tanagra.DataClad.DataAccess.FileInstance[] SelectedInstances
		{
			get
			{
				// The result follows the list view's checked order. With nothing checked it is an
				// empty array, not null.
				System.Collections.ArrayList instances = new System.Collections.ArrayList();
				foreach (ListViewItem item in mBackupItemsListView.CheckedItems)
				{
					// The cast relies on RecursiveEnumFiles setting every row's Tag to a
					// FileInstance.
					instances.Add((Tanagra.DataClad.DataAccess.FileInstance)item.Tag);
				}
				return (Tanagra.DataClad.DataAccess.FileInstance[])instances.ToArray(typeof(Tanagra.DataClad.DataAccess.FileInstance));
			}
		}

		/// <summary>
		/// Supplies the Version, Versions and Ago words for older-instance rows, looked up in the
		/// executing assembly under this base name.
		/// </summary>
		private System.Resources.ResourceManager resourcesFormStrings = new System.Resources.ResourceManager("Tanagra.BMU.Tools.FormStrings", System.Reflection.Assembly.GetExecutingAssembly());

		/// <summary>
		/// Source of the backup provider; it must be set before Load fires, because the load
		/// handler calls GetProvider on it.
		/// </summary>
		private Tanagra.DataClad.IMessageSinkController mMessageSinkController;

		/// <summary>
		/// Holds the ListViewItems built during enumeration until the load handler adds them to the
		/// list view.
		/// </summary>
		private System.Collections.ArrayList mBackupItems = new System.Collections.ArrayList();

		// Designer Stuff for light touch
		private System.Windows.Forms.ListView mBackupItemsListView;
		private System.Windows.Forms.ColumnHeader columnHeader1;
		private System.Windows.Forms.ColumnHeader columnHeader2;
		private System.Windows.Forms.ColumnHeader columnHeader3;
		private System.Windows.Forms.ColumnHeader columnHeader4;
		private System.ComponentModel.Container components;
		private System.Windows.Forms.Label label1;
		private Tanagra.Utility.CustomButton mCancelButton;
		private Tanagra.Utility.CustomButton mOKButton;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.PictureBox mLogoPic;

		/// <summary>
		/// The UI culture is switched to the branding language before InitializeComponent, so the
		/// designer resources load in that language.
		/// </summary>
		public PruneBackupsForm(Tanagra.DataClad.IMessageSinkController controller)
		{
			// 
			// Required for Windows Form Designer support
			//
            System.Threading.Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo(Branding.Instance.Language, false);
            InitializeComponent();

            DoBranding();

			// The controller is only stored here; its first use is when the form loads.
			mMessageSinkController = controller;
		}

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // Exceptions from the base dispose are logged and swallowed, so this override does not
            // rethrow them.
            try
            {
                base.Dispose(disposing);
            }
            catch (Exception e)
            {
                DBG.ERROR(e.ToString());
            }
        }

        private void DoBranding()
        {
            Branding branding = Branding.Instance;

            // set windows font
            branding.SetFont(this);

            branding.SetWindowIcon(this);

            bool useDefaultColors = branding.SetWindowBackground(this);
            // Label text colors are branded only when SetWindowBackground reports that default
            // colors are in use.
            if (useDefaultColors)
            {
                branding.SetRegularTextColor(label1);
                branding.SetRegularTextColor(label2);
            }
            // set Images
            branding.SetImage(mLogoPic);

            // branded buttons: set the style to branded before branded color (or images)
            mOKButton.SetButtonStyle(CustomButton.ButtonStyle.ThreeImage);
            mCancelButton.SetButtonStyle(CustomButton.ButtonStyle.ThreeImage);
        }

		#region Form Events

		private void PruneBackupsForm_Load(object sender, System.EventArgs e)
		{
			// The wait cursor covers the whole provider walk, which runs in the Load handler
			// before the list is filled.
			System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
			// Recursively get backup items: directories, files, and file instances
			Tanagra.DataClad.Providers.IBackupProvider provider = (Tanagra.DataClad.Providers.IBackupProvider)mMessageSinkController.GetProvider();
			RecursiveEnumFiles(provider, string.Empty);
			// Add these backup items to the list view
			mBackupItemsListView.BeginUpdate();
			// Adding rows between BeginUpdate and EndUpdate repaints the list once instead of once
			// per row.
			foreach (ListViewItem item in mBackupItems)
			{
				mBackupItemsListView.Items.Add(item);
			}
			mBackupItemsListView.EndUpdate();
			System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
		}

		// Recursively enumerate the directories and
		// get the files & file instances for each
		// add entries to the member array list: "mBackupItems"
		private void RecursiveEnumFiles(Tanagra.DataClad.Providers.IBackupProvider provider, string path)
		{
			// A folder's files are listed before its subfolders are recursed, so a parent folder's
			// rows come before its children's rows.
			foreach (string file in provider.EnumerateFiles(path))
			{
				// loop through this file's instances
				System.Collections.IEnumerable instances = provider.EnumerateInstances(System.IO.Path.Combine(path, file));
				// count is the instance's position in the provider's order for this file. Position
				// 0 is shown as the file itself and later positions as older versions.
				int count = 0;
				foreach (Tanagra.DataClad.DataAccess.FileInstance instance in instances)
				{
					string[] subItems = new string[5];
					if (count == 0)
					{
						subItems[0] = file;
						subItems[1] = path;
					}
					else
					{
						subItems[0] = "  " + file;
						// For the third instance (count 2) the path column reads "  (2 " followed
						// by the plural Versions text and then the Ago text; count 1 uses the
						// singular Version text.
						subItems[1] = "  " + "(" + count + " " + (count > 1 ? resourcesFormStrings.GetString("Versions.Text") : resourcesFormStrings.GetString("Version.Text")) + " " + resourcesFormStrings.GetString("Ago.Text");
					}
					// Size column: the length is cast to ulong and formatted as KB/MB/GB text.
					subItems[2] = Tanagra.Utility.Formatter.Instance.BytesToKBMBGB((ulong)instance.Length);
					subItems[3] = instance.LastWriteTimeUtc.ToString();
					ListViewItem item = new ListViewItem(subItems);
					item.Tag = instance;
					// The post-increment means the test sees the old count. Only the first
					// instance stays upright and every later one is italic, while count still
					// advances for the next row.
					if (count++ > 0)
					{
						item.Font = new Font(item.Font, FontStyle.Italic);
					}
					mBackupItems.Add(item);
				}
			}
			// recurse the Directories
			foreach (string folder in provider.EnumerateFolders(path))
			{
				// A path ending in a colon gets a backslash first, because Path.Combine("C:", "x")
				// yields the drive-relative "C:x". From the empty root, Path.Combine returns the
				// folder name unchanged.
				RecursiveEnumFiles(provider, (path == null) ? folder : System.IO.Path.Combine(path.EndsWith(":") ? path + "\\" : path, folder));
			}
		}

		private void mOKButton_Click(object sender, System.EventArgs e)
		{
			// This is the same result the designer assigns to this button's DialogResult; setting
			// it and then closing ends the dialog with OK.
			DialogResult = System.Windows.Forms.DialogResult.OK;
			Close();
		}

		private void mCancelButton_Click(object sender, System.EventArgs e)
		{
			DialogResult = System.Windows.Forms.DialogResult.Cancel;
			Close();
		}

		#endregion

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PruneBackupsForm));
			this.mBackupItemsListView = new System.Windows.Forms.ListView();
			this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader4 = new System.Windows.Forms.ColumnHeader();
			this.label1 = new System.Windows.Forms.Label();
			this.mCancelButton = new Tanagra.Utility.CustomButton();
			this.mOKButton = new Tanagra.Utility.CustomButton();
			this.label2 = new System.Windows.Forms.Label();
			this.mLogoPic = new System.Windows.Forms.PictureBox();
			((System.ComponentModel.ISupportInitialize)(this.mLogoPic)).BeginInit();
			this.SuspendLayout();
			// 
			// mBackupItemsListView
			// 
			this.mBackupItemsListView.CheckBoxes = true;
			this.mBackupItemsListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2,
            this.columnHeader3,
            this.columnHeader4});
			this.mBackupItemsListView.FullRowSelect = true;
			resources.ApplyResources(this.mBackupItemsListView, "mBackupItemsListView");
			this.mBackupItemsListView.MultiSelect = false;
			this.mBackupItemsListView.Name = "mBackupItemsListView";
			this.mBackupItemsListView.UseCompatibleStateImageBehavior = false;
			this.mBackupItemsListView.View = System.Windows.Forms.View.Details;
			// 
			// columnHeader1
			// 
			resources.ApplyResources(this.columnHeader1, "columnHeader1");
			// 
			// columnHeader2
			// 
			resources.ApplyResources(this.columnHeader2, "columnHeader2");
			// 
			// columnHeader3
			// 
			resources.ApplyResources(this.columnHeader3, "columnHeader3");
			// 
			// columnHeader4
			// 
			resources.ApplyResources(this.columnHeader4, "columnHeader4");
			// 
			// label1
			// 
			this.label1.BackColor = System.Drawing.Color.Transparent;
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// mCancelButton
			// 
			this.mCancelButton.BackColor = System.Drawing.Color.Transparent;
			this.mCancelButton.ClickImage = ((System.Drawing.Image)(resources.GetObject("mCancelButton.ClickImage")));
			this.mCancelButton.CornerRadius = 0;
			this.mCancelButton.Cursor = System.Windows.Forms.Cursors.Hand;
			this.mCancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.mCancelButton.DisableImage = ((System.Drawing.Image)(resources.GetObject("mCancelButton.DisableImage")));
			resources.ApplyResources(this.mCancelButton, "mCancelButton");
			this.mCancelButton.ForeColor = System.Drawing.Color.Black;
			this.mCancelButton.HoverImage = ((System.Drawing.Image)(resources.GetObject("mCancelButton.HoverImage")));
			this.mCancelButton.Name = "mCancelButton";
			this.mCancelButton.NormalImage = ((System.Drawing.Image)(resources.GetObject("mCancelButton.NormalImage")));
			this.mCancelButton.ShieldIcon = false;
			this.mCancelButton.Click += new System.EventHandler(this.mCancelButton_Click);
			// 
			// mOKButton
			// 
			this.mOKButton.BackColor = System.Drawing.Color.Transparent;
			this.mOKButton.ClickImage = ((System.Drawing.Image)(resources.GetObject("mOKButton.ClickImage")));
			this.mOKButton.CornerRadius = 0;
			this.mOKButton.Cursor = System.Windows.Forms.Cursors.Hand;
			this.mOKButton.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.mOKButton.DisableImage = ((System.Drawing.Image)(resources.GetObject("mOKButton.DisableImage")));
			resources.ApplyResources(this.mOKButton, "mOKButton");
			this.mOKButton.ForeColor = System.Drawing.Color.Black;
			this.mOKButton.HoverImage = ((System.Drawing.Image)(resources.GetObject("mOKButton.HoverImage")));
			this.mOKButton.Name = "mOKButton";
			this.mOKButton.NormalImage = ((System.Drawing.Image)(resources.GetObject("mOKButton.NormalImage")));
			this.mOKButton.ShieldIcon = false;
			this.mOKButton.Click += new System.EventHandler(this.mOKButton_Click);
			// 
			// label2
			// 
			this.label2.BackColor = System.Drawing.Color.Transparent;
			resources.ApplyResources(this.label2, "label2");
			this.label2.Name = "label2";
			// 
			// mLogoPic
			// 
			this.mLogoPic.BackColor = System.Drawing.Color.Transparent;
			resources.ApplyResources(this.mLogoPic, "mLogoPic");
			this.mLogoPic.Name = "mLogoPic";
			this.mLogoPic.TabStop = false;
			// 
			// PruneBackupsForm
			// 
			this.AcceptButton = this.mOKButton;
			resources.ApplyResources(this, "$this");
			this.BackColor = System.Drawing.Color.WhiteSmoke;
			this.CancelButton = this.mCancelButton;
			this.Controls.Add(this.mLogoPic);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.mCancelButton);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.mBackupItemsListView);
			this.Controls.Add(this.mOKButton);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
			this.Name = "PruneBackupsForm";
			this.Load += new System.EventHandler(this.PruneBackupsForm_Load);
			((System.ComponentModel.ISupportInitialize)(this.mLogoPic)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion
	}
}
