/*
 * A Windows Forms panel for configuring an online backup destination: it shows sign-in state, an
 * encryption option and a version count, and turns them into provider settings. Initialize runs
 * the sign-in wizard when no user is stored and shows any existing settings read-only.
 * ValidateSettings signs the user in if needed, and for rename, relink and invalid tasks lets them
 * pick an existing remote job to adopt. It also writes the outcome back into the caller's rule
 * table. SerializeSettings and CommitConfiguration then save the chosen options. mJobName carries
 * the chosen job between these calls, and CommitConfiguration and IsPasswordValid read it.
 */
using System;
using System.IO;
using System.Text;
using System.Reflection;
using System.Windows.Forms;
using System.Drawing;
using System.Collections;
using System.Collections.Generic;
using System.Threading;
using System.ComponentModel;
using System.Data;
using System.Globalization;
using System.Resources;

using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Controls;

using Tanagra.Utility;
using Tanagra.BMU.Login;
using Tanagra.DataClad;
using Tanagra.DataClad.UI;
using Tanagra.DataClad.Utility;
using Tanagra.DataClad.Providers;
using Tanagra.DataClad.DataAccess;
using XMLSettings;


namespace Gartelix.Server.Providers
{
    /// <summary>
    /// Implements the provider config panel contract, so a host can drive it through Initialize,
    /// ValidateSettings, SerializeSettings and CommitConfiguration without knowing the provider.
    /// </summary>
    public class BackupOnlineProviderConfigPanel : UserControl, IProviderConfigPanel
    {
		/// <summary>
		/// Owner window for message boxes: null until Initialize sets it to this panel, and
		/// ValidateSettings may swap in the form that holds the progress window.
		/// </summary>
		private Control      mWndOwner = null;
		/// <summary>
		/// Settings handed to Initialize; null means there is no earlier configuration, which
		/// SerializeSettings treats as a fresh file.
		/// </summary>
		private Settings     mInitialSettings = null;
		private RuleTask     mTask;
        /// <summary>
        /// Job name sent to the provider by CommitConfiguration and IsPasswordValid and written as
        /// "usermachine"; set by ValidateSettings or SetJobName.
        /// </summary>
        private String       mJobName = String.Empty;
		
		#region Control items
		private Label mOptionalLabel;
		private PanelEx mOptionsPanel;
		private GroupBox mIntroductoryOfferGroupBox;
		private LinkLabel mSignUpLinkLabel;
        private GroupBox mAccountInfoGroupBox;
        private Label mUserNameLabel;
        private LinkLabel mCurrentlySignedInLinkLabel;
        private Label mEncryptionNote;
        private CheckBox mEncryptionCheckBox;
        private CheckBox mNumVersionsCheckBox;
        private TextBox mVersionCountTextBox;
        private Label label2;
        
        
		#endregion
        /// <summary>
        /// String table for messages and link text, separate from the per-control resources that
        /// InitializeComponent applies for layout.
        /// </summary>
        private ResourceManager resources = new System.Resources.ResourceManager("Gartelix.Server.Providers.FormStrings", Assembly.GetExecutingAssembly());
        /// <summary>
        /// Culture built from the branding language; entry points copy it onto the calling thread
        /// so resource lookups use that language.
        /// </summary>
        private CultureInfo ci = new CultureInfo(Branding.Instance.Language, false);        

        private System.ComponentModel.Container components = null;
        private Label label4;
        private String mProductName = String.Empty;
        private String mAbbrCompanyName = String.Empty;

        /// <summary>
        /// Signature matching MsgBox.ShowMsg, so the message box can be run on the control's thread
        /// through Control.Invoke and its result returned.
        /// </summary>
        private delegate DialogResult ShowMessageLinkLabel(IWin32Window windowOwner);

