/*
 * Presents one backup destination drive, switching among a drive picker, large and small drive
 * pictures, a destination link, a disk-usage bar and a progress panel. Drives are added from a
 * DriveItemManager or an ArrayList. Each combo entry is a description string, and the matching
 * DriveItem sits in a Hashtable kept in the combo box's Tag, which every add, remove, auto-select
 * and the selection handler share. Each add or remove ends by choosing a drive; that fires
 * SelectedIndexChanged, which updates the picture, SelectedDrive and the bar's free space, then
 * raises OnSelectedDrive and OnDrawChartItems in that order. The Show... methods set visibility
 * and z-order, going through Invoke when called off the UI thread. Clicking a drive picture or the
 * link opens the destination folder in Explorer, after a warning that can be turned off through
 * config.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Resources;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Gartelix.Client.UI;
using Tanagra.Utility;
using DriveInfo = System.IO.DriveInfo;

namespace Gartelix.Client.UI.SwanUserControls
{
    public partial class DriveInfoCtrl : UserControl
    {
        /// <summary>
        /// Passed as nShowCmd to ShellExecute so the Explorer window opens at its normal size and
        /// position.
        /// </summary>
        const int SW_SHOWNORMAL = 1;
        /// <summary>
        /// Supplies the localized tooltip, warning and checkbox strings from the resources embedded
        /// in this assembly; lookups follow the UI culture that the constructor puts on the thread.
        /// </summary>
        ResourceManager resourcesFormStrings = new ResourceManager("Gartelix.Client.UI.FormStrings", Assembly.GetExecutingAssembly());
        /// <summary>
        /// Tooltip text for the destination controls, loaded once in the constructor and shown by
        /// SetToolTip.
        /// </summary>
        private string mShowDestFolderText = string.Empty;
        private string mDestLabelText = string.Empty;
        /// <summary>
        /// Folder that GoToDestination opens and that SetToolTip checks; while it is empty, clicks
        /// do nothing and no tooltip appears.
        /// </summary>
        private string mDestinationFolder = string.Empty;

        public DriveInfoCtrl()
        {
            // The culture is set before InitializeComponent so that ApplyResources loads the
            // branded language's text and layout; a language name CultureInfo rejects throws here
            // and is ignored, leaving the thread's culture as it was. It changes the culture of
            // the whole calling thread, not only this control.
            try
            {
                ci = new System.Globalization.CultureInfo(Branding.Instance.Language, false);
                System.Threading.Thread.CurrentThread.CurrentUICulture = ci;
            }
            catch
            { }

            InitializeComponent();

            // Branding errors are swallowed so the control still comes up with its resource
            // defaults.
            try
            {
                DoBranding();
            }
            catch
            { }

            // Read after InitializeComponent and branding so the captured text is the localized
            // one.
            mDestLabelText = mDestLinkLabel.Text;
            mShowDestFolderText = resourcesFormStrings.GetString("ShowDestination.Text");
            // Copies the resource image for SetDriveImage to fall back on when branding has no
            // image for a drive type; this relies on the resources giving mDrivePic an image.
            mOriginalDriveImage = new Bitmap( mDrivePic.Image);

            //Hide and Show Certain Controls/Stuff by Default
            mDestLinkLabel.Visible = mBackupProgressCtrl.Visible = mBackupBarCtrl.Visible = mDriveComboBoxEx.Visible = false;
            // Starting state shows only the large drive picture; the Show... mode methods decide
            // what appears later.
            mDrivePic.Visible = true;
        }

        /// <summary>
        /// Applies the branded font to this control and its children, then the branded link color
        /// to the destination link.
        /// </summary>
        private void DoBranding()
        {
            Branding b = Branding.Instance;

            b.SetFont(this);
            b.SetLinkColor(mDestLinkLabel, Branding.ColorType.ColorControl);
        }

        /// <summary>
        /// Win32 ShellExecute with the window handle as an int; with the default ANSI marshalling
        /// the runtime binds the "A" export. GoToDestination calls it with the "explore" verb.
        /// </summary>
        [DllImport("shell32.dll", EntryPoint = "ShellExecute")]
        public static extern int ShellExecuteA(int hwnd, String lpOperation, String lpFile, String lpParameters, String lpDirectory, int nShowCmd);

        /// <summary>
        /// Raised by the selection handler after OnSelectedDrive, so subscribers redraw the chart
        /// once the new drive is already set.
        /// </summary>
        public event DrawChartItems OnDrawChartItems;
        /// <summary>
        /// Raised with the DriveItem the selection handler has just accepted.
        /// </summary>
        public event UpdateSelectedDrive OnSelectedDrive;
        private CultureInfo ci;

        //ORIGINAL DRIVE IMAGE
        private System.Drawing.Image mOriginalDriveImage;
        private System.Drawing.Image mOriginalDriveSmallImage;
        /// <summary>
        /// Last drive accepted by the selection handler; null until the first accepted selection.
        /// </summary>
        private DriveItem mSelectedDrive;


        //PROPERTIES
        //SELECTED DRIVE
        public DriveItem SelectedDrive
        {
            get { return mSelectedDrive; }
            // Uses the blocking Invoke from other threads, so the field is already set when the
            // setter returns; any exception, such as a missing window handle, is swallowed.
            // Logging runs on the caller's thread.
            set
            {
                try
                {
                    if (this.InvokeRequired)
                    {
                        MethodInvoker mi = delegate()
                        {
                            mSelectedDrive = value;
                        };
                        this.Invoke(mi);
                    }
                    else
                    {
                        mSelectedDrive = value;
                    }
                    if (value != null)
                        DBG.INFO("DriveInfoCtrl::SelectedDrive = " + value.Drive);
                }
                catch
                { }
            }
        }

        //SELECTED DRIVE INDEX
        public int SelectedDriveIndex
        {
            get { return mDriveComboBoxEx.SelectedIndex; }
            // Setting the index raises SelectedIndexChanged, which runs the whole selection
            // handler. An out-of-range index throws; Invoke rethrows it on the calling thread,
            // where it is caught, so the selection stays as it was.
            set
            {
                try
                {
                    if (this.InvokeRequired)
                    {
                        MethodInvoker mi = delegate()
                        {
                            mDriveComboBoxEx.SelectedIndex = value;
                        };
                        this.Invoke(mi);
                    }
                    else
                    {
                        mDriveComboBoxEx.SelectedIndex = value;
                    }
                    DBG.INFO("DriveInfoCtrl::SelectedDriveIndex = " + value);
                }
                catch
                { }
            }
        }
                
        //BACKUP COMPLETE
        public bool BackupComplete
        {
            get { return mBackupBarCtrl.BackupComplete; }
            // Passed to the bar directly, without the thread marshalling the neighbouring setters
            // use.
            set { mBackupBarCtrl.BackupComplete = value;  }
        }

        //DESTINATION
        public string DestinationFolder
        {
            get { return mDestinationFolder; }
            set {
                // Same field UpdateDestination writes; changing it does not alter the link label's
                // text.
                mDestinationFolder = value;
            }
        }

        //CHART ITEMS
        public List<ChartItem> BarChartItemList
        {
            get { return mBackupBarCtrl.ChartItemList; }
            // BeginInvoke queues the assignment and returns at once. A get from another thread
            // right afterwards can therefore still see the previous list, unlike BarMaxValue,
            // which blocks.
            set {

                try
                {
                    if (this.InvokeRequired)
                    {
                        MethodInvoker mi = delegate()
                        {                       
                            mBackupBarCtrl.ChartItemList = value;
                        };
                        this.BeginInvoke(mi);
                    }
                    else
                    {
                        mBackupBarCtrl.ChartItemList = value;
                    }
                }
                catch
                { }
            }
        }
        public int BarMaxValue
        {
            get { return mBackupBarCtrl.BarMaxValue; }
            // Uses the blocking Invoke, so the bar has the new maximum when the setter returns.
            set
            {
                try
                {
                    if (this.InvokeRequired)
                    {
                        MethodInvoker mi = delegate()
                        {
                            mBackupBarCtrl.BarMaxValue = value;
                        };
                        this.Invoke(mi);
                    }
                    else
                    {
                        mBackupBarCtrl.BarMaxValue = value;
                    }
                }
                catch
                { }
            }
        }

        //Disk Space
        public double BarMaxDiskSpace
        {
            get { return mBackupBarCtrl.MaxDiskSpace; }
            // Queued with BeginInvoke, so the new value reaches the bar only when the UI thread
            // processes its message queue.
            set
            {
                try
                {
                    if (this.InvokeRequired)
                    {
                        MethodInvoker mi = delegate()
                        {
                            mBackupBarCtrl.MaxDiskSpace = value;  
                        };
                        this.BeginInvoke(mi);
                    }
                    else
                    {
                        mBackupBarCtrl.MaxDiskSpace = value;  
                    }
                }
                catch
                { }
            }
        }
        public double BarUsedDiskSpace
        {
            get { return mBackupBarCtrl.UsedDiskSpace; }
            // Queued the same way as BarMaxDiskSpace; setting both from a worker thread applies
            // them in the order they were queued.
            set
            {
                try
                {
                    if (this.InvokeRequired)
                    {
                        MethodInvoker mi = delegate()
                        {
                            mBackupBarCtrl.UsedDiskSpace = value;
                        };
                        this.BeginInvoke(mi);
                    }
                    else
                    {
                        mBackupBarCtrl.UsedDiskSpace = value;
                    }
                }
                catch
                { }
            }
        }

        //SET DRIVE IMAGE
        public void SetDriveImage(MDriveInfo.DeviceType driveType)
        {
            // Maps the drive type to a branded pair of images: Fixed uses the NAS images,
            // Removable the USB images, and every other type the local-drive images.
            Branding b = Branding.Instance;
            System.Drawing.Image img;
            System.Drawing.Image smallImg;
            switch (driveType)
            {
                case MDriveInfo.DeviceType.Fixed:
                    {
                        img = b.GetImage(Branding.ImageType.DriveNAS);
                        smallImg = b.GetImage(Branding.ImageType.DriveNASSmall);
                        break;
                    }
                case MDriveInfo.DeviceType.Removable:
                    {
                        img = b.GetImage(Branding.ImageType.DriveUSB);
                        smallImg = b.GetImage(Branding.ImageType.DriveUSBSmall);
                        break;
                    }
                default:
                    {
                        img = b.GetImage(Branding.ImageType.DriveLocal);
                        smallImg = b.GetImage(Branding.ImageType.DriveLocalSmall);
                        break;
                    }
            }
            // A missing branded image falls back to the copy taken in the constructor.
            if (img == null) img = mOriginalDriveImage;
            if (smallImg == null) smallImg = mOriginalDriveImage;


            // The branding lookups run on the caller's thread; only the two image assignments are
            // marshalled through Invoke.
            try
            {
                if (this.InvokeRequired)
                {
                    MethodInvoker mi = delegate()
                    {
                        mDrivePic.Image = img;
                        mDriveSmallPic.Image = smallImg;
                    };
                    this.Invoke(mi);
                }
                else
                {
                    mDrivePic.Image = img;
                    mDriveSmallPic.Image = smallImg;
                }
            }
            catch
            { }
        }

        /// <summary>
        /// BringToFront puts the shown picture at the top of the z-order so it draws above its
        /// siblings; SendToBack moves a hidden one to the bottom.
        /// </summary>
        public void ShowDrivePic(bool b)
        {
            try
            {
                if (this.InvokeRequired)
                {
                    MethodInvoker mi = delegate()
                    {
                        mDrivePic.Visible = b;
                        if (b)
                            mDrivePic.BringToFront();
                        else
                            mDrivePic.SendToBack();
                    };
                    this.Invoke(mi);
                }
                else
                {
                    mDrivePic.Visible = b;
                    if (b)
                        mDrivePic.BringToFront();
                    else
                        mDrivePic.SendToBack();
                }
            }
            catch
            { }
        }
        
        /// <summary>
        /// Same visibility and z-order handling as ShowDrivePic, applied to the small picture.
        /// </summary>
        public void ShowDriveSmallPic(bool b)
        {
            try
            {
                if (this.InvokeRequired)
                {
                    MethodInvoker mi = delegate()
                    {
                        mDriveSmallPic.Visible = b;
                        if (b)
                            mDriveSmallPic.BringToFront();
                        else
                            mDriveSmallPic.SendToBack();
                    };
                    this.Invoke(mi);
                }
                else
                {
                    mDriveSmallPic.Visible = b;
                    if (b)
                        mDriveSmallPic.BringToFront();
                    else
                        mDriveSmallPic.SendToBack();
                }
            }
            catch
            { }
        }

        //ADD DRIVE TO COMBO BOX
        public void AddDrive(DriveItem di, DriveItemManager drives)
        {
            try
            {
                // A null drive returns here, which also skips the auto-select at the end of the
                // method.
                if (di == null)
                {
                    DBG.WARNING("*** DriveInfoCtrl::AddDrives() - No drives to add");
                    return;
                }

                // Reuses the description-to-DriveItem table kept in Tag, or starts a new one on
                // the first add.
                Hashtable driveTable = (mDriveComboBoxEx.Tag == null) ? new Hashtable() : (Hashtable)mDriveComboBoxEx.Tag;
             
                // Entries are keyed by description; if that description is already listed, the new
                // DriveItem is ignored and the earlier one stays in the table.
                if (!mDriveComboBoxEx.Items.Contains(di.DriveDescription))
                {
                    mDriveComboBoxEx.Items.Add(di.DriveDescription);
                    driveTable[di.DriveDescription] = di;
                    DBG.INFO("DriveInfoCtrl::AddDrives() - Drive added to combo box = " + di.DriveDescription +
                                ", space = " + di.DriveFreeSpace);
                }

                mDriveComboBoxEx.Tag = driveTable;

            }
            catch (Exception e)
            {
                DBG.ERROR("### DriveInfoCtrl::AddDrives() - " + e.ToString());
            }

            // Runs after an add or after a logged exception. If drives is null, the call throws
            // inside SelectDriveWithMostSpace and is logged there.
            SelectDriveWithMostSpace(drives);
        }

        //ADD DRIVES TO COMBO BOX
        public void AddDrives(DriveItemManager driveItemManager)
        {
            try
            {
                // An empty or missing manager returns before anything changes, and no auto-select
                // happens.
                if (driveItemManager == null || driveItemManager.DriveItems == null || driveItemManager.DriveItems.Count == 0)
                {
                    DBG.WARNING("*** DriveInfoCtrl::AddDrives() - No drives to add");
                    return;
                }

                //GET THE DRIVE TABLE
                Hashtable driveTable = (mDriveComboBoxEx.Tag == null) ? new Hashtable() : (Hashtable)mDriveComboBoxEx.Tag;
                // Reads the OEM product setting from the Connected config, with "me" as the
                // default when the setting is absent.
                string oem = ConfigManager.Instance.GetSettingStr(ConfigManager.ConfigFile.Connected,
                                            ConfigManager.Section.ProductInfo.ToString(),
                                            ConfigManager.Key.OEM.ToString(), "me");

                // The comparison ignores case through ToLower. Only when it matches are the
                // manager's external devices listed, and they go in before the drive-letter items.
                if (oem.ToLower().Equals("ng"))
                {
                    foreach (ExternalDeviceProperties ExternalDevice in driveItemManager.ExternalDeviceProperties)
                    {
                        if (!mDriveComboBoxEx.Items.Contains(ExternalDevice.FriendlyName))
                        {
                            // Builds the drive info from the device location; the DriveItem takes
                            // its description from the same location and friendly name.
                            MDriveInfo Drive = new MDriveInfo(ExternalDevice.Location);

                            DriveItem DriveItem_s = new DriveItem(Drive, ExternalDevice.Location, ExternalDevice.FriendlyName);
                            mDriveComboBoxEx.Items.Add(DriveItem_s.DriveDescription);
                            driveTable[DriveItem_s.DriveDescription] = DriveItem_s;
                            DBG.INFO("DriveInfoCtrl::AddDrives() - External Drive added to combo box = " + ExternalDevice.FriendlyName +
                                ", DeviceType = " + ExternalDevice.DeviceType);
                        }
                    }
                }

                //ADD DRIVELETTERS TO THE COMBO BOX
                foreach (DriveItem di in driveItemManager.DriveItems)
                {
                    // Skips descriptions already listed, so calling this again with the same
                    // manager adds nothing twice.
                    if (!mDriveComboBoxEx.Items.Contains(di.DriveDescription))
                    {
                        mDriveComboBoxEx.Items.Add(di.DriveDescription);
                        driveTable[di.DriveDescription] = di;
                        DBG.INFO("DriveInfoCtrl::AddDrives() - Drive added to combo box = " + di.DriveDescription +
                                    ", space = " + di.DriveFreeSpace);
                    }
                }


                //PUT THE DRIVES INTO THE COMBO BOX TAG SO WE CAN EASILY RETRIEVE IT
                mDriveComboBoxEx.Tag = driveTable;
            }
            catch (Exception e)
            {
                // A failure partway leaves the items added so far in the combo box. Tag is not
                // updated, although the table it holds is the same Hashtable whenever Tag was
                // already set. The auto-select below still runs.
                DBG.ERROR("### DriveInfoCtrl::AddDrives() - " + e.ToString());
            }

            //SET THE DRIVE WITH THE MOST SPACE
            SelectDriveWithMostSpace(driveItemManager);
        }

        //ADD DRIVES TO COMBO BOX
        public void AddDrives(ArrayList drives)
        {
            // Unlike the manager overload, the display text is built from label and name, and the
            // choice afterwards comes from scanning free space in the table rather than from
            // manager preferences.
            try
            {
                if (drives == null || drives.Count == 0)
                {
                    DBG.WARNING("*** DriveInfoCtrl::AddDrives() - No drives to add");
                    return;
                }

                //GET THE DRIVE TABLE
                Hashtable driveTable = (mDriveComboBoxEx.Tag == null) ? new Hashtable() : (Hashtable)mDriveComboBoxEx.Tag;

                //ADD DRIVELETTERS TO THE COMBO BOX
                foreach (DriveItem di in drives)
                {
                    // Builds "Label (E:\)" from a name like "E:\".
                    string driveLetterAndLabel = string.Format("{0} ({1})", di.DriveLabel, di.DriveName);
                    // For example, label "Backup" and name "E:\" give "Backup (E:\)"; that text is
                    // both the combo entry and the table key.
                    if (!mDriveComboBoxEx.Items.Contains(driveLetterAndLabel))
                    {
                        mDriveComboBoxEx.Items.Add(driveLetterAndLabel);
                        driveTable[driveLetterAndLabel] = di;

                        DBG.INFO("DriveInfoCtrl::AddDrives() - Drive added to combo box = " + driveLetterAndLabel +
                                    ", space = " + di.DriveFreeSpace);
                    }
                }

                //PUT THE DRIVES INTO THE COMBO BOX TAG SO WE CAN EASILY RETRIEVE IT
                mDriveComboBoxEx.Tag = driveTable;
            }
            catch (Exception e)
            {
                DBG.ERROR("### DriveInfoCtrl::AddDrives() - " + e.ToString());
            }

            //SET THE DRIVE WITH THE MOST SPACE
            SelectDriveWithMostSpace();
        }

        //REMOVE SELECTED DRIVES TO COMBO BOX
        public void RemoveDrives(ArrayList drives, DriveItemManager driveItemManager)
        {
            // Exits early with nothing to remove or an empty combo box; in both cases no new drive
            // is selected.
            try
            {
                if (drives == null || drives.Count == 0)
                {
                    DBG.WARNING("*** DriveInfoCtrl::RemoveDrives() - No drives to remove");
                    return;
                }

                if (mDriveComboBoxEx.Items.Count == 0)
                {
                    DBG.WARNING("*** DriveInfoCtrl::RemoveDrives() - Combo box has no drives");
                    return;
                }

                //COMPARE DRIVE DESCRIPTION IN COMBO BOX WITH THE GIVEN DRIVE LIST AND DELETE THE MATCHED ENTRY
                foreach (DriveItem di in drives)
                {
                    // Each drive has its own try, so one failing lookup does not stop the rest
                    // from being removed.
                    try
                    {
                        Hashtable driveTable = (Hashtable)mDriveComboBoxEx.Tag;
                        foreach (string driveDescription in mDriveComboBoxEx.Items)
                        {
                            string driveName = di.DriveName;
                            // Matches on the drive name, e.g. "E:\", which is found in
                            // "Backup (E:\)". Any description containing that text matches.
                            if (driveDescription.Contains(driveName))
                            {
                                // Looks the index up again so that RemoveAt targets the exact
                                // entry being enumerated.
                                int itemIndex = mDriveComboBoxEx.Items.IndexOf(driveDescription);
                                if (itemIndex >= 0 && itemIndex < mDriveComboBoxEx.Items.Count)
                                {
                                    mDriveComboBoxEx.Items.RemoveAt(itemIndex);
                                    driveTable.Remove(driveDescription);
                                    DBG.INFO("DriveInfoCtrl::RemoveDrives() - Drive removed from combo box = " + driveDescription);
                                    // Leaving the loop right after RemoveAt is required, because
                                    // continuing to enumerate the changed Items collection would
                                    // throw. It also means only the first matching entry is
                                    // removed for each drive.
                                    break;
                                }
                            }
                        }

                        mDriveComboBoxEx.Tag = driveTable;                       
                    }
                    catch (Exception e)
                    {
                        DBG.ERROR("### DriveInfoCtrl::RemoveDrives() - " + e.ToString());
                    }
                }

                // SET THE DRIVE WITH THE MOST SPACE
                SelectDriveWithMostSpace(driveItemManager);
            }
            catch (Exception e)
            {
                // Catches failures outside the per-drive loop, including a failing auto-select.
                DBG.ERROR("### DriveInfoCtrl::RemoveDrives() - " + e.ToString());
            }
        }

        // SELECT THE DRIVE WITH THE MOST SPACE
        private void SelectDriveWithMostSpace(DriveItemManager driveItemManager)
        {
            // Preference order: the manager's OEM drive with most space, then its generic OEM
            // drive, then the plain drive with most space. If all three are null, the current
            // selection is kept.
            try
            {
                if (mDriveComboBoxEx.Items.Count == 0)
                {
                    DBG.WARNING("*** DriveInfoCtrl::SelectDriveWithMostSpace() - Combo box has no drives");
                    return;
                }

                // A null manager throws here; the error is only logged at verbose level.
                if (driveItemManager.OEMDriveItemWithMostSpace != null)
                {
                    mDriveComboBoxEx.SelectedItem = driveItemManager.OEMDriveItemWithMostSpace.DriveDescription;
                }
                else if (driveItemManager.GenericOEMDriveItemWithMostSpace != null)
                {
                    mDriveComboBoxEx.SelectedItem = driveItemManager.GenericOEMDriveItemWithMostSpace.DriveDescription;
                }
                else if (driveItemManager.DriveWithMostSpace != null)
                {
                    mDriveComboBoxEx.SelectedItem = driveItemManager.DriveWithMostSpace.DriveDescription;
                }

                // Logs whatever ends up selected, which may be the earlier selection if none of
                // the candidates applied.
                DBG.INFO("DriveInfoCtrl::SelectDriveWithMostSpace() - Drive with most space = " + mDriveComboBoxEx.SelectedItem);
            }
            catch (Exception e)
            {
                DBG.VERBOSE("### DriveInfoCtrl::SelectDriveWithMostSpace() - " + e.ToString());
            }
        }

        // SELECT THE DRIVE WITH THE MOST SPACE
        private void SelectDriveWithMostSpace()
        {
            // Picks the largest DriveFreeSpace in the Tag table. Example: D 500 and E 800 select
            // E. Because the test is strictly greater and starts at 0, a tie keeps whichever key
            // Hashtable enumeration meets first, and drives with 0 free space never win.
            try
            {
                if (mDriveComboBoxEx.Items.Count == 0)
                {
                    DBG.WARNING("*** DriveInfoCtrl::SelectDriveWithMostSpace() - Combo box has no drives");
                    return;
                }

                Hashtable driveTable = (mDriveComboBoxEx.Tag == null) ? new Hashtable() : (Hashtable)mDriveComboBoxEx.Tag;
                string driveWithMostSpace = string.Empty;
                ulong biggestSpace = 0;

                foreach (string driveLetter in driveTable.Keys)
                {
                    DriveItem di = (DriveItem)driveTable[driveLetter];
                    if (di.DriveFreeSpace > biggestSpace)
                    {
                        biggestSpace = di.DriveFreeSpace;
                        driveWithMostSpace = driveLetter;
                    }
                }

                // If no drive has any free space, index 0 is chosen; because the combo box is
                // Sorted, that is the alphabetically first description.
                if (driveWithMostSpace != string.Empty)
                    mDriveComboBoxEx.SelectedItem = driveWithMostSpace;
                else
                    mDriveComboBoxEx.SelectedIndex = 0;

                DBG.INFO("DriveInfoCtrl::SelectDriveWithMostSpace() - Drive with most space = " + mDriveComboBoxEx.SelectedItem);
            }
            catch (Exception e)
            {
                DBG.VERBOSE("### DriveInfoCtrl::SelectDriveWithMostSpace() - " + e.ToString());
            }
        }
        
        //GET DETECTED DRIVES
        public int DetectedDrives
        {
            // Counts every combo entry, external devices included, not only drive letters.
            get
            {
                return mDriveComboBoxEx.Items.Count;
            }
        }

        //GET SELECTED DESTINATION
        public string GetSelectedDestination()
        {
            // Returns the selected description text, such as "Backup (E:\)", not a path; null when
            // nothing is selected.
            return (mDriveComboBoxEx.SelectedItem as string);
        }

        //SHOW HIDE COMBO BOX
        public void ShowDriveComboEx(bool b)
        {
            // Showing brings the combo box to the front, while hiding leaves its z-order as it is.
            try
            {
                if (this.InvokeRequired)
                {
                    MethodInvoker mi = delegate()
                    {
                        mDriveComboBoxEx.Visible = b;
                        if (b) mDriveComboBoxEx.BringToFront();
                    };
                    this.Invoke(mi);
                }
                else
                {
                    mDriveComboBoxEx.Visible = b;
                    if (b) mDriveComboBoxEx.BringToFront();
                }
            }
            catch
            { }
        }

        //SET THE DISK USAGE PARAMETERS
        public void SetTheDiskUsageParameters(double maxDiskSpace, double usedDiskSpace, Unit unit)
        {
            // Converts both values to bytes using powers of 1024; for example, 2 in Gigabytes
            // becomes 2 × 1024³ = 2,147,483,648. A Unit value not listed leaves both at 0.
            double max_param = 0;
            double used_param = 0;

            switch (unit)
            {
                case Unit.Bytes:
                    max_param = maxDiskSpace;
                    used_param = usedDiskSpace;
                    break;

                case Unit.Kilobytes:
                    max_param = maxDiskSpace * 1024;
                    used_param = usedDiskSpace * 1024;
                    break;

                case Unit.Megabytes:
                    max_param = maxDiskSpace * 1024 * 1024;
                    used_param = usedDiskSpace * 1024 * 1024;
                    break;

                case Unit.Gigabytes:
                    max_param = maxDiskSpace * 1024 * 1024 * 1024;
                    used_param = usedDiskSpace * 1024 * 1024 * 1024;
                    break;
            }

            // Written straight to the bar without marshalling, so it should be called on the UI
            // thread.
            mBackupBarCtrl.MaxDiskSpace = max_param;
            mBackupBarCtrl.UsedDiskSpace = used_param;
        }

        //DISPLAY BAR METRICS
        public void DisplayBarMetrics(ulong required, ulong available, Unit unit)
        {
            // Both values pass to the bar with the same unit, available space before required
            // space.
            mBackupBarCtrl.DisplayAvailableSpace(available, unit);
            mBackupBarCtrl.DisplayRequiredSpace(required, unit);
        }

        /// <summary>
        /// This function displays the bar metrics for the backed up and the available space
        /// </summary>
        /// <param name="backedup">Value for the amount of space backed up</param>
        /// <param name="available">Value for the amount of available space</param>
        /// <param name="unit">Unit in which the value is represnted in (Bytes, Kilobytes, Megabytes, Gigabytes)</param>
        public void DisplayBarMetricsWhenBackUpComplete(ulong backedup, ulong available, Unit unit)
        {
            // Backed-up space is passed before available space, both in the given unit.
            mBackupBarCtrl.DisplayBackedUpSpace(backedup, unit);
            mBackupBarCtrl.DisplayAvailableSpace(available, unit);
        }

        //SET MAXIMUM 
        public void SetMaximumChartAndBarValue(int chart_value, int bar_value)
        {
            mBackupBarCtrl.BarMaxValue = chart_value;
        }

        //SHOW BAR CTRL
        public void ShowBarCtrl(bool b)
        {
            // The only Show method here that logs its exceptions instead of ignoring them.
            try
            {
                if (this.InvokeRequired)
                {
                    MethodInvoker mi = delegate()
                    {
                        mBackupBarCtrl.Visible = b;
                        if (b) mBackupBarCtrl.BringToFront();
                    };
                    this.Invoke(mi);
                }
                else
                {
                    mBackupBarCtrl.Visible = b;
                    if (b) mBackupBarCtrl.BringToFront();
                }
            }
            catch (Exception e)
            {
                DBG.ERROR("SwanFormCrtl::ShowBarCtrl() " + e.ToString());
            }
        }

        //REFRESH BACKUP BAR CTRL
        public void RefreshBackupBarCtrl()
        {
            // Only a visible bar is invalidated; a hidden one repaints anyway when it is shown
            // again.
            if (mBackupBarCtrl.Visible == true)
            {
                mBackupBarCtrl.Invalidate();
            }
        }

        //UPDATE BACKED UP ITEMS
        public void UpdateBackedUpItems(string count, string size)
        {
            // This and the following forwarders pass straight to the progress control with no
            // thread marshalling.
            mBackupProgressCtrl.UpdateBackedUpItems(count, size);
        }

        //UPDATE FILE TRANSFER
        public void UpdateFileTransfer(string file, long size, int percentage)
        {
            mBackupProgressCtrl.UpdateFileTransfer(file, size, percentage);
        }

        //RESET PROGRESS BAR
        public void ResetProgressBar()
        {
            mBackupProgressCtrl.ResetProgressBar();
        }

        // UPDATE PROGRESS BAR
        public void UpdateProgressBar(int value)
        {
            // Defaults the view state to BackingUp.
            UpdateProgressBar(value, ViewState.BackingUp);
        }
        public void UpdateProgressBar(int value, ViewState state)
        {
            mBackupProgressCtrl.UpdateProgressBar(value, state);
        }
        public void UpdateProgressBar(int value, ViewState state, bool forceMinimum)
        {
            mBackupProgressCtrl.UpdateProgressBar(value, state, forceMinimum);
        }

        //UPDATE PERCENT COMPLETE
        public void UpdatePercentageComplete(int value)
        {
            mBackupProgressCtrl.UpdatePercentComplete(value);
        }

        //UPDATE PENDING
        public void UpdatePending(string count, string size)
        {
            mBackupProgressCtrl.UpdatePending(count, size);
        }

        //UPDATE FILE AVAILABLE SPACE
        public void UpdateAvailableSpace(string size)
        {
            mBackupProgressCtrl.UpdateAvailableSpace(size);
        }

        //SET THE DESINATION
        public void UpdateDestination(string dest)
        {
            try
            {
                // Only the stored folder changes; the click target and tooltip use it, but the
                // link label's text is not updated.
                mDestinationFolder = dest;

            }
            catch (Exception)
            {   }
        }

        //SHOW BACKUP PROGRESS CTRL
        public void ShowBackupProgressCtrl(bool b)
        {
            // Showing brings the progress panel to the front; hiding leaves its z-order unchanged.
            try
            {
                if (this.InvokeRequired)
                {
                    MethodInvoker mi = delegate()
                    {
                        mBackupProgressCtrl.Visible = b;
                        if (b) mBackupProgressCtrl.BringToFront();
                    };
                    this.Invoke(mi);
                }
                else
                {
                    mBackupProgressCtrl.Visible = b;
                    if (b) mBackupProgressCtrl.BringToFront();
                }
            }
            catch
            { }
        }

        //SHOW PROGRESS BAR
        public void ShowBackupProgressBar(bool b)
        {
            mBackupProgressCtrl.ShowBackupProgressBar(b);
        }

        //SHOW PERCENTAGE COMPLETE
        public void ShowPercentageComplete(bool b)
        {
            mBackupProgressCtrl.ShowPercentageComplete(b);
        }

        //SHOW FILE TRANSFER
        public void ShowFileTransferLabel(bool b)
        {
            // Makes the progress panel visible first, so even a call with false shows the panel
            // and hides only the transfer label.
            ShowBackupProgressCtrl(true);
            mBackupProgressCtrl.ShowFileTransferLabel(b);
        }

        //SHOW PENDING
        public void ShowPendingLabel(bool b)
        {
            mBackupProgressCtrl.ShowPendingLabel(b);
        }

        //SHOW AVAILABLE
        public void ShowAvailableLabel(bool b)
        {
            mBackupProgressCtrl.ShowAvailableLabel(b);
        }

        //SHOW DESINATION
        public void ShowDestinationLabel(bool b)
        {
            // Showing brings the link to the front; the tooltip and click behaviour then depend on
            // mDestinationFolder.
            try
            {
                if (this.InvokeRequired)
                {
                    MethodInvoker mi = delegate()
                    {
                        mDestLinkLabel.Visible = b;
                        if (b) mDestLinkLabel.BringToFront();
                    };
                    this.Invoke(mi);
                }
                else
                {
                    mDestLinkLabel.Visible = b;
                    if (b) mDestLinkLabel.BringToFront();
                }
            }
            catch
            { }
        }

        //DRIVE SELECTION
        public void ShowDriveSelection(bool showDrivePic)
        {
            // Drive-picking mode: the large and small pictures are mutually exclusive, the combo
            // box and bar are shown, and the progress readouts are reset to zero before the
            // progress panel and link are hidden.
            ShowDrivePic(showDrivePic);
            ShowDriveSmallPic(!showDrivePic);
            ShowDriveComboEx(true);
            ShowBarCtrl(true);
            ResetProgressBar();
            UpdateFileTransfer(string.Empty, 0, 0);
            UpdateBackedUpItems("0", string.Empty);
            ShowBackupProgressCtrl(false);
            ShowDestinationLabel(false);
        }

        //SHOW DRIVE INFO
        public void ShowDriveInfo(bool showDrivePic)
        {
            // Info mode: the small picture is always shown, the picker is hidden, and the usage
            // bar and destination link are shown.
            ShowDrivePic(showDrivePic);
            ShowDriveSmallPic(true);
            ShowDriveComboEx(false);
            ShowBarCtrl(true);
            ShowBackupProgressCtrl(false);
            ShowDestinationLabel(true);
        }

        //SHOW BACKUP PROGRESS
        public void ShowBackupProgress(bool showDrivePic)
        {
            // Backup mode swaps the usage bar for the progress panel with its progress bar shown.
            ShowDrivePic(showDrivePic);
            ShowDriveSmallPic(true);
            ShowDriveComboEx(false);
            ShowBarCtrl(false);
            ShowBackupProgressCtrl(true);
            ShowBackupProgressBar(true);
            ShowDestinationLabel(true);
        }

        //SHOW SPACE INFO
        public void ShowSpaceInfo(bool showDrivePic)
        {
            // Like ShowBackupProgress, but the file-transfer label is hidden, and
            // ShowBackupProgressBar is not called, so the progress bar keeps its earlier
            // visibility.
            ShowDrivePic(showDrivePic);
            ShowDriveSmallPic(true);
            ShowDriveComboEx(false);
            ShowBarCtrl(false);
            ShowFileTransferLabel(false);
            ShowBackupProgressCtrl(true);
            ShowDestinationLabel(true);
        }

        private void mDriveComboBoxEx_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // A cleared selection passes a null key, which makes the Hashtable lookup throw;
                // that is caught and logged below.
                Hashtable driveTable = (mDriveComboBoxEx.Tag as Hashtable);
                if (driveTable != null && driveTable.Count >= 0 && driveTable[mDriveComboBoxEx.SelectedItem] is DriveItem)
                {
                    DriveItem di = (DriveItem)driveTable[mDriveComboBoxEx.SelectedItem];
                    // Fixed drives are accepted without a readiness check. For other drives, a
                    // not-ready, non-removable one leaves the image, SelectedDrive and events on
                    // the previous drive while the combo box shows the new entry.
                    if (di.DriveType == MDriveInfo.DeviceType.Fixed)
                    {
                        SetDriveImage(di.DriveType);
                        SelectedDrive = di;
                        DBG.INFO("DriveInfoCtrl::mDriveComboBoxEx_SelectedIndexChanged() - Selected drive = " + mDriveComboBoxEx.SelectedItem);
                        // Resets the bar to 0 required and the drive's current free space in
                        // bytes.
                        DisplayBarMetrics(0, di.Drive.FreeSpace, Unit.Bytes);

                        // OnSelectedDrive fires before OnDrawChartItems, so chart redraws see the
                        // new SelectedDrive.
                        if (OnSelectedDrive != null)
                            OnSelectedDrive(di);

                        if (OnDrawChartItems != null)
                            OnDrawChartItems();
                    }
                    else
                    {
                        // Checks readiness using System.IO.DriveInfo on the item's name; a name
                        // DriveInfo rejects throws and is logged. Removable drives pass even with
                        // no media inserted.
                        DriveInfo c_drive = new DriveInfo(di.DriveName);
                        if (c_drive.IsReady || c_drive.DriveType == DriveType.Removable)
                        {
                            SetDriveImage(di.DriveType);
                            SelectedDrive = di;
                            DBG.INFO("DriveInfoCtrl::mDriveComboBoxEx_SelectedIndexChanged() - Selected drive = " + mDriveComboBoxEx.SelectedItem);
                            DisplayBarMetrics(0, di.Drive.FreeSpace, Unit.Bytes);

                            if (OnSelectedDrive != null)
                                OnSelectedDrive(di);

                            if (OnDrawChartItems != null)
                                OnDrawChartItems();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                DBG.ERROR("### DriveInfoCtrl::mDriveComboBoxEx_SelectedIndexChanged() - " + ex.ToString());
            }
        }

        private void DoSelectFolder()
        {
            FolderBrowserDialog fbd = new FolderBrowserDialog();
            fbd.ShowNewFolderButton = true;
          
            try
            {
                DialogResult dr = fbd.ShowDialog();
                if (dr == DialogResult.OK)
                {
                    mDriveComboBoxEx.Text = fbd.SelectedPath;
                }
            }
            catch
            {
            }

        }

        /// <summary>
        /// Shared click handler for both drive pictures and the destination link.
        /// </summary>
        private void GoToDestination_Click(object sender, EventArgs e)
        {
            GoToDestination();
        }

        private void GoToDestination()
        {
            // With no destination set, a click does nothing.
            if (string.IsNullOrEmpty(mDestinationFolder) == false)
            {
                //SHOW WARNING BEFORE GOING TO DESTINATION
                bool Show = System.Convert.ToBoolean(ConfigManager.Instance.GetSettingStr(ConfigManager.ConfigFile.AutoBackup,
                                                                                          ConfigManager.Section.Setting.ToString(),
                                                                                          ConfigManager.Key.ShowDestinationWarning.ToString(),
                                                                                          System.Boolean.TrueString));
                // The flag is stored as a string and defaults to "True", so the warning appears
                // until the user turns it off.
                if (Show)
                {
                    string title = Tanagra.Utility.Branding.Instance.GetName(Tanagra.Utility.Branding.NameType.Name1); 
                    string text = resourcesFormStrings.GetString("DoNotModify.Text");
                    string yesText = null;
                    string noText = null;
                    string chkText = resourcesFormStrings.GetString("DoNotDisplayAgain.Text");
                    // Null button texts are passed for the Ok and Cancel buttons, with a warning
                    // icon and a "do not display again" checkbox.
                    MsgBox msgBox = new MsgBox(title, text, yesText, noText, MsgBox.MsgIcons.Warning, MsgBox.MsgButtons.Ok, MsgBox.MsgButtons.Cancel, chkText);
                    msgBox.ShowMsg(this);

                    // Saves the inverse of the checkbox: a checked box stores "False", so later
                    // clicks go straight to Explorer.
                    ConfigManager.Instance.SaveSettingStr(ConfigManager.ConfigFile.AutoBackup,
                                                           ConfigManager.Section.Setting.ToString(),
                                                           ConfigManager.Key.ShowDestinationWarning.ToString(),
                                                           (!(msgBox.OptionBoxIsChecked())).ToString());
                }

                // The "explore" verb opens the folder in an Explorer window; a zero handle gives
                // it no owner window.
                ShellExecuteA(
                0,
                "explore",
                mDestinationFolder,
                null,
                null,
                SW_SHOWNORMAL);
            }
        }

        /// <summary>
        /// Shared by both pictures and the link; the sender cast assumes each of them is a Control.
        /// </summary>
        private void Destination_MouseHover(object sender, EventArgs e)
        {
            SetToolTip((Control)sender, true);
        }

        private void Destination_MouseLeave(object sender, EventArgs e)
        {
            SetToolTip((Control)sender, false);
        }

        /// <summary>
        /// Hover sets the tooltip only when a destination exists; leaving clears it with an empty
        /// string, so no stale hint remains after the destination is cleared.
        /// </summary>
        private void SetToolTip(Control ctrl, bool set)
        {
            if (set)
            {
                if (string.IsNullOrEmpty(mDestinationFolder) == false)
                {
                    mToolTip.SetToolTip(ctrl, mShowDestFolderText);
                }
            }
            else
            { mToolTip.SetToolTip(ctrl, string.Empty); }
        }
    }
}
