/*
 * Drives the main backup screen by coordinating two child controls, a drive information panel and
 * a per-file-type chart, around a five-slot array of chart items indexed by FileType. Size updates
 * come in through UpdateFileItem or DrawChartItems and are converted to kilobytes and byte totals.
 * They are then turned into bar percentages against the destination's free space, handed to both
 * children as freshly built lists and repainted through dirty flags. The start button cycles a
 * Start, Pause and Resume flag trio in HandleButtons and reports the resulting action through
 * OnBackupAction, while the other buttons and child events are relayed outward as events. Several
 * show and enable methods marshal onto the UI thread when called from another thread, and
 * mDestMsgVisible decides whether drive sections are shown while the destination message panel is
 * up. The UI culture is set before the designer code runs, and branding is applied on the first
 * Load.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Reflection;
using System.Resources;
using System.Text;
using System.Threading;
using System.Web;
using System.Windows.Forms;
using System.Runtime.InteropServices;

using Tanagra.Utility;

namespace Gartelix.Client.UI.SwanUserControls
{
   /// <summary>
   /// Main User Control for Client UI.
   /// </summary>
   public partial class SwanFormCrtl : UserControl
   {
      /// <summary>
      /// Main backup ui event handler.
      /// </summary>
      public event BackupActionHander OnBackupAction;
      /// <summary>
      /// CounterFinished event handler.
      /// </summary>
      public event CounterHandler OnCounterFinished;
      /// <summary>
      /// View Online Backup event handler.
      /// </summary>
      public event ViewBackupHander OnViewInfoOnlineClicked;
      /// <summary>
      /// Restore event handler.
      /// </summary>
      public event RestoreHandler OnRestore;
      /// <summary>
      /// More Info button event handler.
      /// </summary>
      public event MoreInfoHandler OnMoreInfoAction;
      /// <summary>
      /// Advanced Options event handler.
      /// </summary>
      public event AdvancedOptionsHandler OnAdvancedOptionsHandler;

      /// <summary>
      /// For ShellExecute 
      /// </summary>
      /// <param name="hwnd"></param>
      /// <param name="lpOperation"></param>
      /// <param name="lpFile"></param>
      /// <param name="lpParameters"></param>
      /// <param name="lpDirectory"></param>
      /// <param name="nShowCmd"></param>
      /// <returns></returns>
      [DllImport("shell32.dll", EntryPoint = "ShellExecute")]
      public static extern int ShellExecuteA(int hwnd, string lpOperation, string lpFile, string lpParameters, string lpDirectory, int nShowCmd);

      private const int SW_SHOWNORMAL = 1;
      /// <summary>
      /// Strings are looked up by key each time they are needed, so GetString resolves them against
      /// the thread's current UI culture at the moment of the call, which the constructor and the
      /// Load handler set from the branding language.
      /// </summary>
      private ResourceManager resourcesFormStrings = new ResourceManager("Gartelix.Client.UI.FormStrings", Assembly.GetExecutingAssembly());
      /// <summary>
      /// One slot per FileType, indexed by Convert.ToInt32 of the enum; any FileType whose integer
      /// value falls outside 0 to 4 throws IndexOutOfRangeException. The slots stay null until
      /// InitializeElements fills them.
      /// </summary>
      private ChartItem[] chartItemList = new ChartItem[5];
      /// <summary>
      /// Set only after branding succeeds in the Load handler, so DoBranding and ShowAdvancedOption
      /// run at most once per instance.
      /// </summary>
      private bool mBranded = false;

      private System.Globalization.CultureInfo ci;

      /// <summary>
      /// Exactly one of these three flags is true after each start-button click, and all are false
      /// before the first; HandleButtons reads them to pick the next state and
      /// mStartBackupBtn_Click reads them to pick the action to report.
      /// </summary>
      private bool mStart = false;
      private bool mPause = false;
      private bool mResume = false;

      private Image mOriginalDriveImage = null;

      /// <summary>
      /// Set by SetSelectedDrive from the drive control's event and overwritten from the drive
      /// control's SelectedDrive on each start-button click that has an OnBackupAction subscriber;
      /// DrawChartItems reads it to find the destination's free space.
      /// </summary>
      private DriveItem mSelectedDrive = null;
      /// <summary>
      /// Records the last requested panel state at once, even when the visual change is queued to
      /// the UI thread, and is inverted into the show flags passed to the drive control's section
      /// methods.
      /// </summary>
      private bool mDestMsgVisible = false;

      /// <summary>
      /// Caches the last arrow and button states so SwitchArrow and SwitchButton return early on
      /// repeated requests; the arrow starts at Normal, matching the normal arrow image the
      /// designer code assigns.
      /// </summary>
      private ArrowAlert mCurrentArrow = ArrowAlert.Normal;
      private ButtonType mCurrentButton = ButtonType.Initial;

      /// <summary>
      /// Dirty flags set whenever a new item list is pushed to a child and cleared by
      /// RefreshBackupChartAndBarCtrls just before that child is repainted.
      /// </summary>
      private bool mChartNeedsRefresh = false;
      private bool mBarNeedsRefresh = false;

      private Size mOriginalSize = new Size();

      /// <summary>
      /// Stays null until the SourceDrivesNotReady setter is used; DrawChartItems clears the
      /// destination message only when this holds an empty list, so a null value leaves any current
      /// message in place.
      /// </summary>
      private ArrayList mSourceDrivesNotReady = null;

      #region properties

      public bool Start
      {
         get
         {
            return mStart;
         }
         set
         {
            mStart = value;
         }
      }

      public bool Pause
      {
         get
         {
            return mPause;
         }
         set
         {
            mPause = value;
         }
      }

      public bool Resume
      {
         get
         {
            return mResume;
         }
         set
         {
            mResume = value;
         }
      }

      /// <summary>
      /// Has no field of its own here; it reads and writes the drive control's BackupComplete.
      /// </summary>
      public bool BackUpComplete
      {
         get
         {
            return mDriveInfoCtrl.BackupComplete;
         }
         set
         {
            mDriveInfoCtrl.BackupComplete = value;
         }
      }

      /// <summary>
      /// Write-only; the list is kept by reference and only its Count is read, in DrawChartItems.
      /// </summary>
      public ArrayList SourceDrivesNotReady
      {
         set
         {
            mSourceDrivesNotReady = value;
         }
      }

      #endregion

      public SwanFormCrtl()
      {
         try
         {
            // The UI culture must be set before InitializeComponent, because ApplyResources there
            // loads the layout and text for the current UI culture; if the branding language is
            // not a valid culture name the exception is swallowed and the thread's existing
            // culture stays in effect.
            ci = new System.Globalization.CultureInfo(Branding.Instance.Language, false);
            System.Threading.Thread.CurrentThread.CurrentUICulture = ci;            
         }
         catch { }
         this.InitializeComponent();

         // Builds the five chart items and gives both children lists built from them before any
         // child event is hooked, so a DrawChartItems triggered by the drive control finds every
         // slot filled.
         this.InitializeControls();
         this.mBackupChartCtrl.OnMoreInfoAction += new MoreInfoHandler(this.DoMoreInfoAction);
         this.mDriveInfoCtrl.OnDrawChartItems += new DrawChartItems(this.DoDrawChartItems);
         this.mDriveInfoCtrl.OnSelectedDrive += new UpdateSelectedDrive(this.SetSelectedDrive);
         // Captured after the designer code and resources have set the size, so it records the
         // resource-driven layout size.
         this.mOriginalSize = this.Size;
      }

      #region methods

      /// <summary>
      /// Runs from the Load handler rather than the constructor, guarded by mBranded; the restore
      /// button copies the start button's font as it stands after the branding font has been
      /// applied to this control.
      /// </summary>
      private void DoBranding()
      {
         Branding b = Branding.Instance;

         b.SetFont(this);

         b.SetAppLogo(mLogoPictureBox, Branding.ImageType.HeaderImage);

         b.SetLinkColor(mViewBackupInfoOnlineLinkLabel, Branding.ColorType.ActionLinkText);

         mRestoreButton.SetButtonStyle(CustomButton.ButtonStyle.Default);
         mRestoreButton.SetFont(mStartBackupButton.Font);
         mViewInfoOnlineButton.SetButtonStyle(CustomButton.ButtonStyle.Default);
         mAdvancedOptionsButton.SetButtonStyle(CustomButton.ButtonStyle.Default);
      }

      /// <summary>
      /// Calling it again rebuilds every slot with zero sizes and gives both children new lists
      /// built from the array; each child receives its own List, so replacing one child's list
      /// leaves the other's in place.
      /// </summary>
      public void InitializeControls()
      {
         this.InitializeElements();
         this.mBackupChartCtrl.ChartItemList = new List<ChartItem>(this.chartItemList);

         this.mDriveInfoCtrl.BarChartItemList = new List<ChartItem>(this.chartItemList);
      }

      /// <summary>
      /// Create array of chart items
      /// </summary>
      private void InitializeElements()
      {
         // Every unit passed is Gigabytes, so each item's initial size text reads zero followed by
         // the localized GB string.
         this.CreateChartItem(FileType.Office, Unit.Gigabytes);
         this.CreateChartItem(FileType.Photos, Unit.Gigabytes);
         this.CreateChartItem(FileType.Songs, Unit.Gigabytes);
         this.CreateChartItem(FileType.Videos, Unit.Gigabytes);
         this.CreateChartItem(FileType.Others, Unit.Gigabytes);
      }

      /// <summary>
      /// Create chart item given file type.
      /// </summary>
      /// <param name="item"></param>
      /// <param name="unit"></param>
      private void CreateChartItem(FileType item, Unit unit)
      {
         // Stays empty for a unit not handled below, giving an initial size text of just 0
         // followed by a space.
         String unitText = String.Empty;

         switch (unit)
         {
            case Unit.Gigabytes:
               unitText = resourcesFormStrings.GetString("GB.Text");
               break;
            case Unit.Megabytes:
               unitText = resourcesFormStrings.GetString("MB.Text");
               break;
            case Unit.Kilobytes:
               unitText = resourcesFormStrings.GetString("KB.Text");
               break;
            case Unit.Bytes:
               unitText = resourcesFormStrings.GetString("Bytes.Text");
               break;
         }

         // Each case writes its item into the slot whose index is the FileType's integer value and
         // starts every numeric field at zero; labels come from the FormStrings resources, and
         // each item carries its own colour pair, icon and a horizontal gradient brush over its
         // own 32 by 100 rectangle. A FileType with no case leaves its slot untouched.
         switch (item)
         {
            case FileType.Office:
               this.chartItemList[Convert.ToInt32(FileType.Office)] = new ChartItem()
               {
                  FileType = FileType.Office,
                  LabelText = resourcesFormStrings.GetString("Documents.Text"),
                  SizeText = String.Format("{0} {1}", 0, unitText),
                  ChartValue = 0,
                  TotalSize = 0,
                  BarValue = 0,
                  ChartColors = new ColorPair(Color.DeepPink, Color.Pink),
                  FileTypeImage = FormStrings.smartpicks_office,
                  CRectangle = new RectangleF(),
                  LGBrushChart = new LinearGradientBrush(new RectangleF(55, 0, 32, 100), Color.DeepPink, Color.Pink, LinearGradientMode.Horizontal)
               };
               break;
            case FileType.Photos:
               this.chartItemList[Convert.ToInt32(FileType.Photos)] = new ChartItem()
               {
                  FileType = FileType.Photos,
                  LabelText = resourcesFormStrings.GetString("Pictures.Text"),
                  SizeText = String.Format("{0} {1}", 0, unitText),
                  ChartValue = 0,
                  TotalSize = 0,
                  BarValue = 0,
                  ChartColors = new ColorPair(Color.SteelBlue, Color.Cyan),
                  FileTypeImage = FormStrings.smartpicks_photos,
                  CRectangle = new RectangleF(),
                  LGBrushChart = new LinearGradientBrush(new RectangleF(127, 0, 32, 100), Color.SteelBlue, Color.Cyan, LinearGradientMode.Horizontal)
               };
               break;
            case FileType.Songs:
               this.chartItemList[Convert.ToInt32(FileType.Songs)] = new ChartItem()
               {
                  FileType = FileType.Songs,
                  LabelText = resourcesFormStrings.GetString("Music.Text"),
                  SizeText = String.Format("{0} {1}", 0, unitText),
                  ChartValue = 0,
                  TotalSize = 0,
                  BarValue = 0,
                  ChartColors = new ColorPair(Color.Orange, Color.PaleGoldenrod),
                  FileTypeImage = FormStrings.smartpicks_songs,
                  CRectangle = new RectangleF(),
                  LGBrushChart = new LinearGradientBrush(new RectangleF(199, 0, 32, 100), Color.Orange, Color.PaleGoldenrod, LinearGradientMode.Horizontal)
               };
               break;
            case FileType.Videos:
               this.chartItemList[Convert.ToInt32(FileType.Videos)] = new ChartItem()
               {
                  FileType = FileType.Videos,
                  LabelText = resourcesFormStrings.GetString("Videos.Text"),
                  SizeText = String.Format("{0} {1}", 0, unitText),
                  ChartValue = 0,
                  TotalSize = 0,
                  BarValue = 0,
                  ChartColors = new ColorPair(Color.LimeGreen, Color.GreenYellow),
                  FileTypeImage = FormStrings.smartpicks_videos,
                  CRectangle = new RectangleF(),
                  LGBrushChart = new LinearGradientBrush(new RectangleF(237, 0, 32, 100), Color.LimeGreen, Color.GreenYellow, LinearGradientMode.Horizontal)
               };
               break;
            case FileType.Others:
               this.chartItemList[Convert.ToInt32(FileType.Others)] = new ChartItem()
               {
                  FileType = FileType.Others,
                  LabelText = resourcesFormStrings.GetString("Others.Text"),
                  SizeText = String.Format("{0} {1}", 0, unitText),
                  ChartValue = 0,
                  TotalSize = 0,
                  BarValue = 0,
                  ChartColors = new ColorPair(Color.Gold, Color.Yellow),
                  FileTypeImage = FormStrings.smartpicks_others,
                  CRectangle = new RectangleF(),
                  LGBrushChart = new LinearGradientBrush(new RectangleF(343, 0, 32, 100), Color.Gold, Color.Yellow, LinearGradientMode.Horizontal)
               };
               break;
            default:
               break;
         }
      }

      /// <summary>
      /// Recomputes every size-derived display from the chart items' stored kilobyte values and the
      /// selected destination drive, then decides whether to warn about space or drive readiness.
      /// It is public and also runs whenever the drive control raises OnDrawChartItems.
      /// </summary>
      public void DrawChartItems()
      {
         // Get Drive Space of destination drive
         DriveItem selectedDrive = this.GetSelectedDrive();
         // Stays zero when no drive is selected; the space check below is skipped in that case,
         // because it requires a selected drive.
         ulong availableSpace = 0;

         if (selectedDrive != null)
         {
            availableSpace = selectedDrive.Drive.FreeSpace;
         }

         // Get Chart value of file types
         ulong musicSize = (ulong)((this.chartItemList[Convert.ToInt32(FileType.Photos)].ChartValue) * 1024);
         ulong videoSize = (ulong)((this.chartItemList[Convert.ToInt32(FileType.Videos)].ChartValue) * 1024);
         ulong documentSize = (ulong)((this.chartItemList[Convert.ToInt32(FileType.Office)].ChartValue) * 1024);
         ulong songsSize = (ulong)((this.chartItemList[Convert.ToInt32(FileType.Songs)].ChartValue) * 1024);
         ulong miscSize = (ulong)((this.chartItemList[Convert.ToInt32(FileType.Others)].ChartValue) * 1024);
         // These byte totals feed SetTheDiskUsageParameters with the free space as the maximum and
         // the sum as the used amount, and each per-type value goes back through UpdateFileItem,
         // which divides by 1024 again. Example: ChartValues of 2048 and 1024 KB become 2,097,152
         // and 1,048,576 bytes, requiredSpace is 3,145,728, and both ChartValues round-trip
         // unchanged while size texts and bar percentages are recomputed.
         ulong requiredSpace = musicSize + videoSize + documentSize + miscSize +songsSize;

         // Set Total Available Space and that Required to Backup
         this.SetTheDiskUsageParameters(availableSpace, requiredSpace, Unit.Bytes);

         // Update Bar Ctrl Chart values
         this.UpdateFileItem(FileType.Photos, musicSize, Unit.Bytes);
         this.UpdateFileItem(FileType.Videos, videoSize, Unit.Bytes);
         this.UpdateFileItem(FileType.Office, documentSize, Unit.Bytes);
         this.UpdateFileItem(FileType.Songs, songsSize, Unit.Bytes);
         this.UpdateFileItem(FileType.Others, miscSize, Unit.Bytes);

         // Enable the Backup Button. Will toggle back if the destination drive is not ready
         this.EnableBackupButton(true);


         // Check if the given selection exceeds the destination drive remaining space, if so
         // show warning...
         if (selectedDrive != null && requiredSpace > availableSpace)
         {
            // Only a removable destination that is not ready both shows the not-ready message and
            // disables backup; any other overflow shows the not-enough-space message and leaves
            // the backup button enabled.
            DriveInfo dInfo = new DriveInfo(selectedDrive.DriveName);
            if (!dInfo.IsReady && dInfo.DriveType == DriveType.Removable)
            {
               this.ShowDestMsg(resourcesFormStrings.GetString("DestRemovableNotReady.Text"), ArrowAlert.Warning, StatusImage.Warning);
               this.EnableBackupButton(false);
            }
            else
            {
               this.ShowDestMsg(resourcesFormStrings.GetString("DestNotEnoughSpace.Text"), ArrowAlert.Warning, StatusImage.Warning);
            }            
         }
         else
         {
            // The message panel and arrow are cleared only when the not-ready source list was set
            // and is empty; a null list or one holding drives leaves the current message and
            // alerts as they are.
            if (mSourceDrivesNotReady != null && mSourceDrivesNotReady.Count == 0)
            {
               this.ShowDestMsgPanel(false);
               this.ShowMessageAlerts(ArrowAlert.Normal, StatusImage.None);
            }            
         }
      }

      /// <summary>
      /// Return chartitem array.
      /// </summary>
      /// <returns></returns>
      public ChartItem[] GetChartItemList()
      {
         // Returns the live array, not a copy, so a caller writing into it changes the slots this
         // control reads.
         return this.chartItemList;
      }

      /// <summary>
      /// Counts down once per timer tick, which the designer sets to 1000 milliseconds, using the
      /// chart's counter label text as the only store of the current count. Example: a label of 3
      /// becomes 2 and is redrawn; a label of 1 becomes 0, which stops the timer, hides the label
      /// and raises OnCounterFinished.
      /// </summary>
      private void mTickCounter_Tick(object sender, EventArgs e)
      {
         try
         {
            String l = this.mBackupChartCtrl.GetCounterLabel();
            // Convert.ToInt16 throws on text that is not a whole number within the Int16 range,
            // and the catch below then hides the label and stops the timer without raising
            // OnCounterFinished.
            int result = Convert.ToInt16(l);
            result--;

            // A label already at 0 or below yields a negative result, which matches neither
            // branch, so nothing changes on that tick.
            if (result > 0)
            {
               this.mBackupChartCtrl.SetCounterLabel(result);
            }

            if (result == 0)
            {
               this.mTickCounter.Stop();
               this.mBackupChartCtrl.ShowCounterLabel(false);

               if (this.OnCounterFinished != null)
               {
                  this.OnCounterFinished();
               }
            }
         }
         catch (Exception) 
         {
            this.mBackupChartCtrl.ShowCounterLabel(false);
            this.mTickCounter.Stop();
         }
      }

      /// <summary>
      /// Each flag is cleared before its repaint, so a repeated call does nothing until
      /// UpdateFileItem or UpdateBarControlWhenBackUpComplete marks a child dirty again; the chart
      /// is only invalidated and repaints on the next paint cycle, while the bar uses the drive
      /// control's own refresh.
      /// </summary>
      public void RefreshBackupChartAndBarCtrls()
      {
         if (this.mChartNeedsRefresh)
         {
            mChartNeedsRefresh = false;
            this.mBackupChartCtrl.Invalidate();
         }

         if (this.mBarNeedsRefresh)
         {
            mBarNeedsRefresh = false;
            this.mDriveInfoCtrl.RefreshBackupBarCtrl();
         }
      }

      /// <summary>
      /// Shows the counter label and seeds it with the start value that mTickCounter_Tick later
      /// reads back and decrements.
      /// </summary>
      public void UpdateCounter(int c)
      {
         this.mBackupChartCtrl.ShowCounterLabel(true);
         this.mBackupChartCtrl.SetCounterLabel(c);
      }

      /// <summary>
      /// Returns amount of drives detected.
      /// </summary>
      public int DetectedDrives
      {
         get
         {
            return this.mDriveInfoCtrl.DetectedDrives;
         }
      }

      /// <summary>
      /// Add drive item to our Drives tracking.
      /// </summary>
      /// <param name="di"></param>
      public void AddDrive(DriveItem di, DriveItemManager drives)
      {
         // Every drive list change is followed by CheckDriveList so the buttons and warning
         // message follow the new drive count; both AddDrives overloads and RemoveDrives use the
         // same pattern.
         this.mDriveInfoCtrl.AddDrive(di, drives);
         this.CheckDriveList();
      }

      /// <summary>
      /// Add specified list of drive items to Drives tracking.
      /// </summary>
      /// <param name="drives"></param>
      public void AddDrives(ArrayList drives)
      {
         this.mDriveInfoCtrl.AddDrives(drives);
         this.CheckDriveList();
      }

      /// <summary>
      /// Add drives to tracking.
      /// </summary>
      /// <param name="driveItemManager"></param>
      public void AddDrives(DriveItemManager driveItemManager)
      {
         this.mDriveInfoCtrl.AddDrives(driveItemManager);
         this.CheckDriveList();
      }

      /// <summary>
      /// Remove the drives instead.
      /// </summary>
      /// <param name="drives"></param>
      public void RemoveDrives(ArrayList drives, DriveItemManager driveItemManager)
      {
         this.mDriveInfoCtrl.RemoveDrives(drives, driveItemManager);
         this.CheckDriveList();
      }

      /// <summary>
      /// Check the list of drives to see if we can enable backup button.
      /// </summary>
      public void CheckDriveList()
      {
         // Re-evaluates the screen from the drive control's count: any detected drive enables both
         // backup and restore, while none hides the drive pictures and combo, disables both
         // buttons and shows the connect-drive warning. Exceptions are logged and leave the
         // controls as they were at the point of failure.
         try
         {
            int numDrives = mDriveInfoCtrl.DetectedDrives;
            // Runs for both outcomes, before the count decides the buttons, and shows drive
            // selection only while no destination message is up.
            this.ShowDriveSelection();

            // allow backup only if number of drives suggest so.
            if (numDrives > 0)
            {
               Tanagra.Utility.DBG.INFO("SwanFormCtrl::CheckDriveList() - Drives detected, enabling backup button");

               this.EnableBackupButton(true);
               this.EnableRestoreButton(true);
            }
            else
            {
               Tanagra.Utility.DBG.INFO("SwanFormCtrl::CheckDriveList() - No drives detected, disabling backup button");

               // show warning, disable controls
               this.ShowDriveComboEx(false);
               this.ShowDrivePic(false);
               this.ShowDriveSmallPic(false);
               this.EnableBackupButton(false);
               this.EnableRestoreButton(false);
               this.ShowDestMsg(resourcesFormStrings.GetString("ConnectDriveMsg.Text"), ArrowAlert.Warning, StatusImage.Warning);
            }
         }
         catch (Exception e) 
         {
            Tanagra.Utility.DBG.ERROR("SwanForm::CheckDriveList() " + e.ToString());
         }

      }

      public string GetSelectedDestination()
      {
         return mDriveInfoCtrl.GetSelectedDestination();
      }

      /// <summary>
      /// Update selected drive.
      /// </summary>
      /// <param name="drive"></param>
      public void SetSelectedDrive(DriveItem drive)
      {
         // Handler for the drive control's OnSelectedDrive event; the log line dereferences
         // drive.Drive, so a null drive, or a drive item whose Drive is null, throws before the
         // field is updated.
         Tanagra.Utility.DBG.INFO("SwanFormCtrl::SetSeletedDrive() - Selected drive = " + drive.Drive.ToString());
         this.mSelectedDrive = drive;
      }

      /// <summary>
      /// Return selected drive.
      /// </summary>
      /// <returns></returns>
      public DriveItem GetSelectedDrive()
      {
         return this.mSelectedDrive;
      }
      
      public void SetDriveImage(MDriveInfo.DeviceType driveType)
      {
         this.mDriveInfoCtrl.SetDriveImage(driveType);
      }

      /// <summary>
      /// Sets the space required to backup from source.
      /// </summary>
      /// <param name="maxDiskSpace"></param>
      /// <param name="usedDiskSpace"></param>
      /// <param name="unit"></param>
      public void SetTheDiskUsageParameters(double maxDiskSpace, double usedDiskSpace, Unit unit)
      {
         // Normalises both values to bytes so the chart and the bar receive identical figures.
         // Example: 2 with Unit.Gigabytes becomes 2 × 1024 × 1024 × 1024 = 2,147,483,648 bytes. A
         // unit without a case leaves both values at zero.
         double mMaxDiskSpace = 0;
         double mUsedDiskSpace = 0;

         switch (unit)
         {
            case Unit.Bytes:
               mMaxDiskSpace = maxDiskSpace;
               mUsedDiskSpace = usedDiskSpace;
               break;
            case Unit.Kilobytes:
               mMaxDiskSpace = (maxDiskSpace * 1024);
               mUsedDiskSpace = (usedDiskSpace * 1024);
               break;
            case Unit.Megabytes:
               mMaxDiskSpace = (maxDiskSpace * 1024 * 1024);
               mUsedDiskSpace = (usedDiskSpace * 1024 * 1024);
               break;
            case Unit.Gigabytes:
               mMaxDiskSpace = (maxDiskSpace * 1024 * 1024 * 1024);
               mUsedDiskSpace = (usedDiskSpace * 1024 * 1024 * 1024);
               break;
            default:
               break;
         }

         this.mBackupChartCtrl.MaxDiskSpace = mMaxDiskSpace;
         this.mBackupChartCtrl.UsedDiskSpace = mUsedDiskSpace;

         this.mDriveInfoCtrl.BarMaxDiskSpace = mMaxDiskSpace;
         this.mDriveInfoCtrl.BarUsedDiskSpace = mUsedDiskSpace;
      }

      public void DisplayBarMetrics(ulong required, ulong available, Unit unit)
      {
         this.mDriveInfoCtrl.DisplayBarMetrics(required, available, unit);
      }

      public void DisplayBarMetricsWhenBackUpComplete(ulong backedup, ulong free, Unit unit)
      {
         mDriveInfoCtrl.DisplayBarMetricsWhenBackUpComplete(backedup, free, unit);
      }

      /// <summary>
      /// The chart and the bar keep separate maxima, so the two numbers may differ.
      /// </summary>
      public void SetMaximumChartAndBarValue(int chart_value, int bar_value)
      {
         this.mBackupChartCtrl.ChartMaxValue = chart_value;
         this.mDriveInfoCtrl.BarMaxValue = bar_value;
      }

      /// <summary>
      /// Reads back the used-space figure last set through SetTheDiskUsageParameters, in bytes;
      /// after DrawChartItems this is the total required for the current selection.
      /// </summary>
      public double RequiredSpace
      {
         get
         {
            return mDriveInfoCtrl.BarUsedDiskSpace;
         }
      }

      /// <summary>
      /// Integer arithmetic: bytes are truncated to whole kilobytes, so 1500 bytes gives 1 and
      /// anything under 1024 bytes gives 0, while megabytes and gigabytes are multiplied by 1024
      /// and 1,048,576. An unhandled unit returns 0.
      /// </summary>
      private ulong ConvertToKiloBytes(ulong size, Unit unit)
      {
         ulong mChartValue = 0;

         switch (unit)
         {
            case Unit.Bytes:
               mChartValue = (size / 1024);
               break;
            case Unit.Kilobytes:
               mChartValue = size;
               break;
            case Unit.Megabytes:
               mChartValue = (size * 1024);
               break;
            case Unit.Gigabytes:
               mChartValue = (size * 1024 * 1024);
               break;
            default:
               break;
         }
         return mChartValue;
      }

      /// <summary>
      /// Stores one file type's size as kilobytes, formats its label, recomputes its bar
      /// percentage, pushes new lists to the children and repaints at once. Any exception is only
      /// logged verbosely, which can leave the item partly updated.
      /// </summary>
      public void UpdateFileItem(FileType file_type, ulong size, Unit unit)
      {
         try
         {
            // Convert to KB
            ulong sizeInKilobytes = ConvertToKiloBytes(size, unit);

            // set items text as GB, MB, KB, Bytes
            this.chartItemList[Convert.ToInt32(file_type)].SizeText = Formatter.Instance.BytesToKBMBGB(unit == Unit.Bytes ? size : sizeInKilobytes * 1024);
            // The label text above is formatted from the size in bytes; ChartValue keeps the
            // kilobyte value that DrawChartItems scales back to bytes.
            this.chartItemList[Convert.ToInt32(file_type)].ChartValue = sizeInKilobytes;

            // Set Bar values as % of destination drive remaining space
            if (this.mDriveInfoCtrl.BarMaxDiskSpace > 0)
            {
               // The percentage is taken against the destination's free space converted back to
               // kilobytes and rounded up. Example: 512,000 KB against a BarMaxDiskSpace of
               // 10,485,760,000 bytes (10,240,000 KB) gives 5.0 and a BarValue of 5; any nonzero
               // size rounds up to at least 1. When the maximum is zero the previous BarValue is
               // kept.
               double percentageSize = ((sizeInKilobytes * 100.0) / (this.mDriveInfoCtrl.BarMaxDiskSpace / 1024));
               this.chartItemList[Convert.ToInt32(file_type)].BarValue = (ulong)Math.Ceiling(percentageSize);
            }

            // While the chart shows its info view it keeps its current list and is not marked
            // dirty, so it only catches up on an update made after the info view is gone; the bar
            // list is replaced in either case.
            if (!this.mBackupChartCtrl.InfoDisplayed)
            {
               this.mBackupChartCtrl.ChartItemList = new List<ChartItem>(this.chartItemList);
               this.mChartNeedsRefresh = true;
            }


            this.mDriveInfoCtrl.BarChartItemList = new List<ChartItem>(this.chartItemList);

            this.mBarNeedsRefresh = true;

            // Repaints right away, unlike UpdateBarControlWhenBackUpComplete, which only sets the
            // flag.
            this.RefreshBackupChartAndBarCtrls();
         }
         catch (Exception e)
         {
            DBG.VERBOSE(@"## UpdateFileItem " + e.ToString());
         }

      }

      /// <summary>
      /// Same bar-percentage calculation as UpdateFileItem, but it leaves SizeText and ChartValue
      /// alone and does not repaint; the caller must follow with RefreshBackupChartAndBarCtrls for
      /// the bar to show the new values.
      /// </summary>
      public void UpdateBarControlWhenBackUpComplete(FileType file_type, ulong size, Unit unit)
      {
         try
         {
            // Convert to KB
            ulong sizeInKilobytes = ConvertToKiloBytes(size, unit);

            // Set Bar values as % of destination drive remaining space
            if (this.mDriveInfoCtrl.BarMaxDiskSpace > 0)
            {
               double percentageSize = ((sizeInKilobytes * 100.0) / (this.mDriveInfoCtrl.BarMaxDiskSpace / 1024));
               this.chartItemList[Convert.ToInt32(file_type)].BarValue = (ulong)Math.Ceiling(percentageSize);
            }

            this.mDriveInfoCtrl.BarChartItemList = new List<ChartItem>(this.chartItemList);

            this.mBarNeedsRefresh = true;
         }
         catch (Exception e)
         {
            DBG.VERBOSE(@"## UpdateFileItem " + e.ToString());
         }

      }

      /// <summary>
      /// Hands the hashtable to the chart by reference; any exception from the chart's setter is
      /// only logged.
      /// </summary>
      public void UpdateFileExtensions(Hashtable ht)
      {
         
         try
         {
            this.mBackupChartCtrl.FileTypes = ht;
         }
         catch (Exception e)
         {
            DBG.VERBOSE(e.ToString());
         }
      }

      public void UpdateBackedUpItems(String count, String size)
      {
         this.mDriveInfoCtrl.UpdateBackedUpItems(count, size);
      }

      public void UpdateFileTransfer(String file, long size, int percentage)
      {
         this.mDriveInfoCtrl.UpdateFileTransfer(file, size, percentage);
      }

      /// <summary>
      /// Uses BackingUp as the view state; the two-argument overload lets the caller choose it.
      /// </summary>
      public void UpdateProgressBar(int value)
      {
         this.mDriveInfoCtrl.UpdateProgressBar(value, ViewState.BackingUp);
      }

      public void UpdateProgressBar(int value, ViewState state)
      {
         this.mDriveInfoCtrl.UpdateProgressBar(value, state);
      }

      public void UpdatePercentageComplete(int value)
      {
         this.mDriveInfoCtrl.UpdatePercentageComplete(value);
      }

      public void UpdatePending(String count, string size)
      {
         this.mDriveInfoCtrl.UpdatePending(count, size);
      }

      public void UpdateAvailableSpace(String size)
      {
         this.mDriveInfoCtrl.UpdateAvailableSpace(size);
      }

      public void UpdateDestination(String dest)
      {
         this.mDriveInfoCtrl.UpdateDestination(dest);
      }

      public void ShowCounterLabel(bool b)
      {
         this.mBackupChartCtrl.ShowCounterLabel(b);
      }

      public void ShowBigLabel(bool b)
      {
         this.mBackupChartCtrl.ShowBigLabel(b);
      }

      public void ShowSmallLabel(bool b)
      {
         this.mBackupChartCtrl.ShowSmallLabel(b);
      }

      public void ShowMoreInfoLabel(bool b)
      {
         this.mBackupChartCtrl.ShowMoreInfoLabel(b);
      }

      // need to use this for backup done
      public bool DestMsgVisible
      {
         get
         {
            return mDestMsgVisible;
         }
      }

      /// <summary>
      /// Updates mDestMsgVisible first, then shows or hides the panel and swaps it with the drive
      /// picture: bringing the panel forward hides the drive picture, sending it back shows the
      /// picture again. From another thread the work is queued with BeginInvoke and returns before
      /// it runs, and the queued delegate changes only the z-order and the drive picture, while
      /// Visible is assigned only on the direct path. All exceptions are swallowed.
      /// </summary>
      public void ShowDestMsgPanel(bool b)
      {
         MethodInvoker mi = null;

         try
         {
            mDestMsgVisible = b;

            if (this.InvokeRequired)
            {
               try
               {
                  if (mi == null)
                  {
                     mi = delegate()
                        {
                           if (b)
                           {
                              mDestMsgPanel.BringToFront();
                              this.ShowDrivePic(false);
                           }
                           else
                           {
                              mDestMsgPanel.SendToBack();
                              this.ShowDrivePic(true);
                           }
                        };
                  }
                  this.BeginInvoke(mi);
               }
               catch { }
            }
            else
            {
               this.mDestMsgPanel.Visible = b;
               if (b)
               {
                  mDestMsgPanel.BringToFront();
                  this.ShowDrivePic(false);
               }
               else
               {
                  mDestMsgPanel.SendToBack();
                  this.ShowDrivePic(true);
               }
            }
         }
         catch { }


      }

      /// <summary>
      /// Sets the label text and derives the panel state from it: null or empty text hides the
      /// panel, any other text brings the label forward and shows the panel. From another thread
      /// this blocks on Invoke until the UI thread has done the work, and the nested
      /// ShowDestMsgPanel call then runs on the UI thread and takes its direct path. Exceptions are
      /// swallowed.
      /// </summary>
      public void ShowDestMsg(String text)
      {
         MethodInvoker mi = null;
         try
         {
            if (this.InvokeRequired)
            {
               if (mi == null)
               {
                  mi = delegate()
                     {
                        this.mDestMsgLabel.Text = text;
                        if (String.IsNullOrEmpty(mDestMsgLabel.Text))
                        {
                           this.ShowDestMsgPanel(false);
                        }
                        else
                        {
                           mDestMsgLabel.BringToFront();
                           this.ShowDestMsgPanel(true);
                        }
                     };
               }
               this.Invoke(mi);
            }
            else
            {

               this.mDestMsgLabel.Text = text;
               if (String.IsNullOrEmpty(mDestMsgLabel.Text))
               {
                  this.ShowDestMsgPanel(false);
               }
               else
               {
                  mDestMsgLabel.BringToFront();
                  this.ShowDestMsgPanel(true);
               }
            }
         }
         catch { }
      }

      /// <summary>
      /// The text is applied before the arrow and status image, and the alerts are still set when
      /// empty text has just hidden the panel.
      /// </summary>
      public void ShowDestMsg(String text, ArrowAlert arrowType, StatusImage statusImage)
      {
         this.ShowDestMsg(text);
         this.ShowMessageAlerts(arrowType, statusImage);
      }

      /// <summary>
      /// Same order as the three-argument overload, additionally toggling the chart's more-info
      /// label.
      /// </summary>
      public void ShowDestMsg(String text, ArrowAlert arrowType, StatusImage statusImage, bool showMoreInfo)
      {
         this.ShowDestMsg(text);
         this.ShowMessageAlerts(arrowType, statusImage, showMoreInfo);
      }

      public void ShowOutOfSpaceError(ulong size, string msg)
      {
         this.mBackupChartCtrl.ShowOutOfSpaceError(size, msg);
      }


      public void ShowMessageAlerts(ArrowAlert arrowType, StatusImage statusImage)
      {
         this.SwitchArrow(arrowType);
         this.SwitchStatusImage(statusImage);
      }

      public void ShowMessageAlerts(ArrowAlert arrowType, StatusImage statusImage, bool showMoreInfo)
      {
         this.SwitchArrow(arrowType);
         this.SwitchStatusImage(statusImage);
         this.ShowMoreInfoLabel(showMoreInfo);
      }

      public void ShowDriveComboEx(bool b)
      {
         this.mDriveInfoCtrl.ShowDriveComboEx(b);
      }

      public void ShowDrivePic(bool b)
      {
         this.mDriveInfoCtrl.ShowDrivePic(b);
      }

      public void ShowDriveSmallPic(bool b)
      {
         this.mDriveInfoCtrl.ShowDriveSmallPic(b);
      }

      public void ShowBarCtrl(bool b)
      {
         this.mDriveInfoCtrl.ShowBarCtrl(b);
      }

      public void ShowBackupProgressCtrl(bool b)
      {
         this.mDriveInfoCtrl.ShowBackupProgressCtrl(b);
      }

      public void ShowPercentageComplete(bool b)
      {
         this.mDriveInfoCtrl.ShowPercentageComplete(b);
      }

      public void ShowFileTransferLabel(bool b)
      {
         this.mDriveInfoCtrl.ShowFileTransferLabel(b);
      }

      public void ShowPendingLabel(bool b)
      {
         this.mDriveInfoCtrl.ShowPendingLabel(b);
      }

      public void ShowAvailableLabel(bool b)
      {
         this.mDriveInfoCtrl.ShowAvailableLabel(b);
      }

      public void ShowBackupProgressBar(bool b)
      {
         this.mDriveInfoCtrl.ShowBackupProgressBar(b);
      }

      /// <summary>
      /// Drive selection is shown only while no destination message is visible, and the chart's
      /// more-info label is hidden in every case; the next three methods pass the same inverted
      /// flag.
      /// </summary>
      public void ShowDriveSelection()
      {
         this.mDriveInfoCtrl.ShowDriveSelection(!mDestMsgVisible);
         this.ShowMoreInfoLabel(false);
      }

      public void ShowDriveInfo()
      {
         this.mDriveInfoCtrl.ShowDriveInfo(!mDestMsgVisible);
      }

      public void ShowSpaceInfo()  
      {
         this.mDriveInfoCtrl.ShowSpaceInfo(!mDestMsgVisible);
      }

      public void ShowBackupProgress()
      {
         this.mDriveInfoCtrl.ShowBackupProgress(!mDestMsgVisible);
      }

      public bool BackupButtonEnabled
      {
         get
         {
            return this.mStartBackupButton.Enabled;
         }
      }

      /// <summary>
      /// From another thread Invoke blocks until the UI thread has applied the value; any
      /// exception, including one from Invoke, is swallowed and the button keeps its previous
      /// state. ShowBackupButton, EnableRestoreButton and ShowRestoreButton follow the same pattern
      /// for their properties and buttons.
      /// </summary>
      public void EnableBackupButton(bool b)
      {	
         MethodInvoker mi = null;

         try
         {
            if (this.InvokeRequired)
            {
               if (mi == null)
               {
                  mi = delegate()
                  {
                     this.mStartBackupButton.Enabled = b;
                  };
               }
               this.Invoke(mi);
            }
            else
            {
               this.mStartBackupButton.Enabled = b;
            }
         }
         catch { }
      }

      public void ShowBackupButton(bool b)
      {
         MethodInvoker mi = null;

         try
         {
            if (this.InvokeRequired)
            {
               if (mi == null)
               {
                  mi = delegate()
                  {
                     this.mStartBackupButton.Visible = b;
                  };
               }
               this.Invoke(mi);
            }
            else
            {
               this.mStartBackupButton.Visible = b;
            }
         }
         catch { }
      }

      public bool RestoreButtonEnabled
      {
         get
         {
            return this.mRestoreButton.Enabled;
         }
      }

      public void EnableRestoreButton(bool b)
      {
         MethodInvoker mi = null;

         try
         {
            if (this.InvokeRequired)
            {
               if (mi == null)
               {
                  mi = delegate()
                  {
                     this.mRestoreButton.Enabled = b;
                  };
               }
               this.Invoke(mi);
            }
            else
            {
               this.mRestoreButton.Enabled = b;
            }
         }
         catch { }
      }

      public void ShowRestoreButton(bool b)
      {
         MethodInvoker mi = null;

         try
         {
            if (this.InvokeRequired)
            {
               if (mi == null)
               {
                  mi = delegate()
                  {
                     this.mRestoreButton.Visible = b;
                  };
               }
               this.Invoke(mi);
            }
            else
            {
               this.mRestoreButton.Visible = b;
            }
         }
         catch { }
      }

      public void DisplayBigLabel(string text)
      {
         this.mBackupChartCtrl.SetBigLabel(text);
      }

      public void DisplaySmallLabel(string text)
      {
         this.mBackupChartCtrl.SetSmallLabel(text);
      }

      public void SwitchStatusImage(StatusImage img)
      {
         this.mBackupChartCtrl.SetStatusImage(img);
      }

      /// <summary>
      /// Skips all work when the requested arrow is already current. Each case swaps the arrow
      /// image, and every case but Normal also swaps the message panel's background, so returning
      /// to Normal keeps the last warning, error or success background. Error and Alert share the
      /// same images, and a value with no case only updates the cached state.
      /// </summary>
      public void SwitchArrow(ArrowAlert at)
      {
         if (mCurrentArrow == at)
         {
            return;
         }

         switch (at)
         {
            case ArrowAlert.Normal:
               mArrowPictureBox.Image = FormStrings.normal_arrow;
               break;
            case ArrowAlert.Warning:
               mArrowPictureBox.Image = FormStrings.warning_arrow;
               mDestMsgPanel.BackgroundImage = FormStrings.warning_message;
               break;
            case ArrowAlert.Error:
            case ArrowAlert.Alert:
               mArrowPictureBox.Image = FormStrings.error_arrow;
               mDestMsgPanel.BackgroundImage = FormStrings.error_message;
               break;
            case ArrowAlert.Success:
               mArrowPictureBox.Image = FormStrings.normal_arrow;
               mDestMsgPanel.BackgroundImage = FormStrings.success_message;
               break;
         }
         mCurrentArrow = at;
      }

      /// <summary>
      /// Returns early when the requested state is already active; since the cache starts at
      /// Initial, a first call with Initial leaves the button as the designer set it. Initial and
      /// Start share the start style and text, and Resume uses the same style as Start with the
      /// resume text.
      /// </summary>
      public void SwitchButton(ButtonType bt)
      {
         if (mCurrentButton == bt)
         {
            return;
         }

         switch (bt)
         {
            case ButtonType.Initial:
            case ButtonType.Start:
               mStartBackupButton.SetButtonStyle(CustomButton.ButtonStyle.NormalDefault);
               mStartBackupButton.Text = this.resourcesFormStrings.GetString("StartBackup.Text");
               break;
            case ButtonType.Pause:
               mStartBackupButton.SetButtonStyle(CustomButton.ButtonStyle.Normal);
               mStartBackupButton.Text = this.resourcesFormStrings.GetString("PauseBackup.Text");
               break;
            case ButtonType.Resume:
               mStartBackupButton.SetButtonStyle(CustomButton.ButtonStyle.NormalDefault);
               mStartBackupButton.Text = this.resourcesFormStrings.GetString("ResumeBackup.Text");
               break;
         }
         mCurrentButton = bt;
      }

      public string ButtonText
      {
         get
         {
            return this.mStartBackupButton.Text;
         }
      }

      /// <summary>
      /// Enables or disables the start button exactly as EnableBackupButton does, but logs
      /// exceptions instead of discarding them.
      /// </summary>
      public void EnableButton(bool b)
      {
         MethodInvoker mi = null;

         try
         {
            if (this.InvokeRequired)
            {
               if (mi == null)
               {
                  mi = delegate()
                  {
                     this.mStartBackupButton.Enabled = b;
                  };
               }
               this.Invoke(mi);
            }
            else
            {
               this.mStartBackupButton.Enabled = b;
            }
         }
         catch (Exception e)
         {
            DBG.ERROR("SwanFormCrtl::EnableButton() " + e.ToString());
         }
      }
      #endregion

      #region private/protected methods
      /// <summary>
      /// Advances the start button's state machine and relabels the button with the action the next
      /// click will request. Trace from a fresh control: the first click sets Start and shows
      /// Pause; the second sets Pause and shows Resume; the third sets Resume and shows Pause; the
      /// fourth sets Pause again. Start and Resume are treated alike, so pausing works the same
      /// from either.
      /// </summary>
      private void HandleButtons()
      {
         if (this.Start || this.Resume)
         {
            this.Pause = true;
            this.Start = this.Resume = false;

            this.SwitchButton(ButtonType.Resume);

            Tanagra.Utility.DBG.INFO("SwanFormCtrl::HandleButtons() - Pause clicked, set button to Resume");
         }
         else if (this.Pause)
         {
            this.Resume = true;
            this.Start = this.Pause = false;

            this.SwitchButton(ButtonType.Pause);
            Tanagra.Utility.DBG.INFO("SwanFormCtrl::HandleButtons() - Resume clicked, set button to Pause");
         }
         else
         {
            this.Start = true;
            this.Resume = this.Pause = false;

            this.SwitchButton(ButtonType.Pause);
            Tanagra.Utility.DBG.INFO("SwanFormCtrl::HandleButtons() - Start Backup clicked, set button to Pause");
         }
      }

      private void SwanFormCrtl_Enter(object sender, EventArgs e)
      {
      }

      /// <summary>
      /// Acts only when the branding configuration enables advanced options, then shows the
      /// advanced button and the info link in place of the info button; otherwise the visibility
      /// set by the designer resources is left alone.
      /// </summary>
      private void ShowAdvancedOption()
      {
         Branding b = Branding.Instance;
         bool advancedOptionsEnabled = b.GetValue(Branding.Config.AdvancedOptionsEnabled, false);

         if (advancedOptionsEnabled)
         {
            mAdvancedOptionsButton.Visible = true;
            mViewBackupInfoOnlineLinkLabel.Visible = true;
            mViewInfoOnlineButton.Visible = false;
         }
      }
      #endregion

      /// <summary>
      /// HandleButtons runs first, so the flags already describe the action this click requests
      /// when the event is raised. Without an OnBackupAction subscriber the state and button text
      /// still advance, but mSelectedDrive is not refreshed and no action is reported.
      /// </summary>
      private void mStartBackupBtn_Click(object sender, EventArgs e)
      {
         Tanagra.Utility.DBG.INFO("SwanFormCtrl::mStartBackupBtn_Click() - Main UI button selected");
         this.HandleButtons();

         if (this.OnBackupAction != null)
         {
            // The drive control's current selection replaces whatever SetSelectedDrive last
            // stored, so the reported action and later DrawChartItems calls use the drive selected
            // at click time.
            this.mSelectedDrive = this.mDriveInfoCtrl.SelectedDrive;

            if (this.Pause)
            {
               UIActionEventArgs uiae = new UIActionEventArgs(UIAction.PAUSE, this.mSelectedDrive);
               OnBackupAction(sender, uiae);
            }
            else if (this.Resume)
            {


               UIActionEventArgs uiae = new UIActionEventArgs(UIAction.RESUME, this.mSelectedDrive);
               OnBackupAction(sender, uiae);
            }
            else if (this.Start)
            {

               UIActionEventArgs uiae = new UIActionEventArgs(UIAction.START, this.mSelectedDrive);
               OnBackupAction(sender, uiae);
            }
         }

      }

      /// <summary>
      /// Both this button and the link label raise the same OnViewInfoOnlineClicked event, so
      /// subscribers cannot tell which one was used.
      /// </summary>
      private void mViewInfoOnlineBtn_Click(object sender, EventArgs e)
      {
         Tanagra.Utility.DBG.INFO("SwanFormCtrl::mViewInfoOnlineBtn_Click() - View Backup Info Online selected");

         if (this.OnViewInfoOnlineClicked != null)
         {
            this.OnViewInfoOnlineClicked();
         }
      }

      /// <summary>
      /// Relays the chart control's more-info event to this control's subscribers; nothing happens
      /// when there are none.
      /// </summary>
      public void DoMoreInfoAction()
      {
         if (this.OnMoreInfoAction != null)
         {
            this.OnMoreInfoAction();
         }
      }

      /// <summary>
      /// Handler for the drive control's OnDrawChartItems, so a change reported by that control
      /// recomputes all sizes, bars and destination warnings through DrawChartItems.
      /// </summary>
      public void DoDrawChartItems()
      {
         this.DrawChartItems();
      }

      public void DisplayViewInfoOnlineButton(bool display)
      {
         this.mViewInfoOnlineButton.Visible = display;
      }

      private void mViewBackupInfoOnlineLinkLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
      {
         Tanagra.Utility.DBG.INFO("SwanFormCtrl::mViewBackupInfoOnlineLinkLabel_LinkClicked() - View Backup Info Online selected");

         if (this.OnViewInfoOnlineClicked != null)
         {
            this.OnViewInfoOnlineClicked();
         }

      }

      /// <summary>
      /// Passes this control as the handler's only argument.
      /// </summary>
      private void mAdvancedOptionsButton_Click(object sender, EventArgs e)
      {
         if (this.OnAdvancedOptionsHandler != null)
         {
            this.OnAdvancedOptionsHandler(this);
         }
      }


      private void mRestoreButton_Click(object sender, EventArgs e)
      {
         if (this.OnRestore != null)
         {
            this.OnRestore();
         }
      }

      /// <summary>
      /// Reapplies the branding culture, then brands the control and applies the advanced-options
      /// setting, all behind mBranded. The flag is set only after DoBranding returns, so if culture
      /// creation or branding throws, the exception is swallowed, mBranded stays false and
      /// ShowAdvancedOption does not run.
      /// </summary>
      private void SwanFormCrtl_Load(object sender, EventArgs e)
      {
         try
         {
            if (mBranded == false)
            {
               ci = new System.Globalization.CultureInfo(Branding.Instance.Language, false);
               System.Threading.Thread.CurrentThread.CurrentUICulture = ci;

               this.DoBranding();
               mBranded = true;
               ShowAdvancedOption();
            }
         }
         catch { }
      }
   }
}