		/// <summary>
		/// This class provides the functionality for the Online Provider
		/// settings GUI.
		/// </summary>
		public BackupOnlineProviderConfigPanel()
		{
			// The UI culture must be set before InitializeComponent, because ApplyResources loads
			// localized text and layout for the thread's current UI culture.
			Thread.CurrentThread.CurrentUICulture = this.ci;
			
			InitializeComponent();
            // Branding must run before FixAccountInfo, since it sets mAbbrCompanyName, which the
            // account text is formatted with.
            DoBranding();
			
			FixAccountInfo();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if( components != null )
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region IProviderConfigPanel Members
		/// <summary>
		/// Used to initialize the Online service configuration panel so that it 
		/// can properly handle user interaction.
		/// </summary>
		/// <param name="task">The rule task being performed. That is, the
		/// mode that the UI is being asked to initailize in. Add will be
		/// used for new configurations, modify for modifing existing 
		/// configurations, and display for viewing an existing configuration.</param>
		public void Initialize(RuleTask task, 
		                       Settings settings, 
		                       String driveLetter)
		{
		    DBG.INFO("BackupOnlineProviderConfigPanel::Initialize() - Online provider selected");
			Thread.CurrentThread.CurrentUICulture = this.ci;
			
			// With no stored user name, the wizard is offered once; if it is cancelled, setup
			// still continues and ValidateSettings asks again later.
			if ((ConfigManager.Instance.UserName == null)
			    || (ConfigManager.Instance.UserName.Length == 0))
			{
			    LoginWizard login = new LoginWizard();
			    DialogResult result = login.RunWizard(new Hashtable());
			    
			    if (result == DialogResult.OK)
			    {
			    	FixAccountInfo();
                    // The service URLs are reloaded only after a successful sign-in, as they
                    // depend on the account now stored.
                    BackupOnlineProvider.LoadGartelixUrls();
			    }
			}

	
			mWndOwner = this;

			this.mTask        = task;
			mInitialSettings = settings;
            
			if ((mTask == RuleTask.RENAME) 
			    || (mTask == RuleTask.RELINK_VERIFY) 
			    || (mTask == RuleTask.INVALID))
			{
				// These tasks do not edit options, so the encryption and version controls are
				// hidden.
				HideOptionsPanel();
			}

			
            if (mInitialSettings != null)
			{
				// Existing settings are always shown read-only here.
				DisplaySettings(false);
			}
		}

        /// <summary>
        /// Display account info
        /// </summary>
        private void FixAccountInfo()
        {
            // When nobody is signed in, the label invites sign-in and only the click-here words
            // become a link; when signed in, the label is plain text and the user name is shown.
            if (String.IsNullOrEmpty(ConfigManager.Instance.UserName))
            {
                String label = this.resources.GetString("NotSignedIn.Text");                
                this.mCurrentlySignedInLinkLabel.Text = String.Format(label, this.mAbbrCompanyName);
                
                String clickText = this.resources.GetString("ClickHereMessage.Text");      
                if (clickText != null)
                {
                    // The link covers the last occurrence of the click text: for a 40-character
                    // label whose 10-character click text starts at 30, characters 30 to 39 become
                    // the link. If the text is not found, the whole label is the link.
                    int clickHereIndex = this.mCurrentlySignedInLinkLabel.Text.LastIndexOf(clickText);
                    if (clickHereIndex > -1)
                    {
                        this.mCurrentlySignedInLinkLabel.LinkArea = new LinkArea(clickHereIndex, clickText.Length);
                    }
                    else
                    {
                        this.mCurrentlySignedInLinkLabel.LinkArea = new LinkArea(0, this.mCurrentlySignedInLinkLabel.Text.Length);
                    }
                }

                this.mUserNameLabel.Visible = false;
            }
            else
            {
                // The signed-in text of the panel's resources, which the not-signed-in text may
                // have replaced.
                this.mCurrentlySignedInLinkLabel.Text = String.Format(new ComponentResourceManager(typeof(BackupOnlineProviderConfigPanel)).GetString("mCurrentlySignedInLinkLabel.Text"), this.mAbbrCompanyName);
                // A zero-length link area turns the label into plain text, so clicking it no
                // longer opens the login wizard.
                this.mCurrentlySignedInLinkLabel.LinkArea = new LinkArea(0, 0);
                
                this.mUserNameLabel.Text = String.Format(mUserNameLabel.Text, ConfigManager.Instance.UserName);
                this.mUserNameLabel.Visible = true;
                // The introductory offer is shown only to accounts without unlimited space.
                this.mIntroductoryOfferGroupBox.Visible = !ConfigManager.Instance.UnlimitSpace;
                if (!this.mIntroductoryOfferGroupBox.Visible)
                {
                    // With the offer box hidden, the account box moves left by half its offset
                    // from the parent's X: box at 200 and parent at 40 gives adj 80 and a new X of
                    // 120.
                    int adj = (mAccountInfoGroupBox.Location.X - mAccountInfoGroupBox.Parent.Location.X) / 2;
                    int newX = mAccountInfoGroupBox.Location.X - adj;
                    this.mAccountInfoGroupBox.Location = new Point(newX, this.mAccountInfoGroupBox.Location.Y);
                }
            }
        }
		
		/// <summary>
		/// Display the provider setting values in the window.
		/// </summary>
		/// <param name="bEditable">If true, the GUI elements of the online setting
		/// form will be editable. If false, all element will be read-only.
		/// </param>
		private void DisplaySettings(bool bEditable)
		{            
            // Missing keys default to encryption and versioning on; a stored value that is not
            // "True" or "False" makes Convert.ToBoolean throw.
            mEncryptionCheckBox.Checked = Convert.ToBoolean(mInitialSettings.GetSettingStr("ProviderSettings", "secure", bool.TrueString));
            mEncryptionCheckBox.Enabled = bEditable;
            mEncryptionNote.Enabled = bEditable;
			
            mNumVersionsCheckBox.Checked = Convert.ToBoolean(mInitialSettings.GetSettingStr("ProviderSettings", "revisions_enabled", bool.TrueString));			
			// The stored count is one more than what the user sees: a stored 5 shows as 4, while a
			// stored 0 or a missing key shows as 0.
			int versions = Convert.ToInt32(mInitialSettings.GetSettingStr("ProviderSettings", "revisions", "0"));
            if (versions > 0)
            {
            	// Adjust so that minimum version count is 0... version count in
            	// setting file always has at least 1!
            	versions--;
            }
			mVersionCountTextBox.Text = versions.ToString();
			
            if (!bEditable)
            {
                mVersionCountTextBox.Focus();
                mVersionCountTextBox.SelectAll();
            }
		}
		
		/// <summary>
		/// Get the settings specified in the current config panel instance.
		/// </summary>
		/// <returns>A collection of settings that declare the configuration
		/// specified by this config panel instance.</returns>
        public Settings SerializeSettings()
        {
            // The result lives in a new temp file, so the caller's original settings file is never
            // written to.
            String tempFile = Path.GetTempFileName();
            
            // Override all of this feature's initial settings with the settings
            // from this form.
            if (mInitialSettings == null)
            {
                File.Delete(tempFile);    // Remove the file, can't copy another on it!
            }
            else
            {
                // Copying the original keeps every key this form does not touch, and the values
                // below overwrite only the ones it owns.
                File.Copy(mInitialSettings.XMLFileName, tempFile, true);
            }
            Settings returnSettings = new Settings(String.Empty, tempFile);

            // Remove any UserToken setting that may have been in the initial settings
            // since the user token is persistant between sessions we need to be 
            // refreshing it here.
			returnSettings.SaveSettingStr("Instance", 
			                                    "usertoken", 
			                                    null);
			returnSettings.SaveSettingStr("ProviderSettings", "secure", mEncryptionCheckBox.Checked.ToString());
			returnSettings.SaveSettingStr("ProviderSettings", "revisions_enabled", mNumVersionsCheckBox.Checked.ToString());
			// Adds back the one that DisplaySettings took away, so a displayed 4 is stored as 5
			// and a displayed 0 as 1. Text that is not a whole number throws FormatException to
			// the caller.
			returnSettings.SaveSettingInt("ProviderSettings", 
			                                    "revisions", 
			                                    Convert.ToInt32(this.mVersionCountTextBox.Text) + 1);
			returnSettings.SaveSettingStr("ProviderSettings", "user", ConfigManager.Instance.UserName);
			// Holds whatever job name ValidateSettings or SetJobName last set, which may still be
			// empty.
			returnSettings.SaveSettingStr("ProviderSettings", "usermachine", this.mJobName);

			return returnSettings;
        }
        
		/// <summary>
		/// Figures out if the currently specified settings (live Settings data) would
		/// form a configuration that would be acceptable by the provider.
		/// </summary>
		/// <param name="instanceName">The name of the provider instance being configured.</param>
		/// <param name="ruleConfig">An in-out parameter that is used when setting up a 
		/// new configured rule</param>
		/// <returns>
		/// True if the specified settings yeild a valid (ie operational) configuration
		/// false otherwise.
		/// </returns>
        public bool ValidateSettings(String instanceID, 
                                     String instanceName,
                                     Hashtable ruleConfig)
        {
            // Returns true when the configuration may proceed. ruleConfig must hold a "task" entry
            // and may be changed in place: the task, the processing rules and the instance name
            // can all be rewritten for the caller.
            Thread.CurrentThread.CurrentUICulture = this.ci;
            
        	if ((ConfigManager.Instance.UserName == null)
			    || (ConfigManager.Instance.UserName.Length == 0))
			{
			    LoginWizard login = new LoginWizard();
			    
			    // The wizard repeats until it returns OK; after each failure a Sign In/Cancel box
			    // appears, and only Cancel stops the loop, making validation fail.
			    while (login.RunWizard(ruleConfig) != DialogResult.OK)
			    {
			        // The branding name must be non-empty because its first character is read; it
			        // is capitalised for the message, so a name starting "online" reads "Online".
			        String name = Branding.Instance.GetName(Branding.ProviderType.ONLINE);
			        String firstChar = name[0].ToString().ToUpper();
			        name = firstChar + name.Substring(1);
			        
			        MsgBox messageBox = new MsgBox(String.Format(this.resources.GetString("NotSignedInErrorTitle.Text"), this.mAbbrCompanyName), 
			                                   String.Format(this.resources.GetString("NotSignedInError.Text"), name, this.mAbbrCompanyName), 
			                                   null, 
			                                   null, 
			                                   null, 
			                                   this.resources.GetString("SignIn.Text"), 
			                                   this.resources.GetString("Cancel.Text"));
		            ShowMessageLinkLabel onlineServiceMessageBox = new ShowMessageLinkLabel(messageBox.ShowMsg);
		            // The box runs on the control's own thread through Invoke, with the parent
		            // form as owner, because this method may be called from another thread.
		            DialogResult messageResult = (DialogResult)this.Invoke(onlineServiceMessageBox, this.ParentForm);
			        
			        if (messageResult == DialogResult.Cancel)
			        {    
			            return false;
			        }
			    }
			    
			    FixAccountInfo();
                BackupOnlineProvider.LoadGartelixUrls();
			}

            this.mJobName = instanceName;

			try
			{
				// The progress window handle comes from the registry, with 0 as the default. Any
				// failure to parse it or find its form is ignored, and mWndOwner keeps its earlier
				// value.
				IntPtr parentWnd = new System.IntPtr(
					Convert.ToInt64(
					RegistryConfigInfo.Instance.GetValue("ProgressWindow", 0)));
								
				// Get our parent
				if (parentWnd != IntPtr.Zero)
				{
					mWndOwner = Control.FromHandle(parentWnd).FindForm();
				}
			}
			catch {}
			
			try
			{
				// A missing "task" entry fails the unboxing cast, and the catch below then shows
				// the error and returns false.
				this.mTask = (RuleTask)ruleConfig["task"];
                if ((this.mTask == RuleTask.REPAIR))
                {
                    // Repair needs no job selection and is accepted immediately.
                    return true;
                }
                else if ((this.mTask == RuleTask.RENAME) 
                         || (this.mTask == RuleTask.RELINK_VERIFY) 
                         || (this.mTask == RuleTask.INVALID))
                {
                	System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;
                	// Fetches every job known to the online service; the list is then narrowed to
                	// the jobs this machine could adopt.
                	JobInfo[] existingJobs = BackupOnlineProvider.GetExistingJobList();
                    
                	ArrayList jobsList = new ArrayList(existingJobs);
                	
                	// Remove any job for this computer that exists (active or inactive)
                    // since we probably just overwrote these settings via a previous reinstall
                    bool bMatchingJobsFound = false;
                    BackupSettings currentBackupsSettings = new BackupSettings();
                    try
                    {
	                    ArrayList backupNames = currentBackupsSettings.GetActivePlanNamesAtDest(null);
	                    
	                    if (backupNames.Count > 0)
	                    {                    	
	                    	bMatchingJobsFound = true;
		                    // Removes every remote job whose name matches an active local plan at
		                    // this destination, ignoring case. The loop walks backwards so
		                    // removals do not shift unvisited entries, and the Contains check
		                    // skips a job already removed by an earlier matching name.
		                    for(int idx = jobsList.Count - 1; idx >= 0; idx--)
		                    {
		                    	JobInfo job = jobsList[idx] as JobInfo;
		                    	foreach (String name in backupNames)
		                    	{		                    		
			                    	if (jobsList.Contains(job) &&
			                    	    (name.ToUpper() == job.Name.ToUpper()))
			                    	{
			                    		jobsList.Remove(job);
			                    	}
		                    	}
		                    }
	                    }
                    }
                    catch (Exception e) 
                    {
                        DBG.ERROR("### BackupOnlineProviderConfigPanel::ValidateSettings() - " + e.ToString());
                    }
                	
                    ArrayList conflictingJobNames = new ArrayList();
                    
                    // Jobs whose name matches any existing local plan are also dropped, and each
                    // such name is recorded once.
                    for (int idx = jobsList.Count - 1; idx >= 0; idx--)
                    {
                    	JobInfo job = jobsList[idx] as JobInfo;
                    	if (currentBackupsSettings.PlanNameExists(job.Name))
                    	{
                    		jobsList.Remove(job);
                    		if (!conflictingJobNames.Contains(job.Name))
                    		{
                    			conflictingJobNames.Add(job.Name);
                    		}
                    	}
                    }
                    
                    if (conflictingJobNames.Count > 0)
                    {
                        Control.CheckForIllegalCrossThreadCalls = false;
                    }
                    
                    JobInfo[] existingJobsForThisComputer = (JobInfo[])jobsList.ToArray(typeof(JobInfo));
                    System.Windows.Forms.Cursor.Current = Cursors.Default;
                	
                	// Any remaining jobs can be adopted. OK with a job adopts it; OK without one,
                	// or any other result, fails validation.
                	if ((existingJobsForThisComputer != null) && (existingJobsForThisComputer.Length > 0))
                    {
                        SelectStoreJobForm selectJobForm = new SelectStoreJobForm(existingJobsForThisComputer, this.mTask);
                        DialogResult result = selectJobForm.ShowDialog();
                        
                        if (result == DialogResult.OK)
                        {
                            // Adoption, not relinking
                            if (selectJobForm.Job != null)
                            {
                                if (this.mTask != RuleTask.RENAME)
	                            {
	                                // Except for a rename, choosing an existing job turns the
	                                // caller's task into a relink. Only ruleConfig changes; mTask
	                                // keeps its value.
	                                ruleConfig["task"] = RuleTask.RELINK_VERIFY;
	                            }
                                
                                this.mJobName = selectJobForm.Job.Name;
                                
                                // If the user specified the correct encrytion key then the owner token in
                                // the backup info file should match the local config token
                                if (selectJobForm.Job.IsEncrypted
                                    && (selectJobForm.Job.OwnerToken.Length > 0))
                                {
	                                // The job's owner token must equal the hash of the local
	                                // product key, compared ignoring case. With no product key the
	                                // expected token is empty, so any encrypted job that has a
	                                // token is refused.
	                                String key = ConfigManager.Instance.ProductKey;
	                                
                                    string activationCode = String.Empty;
                                    if (key.Length > 0)
                                    {
                                    	activationCode = Encryptor.HashFromString(key);
                                    }
                                    if (string.Compare(selectJobForm.Job.OwnerToken, activationCode, true) != 0)
                                    {   
                                        // Off the UI thread the error box is queued with
                                        // BeginInvoke and does not block, so the method returns
                                        // false before the box appears.
                                        if (this.InvokeRequired)
                                        {
                                        	MethodInvoker methodInvokerDelegate2 = delegate {MsgBox.ShowMsg(this.mWndOwner, 
	                                                               this.resources.GetString("OwnershipExceptionWindowTitle.Text"),
	                                                               String.Format(this.resources.GetString("OwnershipException.Text"), this.mProductName), 
	                                                               MsgBox.MsgIcons.ERROR, 
	                                                               MsgBox.MsgButtons.OK);};
											this.BeginInvoke(methodInvokerDelegate2);
                                        }
                                        else
                                        {
	                                        MsgBox.ShowMsg(this.mWndOwner, 
	                                                       this.resources.GetString("OwnershipExceptionWindowTitle.Text"),
	                                                       String.Format(this.resources.GetString("OwnershipException.Text"), this.mProductName), 
	                                                       MsgBox.MsgIcons.ERROR, 
	                                                       MsgBox.MsgButtons.OK);
                                        }
	                                    return false;
                                    }
                                }
                                
                                // Check the encrypt slider per the selected plan's settings
                                if (selectJobForm.Job.IsEncrypted)
                                {
                                	// Already verified that user entered the correct key above
                                	if (this.InvokeRequired)
                                	{
                                		MethodInvoker methodInvokerDelegate = delegate {mEncryptionCheckBox.Checked = true;};
                                    	this.BeginInvoke(methodInvokerDelegate);
                                	}
                                	else
                                	{
	                                	mEncryptionCheckBox.Checked = true;
                                	}
                                }
                                else
                                {
                                	if (this.InvokeRequired)
                                	{
                                    	MethodInvoker methodInvokerDelegate = delegate {mEncryptionCheckBox.Checked = false;};
                                    	this.BeginInvoke(methodInvokerDelegate);
                                	}
                                	else 
                                	{
	                                	mEncryptionCheckBox.Checked = false;
                                	}
                                }                                
                                
                                // Apply the processing rules the user had specified for the selected job
	                            StringBuilder rulesKey = new StringBuilder();
	                            // Rules are stored under the provider name plus "_rules"; a
	                            // provider named "online" gives "online_rules".
	                            rulesKey.AppendFormat("{0}_rules", (String)ruleConfig["provider_name"]);
	                            ProcessingRules rulesFromJob = BackupOnlineProvider.GetExistingProcessingRules(selectJobForm.Job.Name);
	                            
	                            if (rulesFromJob != null)
	                            {
	                                // Rules fetched from the job take priority and fill both keys.
	                                // Without them, "configured_rules" falls back to whatever the
	                                // caller already had under the provider's rules key.
	                                ruleConfig[rulesKey.ToString()] = rulesFromJob;
	                                ruleConfig["configured_rules"]  = rulesFromJob;
	                            }
	                            else
	                            {
	                                ruleConfig["configured_rules"] = ruleConfig[rulesKey.ToString()];
	                            }
                            }
                            else
                            {
                                DBG.ERROR("### BackupOnlineProviderConfigPanel::ValidateSettings() - No inactive backup plans selected");
                                return false;
                            }
                        }
                        else
                        {
                        	return false;
                        }
                    }
                    else if ((this.mTask == RuleTask.RENAME) 
                             || (this.mTask == RuleTask.INVALID))
                    {
                        // With no job to adopt, rename and invalid tasks open the selection form
                        // with no jobs and always fail.
                        Control.CheckForIllegalCrossThreadCalls = false;
                    	
                        SelectStoreJobForm selectJobForm = new SelectStoreJobForm(null, this.mTask);
                        selectJobForm.ShowDialog();
                        
						return false;
                    }
					else
					{
						// Only a relink with an empty list gets here; if active plans at this
						// destination were matched, an empty selection form is shown and
						// validation fails.
						if (existingJobsForThisComputer != null)
						{
                            if (bMatchingJobsFound)
                            {
	                            SelectStoreJobForm selectJobForm = new SelectStoreJobForm(existingJobsForThisComputer, this.mTask);
	                            selectJobForm.ShowDialog();
	                            
								return false;
                            }							
						}
					}

					// Falls back to the instance name when no job was picked, provided it is not
					// blank.
					if ((this.mJobName.Length == 0) 
					     && (instanceName != null) 
					     && (instanceName.Trim() != String.Empty))
					{
						this.mJobName = instanceName; // Rename provider instance
					}
					
					// The chosen name is handed back so the caller names the provider instance
					// after the adopted or typed job.
					ruleConfig["provider_instance_name"] = this.mJobName;
					return true;
				}				
			}
			catch(Exception e)
			{	
				// Any error during selection is shown as a warning and fails validation. The
				// delegate is used only when the call came from another thread.
				MethodInvoker methodInvokerDelegate = delegate {MsgBox.ShowMsg(this.mWndOwner, 
				                       this.resources.GetString("ExceptionWindowTitle.Text"),
				                       String.Format(this.resources.GetString("Exception.Text"), e.Message), 
				                       MsgBox.MsgIcons.WARNING, 
				                       MsgBox.MsgButtons.OK);};
				if (this.InvokeRequired)
				{
					this.BeginInvoke(methodInvokerDelegate);
				}
				else
				{
					MsgBox.ShowMsg(this.mWndOwner, 
					               this.resources.GetString("ExceptionWindowTitle.Text"),
					               String.Format(this.resources.GetString("Exception.Text"), e.Message), 
					               MsgBox.MsgIcons.WARNING, 
					               MsgBox.MsgButtons.OK);
				}
				return false;
			}	
			finally 
			{
				// Restores the normal cursor on every exit from the try, early returns included.
				System.Windows.Forms.Cursor.Current = Cursors.Default;
			}
				
			// Tasks other than repair, rename, relink and invalid, such as a plain add, are
			// accepted here without any job selection.
			return true;
        }
        
        public SpaceInfo ValidateConfiguration(Settings config)
        {
            // The fallback reports the destination as available with unlimited free space, but the
            // file store query normally replaces it.
            SpaceInfo returnInfo = new SpaceInfo(ProviderDestinationStatus.AVAILABLE, true, UInt64.MaxValue, 0, 0);
	        try
	        {
	            using (S3HttpFileStore fileStore = new S3HttpFileStore())
	            {
	                UInt64 destinationSize = fileStore.GetAvailableSpace();
	                // Free space comes from the store and used space from a second call; the last
	                // figure is always 0.
	                returnInfo = new SpaceInfo(ProviderDestinationStatus.AVAILABLE, true, destinationSize, fileStore.GetUsedSpace(), 0);
	                
                    fileStore.Dispose();
	            }
	        }
	        catch (ConfigurationException)
	        {
	        	// ConfigurationException passes through unchanged, while any other failure is
	        	// wrapped in one with a fixed message and the original as inner exception.
	        	throw; // Serializeable exceptions don't quite make it this direction
	        }
	        catch (Exception e)
	        {
	            throw new ConfigurationException("Failed to connect to destination", e);
	        }
            
            return returnInfo;
        }
		
		/// <summary>
		/// Commit the settings contained in a config panel to the local provider
		/// instance. This may not be called if the UI itself has been configured
		/// to allow the user to inspect (instead of modify) an existing provider
		/// instance.
		/// </summary>
		/// <returns>False if an error occured while trying to commit the settings.</returns>
        public bool CommitConfiguration(Settings settings, RuleTask task)
        {
			bool success = true;
			
			// Settings->Hashtable
			Hashtable hashSettings = new Hashtable();
			// The section comes back as a two-column array of name and value pairs; a repeated
			// name keeps its last value.
			String[,] settingNames = settings.GetSettingAll("ProviderSettings");
			if (settingNames != null)
			{
				for (int idx = 0; idx < settingNames.GetLength(0); idx++)
				{
					hashSettings[settingNames[idx, 0]] = settingNames[idx, 1];
				}
			}
			
			try
			{
				// The provider receives the flat table, the current job name and the task; any
				// exception other than the three caught below reaches the caller.
				BackupOnlineProvider.CommitConfiguration(hashSettings, 
				                                         this.mJobName, 
				                                         task);
			}
			catch (ServiceNotRespondingException)
			{
				DBG.ERROR("### BackupOnlineProviderConfigPanel::CommitConfiguration() - Service not responding");
				success = false;
			}
			catch (DuplicateBackupNameException)
			{
				DBG.ERROR("### BackupOnlineProviderConfigPanel::CommitConfiguration() - Duplicate backup name");
				success = false;
			}
			catch (IllegalBackupNameException)
			{
				DBG.ERROR("### BackupOnlineProviderConfigPanel::CommitConfiguration() - Illegal Backup Name");
				success = false;
			}
			
			return success;
        }
        #endregion

        public String GetJobName()
        {
            return this.mJobName;
        }
        
        public void SetJobName(String name)
        {
            this.mJobName = name;
        }

        /// <summary>
        /// This function validates the user provided backup name
        /// </summary>
        /// <param name="backupName">name of the backup job</param>
        /// <param name="task">rule task</param>
        public Boolean ValidateJobName(String backupName, RuleTask task)
        {
            Boolean bValidated = false;
            
            // Relink, invalid and rename tasks need no name validation.
            if (task != RuleTask.RELINK_VERIFY && task != RuleTask.INVALID
                && task != RuleTask.RENAME)
            {
                // For all other tasks the provider decides whether the name is acceptable.
                bValidated = BackupOnlineProvider.ValidateJobName(backupName);
            }
            else
            {
                bValidated = true;
            }
            
            return bValidated;
        }
        
		/// <summary>
		/// This function checks the password provided by the user in a delete backup scenario
		/// to ensure that the password is in fact the correct password. It we return a false 
		/// then we should offer up the correct password in the Insert info screen. If we return
		/// true then almost everything is OK. SA might then prompt the user to ensure that they really
		/// want to delete the backup. 
		/// </summary>
		/// <param name="password"></param>
		/// <returns></returns>
        public Boolean IsPasswordValid(String password)
        {
            // Checks the password against mJobName, so the job name must already be set.
            return BackupOnlineProvider.IsPasswordValid(this.mJobName, password);
        }
		
		/// <summary>
		/// This function verifys if this is a V1, job. If it is, then we must send down a message
		/// to the console asking them whether or not they would like to down load this job, or
		/// simply rebackup. 
		/// </summary>
		/// <returns></returns>
		public Boolean IsV1Job()
		{
			// No job is treated as a V1 job by this provider.
			return false;
		}
		#region Branding Stuff
		/// <summary>
		/// Builds the controls and applies their localized text, sizes and positions from the
		/// panel's resources; branding and account text are filled in afterwards.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BackupOnlineProviderConfigPanel));
            this.mOptionalLabel = new System.Windows.Forms.Label();
            this.mIntroductoryOfferGroupBox = new System.Windows.Forms.GroupBox();
            this.mSignUpLinkLabel = new System.Windows.Forms.LinkLabel();
            this.mAccountInfoGroupBox = new System.Windows.Forms.GroupBox();
            this.mCurrentlySignedInLinkLabel = new System.Windows.Forms.LinkLabel();
            this.mUserNameLabel = new System.Windows.Forms.Label();
            this.mOptionsPanel = new DevComponents.DotNetBar.PanelEx();
            this.mEncryptionNote = new System.Windows.Forms.Label();
            this.mEncryptionCheckBox = new System.Windows.Forms.CheckBox();
            this.mNumVersionsCheckBox = new System.Windows.Forms.CheckBox();
            this.mVersionCountTextBox = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.mIntroductoryOfferGroupBox.SuspendLayout();
            this.mAccountInfoGroupBox.SuspendLayout();
            this.mOptionsPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // mOptionalLabel
            // 
            resources.ApplyResources(this.mOptionalLabel, "mOptionalLabel");
            this.mOptionalLabel.Name = "mOptionalLabel";
            // 
            // mIntroductoryOfferGroupBox
            // 
            this.mIntroductoryOfferGroupBox.Controls.Add(this.mSignUpLinkLabel);
            resources.ApplyResources(this.mIntroductoryOfferGroupBox, "mIntroductoryOfferGroupBox");
            this.mIntroductoryOfferGroupBox.Name = "mIntroductoryOfferGroupBox";
            this.mIntroductoryOfferGroupBox.TabStop = false;
            // 
            // mSignUpLinkLabel
            // 
            resources.ApplyResources(this.mSignUpLinkLabel, "mSignUpLinkLabel");
            this.mSignUpLinkLabel.Name = "mSignUpLinkLabel";
            this.mSignUpLinkLabel.UseCompatibleTextRendering = true;
            this.mSignUpLinkLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.mSignUpLinkLabel_LinkClicked);
            // 
            // mAccountInfoGroupBox
            // 
            resources.ApplyResources(this.mAccountInfoGroupBox, "mAccountInfoGroupBox");
            this.mAccountInfoGroupBox.Controls.Add(this.mCurrentlySignedInLinkLabel);
            this.mAccountInfoGroupBox.Controls.Add(this.mUserNameLabel);
            this.mAccountInfoGroupBox.Name = "mAccountInfoGroupBox";
            this.mAccountInfoGroupBox.TabStop = false;
            // 
            // mCurrentlySignedInLinkLabel
            // 
            resources.ApplyResources(this.mCurrentlySignedInLinkLabel, "mCurrentlySignedInLinkLabel");
            this.mCurrentlySignedInLinkLabel.Name = "mCurrentlySignedInLinkLabel";
            this.mCurrentlySignedInLinkLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.mCurrentlySignedInLinkLabel_LinkClicked);
            // 
            // mUserNameLabel
            // 
            resources.ApplyResources(this.mUserNameLabel, "mUserNameLabel");
            this.mUserNameLabel.Name = "mUserNameLabel";
            // 
            // mOptionsPanel
            // 
            resources.ApplyResources(this.mOptionsPanel, "mOptionsPanel");
            this.mOptionsPanel.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.OfficeXP;
            this.mOptionsPanel.Controls.Add(this.mEncryptionNote);
            this.mOptionsPanel.Controls.Add(this.mEncryptionCheckBox);
            this.mOptionsPanel.Controls.Add(this.mNumVersionsCheckBox);
            this.mOptionsPanel.Controls.Add(this.mVersionCountTextBox);
            this.mOptionsPanel.Controls.Add(this.label2);
            this.mOptionsPanel.Controls.Add(this.label4);
            this.mOptionsPanel.Name = "mOptionsPanel";
            this.mOptionsPanel.Style.Alignment = System.Drawing.StringAlignment.Center;
            this.mOptionsPanel.Style.BackColor1.Color = System.Drawing.Color.FromArgb(230, 240, 200);
            this.mOptionsPanel.Style.BackColor2.Color = System.Drawing.Color.FromArgb(230, 240, 200);
            this.mOptionsPanel.Style.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            this.mOptionsPanel.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            this.mOptionsPanel.Style.GradientAngle = 90;
            // 
            // mEncryptionNote
            // 
            resources.ApplyResources(this.mEncryptionNote, "mEncryptionNote");
            this.mEncryptionNote.Name = "mEncryptionNote";
            // 
            // mEncryptionCheckBox
            // 
            resources.ApplyResources(this.mEncryptionCheckBox, "mEncryptionCheckBox");
            this.mEncryptionCheckBox.Name = "mEncryptionCheckBox";
            // 
            // mNumVersionsCheckBox
            // 
            resources.ApplyResources(this.mNumVersionsCheckBox, "mNumVersionsCheckBox");
            this.mNumVersionsCheckBox.Name = "mNumVersionsCheckBox";
            // 
            // mVersionCountTextBox
            // 
            resources.ApplyResources(this.mVersionCountTextBox, "mVersionCountTextBox");
            this.mVersionCountTextBox.Name = "mVersionCountTextBox";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // BackupOnlineProviderConfigPanel
            // 
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.mOptionsPanel);
            this.Controls.Add(this.mAccountInfoGroupBox);
            this.Controls.Add(this.mIntroductoryOfferGroupBox);
            this.Controls.Add(this.mOptionalLabel);
            this.Name = "BackupOnlineProviderConfigPanel";
            resources.ApplyResources(this, "$this");
            this.mIntroductoryOfferGroupBox.ResumeLayout(false);
            this.mAccountInfoGroupBox.ResumeLayout(false);
            this.mOptionsPanel.ResumeLayout(false);
            this.mOptionsPanel.PerformLayout();
            this.ResumeLayout(false);
		}

		/// <summary>
		/// Loads branding images, and sets the UI style.
		/// </summary>
		private void DoBranding()
		{
			Branding branding = Branding.Instance;
			
			branding.SetFont(this);
			// The options panel takes the branding background image and colour, replacing the flat
			// colour set in InitializeComponent.
			branding.SetPanelBackground(this.mOptionsPanel, 
			                            Tanagra.Utility.Branding.ImageType.PSF_CONTAINER_TAB, 
			                            Tanagra.Utility.Branding.ColorType.PSF_CONTAINER_TAB);
			
            this.mAbbrCompanyName = "Gartelix";
            // The sign-up text holds a placeholder for the company abbreviation, and the pricing
            // text is appended after it.
            this.mSignUpLinkLabel.Text = String.Format(this.mSignUpLinkLabel.Text, this.mAbbrCompanyName);
			
			// The link starts where the appended pricing text begins: if the sign-up text is 25
			// characters, the link starts at 25.
			int viewPricingStartIdx = this.mSignUpLinkLabel.Text.Length;
			String pricingMsg = this.resources.GetString("PricingLinkText.Text");
			this.mSignUpLinkLabel.Text += String.Format(pricingMsg, this.mAbbrCompanyName);
			this.mSignUpLinkLabel.LinkArea = new LinkArea(viewPricingStartIdx, this.mSignUpLinkLabel.Text.Length);
            
            // FixAccountInfo, run next in the constructor, sets this label's text again for either
            // sign-in state.
            this.mCurrentlySignedInLinkLabel.Text = String.Format(this.mCurrentlySignedInLinkLabel.Text, this.mAbbrCompanyName);
			
			branding.SetLinkColor(this.mSignUpLinkLabel, Branding.ColorType.URL);
			branding.SetLinkColor(this.mCurrentlySignedInLinkLabel, Branding.ColorType.URL);
            
            this.mProductName = branding.GetName(Branding.NameType.PRODUCT);
            
            // The encryption note is formatted with the product name from branding.
            this.mEncryptionNote.Text = String.Format(this.mEncryptionNote.Text, this.mProductName);
        }
