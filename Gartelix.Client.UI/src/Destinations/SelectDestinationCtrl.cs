/*
 * A wizard page where the user picks a backup destination provider and, for drive-based providers,
 * a folder on that drive. The constructor applies the branded UI culture, builds the controls,
 * relabels the left button as Back when this is not the first page, disables Next and calls
 * LoadDestinations. That method reads the registered providers, keeps Backup-type ones that
 * branding allows, turns each into a ProviderSelectionButton, lays them out and preselects one.
 * Clicks go through SetSelectedProviderButton, which highlights a tile and fills the path label.
 * The path comes from a folder remembered per provider id by the browse handler, or from a single
 * connected drive. Next hands the provider and path to NextClicked.
 */
#region Using
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.IO;
using System.Windows.Forms;
using Tanagra.DataClad.Constants;
using Tanagra.DataClad.Providers;
using Tanagra.DataClad.UI;
using Tanagra.Utility;
using XMLSettings;
using System.Globalization; 
#endregion

namespace Gartelix.Client.UI.Destinations
{
	public class SelectDestinationCtrl : UserControl
	{
		#region Constructor
		public SelectDestinationCtrl(bool isFirstPage)
		{
			// The culture is set before InitializeComponent because ApplyResources reads the
			// current UI culture, so the layout and texts come out in the branded language.
			System.Threading.Thread.CurrentThread.CurrentUICulture = ci;
			
			InitializeComponent();
			
			// Store Resource key for CtrlManager
			CtrlKey = this.Name;
			
			mIsFirstPage = isFirstPage;
			if (!mIsFirstPage)
			{
				this.mLeftButton.Text = resourcesFormStrings.GetString("Back.Text");
			}

			// Disable the next button
			mRightButton.Enabled = false;
			
			// Do the branding changes
			DoBranding();
			
			// Load all the destinations
			LoadDestinations();
		}
		#endregion

		#region Public Events
		public delegate void CancelHandler();
		public delegate void BackHandler(string ctrlKey);
		/// <summary>
		/// Receives the chosen provider and the path label text, which is empty for a provider
		/// whose path panel is hidden.
		/// </summary>
		public delegate bool NextHandler(RegisteredProvider selectedDestination, string selectedPath);

		public event CancelHandler CancelClicked;
		public event BackHandler BackClicked;
		public event NextHandler NextClicked;
		#endregion

		#region Private Attributes
		private System.Resources.ResourceManager resourcesFormStrings = new System.Resources.ResourceManager("Gartelix.Client.UI.FormStrings", System.Reflection.Assembly.GetExecutingAssembly());
		/// <summary>
		/// Built in a field initializer so that it already exists when the constructor body assigns
		/// it to the thread.
		/// </summary>
		CultureInfo ci = new CultureInfo(Tanagra.Utility.Branding.Instance.Language, false);
		
		/// <summary>
		/// Maps provider Id to the full folder path picked in the browse dialog, so that selecting
		/// the provider again restores that folder.
		/// </summary>
		private Hashtable mSelectedPathList = new Hashtable();

		private bool mIsFirstPage;
		private XMLSettings.Settings mRegisteredProviders;
		private RegisteredProvider mSelectedDestination = null;
		private Hashtable mDestinationImages;
		private ArrayList mDestinationButtons;

		/// <summary>
		/// Set on the first user selection, or on a branding preselection, and never cleared. Its
		/// only use is to enable Next once.
		/// </summary>
		private bool bDestinationSelected = false;

		public static string CtrlKey = String.Empty;
		#endregion

