/*
 * Hosts a WinForms panel where the user picks a backup destination and backup name, and which also
 * shows space figures, progress and destination errors for a running backup. AddToDestinationList
 * fills the destination combo box and keeps a description-to-DestinationItem Hashtable in its Tag.
 * Choosing a destination, whether by code or by the user, goes through SetDefaultBackupName. That
 * method proposes a folder name that is not yet in use, updates the drive image and raises
 * OnSelectedDrive. The backup-name box strips path-unsafe characters as the user types. The
 * remaining public members toggle or fill labels, the progress bar and the plan lists on behalf of
 * the hosting form.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Resources;
using System.Reflection;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.IO;


using Gartelix.EV;
using Tanagra.Utility;
using Gartelix.Storage;
using DevComponents.DotNetBar.Controls;
using Gartelix.Client.UI.OnlinePlusControls;
namespace Gartelix.Client.UI
{
//    public delegate void UpdateSelectedDrive(Object obj);
//    public delegate void UpdateSelectedPlan(String obj);
    /// <summary>
    /// Panel for choosing a backup destination and name; it also shows space figures, progress and
    /// destination errors for the backup in progress.
    /// </summary>
    public class DestinationInfoCtrl : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// Raised from SetDefaultBackupName with the DriveItem of the newly selected destination,
        /// after the name box, free space and drive image have been updated.
        /// </summary>
        public event UpdateSelectedDrive OnSelectedDrive;
        /// <summary>
        /// Raised with the plan name when the selection in mBackupPlansComboBoxEx changes to a
        /// non-null item, including selections made through SelectBackUpName.
        /// </summary>
        public event UpdateSelectedPlan OnSelectedPlan;
        /// <summary>
        /// Reads the localized captions that InitStrings copies into the fields below; those
        /// captions are joined into friendly backup names and the invalid-character message.
        /// </summary>
        private System.Resources.ResourceManager resourcesFormStrings = new System.Resources.ResourceManager("Gartelix.Client.UI.FormStrings", System.Reflection.Assembly.GetExecutingAssembly());
        private String mBackupText = String.Empty;
        private String mHDText = String.Empty;
        private String mUSBText = String.Empty;
        private String mFTPText = String.Empty;
        private String mUNKNOWNText = String.Empty;
        private String mOnlineText = String.Empty;
        private String mNDText = String.Empty;
        /// <summary>
        /// Format string for the tooltip shown when typed characters are removed; its {0} receives
        /// the list of rejected characters.
        /// </summary>
        private String mInvalidCharactersInPathText = String.Empty;
        /// <summary>
        /// Holds the same Hashtable object as mDestinationTypeComboBox.Tag once
        /// AddToDestinationList has run.
        /// </summary>
        private Hashtable mCurrentDestinationList;
        /// <summary>
        /// Copy of the designer image of mDrivePic, used by SetDriveImage when branding supplies no
        /// large image.
        /// </summary>
        private Image mOriginalDriveImage;
        private Image mOriginalDriveSmallImage;
        /// <summary>
        /// Constructor
        /// </summary>
        public DestinationInfoCtrl()
        {
            InitializeComponent();
            // Must run after InitializeComponent, because the designer resources are what put the
            // image into mDrivePic; a new Bitmap keeps the copy independent of later changes to
            // mDrivePic.Image.
            mOriginalDriveImage = new Bitmap(mDrivePic.Image);
            InitStrings();
        }
        private void InitStrings()
        {
            mBackupText = resourcesFormStrings.GetString("Backup.Text");
            mHDText = resourcesFormStrings.GetString("HD.Text");
            mUSBText = resourcesFormStrings.GetString("USB.Text");
            mFTPText = resourcesFormStrings.GetString("FTP.Text");
            mUNKNOWNText = resourcesFormStrings.GetString("UNKNOWN.Text");
            mOnlineText = resourcesFormStrings.GetString("Online.Text");
            mNDText = resourcesFormStrings.GetString("ND.Text");
            mInvalidCharactersInPathText = resourcesFormStrings.GetString("InvalidCharactersInPath.Text");

        }


        /// <summary>
        /// Reading this property has a side effect: it writes the current name-box text into the
        /// selected DestinationItem, so a later read of that object's BackupName sees the user's
        /// edit.
        /// </summary>
        public DestinationItem DestinationItem
        {
            get
            {
                if (this.mDestinationTypeComboBox.Tag != null)
                {
                    //Update tagged destination item with current backup name;
                    Hashtable destinationHash = this.mDestinationTypeComboBox.Tag == null ? new Hashtable() : (Hashtable)this.mDestinationTypeComboBox.Tag;
                    // Copies the current text box value into the stored item before returning it,
                    // so callers get the name the user typed. Returns null until a destination
                    // list has been added and one of its destinations is selected.
                    if (this.mDestinationTypeComboBox.SelectedItem == null)
                        return null;
                    // The Hashtable is keyed by the item's Description, which is also the string
                    // shown in the combo box, so the selected item doubles as the key.
                    DestinationItem destinationItem = (DestinationItem)destinationHash[this.mDestinationTypeComboBox.SelectedItem];
                    if (destinationItem != null)
                        destinationItem.BackupName = mBackupNameTextBox.Text;
                    return destinationItem;
                }
                return null;
            }
        }
        /// <summary>
        /// Set by SetDefaultBackupName from the selected drive's DriveFreeSpace each time a
        /// destination is selected; outside callers may also overwrite it.
        /// </summary>
        ulong mSelectedDriveFreeSpace = 0;
        public ulong SelectedDriveFreeSpace
        {
            get { return mSelectedDriveFreeSpace; }
            set { mSelectedDriveFreeSpace = value; }
        }
        /// <summary>
        /// Points at the DriveItem of the last destination handled by SetDefaultBackupName; it
        /// stays null until a destination has been selected.
        /// </summary>
        DriveItem mSelectedDriveItem = null;
        public DriveItem SelectedDriveItem
        {
            get { return mSelectedDriveItem; }
            set { mSelectedDriveItem = value; }
        }

        /// <summary>
        /// Size setters format raw byte counts through Formatter.BytesToKBMBGB; the matching Text
        /// setters take a ready-made string, so callers can show values such as placeholders that
        /// are not byte counts.
        /// </summary>
        public void SetRequiredData(ulong size)
        {
            mRequiredDataLabel.Text = Tanagra.Utility.Formatter.Instance.BytesToKBMBGB(size);
        }
        public void SetAvailableText(string text)
        {
            mAvailableDataLabel.Text = text;
        }
        public void SetAvailableData(ulong size)
        {
            mAvailableDataLabel.Text = Tanagra.Utility.Formatter.Instance.BytesToKBMBGB(size);
        }
        public void SetBackedUpDataText(string text)
        {
            mBackedUpDataLabel.Text = text;
        }
        public void SetBackingUpDataText(string text)
        {
            mBackingUpDataLabel.Text = text;
        }

        public void SetBackedUpData(ulong size)
        {
            mBackedUpDataLabel.Text = Tanagra.Utility.Formatter.Instance.BytesToKBMBGB(size);
        }
        public void SetPendingData(ulong size)
        {
            mPendingDataLabel.Text = Tanagra.Utility.Formatter.Instance.BytesToKBMBGB(size);
        }
        public void SetPendingDataText(string text)
        {
            mPendingDataLabel.Text = text;
        }
        public void SetPercentageCompleteLabel(string text)
        {
            mPercentCompleteLabel.Text = text;
        }

        /// <summary>
        /// Exposes the designer controls directly, so the host can change their state without going
        /// through the Show/Set helpers.
        /// </summary>
        public ProgressBarX BackupProgressBar
        {
            get { return mBackupProgressBar; }
        }
        public Panel DestinationMsgPanel
        {
            get
            {
                return mDestMsgPanel;
            }
        }
        public Label DesitinationMsgLabel
        {
            get
            {
                return mDestMsgLabel;
            }
        }
        public PictureBox DrivePicture
        {
            get
            {
                return mDrivePic;
            }
        }
        public ComboBoxEx DestinationTypeComboBoxEx
        {
            get
            {
                return mDestinationTypeComboBox;
            }
            set
            {
                mDestinationTypeComboBox = value;
            }
        }
        public TextBox BackupNameTextBox
        {
            get
            {
                return mBackupNameTextBox;
            }
            set
            {
                mBackupNameTextBox = value;
            }
        }
        public ComboBox BackupPlansComboBox
        {
            get
            {
                return mBackupPlansComboBox;
            }
            set
            {
                mBackupPlansComboBox = value;
            }
        }
        /// <summary>
        /// Each Show helper toggles a caption label together with its value label, except where
        /// noted, so the two stay in step.
        /// </summary>
        public void ShowBackingLabelAndData(bool b)
        {
            mBackingUpDataLabel.Visible = b;
            mBackingUpLabel.Visible = b;
        }

        public void ShowRequiredLabelAndData(bool b)
        {
            // The caption is made visible whatever b is; only the value label follows the
            // argument.
            mRequiredLabel.Visible = true;
            mRequiredDataLabel.Visible = b;
        }
        public void ShowPendingLabelAndData(bool b)
        {
            mPendingLabel.Visible = b;
            mPendingDataLabel.Visible = b;
        }
        public void ShowPercentageCompleteLabel(bool b)
        {
            mPercentCompleteLabel.Visible = b;
        }
        public void ShowProgressBar(bool b)
        {
            mBackupProgressBar.Visible = b;
        }
        public void ShowOnlinePlusBarCtrl(bool b)
        {
            OnlinePlusBarCtrl.Visible = b;
        }
        public void ShowDestinationMsgPanel(bool b)
        {
            mDestMsgPanel.Visible = b;
        }
        public void ShowDriveImage(bool b)
        {
            mDrivePic.Visible = b;
        }
        public void ShowAvailableSpaceLabelAndData(bool b)
        {
            mAvailableDataLabel.Visible = b;
            mAvailableLabel.Visible = b;
        }
        public void ShowBackedUpLabelAndData(bool b)
        {
            mBackedUpDataLabel.Visible = b;
            mBackedUpLabel.Visible = b;
        }


        /// <summary>
        /// Switches between two layouts. True shows the destination picker, name box and space bar
        /// for creating a backup. False shows the plan list, progress bar and backed-up figures for
        /// an existing backup. The restore button is hidden in both, and the plain
        /// mBackupPlansComboBox is left as it was.
        /// </summary>
        public void DisplayViewMode(bool createBackupView)
        {
            if (createBackupView)
            {
                mDestinationTypeComboBox.Visible = true;
                mBackupNameTextBox.Visible = true;
                OnlinePlusBarCtrl.Visible = true;
                mRequiredLabel.Visible = true;
                mAvailableLabel.Visible = true;
                mRequiredDataLabel.Visible = true;
                mAvailableDataLabel.Visible = true;
                mRestoreBtn.Visible = false;
                mBackupProgressBar.Visible = false;
                mBackupPlansComboBoxEx.Visible = false;
                mBackedUpLabel.Visible = false;
                mPendingLabel.Visible = false;
                mPendingDataLabel.Visible = false;
                mBackedUpDataLabel.Visible = false;
            }
            else
            {
                mRestoreBtn.Visible = false;
                mBackupProgressBar.Visible = true;
                mBackupPlansComboBoxEx.Visible = true;
                mBackedUpLabel.Visible = true;
                mBackedUpDataLabel.Visible = true;
                mAvailableDataLabel.Visible = true;
                mAvailableLabel.Visible = true;
                mDestinationTypeComboBox.Visible = false;
                mBackupNameTextBox.Visible = false;
                OnlinePlusBarCtrl.Visible = false;
                mRequiredLabel.Visible = false;
                mRequiredDataLabel.Visible = false;
                mPendingLabel.Visible = false;
                mPendingDataLabel.Visible = false;
            }

        }

        /// <summary>
        /// Removes the name only from mBackupPlansComboBoxEx; mBackupPlansComboBox keeps its entry.
        /// If the removed name was selected, the selection clears and the change handler skips
        /// raising OnSelectedPlan because SelectedItem is null.
        /// </summary>
        public void RemoveBackupPlanFromComboBoxEx(string backupName)
        {
            try
            {
                if (!String.IsNullOrEmpty(backupName))
                {
                    if (mBackupPlansComboBoxEx.Items.Contains(backupName))
                    {
                        mBackupPlansComboBoxEx.Items.Remove(backupName);
                    }
                }
            }
            catch (Exception e)
            {
                DBG.ERROR(e.ToString());
            }

        }
        /// <summary>
        /// The duplicate check looks only at mBackupPlansComboBox, and the name is then added to
        /// both plan lists. Null or empty names are ignored.
        /// </summary>
        public void AddToBackUpPlanComboBox(string backupName)
        {
            if (!String.IsNullOrEmpty(backupName))
            {
                if (false == mBackupPlansComboBox.Items.Contains(backupName))
                {
                    this.mBackupPlansComboBox.Items.Add(backupName);
                    this.mBackupPlansComboBoxEx.Items.Add(backupName);

                }
            }
        }

        /// <summary>
        /// Selecting the name in the Ex combo fires comboBoxEx1_SelectedIndexChanged, so a call
        /// here can raise OnSelectedPlan.
        /// </summary>
        public void SelectBackUpName(String backup)
        {
            if (false == String.IsNullOrEmpty(backup))
            {
                mBackupPlansComboBox.SelectedItem = backup;
                this.mBackupPlansComboBoxEx.SelectedItem = backup;

            }
        }
        /// <summary>
        /// Add the specified drives to destinations list.
        /// </summary>
        /// <param name="destinationList"></param>
        public void AddToDestinationList(ArrayList destinationList)
        {
            // Reuses the Hashtable from earlier calls, so destinations accumulate across calls. On
            // the first call a fresh table is created and is only stored in Tag further down.
            Hashtable destinationHash = this.mDestinationTypeComboBox.Tag == null ? new Hashtable() : (Hashtable)this.mDestinationTypeComboBox.Tag;
            try
            {
                bool defaultBackupFound = false;
                string largestDriveText = string.Empty;


                if (destinationList != null)
                {
                    // Entries whose Description is already listed are skipped, so a repeated
                    // description keeps its first DestinationItem. When several items are marked
                    // default, the last one ends up selected.
                    foreach (DestinationItem destItem in destinationList)
                    {
                        //Check for duplicate backup path.

                        if (!mDestinationTypeComboBox.Items.Contains(destItem.Description))
                        {
                            // Adding or selecting an item can fire SelectedIndexChanged and so
                            // SetDefaultBackupName. On the first call Tag is still null, so that
                            // handler does nothing. On later calls the item may not be in the
                            // table yet, which is why SetDefaultBackupName is called again
                            // explicitly after the loop.
                            mDestinationTypeComboBox.Items.Add(destItem.Description);
                            if (destItem.IsDefault)
                            {
                                defaultBackupFound = true;
                                mDestinationTypeComboBox.SelectedItem = destItem.Description;
                            }
                            destinationHash[destItem.Description] = destItem;
                        }
                    }
                    mDestinationTypeComboBox.Tag = destinationHash;
                    mCurrentDestinationList = destinationHash;
                    // If no default destination is found, select the drive with max space as the destination.
                    ulong maxSpace = 0;
                    foreach (string key in destinationHash.Keys)
                    {
                        if (destinationHash.Contains(key))
                        {
                            DestinationItem destinationItem = (DestinationItem)destinationHash[key];
                            DriveItem drive = destinationItem.DriveItem;
                            if (drive != null)
                            {
                                if (drive.Drive.FreeSpace > maxSpace)
                                {
                                    maxSpace = drive.Drive.FreeSpace;
                                    largestDriveText = key;
                                }
                            }
                        }
                    }
                    // A default-marked destination always wins over the largest drive, even if it
                    // has less free space.
                    if (!defaultBackupFound)
                    {
                        mDestinationTypeComboBox.SelectedItem = largestDriveText;
                    }
                    DBG.INFO("DestinationInfoCtrl::SetDestinationOptions() - Drive with most space = " + mDestinationTypeComboBox.SelectedItem);

                    // Run once the Tag is in place, so the name box, drive image and
                    // OnSelectedDrive reflect the final selection rather than any intermediate one
                    // fired while the list was being filled.
                    SetDefaultBackupName();

                }
            }
            catch (Exception e)
            {
                DBG.ERROR("*** AddToDestinationList::DestinationInfoCtrl::SetDestinationOptions() - " + e.ToString());
            }
        }

        /// <summary>
        /// Removes the specified drives from the destinations list.
        /// </summary>
        /// <param name="drives"></param>
        public void RemoveFromDestinationList(ArrayList drives)
        {
            // Matching is by DriveName. For each drive passed in, at most one destination entry is
            // removed.
            foreach (DriveItem item in drives)
            {
                try
                {
                    // Read again on every pass; if AddToDestinationList has never run, the table
                    // is null and nothing is removed.
                    Hashtable destinationHash = (Hashtable)this.mDestinationTypeComboBox.Tag;
                    if (destinationHash != null)
                    {
                        foreach (DictionaryEntry de in destinationHash)
                        {
                            DestinationItem destItem = de.Value as DestinationItem;
                            if (destItem != null && destItem.DriveItem.DriveName.Equals(item.DriveName))
                            {
                                mDestinationTypeComboBox.Items.Remove(de.Key.ToString());
                                destinationHash.Remove(de.Key.ToString());
                                // After a removal, selection moves to the last remaining entry.
                                // That fires SelectedIndexChanged, which recomputes the backup
                                // name for the new selection.
                                if (mDestinationTypeComboBox.Items.Count > 0)
                                {
                                    mDestinationTypeComboBox.SelectedIndex = mDestinationTypeComboBox.Items.Count - 1;
                                }
                                DBG.INFO("DestinationInfoCtrl::RemoveFromDestinationList() - Drive removed from combo box = " + de.Key.ToString());
                                // Leaving the loop right after the removal is required: the
                                // Hashtable has just been changed, so advancing its enumerator
                                // would throw.
                                break;
                            }
                        }
                        this.mDestinationTypeComboBox.Tag = destinationHash;
                    }
                }
                catch (Exception e)
                {
                    DBG.ERROR("*** DestinationInfoCtrl::RemoveFromDestinationList() - " + e.ToString());
                }


            }
        }

        /// <summary>
        /// Get backup-path based on drive type
        /// </summary>
        /// <param name="di"></param>
        /// <returns></returns>
        private String GetFriendlyBackupName(DriveItem di)
        {
            // Builds "<user>_<backup caption>_<type caption>" from the localized strings, then
            // hands it to GetBackupPath to find an unused variant. For example, for a user "jo" on
            // a removable disk with captions "Backup" and "USB", the base name is "jo_Backup_USB".
            // A device type that no case handles leaves the name empty.
            String outName = String.Empty;
            if (null != di)
            {
                switch (di.DriveType)
                {
                    case MDriveInfo.DeviceType.RemovableDisk:   //USB Stick
                        {
                            outName = System.Environment.UserName + "_" + mBackupText + "_" + mUSBText;
                            break;
                        }

                    case MDriveInfo.DeviceType.HardDisk:        //Hard disk
                    case MDriveInfo.DeviceType.SSD:             //SSD
                        {
                            outName = System.Environment.UserName + "_" + mBackupText + "_" + mHDText;
                            break;
                        }

                    case MDriveInfo.DeviceType.FTP:             //FTP
                        {
                            outName = System.Environment.UserName + "_" + mBackupText + "_" + mFTPText;
                            break;
                        }

                    case MDriveInfo.DeviceType.Online:          //Online
                        {
                            outName = System.Environment.UserName + "_" + mBackupText + "_" + mOnlineText;
                            break;
                        }
                    case MDriveInfo.DeviceType.Network:          //Network
                        {
                            outName = System.Environment.UserName + "_" + mBackupText + "_" + mNDText;
                            break;
                        }

                    case MDriveInfo.DeviceType.Unknown:         //Unknown
                    case MDriveInfo.DeviceType.CDRom:           //CD Rom
                    case MDriveInfo.DeviceType.Floppy:          //Floppy
                        {
                            outName = System.Environment.UserName + "_" + mBackupText + "_" + mUNKNOWNText;
                            break;
                        }
                    default:
                        break;
                }
            }

            // An empty name comes back empty from GetBackupPath, and SetDefaultBackupName then
            // falls back to the item's DefaultBackupName.
            string backupPath = GetBackupPath(di.DriveName, outName);

            return backupPath;
        }

        /// <summary>
        /// Get backup path name based on user name_backup_typeOfDrive(HD, USB, NASA) and drive letter.
        /// </summary>
        /// <param name="driveLetter"></param>
        /// <param name="backupName"></param>
        /// <returns></returns>
        private string GetBackupPath(string driveLetter, string backupName)
        {
            // Returns a folder name rather than a full path. That name is backupName itself, or
            // backupName with a counter from 2 upward appended, for the first candidate that does
            // not yet exist on the drive. An empty input returns String.Empty.
            string backupPath = backupName;
            if (!String.IsNullOrEmpty(backupPath))
            {
                int count = 2;
                StringBuilder builder = new StringBuilder();
                // Probed paths have the form "<drive><user>_<Backup_Text>+\<backupName>", so only
                // folders inside that per-user parent are checked.
                builder.AppendFormat("{0}{1}_{2}+", driveLetter, System.Environment.UserName, FormStrings.Backup_Text);
                string backUpPathWithoutCounter = String.Format("{0}\\{1}", builder.ToString(), backupName);
                string backupPathWithCounter = backUpPathWithoutCounter;
                try
                {
                    // The loop stops early when the unsuffixed folder is empty, or its Gartelix
                    // subfolder exists and is empty, so such a folder is offered again instead of
                    // a new suffix.
                    while (Directory.Exists(backupPathWithCounter))
                    {
                        // The emptiness checks always look at the unsuffixed folder. Once that
                        // folder is found to hold content, later passes end only when a suffixed
                        // candidate does not exist. For example, if "...\name" and "...\name2" are
                        // both in use, the result is "name3".
                        DirectoryInfo dIFolder = new DirectoryInfo(backUpPathWithoutCounter);
                        if (dIFolder.GetFiles().Length == 0 && dIFolder.GetDirectories().Length == 0)
                        {
                            break;
                        }
                        else
                        {
                            string memeofolder = Path.Combine(backUpPathWithoutCounter, "Gartelix");
                            if (Directory.Exists(memeofolder))
                            {
                                DirectoryInfo dIFolderGartelix = new DirectoryInfo(memeofolder);
                                if (dIFolderGartelix.GetFiles().Length == 0 && dIFolderGartelix.GetDirectories().Length == 0)
                                    break;
                            }
                        }
                        // The returned name and the probed path advance together, so the name
                        // always matches the last path checked.
                        backupPath = backupName + count.ToString();
                        backupPathWithCounter = (backUpPathWithoutCounter) + count.ToString();
                        count++;
                    }
                }
                catch (Exception) { }
                return backupPath;
            }
            return String.Empty;
        }

        /// <summary>
        /// Sets the default backup name.
        /// </summary>
        private void SetDefaultBackupName()
        {
            try
            {

                // Update Backup Name
                if (this.mDestinationTypeComboBox.Tag != null)
                {
                    Hashtable destinationHash = this.mDestinationTypeComboBox.Tag == null ? new Hashtable() : (Hashtable)this.mDestinationTypeComboBox.Tag;
                    DestinationItem destinationItem = (DestinationItem)destinationHash[this.mDestinationTypeComboBox.SelectedItem];

                    //Add support for friendly backup name for drives
                    string defaultBackupName = GetFriendlyBackupName(destinationItem.DriveItem);
                    // The friendly, collision-avoiding name wins; the item's own DefaultBackupName
                    // is used only when no friendly name could be built.
                    mBackupNameTextBox.Text = !String.IsNullOrEmpty(defaultBackupName) ? defaultBackupName : destinationItem.DefaultBackupName;


                    if (null != destinationItem)
                    {
                        SelectedDriveFreeSpace = destinationItem.DriveItem.DriveFreeSpace;
                        SelectedDriveItem = destinationItem.DriveItem;
                        SetDriveImage(SelectedDriveItem.DriveType);
                        // A new selection clears any destination error shown for the previous one
                        // and brings the drive picture back.
                        ShowError(false, "");


                        if (OnSelectedDrive != null)
                        {
                            OnSelectedDrive(destinationItem.DriveItem);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                DBG.ERROR(" DestinationInfoCtrl::SetDefaultBackupName() " + e.ToString());
            }
        }

        /// <summary>
        /// Sets the backup destination name when new destination is selected.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void mDestinationTypeComboBox_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // Each selection change recomputes the name, so switching destinations discards a name
            // the user typed.
            SetDefaultBackupName();
        }
        /// <summary>
        /// Set Drive Image as per drive type.
        /// </summary>
        /// <param name="driveType"></param>
        public void SetDriveImage(MDriveInfo.DeviceType driveType)
        {
            Branding branding = Branding.Instance;
            System.Drawing.Image img;
            System.Drawing.Image smallImg;

            switch (driveType)
            {
                case MDriveInfo.DeviceType.Network:
                    {
                        img = branding.GetImage(Branding.ImageType.Backup_NetworkDrive);
                        smallImg = branding.GetImage(Branding.ImageType.BackupSmall_NetworkDrive);
                        break;
                    }
                case MDriveInfo.DeviceType.RemovableDisk:
                    {
                        img = branding.GetImage(Branding.ImageType.Backup_USBDrive);
                        smallImg = branding.GetImage(Branding.ImageType.BackupSmall_USBDrive);
                        break;
                    }
                default:
                    {
                        img = branding.GetImage(Branding.ImageType.Backup_LocalDrive);
                        smallImg = branding.GetImage(Branding.ImageType.BackupSmall_LocalDrive);
                        break;
                    }
            }

            if (img == null)
            {
                img = mOriginalDriveImage;
            }

            try
            {
                // The method may be called from a non-UI thread, so the assignments are marshalled
                // to the control's thread with a synchronous Invoke. Exceptions here are ignored,
                // so a failed update leaves the previous images in place.
                if (InvokeRequired)
                {
                    var mi = new MethodInvoker(() =>
                                    {
                                        mDrivePic.Image = img;
                                        mDriveSmallPic.Image = smallImg;
                                    });
                    Invoke(mi);
                }
                else
                {
                    mDrivePic.Image = img;
                    mDriveSmallPic.Image = smallImg;
                }
            }
            catch { }
        }
        /// <summary>
        /// Update Drive Percentage.
        /// </summary>
        /// <param name="progress"></param>
        public void UpdateProgressBar(int progress)
        {
            // Values outside 0..100 are ignored and leave the bar unchanged; for example, 101 or
            // -1 has no effect.
            if (progress >= 0 && progress <= 100)
                mBackupProgressBar.Value = progress;
        }
        /// <summary>
        /// Show destination-used-drive exception or any other error here.
        /// </summary>
        /// <param name="show"></param>
        /// <param name="text"></param>
        public void ShowError(bool show, String text)
        {
            try
            {
                if (show)
                {
                    DestinationMsgPanel.Visible = true;
                    OnlinePlusBarCtrl.Visible = true;
                    DrivePicture.Visible = false; //don't show error and wrong picture together.
                    BackupProgressBar.Visible = false; //don't show error and progress bar together.
                    DesitinationMsgLabel.Text = text;

                }
                else
                {
                    DestinationMsgPanel.Visible = false;
                    DrivePicture.Visible = true;
                }

            }
            catch (Exception e)
            {
                DBG.ERROR("DestinationInfoCtrl::ShowError() " + e.ToString());
            }
        }

        private void mBackupPlansComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
        }

        private void comboBoxEx1_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (OnSelectedPlan != null && this.mBackupPlansComboBoxEx.SelectedItem != null)
            {
                // Listeners get the plan name as shown in the list; a cleared selection (the
                // selected plan removed) has no name to give.
                OnSelectedPlan(this.mBackupPlansComboBoxEx.SelectedItem.ToString());
            }
        }
        /// <summary>
        /// Built lazily on first use and then reused for every keystroke.
        /// </summary>
        private List<char> mAllInvalidChars;
        private void ConstructInvalidChars()
        {
            if (mAllInvalidChars == null)
            {
                char[] invalidChars = Path.GetInvalidPathChars();
                // Adds shell-sensitive characters to the platform's invalid path characters. ':'
                // is not in this list; the text-changed handler checks it separately.
                char[] extraInvalidChars = new char[] { '<', '>', '|', '&', '#', '*', '(', ')', '$', '%', '?' };

                mAllInvalidChars = new List<char>(invalidChars.Length + extraInvalidChars.Length + 1);
                mAllInvalidChars.AddRange(invalidChars);
                mAllInvalidChars.AddRange(extraInvalidChars);
                // Removing these guarantees that path separators, spaces and hyphens are never
                // rejected by the list, whatever the two sources contain. List.Remove drops only
                // the first occurrence of each.
                mAllInvalidChars.Remove('\\');
                mAllInvalidChars.Remove('/');
                mAllInvalidChars.Remove(' ');
                mAllInvalidChars.Remove('-');
            }
        }
        /// <summary>
        /// Rebuilds the text from the allowed characters, moves the caret left once for each
        /// removed character that sat before it, and shows a three-second tooltip listing the
        /// rejected characters. Setting Text fires this handler again, but the cleaned text has
        /// nothing left to remove, so it stops there.
        /// </summary>
        private void mBackupNameTextBox_TextChanged(object sender, EventArgs e)
        {

            try
            {
                int selectionStart = mBackupNameTextBox.SelectionStart;
                string text = this.mBackupNameTextBox.Text;
                string message = String.Empty;
                string currentText = String.Empty;
                bool invalidChar = false;
                ConstructInvalidChars();
                for (int i = 0; i < text.Length; i++)
                {
                    char c = text[i];
                    if (mAllInvalidChars != null)
                    {
                        // The doubled-separator tests look at the whole text rather than at c.
                        // When a doubled backslash or doubled slash is present, this branch is
                        // taken for every character, so none is kept and the box is cleared.
                        if (mBackupNameTextBox.Text.Contains(@"\\") ||
                            mBackupNameTextBox.Text.Contains(@"//") ||
                            c == ':' ||
                            mAllInvalidChars.Contains(c))
                        {
                            invalidChar = true;
                            // Example: for "ab*c" with the caret at 4, the '*' at index 2 lies
                            // before the caret. The text becomes "abc" and the caret moves to 3.
                            if (i < selectionStart)
                            {
                                selectionStart--;
                            }
                            // The message shows a fixed list of characters, which does not have to
                            // match mAllInvalidChars exactly.
                            string invalidChars = "< > | // \\\\ & # * ( ) $ % ? :";
                            message = String.Format(mInvalidCharactersInPathText, invalidChars);
                        }
                        else if (!mAllInvalidChars.Contains(c))
                        {
                            currentText += c;
                        }
                    }
                }
                if (invalidChar)
                {
                    mBackupNameTextBox.Text = currentText;
                    // Clamped so the caret stays within the shortened text, whatever the counting
                    // above produced.
                    if (selectionStart < 0)
                        selectionStart = 0;
                    if (selectionStart > currentText.Length)
                        selectionStart = currentText.Length;
                    mBackupNameTextBox.SelectionStart = selectionStart;
                    mBackupNameTextBox.SelectionLength = 0; //force caret.
                    Point toolTipLocation = new Point(0, mBackupNameTextBox.Size.Height + 5);
                    mToolTip.Show(message, mBackupNameTextBox, toolTipLocation, 3000);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// The hover handlers show each control's full text in the tooltip, so a name too long for
        /// the box can still be read. The leave handlers clear it again.
        /// </summary>
        private void mBackupPlansComboBoxEx_MouseHover(object sender, EventArgs e)
        {
            mToolTip.SetToolTip(mBackupPlansComboBoxEx, mBackupPlansComboBoxEx.Text);
        }

        private void mBackupPlansComboBoxEx_MouseLeave(object sender, EventArgs e)
        {
            mToolTip.SetToolTip(mBackupPlansComboBoxEx, String.Empty);
        }

        private void mBackupPlansComboBox_MouseHover(object sender, EventArgs e)
        {
            mToolTip.SetToolTip(mBackupPlansComboBox, mBackupPlansComboBox.Text);
        }

        private void mBackupPlansComboBox_MouseLeave(object sender, EventArgs e)
        {
            mToolTip.SetToolTip(mBackupPlansComboBox, String.Empty);
        }

        private void mBackupNameTextBox_MouseHover(object sender, EventArgs e)
        {
            mToolTip.SetToolTip(mBackupNameTextBox, mBackupNameTextBox.Text);
        }

        private void mBackupNameTextBox_MouseLeave(object sender, EventArgs e)
        {
            mToolTip.SetToolTip(mBackupNameTextBox, String.Empty);
        }

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.PictureBox mDrivePic;
        private System.Windows.Forms.Label mPendingLabel;
        private System.Windows.Forms.Label mBackedUpLabel;
        private DevComponents.DotNetBar.Controls.ProgressBarX mBackupProgressBar;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox mBackupNameTextBox;
        private Tanagra.Utility.CustomButton mRestoreBtn;
        private DevComponents.DotNetBar.Controls.ComboBoxEx mDestinationTypeComboBox;
        private System.Windows.Forms.ComboBox mBackupPlansComboBox;
        /// <summary>
        /// Public so the host can drive the space bar directly; ShowError and DisplayViewMode also
        /// toggle its visibility.
        /// </summary>
        public Gartelix.Client.UI.OnlinePlusControls.OnlinePlusBarCtrl OnlinePlusBarCtrl;
        private System.Windows.Forms.Label mRequiredLabel;
        private System.Windows.Forms.Label mAvailableLabel;
        private System.Windows.Forms.Label mRequiredDataLabel;
        private System.Windows.Forms.Label mAvailableDataLabel;
        private System.Windows.Forms.Label mPendingDataLabel;
        private System.Windows.Forms.Label mBackedUpDataLabel;
        private System.Windows.Forms.Panel mDestMsgPanel;
        private System.Windows.Forms.Label mDestMsgLabel;
        private System.Windows.Forms.PictureBox mDriveSmallPic;
        private DevComponents.DotNetBar.Controls.ComboBoxEx mBackupPlansComboBoxEx;
        private System.Windows.Forms.Label mPercentCompleteLabel;
        private System.Windows.Forms.Label mBackingUpLabel;
        private System.Windows.Forms.Label mBackingUpDataLabel;
        private System.Windows.Forms.ToolTip mToolTip;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            // Disposes the designer container, which owns mToolTip, before the base class disposes
            // the child controls.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer-built layout: it creates every child control, applies the localized resources,
        /// and wires the text, hover, leave and selection handlers that the rest of the class
        /// relies on. The constructor reads mDrivePic.Image only after this has run.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DestinationInfoCtrl));
            this.mDrivePic = new System.Windows.Forms.PictureBox();
            this.mPendingLabel = new System.Windows.Forms.Label();
            this.mBackedUpLabel = new System.Windows.Forms.Label();
            this.mBackupProgressBar = new DevComponents.DotNetBar.Controls.ProgressBarX();
            this.label1 = new System.Windows.Forms.Label();
            this.mBackupNameTextBox = new System.Windows.Forms.TextBox();
            this.mRestoreBtn = new Tanagra.Utility.CustomButton();
            this.mDestinationTypeComboBox = new DevComponents.DotNetBar.Controls.ComboBoxEx();
            this.mBackupPlansComboBox = new System.Windows.Forms.ComboBox();
            this.mRequiredLabel = new System.Windows.Forms.Label();
            this.mAvailableLabel = new System.Windows.Forms.Label();
            this.mRequiredDataLabel = new System.Windows.Forms.Label();
            this.mAvailableDataLabel = new System.Windows.Forms.Label();
            this.mPendingDataLabel = new System.Windows.Forms.Label();
            this.mBackedUpDataLabel = new System.Windows.Forms.Label();
            this.mDestMsgPanel = new System.Windows.Forms.Panel();
            this.mDestMsgLabel = new System.Windows.Forms.Label();
            this.mDriveSmallPic = new System.Windows.Forms.PictureBox();
            this.mBackupPlansComboBoxEx = new DevComponents.DotNetBar.Controls.ComboBoxEx();
            this.mPercentCompleteLabel = new System.Windows.Forms.Label();
            this.mBackingUpLabel = new System.Windows.Forms.Label();
            this.mBackingUpDataLabel = new System.Windows.Forms.Label();
            this.mToolTip = new System.Windows.Forms.ToolTip(this.components);
            this.OnlinePlusBarCtrl = new Gartelix.Client.UI.OnlinePlusControls.OnlinePlusBarCtrl();
            ((System.ComponentModel.ISupportInitialize)(this.mDrivePic)).BeginInit();
            this.mDestMsgPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.mDriveSmallPic)).BeginInit();
            this.SuspendLayout();
            // 
            // mDrivePic
            // 
            this.mDrivePic.BackColor = System.Drawing.Color.Transparent;
            this.mDrivePic.Cursor = System.Windows.Forms.Cursors.Hand;
            resources.ApplyResources(this.mDrivePic, "mDrivePic");
            this.mDrivePic.Name = "mDrivePic";
            this.mDrivePic.TabStop = false;
            // 
            // mPendingLabel
            // 
            this.mPendingLabel.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.mPendingLabel, "mPendingLabel");
            this.mPendingLabel.Name = "mPendingLabel";
            // 
            // mBackedUpLabel
            // 
            this.mBackedUpLabel.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.mBackedUpLabel, "mBackedUpLabel");
            this.mBackedUpLabel.Name = "mBackedUpLabel";
            // 
            // mBackupProgressBar
            // 
            this.mBackupProgressBar.BackColor = System.Drawing.Color.White;
            this.mBackupProgressBar.ChunkColor = System.Drawing.Color.FromArgb(141, 204, 80);
            this.mBackupProgressBar.ChunkColor2 = System.Drawing.Color.FromArgb(141, 204, 80);
            resources.ApplyResources(this.mBackupProgressBar, "mBackupProgressBar");
            this.mBackupProgressBar.Name = "mBackupProgressBar";
            this.mBackupProgressBar.Step = 50;
            this.mBackupProgressBar.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2000;
            // 
            // label1
            // 
            this.label1.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // mBackupNameTextBox
            // 
            resources.ApplyResources(this.mBackupNameTextBox, "mBackupNameTextBox");
            this.mBackupNameTextBox.Name = "mBackupNameTextBox";
            this.mBackupNameTextBox.TextChanged += new System.EventHandler(this.mBackupNameTextBox_TextChanged);
            this.mBackupNameTextBox.MouseLeave += new System.EventHandler(this.mBackupNameTextBox_MouseLeave);
            this.mBackupNameTextBox.MouseHover += new System.EventHandler(this.mBackupNameTextBox_MouseHover);
            // 
            // mRestoreBtn
            // 
            this.mRestoreBtn.BackColor = System.Drawing.Color.Transparent;
            this.mRestoreBtn.ClickImage = ((System.Drawing.Image)(resources.GetObject("mRestoreBtn.ClickImage")));
            this.mRestoreBtn.CornerRadius = 0;
            this.mRestoreBtn.Cursor = System.Windows.Forms.Cursors.Hand;
            this.mRestoreBtn.DisableImage = ((System.Drawing.Image)(resources.GetObject("mRestoreBtn.DisableImage")));
            resources.ApplyResources(this.mRestoreBtn, "mRestoreBtn");
            this.mRestoreBtn.ForeColor = System.Drawing.Color.Black;
            this.mRestoreBtn.HoverImage = ((System.Drawing.Image)(resources.GetObject("mRestoreBtn.HoverImage")));
            this.mRestoreBtn.Name = "mRestoreBtn";
            this.mRestoreBtn.NormalImage = ((System.Drawing.Image)(resources.GetObject("mRestoreBtn.NormalImage")));
            this.mRestoreBtn.ShieldIcon = false;
            // 
            // mDestinationTypeComboBox
            // 
            this.mDestinationTypeComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.mDestinationTypeComboBox.FlatStyle = System.Windows.Forms.FlatStyle.Standard;
            this.mDestinationTypeComboBox.FormattingEnabled = true;
            resources.ApplyResources(this.mDestinationTypeComboBox, "mDestinationTypeComboBox");
            this.mDestinationTypeComboBox.Name = "mDestinationTypeComboBox";
            this.mDestinationTypeComboBox.SelectedIndexChanged += new System.EventHandler(this.mDestinationTypeComboBox_SelectedIndexChanged);
            // 
            // mBackupPlansComboBox
            // 
            this.mBackupPlansComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.mBackupPlansComboBox.FormattingEnabled = true;
            resources.ApplyResources(this.mBackupPlansComboBox, "mBackupPlansComboBox");
            this.mBackupPlansComboBox.Name = "mBackupPlansComboBox";
            this.mBackupPlansComboBox.MouseHover += new System.EventHandler(this.mBackupPlansComboBox_MouseHover);
            this.mBackupPlansComboBox.SelectedIndexChanged += new System.EventHandler(this.mBackupPlansComboBox_SelectedIndexChanged);
            this.mBackupPlansComboBox.MouseLeave += new System.EventHandler(this.mBackupPlansComboBox_MouseLeave);
            // 
            // mRequiredLabel
            // 
            this.mRequiredLabel.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.mRequiredLabel, "mRequiredLabel");
            this.mRequiredLabel.Name = "mRequiredLabel";
            // 
            // mAvailableLabel
            // 
            this.mAvailableLabel.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.mAvailableLabel, "mAvailableLabel");
            this.mAvailableLabel.Name = "mAvailableLabel";
            // 
            // mRequiredDataLabel
            // 
            this.mRequiredDataLabel.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.mRequiredDataLabel, "mRequiredDataLabel");
            this.mRequiredDataLabel.Name = "mRequiredDataLabel";
            // 
            // mAvailableDataLabel
            // 
            this.mAvailableDataLabel.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.mAvailableDataLabel, "mAvailableDataLabel");
            this.mAvailableDataLabel.Name = "mAvailableDataLabel";
            // 
            // mPendingDataLabel
            // 
            this.mPendingDataLabel.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.mPendingDataLabel, "mPendingDataLabel");
            this.mPendingDataLabel.Name = "mPendingDataLabel";
            // 
            // mBackedUpDataLabel
            // 
            this.mBackedUpDataLabel.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.mBackedUpDataLabel, "mBackedUpDataLabel");
            this.mBackedUpDataLabel.Name = "mBackedUpDataLabel";
            // 
            // mDestMsgPanel
            // 
            this.mDestMsgPanel.BackColor = System.Drawing.Color.Transparent;
            this.mDestMsgPanel.BackgroundImage = FormStrings.warning_message;
            resources.ApplyResources(this.mDestMsgPanel, "mDestMsgPanel");
            this.mDestMsgPanel.Controls.Add(this.mDestMsgLabel);
            this.mDestMsgPanel.Name = "mDestMsgPanel";
            // 
            // mDestMsgLabel
            // 
            this.mDestMsgLabel.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.mDestMsgLabel, "mDestMsgLabel");
            this.mDestMsgLabel.ForeColor = System.Drawing.Color.White;
            this.mDestMsgLabel.Name = "mDestMsgLabel";
            // 
            // mDriveSmallPic
            // 
            this.mDriveSmallPic.BackColor = System.Drawing.Color.Transparent;
            this.mDriveSmallPic.Cursor = System.Windows.Forms.Cursors.Hand;
            resources.ApplyResources(this.mDriveSmallPic, "mDriveSmallPic");
            this.mDriveSmallPic.Name = "mDriveSmallPic";
            this.mDriveSmallPic.TabStop = false;
            // 
            // mBackupPlansComboBoxEx
            // 
            this.mBackupPlansComboBoxEx.FlatStyle = System.Windows.Forms.FlatStyle.Standard;
            this.mBackupPlansComboBoxEx.FormattingEnabled = true;
            resources.ApplyResources(this.mBackupPlansComboBoxEx, "mBackupPlansComboBoxEx");
            this.mBackupPlansComboBoxEx.Name = "mBackupPlansComboBoxEx";
            this.mBackupPlansComboBoxEx.MouseHover += new System.EventHandler(this.mBackupPlansComboBoxEx_MouseHover);
            this.mBackupPlansComboBoxEx.SelectedIndexChanged += new System.EventHandler(this.comboBoxEx1_SelectedIndexChanged);
            this.mBackupPlansComboBoxEx.MouseLeave += new System.EventHandler(this.mBackupPlansComboBoxEx_MouseLeave);
            // 
            // mPercentCompleteLabel
            // 
            this.mPercentCompleteLabel.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.mPercentCompleteLabel, "mPercentCompleteLabel");
            this.mPercentCompleteLabel.Name = "mPercentCompleteLabel";
            // 
            // mBackingUpLabel
            // 
            this.mBackingUpLabel.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.mBackingUpLabel, "mBackingUpLabel");
            this.mBackingUpLabel.Name = "mBackingUpLabel";
            // 
            // mBackingUpDataLabel
            // 
            this.mBackingUpDataLabel.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.mBackingUpDataLabel, "mBackingUpDataLabel");
            this.mBackingUpDataLabel.Name = "mBackingUpDataLabel";
            // 
            // mToolTip
            // 
            this.mToolTip.AutomaticDelay = 0;
            this.mToolTip.AutoPopDelay = 5000;
            this.mToolTip.InitialDelay = 0;
            this.mToolTip.ReshowDelay = 0;
            // 
            // OnlinePlusBarCtrl
            // 
            this.OnlinePlusBarCtrl.BarMaxValue = 100;
            resources.ApplyResources(this.OnlinePlusBarCtrl, "OnlinePlusBarCtrl");
            this.OnlinePlusBarCtrl.LeftPadding = 0;
            this.OnlinePlusBarCtrl.MaxDiskSpace = 0D;
            this.OnlinePlusBarCtrl.Name = "OnlinePlusBarCtrl";
            this.OnlinePlusBarCtrl.RightPadding = 0;
            this.OnlinePlusBarCtrl.UsedDiskSpace = 0D;
            // 
            // DestinationInfoCtrl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.mBackingUpDataLabel);
            this.Controls.Add(this.mBackingUpLabel);
            this.Controls.Add(this.mPercentCompleteLabel);
            this.Controls.Add(this.mBackupPlansComboBoxEx);
            this.Controls.Add(this.mBackupPlansComboBox);
            this.Controls.Add(this.mDriveSmallPic);
            this.Controls.Add(this.mDestMsgPanel);
            this.Controls.Add(this.mBackedUpDataLabel);
            this.Controls.Add(this.mPendingDataLabel);
            this.Controls.Add(this.mAvailableDataLabel);
            this.Controls.Add(this.mRequiredDataLabel);
            this.Controls.Add(this.mAvailableLabel);
            this.Controls.Add(this.mRequiredLabel);
            this.Controls.Add(this.OnlinePlusBarCtrl);
            this.Controls.Add(this.mDestinationTypeComboBox);
            this.Controls.Add(this.mRestoreBtn);
            this.Controls.Add(this.mBackupNameTextBox);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.mPendingLabel);
            this.Controls.Add(this.mBackedUpLabel);
            this.Controls.Add(this.mBackupProgressBar);
            this.Controls.Add(this.mDrivePic);
            this.Name = "DestinationInfoCtrl";
            ((System.ComponentModel.ISupportInitialize)(this.mDrivePic)).EndInit();
            this.mDestMsgPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.mDriveSmallPic)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