#endregion

        #region Suresync Exposed
        public SpaceInfo GetSpaceInformation(Settings config)
        {
#pragma warning disable 0618
        	return BackupOnlineProvider.GetSpaceInformation(config);
#pragma warning restore 0618
        }
        #endregion
        
        public void HideOptionsPanel()
        {
            // Hides the optional heading along with the panel, so no empty caption is left.
            this.mOptionalLabel.Visible = false;
            this.mOptionsPanel.Visible = false;
        }
		
		private void mNumVersionsCheckBox_CheckedChanged(object sender, EventArgs e)
		{
		    // The count box and its two labels are enabled only while versioning is checked.
		    if (!mNumVersionsCheckBox.Checked)
		    {
		    	label2.Enabled = false;
		    	label4.Enabled = false;
		        mVersionCountTextBox.Enabled = false;
		    }
		    else
		    {
		    	label2.Enabled = true;
		    	label4.Enabled = true;
		        mVersionCountTextBox.Enabled = true;
		    }
		}

        /// <summary>
        /// Display the pricing page
        /// </summary>
        private void mSignUpLinkLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
			// The seller id comes from the providers config with an empty default, and the store
			// checkout page opens in the browser with that id.
			String eSellerId = ConfigManager.Instance.GetSettingStr(ConfigManager.ConfigFile.PROVIDERS, "OnlineBackup", "eSellerId", String.Empty);
            InternetBrowser.LaunchBrowser(String.Format("https://store3.esellerate.net/store/checkout/CustomLayout.aspx?s={0}&pc=&page=OnePageCatalog.htm", eSellerId));
        }
        
        /// <summary>
        /// Launch the login screen
        /// </summary>
        private void mCurrentlySignedInLinkLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Signing in here refreshes the account display and the service URLs; a cancelled
            // wizard leaves both as they were.
            LoginWizard login = new LoginWizard();
            DialogResult result = login.RunWizard(new Hashtable());
            
            if (result == DialogResult.OK)
            {
                FixAccountInfo();
                BackupOnlineProvider.LoadGartelixUrls();
            }
        }
    }
}