		#region Windows.Form / UserControl Code
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private IContainer components;

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SelectDestinationCtrl));
			this.mBoldLabel = new System.Windows.Forms.Label();
			this.mLeftButton = new Tanagra.Utility.CustomButton();
			this.mRightButton = new Tanagra.Utility.CustomButton();
			this.mDestinationPanel = new System.Windows.Forms.Panel();
			this.mSelectDestinationLocPanel = new System.Windows.Forms.Panel();
			this.mDestinationPathLabel = new System.Windows.Forms.Label();
			this.mBrowseButton = new Tanagra.Utility.CustomButton();
			this.mSelectDestinationLocLabel = new System.Windows.Forms.Label();
			this.mSelectDestinationLocPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// mBoldLabel
			// 
			resources.ApplyResources(this.mBoldLabel, "mBoldLabel");
			this.mBoldLabel.Name = "mBoldLabel";
			// 
			// mLeftButton
			// 
			resources.ApplyResources(this.mLeftButton, "mLeftButton");
			this.mLeftButton.BackColor = System.Drawing.Color.Transparent;
			this.mLeftButton.ClickImage = ((System.Drawing.Image)(resources.GetObject("mLeftButton.ClickImage")));
			this.mLeftButton.CornerRadius = 0;
			this.mLeftButton.Cursor = System.Windows.Forms.Cursors.Hand;
			this.mLeftButton.DisableImage = ((System.Drawing.Image)(resources.GetObject("mLeftButton.DisableImage")));
			this.mLeftButton.ForeColor = System.Drawing.Color.Black;
			this.mLeftButton.HoverImage = ((System.Drawing.Image)(resources.GetObject("mLeftButton.HoverImage")));
			this.mLeftButton.Name = "mLeftButton";
			this.mLeftButton.NormalImage = ((System.Drawing.Image)(resources.GetObject("mLeftButton.NormalImage")));
			this.mLeftButton.ShieldIcon = false;
			this.mLeftButton.Click += new System.EventHandler(this.mLeftButton_Click);
			// 
			// mRightButton
			// 
			resources.ApplyResources(this.mRightButton, "mRightButton");
			this.mRightButton.BackColor = System.Drawing.Color.Transparent;
			this.mRightButton.ClickImage = ((System.Drawing.Image)(resources.GetObject("mRightButton.ClickImage")));
			this.mRightButton.CornerRadius = 0;
			this.mRightButton.Cursor = System.Windows.Forms.Cursors.Hand;
			this.mRightButton.DisableImage = ((System.Drawing.Image)(resources.GetObject("mRightButton.DisableImage")));
			this.mRightButton.ForeColor = System.Drawing.Color.Black;
			this.mRightButton.HoverImage = ((System.Drawing.Image)(resources.GetObject("mRightButton.HoverImage")));
			this.mRightButton.Name = "mRightButton";
			this.mRightButton.NormalImage = ((System.Drawing.Image)(resources.GetObject("mRightButton.NormalImage")));
			this.mRightButton.ShieldIcon = false;
			this.mRightButton.Click += new System.EventHandler(this.mRightButton_Click);
			// 
			// mDestinationPanel
			// 
			resources.ApplyResources(this.mDestinationPanel, "mDestinationPanel");
			this.mDestinationPanel.BackColor = System.Drawing.Color.White;
			this.mDestinationPanel.Name = "mDestinationPanel";
			// 
			// mSelectDestinationLocPanel
			// 
			resources.ApplyResources(this.mSelectDestinationLocPanel, "mSelectDestinationLocPanel");
			this.mSelectDestinationLocPanel.Controls.Add(this.mDestinationPathLabel);
			this.mSelectDestinationLocPanel.Controls.Add(this.mBrowseButton);
			this.mSelectDestinationLocPanel.Controls.Add(this.mSelectDestinationLocLabel);
			this.mSelectDestinationLocPanel.Name = "mSelectDestinationLocPanel";
			// 
			// mDestinationPathLabel
			// 
			resources.ApplyResources(this.mDestinationPathLabel, "mDestinationPathLabel");
			this.mDestinationPathLabel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(102)))), ((int)(((byte)(102)))), ((int)(((byte)(102)))));
			this.mDestinationPathLabel.Name = "mDestinationPathLabel";
			// 
			// mBrowseButton
			// 
			resources.ApplyResources(this.mBrowseButton, "mBrowseButton");
			this.mBrowseButton.BackColor = System.Drawing.Color.Transparent;
			this.mBrowseButton.ClickImage = ((System.Drawing.Image)(resources.GetObject("mBrowseButton.ClickImage")));
			this.mBrowseButton.CornerRadius = 0;
			this.mBrowseButton.Cursor = System.Windows.Forms.Cursors.Hand;
			this.mBrowseButton.DisableImage = ((System.Drawing.Image)(resources.GetObject("mBrowseButton.DisableImage")));
			this.mBrowseButton.ForeColor = System.Drawing.Color.Black;
			this.mBrowseButton.HoverImage = ((System.Drawing.Image)(resources.GetObject("mBrowseButton.HoverImage")));
			this.mBrowseButton.Name = "mBrowseButton";
			this.mBrowseButton.NormalImage = ((System.Drawing.Image)(resources.GetObject("mBrowseButton.NormalImage")));
			this.mBrowseButton.ShieldIcon = false;
			this.mBrowseButton.Click += new System.EventHandler(this.mBrowseButton_Click);
			// 
			// mSelectDestinationLocLabel
			// 
			resources.ApplyResources(this.mSelectDestinationLocLabel, "mSelectDestinationLocLabel");
			this.mSelectDestinationLocLabel.Name = "mSelectDestinationLocLabel";
			// 
			// SelectDestinationCtrl
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.White;
			this.Controls.Add(this.mSelectDestinationLocPanel);
			this.Controls.Add(this.mDestinationPanel);
			this.Controls.Add(this.mLeftButton);
			this.Controls.Add(this.mRightButton);
			this.Controls.Add(this.mBoldLabel);
			this.DoubleBuffered = true;
			this.ForeColor = System.Drawing.Color.Black;
			this.Name = "SelectDestinationCtrl";
			this.mSelectDestinationLocPanel.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		#region Controls
		private Tanagra.Utility.CustomButton mBrowseButton;
		private System.Windows.Forms.Label mSelectDestinationLocLabel;
		private System.Windows.Forms.Panel mSelectDestinationLocPanel;
		private System.Windows.Forms.Panel mDestinationPanel;
		private System.Windows.Forms.Label mDestinationPathLabel;
		private System.Windows.Forms.Label mBoldLabel;
		private Tanagra.Utility.CustomButton mRightButton;
		private Tanagra.Utility.CustomButton mLeftButton;
		#endregion

		#region Form Specific Code
		private void DoBranding()
		{
			Branding b = Branding.Instance;

			// Set the font & color
			b.SetFont(this);

			// Left button -> Cancel/Back
			mLeftButton.SetButtonStyle(CustomButton.ButtonStyle.CancelCancelStyle);

			// Next button -> Next/Backup
			mRightButton.SetButtonStyle(CustomButton.ButtonStyle.NextNextStyle);
		}

		private void LoadDestinations()
		{
			try
			{
				// Step 1 - let's get the available destinations (Do just once)
				if (mRegisteredProviders == null)
				{
					// Loaded only once per control, so later calls reuse the same settings.
					string registryPath = ConfigManager.Instance.PathToConfig("providers\\RegisteredProviders.xml");
					mRegisteredProviders = RegisteredProvider.LoadRegisteredProviderSettings(registryPath);
				}

				// Step 2 - Populate the providers in UI (Do just once)
				string BACKUP = "Backup";
				// Each row gives a key in column 0, used for the image table, and a provider GUID
				// string in column 1. A malformed GUID throws and the outer catch ends the whole
				// load.
				string[,] providerNames = mRegisteredProviders.GetSettingAll(ConfigManager.Instance.ProductType);
				// The tiles are built only while the image table is empty. If no provider yields
				// an icon, the table stays empty and a later call rebuilds the list.
				if (mDestinationImages == null || mDestinationImages.Count == 0)
				{
					mDestinationImages = new Hashtable();
					mDestinationButtons = new ArrayList();
					if (providerNames != null)
					{
						for (int inc = 0; inc < providerNames.GetLength(0); inc++)
						{
							RegisteredProvider provider = RegisteredProvider.GetRegisteredProvider(new Guid(providerNames[inc, 1]));
							// The type is compared without regard to case, so providers of any
							// other type are skipped.
							if (String.Compare(provider.Type, BACKUP, true) == 0)
							{
								Branding b = Branding.Instance;
								bool show = true;
								// Each known id is shown according to its own branding flag. Two
								// of them are hidden unless branding turns them on, and any
								// unknown id is never shown.
								switch (provider.Id)
								{
									case "34B7BF7F-3095-422C-8DF7-1EEFF06EC3E2":
										show = b.GetValue(Branding.Config.DestinationCds, true);
										// Branding can show this provider, but the build type
										// still hides it.
										if (show && VersionInfo.GetBuildType() == "wd")
											show = false;
										break;
									case "52D09E46-4370-4106-87AC-5025ACFF808F":
										show = b.GetValue(Branding.Config.DestinationNas, true);
										break;
									case "182D5E33-0D92-48A2-85B4-F1AF3F757E3A":
										show = b.GetValue(Branding.Config.DestinationNetworkShare, true);
										break;
									case "2F91BF94-F772-4308-B1D7-5ACA820543F8":
										show = b.GetValue(Branding.Config.DestinationUsb, true);
										break;
									case "9503B986-45CE-4133-82A3-066E9203AFEC":
										show = b.GetValue(Branding.Config.DestinationWan, false);
										break;
									case "11BD00D1-D0E2-48AD-99BF-D4485265F917":
										show = b.GetValue(Branding.Config.DestinationUnc, false);
										break;
									default:
										show = false;
										break;
								}
								// A provider must both allow configuration and pass the branding
								// check to get a tile.
								if (provider.AllowConfig)
								{
									if (show)
									{
										provider.FriendlyName = GetFriendlyName(provider.Id, provider.FriendlyName);
										// Capitalises the first character only, e.g. "usb key"
										// becomes "Usb key". An empty name throws here and ends
										// the load in the outer catch.
										string begin = provider.FriendlyName[0].ToString().ToUpper();
										provider.FriendlyName = begin + provider.FriendlyName.Substring(1);
										provider.LongDescription = provider.FriendlyName;
										string configPath = ConfigManager.Instance.PathToConfig("providers");
										ProviderSelectionButton borderButton = new ProviderSelectionButton();
										// An icon failure is caught here, so the tile is still
										// added, just without a picture.
										try
										{
											Tanagra.DataClad.Providers.IProvider prov = RegisteredProvider.LoadProvider(configPath, provider);
											Stream iconStream = prov.GetImageStream();
											if (iconStream != null)
											{
												// The chained assignment puts the same image in the
												// table and in the tile's picture box.
												mDestinationImages[providerNames[inc, 0]] = borderButton.ProviderImage.Image = Image.FromStream(iconStream);
											}
										}
										catch (Exception ex)
										{
											DBG.ERROR("### SelectDestinationCtrl::LoadDestinations() - Error loading icon: " + ex.ToString());
										}
										// The tile carries its RegisteredProvider, which step 4
										// and SetSelectedProviderButton read back.
										borderButton.Tag = provider;
										borderButton.ProviderLabel.Text = provider.FriendlyName;
										mDestinationButtons.Add(borderButton);
									}
								}
							}
						}
					}
				}

				// Step 3 - Populate the providers pictures (Do just once)
				//        - increment button position here
				if (mDestinationPanel.Controls.Count == 0)
				{
					// With more than five tiles they are placed in one row from the left: x = 5,
					// 110, 215 and so on, 105 apart, at y = 5.
					if (mDestinationButtons.Count > 5)
					{
						int pos = 5;
						foreach (ProviderSelectionButton destBtn in mDestinationButtons)
						{
							this.mDestinationPanel.Controls.Add(destBtn);
							destBtn.Click += new EventHandler(ProviderSelectionButton_Click);
							destBtn.ProviderImage.Click += new EventHandler(ProviderSelectionButtonChild_Click);
							destBtn.ProviderLabel.Click += new EventHandler(ProviderSelectionButtonChild_Click);
							destBtn.Location = new Point(pos, 5);
							pos += 105;
						}
					}
					else
					{
						// Up to five tiles are centred 100 apart. For a 500-wide panel: three
						// tiles give 250-100-100 = 50, so x = 50, 150, 250; two tiles give
						// 150+50-100 = 100, so x = 100, 200.
						int firstpos = this.mDestinationPanel.Size.Width / 2 - 100;
						if (mDestinationButtons.Count % 2 == 0)
						{
							firstpos += 50;
						}
						int centerpos = mDestinationButtons.Count / 2;
						firstpos -= (centerpos * 100);

						foreach (ProviderSelectionButton destBtn in mDestinationButtons)
						{
							this.mDestinationPanel.Controls.Add(destBtn);
							destBtn.Click += new EventHandler(ProviderSelectionButton_Click);
							destBtn.ProviderImage.Click += new EventHandler(ProviderSelectionButtonChild_Click);
							destBtn.ProviderLabel.Click += new EventHandler(ProviderSelectionButtonChild_Click);
							destBtn.Location = new Point(firstpos, 20);
							firstpos += 100;
						}
					}
				}
				

				// Step 4 - Set the focus on one
				if (this.mDestinationPanel.Controls.Count > 0)
				{
					ProviderSelectionButton selButton = null;
					// A lone tile is highlighted, but Next stays disabled because
					// bDestinationSelected is not set.
					if (this.mDestinationPanel.Controls.Count == 1)
						selButton = this.mDestinationPanel.Controls[0] as ProviderSelectionButton;
					else
					{
						// The branding value is matched against provider Name, not Id. If nothing
						// matches, selButton stays null and every tile is left unhighlighted.
						string destinationToSelect = Branding.Instance.GetValue(Branding.Custom.SelectBackup_Destination);
						if (!String.IsNullOrEmpty(destinationToSelect))
						{
							foreach (ProviderSelectionButton currentButton in mDestinationButtons)
							{
								RegisteredProvider currentDestination = (RegisteredProvider)currentButton.Tag;
								if (currentDestination.Name == destinationToSelect)
								{
									if (!bDestinationSelected)
									{
										mRightButton.Enabled = true;
										bDestinationSelected = true;
									}
									selButton = currentButton;
									break;
								}
							}
						}
					}
					SetSelectedProviderButton(selButton);
				}
				
			}
			catch (Exception e)
			{
				DBG.ERROR("### SelectDestinationCtrl::LoadDestinations() - " + e.ToString());
			}
		}

		/// <summary>
		/// Returns the branded name for a known provider id. Unknown ids, and branded names that
		/// come back empty, fall back to the registered name.
		/// </summary>
		private string GetFriendlyName(string sID, string sName)
		{
			string sRet;
			Branding b = Branding.Instance;

			switch (sID)
			{
				case "34B7BF7F-3095-422C-8DF7-1EEFF06EC3E2":
					sRet = b.GetName(Branding.ProviderType.AutomatedBackup);
					break;
					// NAS
				case "52D09E46-4370-4106-87AC-5025ACFF808F":
					sRet = b.GetName(Branding.ProviderType.NasServerBox);
					break;
					// USB Key
				case "2F91BF94-F772-4308-B1D7-5ACA820543F8":
					sRet = b.GetName(Branding.ProviderType.UsbKey);
					break;
					// NW Share
				case "182D5E33-0D92-48A2-85B4-F1AF3F757E3A":
					sRet = b.GetName(Branding.ProviderType.NetworkShare);
					break;
					// WebFTP
				case "9503B986-45CE-4133-82A3-066E9203AFEC":
					sRet = b.GetName(Branding.ProviderType.FtpServer);
					break;
					// Other
				default:
					sRet = sName;
					break;
			}

			// Last resort
			if (sRet == String.Empty)
				sRet = sName;

			return sRet;
		}

		/// <summary>
		/// Needs mSelectedDestination to be set. Ids without a case here give an empty list, which
		/// makes the browse handler warn that no drives were found.
		/// </summary>
		private ArrayList GetDriveList()
		{
			ArrayList driveLetters = new ArrayList();
			switch (mSelectedDestination.Id)
			{
				case "52D09E46-4370-4106-87AC-5025ACFF808F":
					driveLetters = MDriveInfo.GetExternalDriveLetters();
					break;
				case "2F91BF94-F772-4308-B1D7-5ACA820543F8":
					driveLetters = MDriveInfo.GetUSBKeyDriveLetters();
					break;
				case "182D5E33-0D92-48A2-85B4-F1AF3F757E3A":
					driveLetters = MDriveInfo.GetRemoteDriveLetters();
					break;
			}
			return driveLetters;
		}

		#endregion

		#region Button Events
		private void mRightButton_Click(object sender, EventArgs e)
		{
			// Next is refused until a provider is chosen and, while the path panel is showing,
			// until a path is filled in.
			if (mSelectedDestination == null || (mSelectDestinationLocPanel.Visible && String.IsNullOrEmpty(this.mDestinationPathLabel.Text)))
			{
				MsgBox.ShowMsg(this, resourcesFormStrings.GetString("SelectDestinationCaption.Text"), resourcesFormStrings.GetString("SelectDestination.Text"), MsgBox.MsgIcons.Warn, MsgBox.MsgButtons.OK);
			}
			else
			{
				DBG.INFO("RestoreInactiveCtrl::mRightButton_Click() - Next button clicked");
				if (NextClicked != null)
				{
					DBG.INFO("RestoreInactiveCtrl::mRightButton_Click() - Selected destination to restore = " + mSelectedDestination.FriendlyName);
					bool bRet = NextClicked(mSelectedDestination, mDestinationPathLabel.Text);
				}
			}
		}

		private void mLeftButton_Click(object sender, EventArgs e)
		{
			// The same button cancels on the first page and goes back on later pages.
			if (mIsFirstPage)
			{
				DBG.INFO("RestoreInactiveCtrl::mLeftButton_Click() - Cancel button clicked");
				if (CancelClicked != null)
				{
					CancelClicked();
				}
			}
			else
			{
				DBG.INFO("RestoreInactiveCtrl::mLeftButton_Click() - Backup button clicked");
				if (BackClicked != null)
				{
					BackClicked(CtrlKey);
				}
			}
		}

		#endregion

		#region Provider Selection
		private void ProviderSelectionButton_Click(object sender, EventArgs e)
		{
			if (!bDestinationSelected)
			{
				mRightButton.Enabled = true;
				bDestinationSelected = true;
			}
			ProviderSelectionButton selectedButton = sender as ProviderSelectionButton;
			SetSelectedProviderButton(selectedButton);
		}

		/// <summary>
		/// Clicks on the picture box or the label go to that child rather than to the tile, so this
		/// handler maps them to the parent tile.
		/// </summary>
		private void ProviderSelectionButtonChild_Click(object sender, EventArgs e)
		{
			if (!bDestinationSelected)
			{
				mRightButton.Enabled = true;
				bDestinationSelected = true;
			}
			Control providerLabel = sender as Control;
			ProviderSelectionButton selectedButton = providerLabel.Parent as ProviderSelectionButton;
			SetSelectedProviderButton(selectedButton);
		}

		private void SetSelectedProviderButton(ProviderSelectionButton selectedButton)
		{
			// Every highlight is cleared first, so at most one tile is shown as selected.
			foreach (ProviderSelectionButton providerButton in mDestinationButtons)
			{
				providerButton.IsSelected = false;
			}
			if (selectedButton != null)
			{
				selectedButton.IsSelected = true;
				mSelectedDestination = selectedButton.Tag as RegisteredProvider;

				switch (mSelectedDestination.Id)
				{
					// This provider needs no folder, so the panel is hidden and the path is
					// cleared. The early return skips the remembered-path lookup.
					case "34B7BF7F-3095-422C-8DF7-1EEFF06EC3E2":
						mSelectDestinationLocPanel.Visible = false;
						this.mDestinationPathLabel.Text = String.Empty;
						return;
				}

				// A folder the user picked earlier takes precedence over drive detection.
				if (mSelectedPathList.Contains(mSelectedDestination.Id))
				{
					mDestinationPathLabel.Text = mSelectedPathList[mSelectedDestination.Id].ToString();
				}
				else
				{
					// With one drive of this kind connected, that drive is searched unless the
					// user browses to another folder.
					ArrayList driveLetters = GetDriveList();
					// If no drive or several drives are found, the label stays empty, and Next
					// warns until the user browses.
					mDestinationPathLabel.Text = (driveLetters.Count == 1) ? driveLetters[0].ToString() : String.Empty;
				}
				mSelectDestinationLocPanel.Visible = true;
			}
		}
		#endregion

		#region Browse
		private void mBrowseButton_Click(object sender, EventArgs e)
		{
			ArrayList driveLetters = GetDriveList();

			// The same drive lookup as selection. An empty list only shows a prompt to connect a
			// drive.
			if (driveLetters.Count == 0)
			{
				MsgBox.ShowMsg(this, resourcesFormStrings.GetString("NoDrivesFound.Text"), resourcesFormStrings.GetString("ConnectDrive.Text"), MsgBox.MsgIcons.Warn, MsgBox.MsgButtons.OK);
			}
			else
			{
				DriveFolderBrowser browser = new DriveFolderBrowser(driveLetters);
				browser.DescLabel = resourcesFormStrings.GetString("SelectDestination.Text");
				browser.ShowNewFolderButton = false;
				string path = mDestinationPathLabel.Text;
				if (!String.IsNullOrEmpty(path))
				{
					// The current path is offered as the starting folder only if it still exists.
					if (Directory.Exists(path))
					{
						browser.SelectedPath = path;
					}
				}
				if (browser.ShowDialog() == DialogResult.OK)
				{
					DirectoryInfo di = browser.info;
					if (di != null)
					{
						// The folder is recorded under the provider Id, overwriting any earlier
						// choice, so SetSelectedProviderButton can restore it.
						if (mSelectedPathList.Contains(mSelectedDestination.Id))
						{
							mSelectedPathList[mSelectedDestination.Id] = di.FullName;
						}
						else
						{
							mSelectedPathList.Add(mSelectedDestination.Id, di.FullName);
						}
						mDestinationPathLabel.Text = di.FullName;
					}
				}
			}
		}
		#endregion
	}
}
