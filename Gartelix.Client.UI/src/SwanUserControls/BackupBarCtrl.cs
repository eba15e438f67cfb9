/*
 * Draws a horizontal segmented bar for a backup page and shows size labels above it. OnPaint turns
 * each chart item's BarValue into adjacent 8-by-16 pixel gradient segments and fills the rest of
 * the bar with light grey. If the chart exceeds BarMaxValue, or MaxDiskSpace is zero, it draws a
 * full red bar instead. Each paint also rewrites the required-space label from the summed
 * ChartValue in kilobytes. The Display methods append a formatted byte count to label prefixes
 * captured in the constructor, so those prefixes must be taken after InitializeComponent.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using Tanagra.BMU;
using Tanagra.Utility;
using System.Text;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Resources;
using System.Reflection;
using System.Globalization;

namespace Gartelix.Client.UI.SwanUserControls
{
    public class BackupBarCtrl : UserControl
    {
        /// <summary>
        /// Culture built from the branding language; stays null if the branding language cannot be
        /// turned into a culture, so DisplayBackedUpSpace only re-applies it when it is set.
        /// </summary>
        CultureInfo ci;

        #region Constructors
        public BackupBarCtrl()
        {
            

            try
            {
                // The UI culture is set before InitializeComponent so that the component resources
                // apply the localized label texts; any failure is swallowed and the default
                // culture is used.
                ci = new CultureInfo(Branding.Instance.Language, false);
                Thread.CurrentThread.CurrentUICulture = ci;
            }
            catch { }
            InitializeComponent();
            this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            this.SetStyle(ControlStyles.ResizeRedraw, true);
            this.SetStyle(ControlStyles.UserPaint, true);
            this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            this.UpdateStyles();
            
            try
            {
                DoBranding();
            }
            catch
            {
                //branding is not integral to the application
            }

            // The designer texts become fixed prefixes, because every Display method replaces the
            // whole label text with prefix plus value rather than appending to the current text.
            mRequiredLabelText = mRequiredSpaceLabel.Text;
            mAvailableLabelText = mAvailableLabel.Text;
        }
        #endregion
        #region Private Members

        /// <summary>
        /// Read with GetString, which resolves against the calling thread's current UI culture.
        /// </summary>
        ResourceManager resourcesFormStrings = new ResourceManager("Gartelix.Client.UI.FormStrings", Assembly.GetExecutingAssembly());

        private bool _backupComplete;
        private double _maxDiskSpace;
        private double _usedDiskSpace;
        List<ChartItem> _chartItemList;

        string mRequiredLabelText = String.Empty;
        string mAvailableLabelText = String.Empty;
        private int _leftPadding = 10;
        private int _rightPadding = 10;
        private int _barMaxValue = 100;

        #endregion

        #region Public Members

        /// <summary>
        /// Method : This method is called to check whether the backup is in progress or has been completed. If the backup
        /// process has been completed, then does not show the Backup Bar in any other page till the next backup.
        /// </summary>
      
        public bool BackupComplete
        {
            // When true, OnPaint returns before drawing anything and no longer refreshes the
            // required-space label, so text set by DisplayBackedUpSpace stays in place.
            set { _backupComplete = value; }
            get { return _backupComplete; }
        }

        /// <summary>
        /// Property to get the maximum size of the folder that has been selected for the backup.
        /// </summary>
        public double MaxDiskSpace
        {
            // OnPaint only tests this for zero; zero pushes the bar counter past BarMaxValue,
            // which leads to the all-red bar.
            set { _maxDiskSpace = value; }
            get { return _maxDiskSpace; }
        }

        /// <summary>
        /// Property to get the Used folder size, which indiactes the space used in the folder.
        /// </summary>
        public double UsedDiskSpace
        {
            set { _usedDiskSpace = value; }
            get { return _usedDiskSpace; }
        }

        public List<ChartItem> ChartItemList
        {
            // OnPaint may change the items: any item with a positive ChartValue and a BarValue
            // below 2 has its BarValue raised to 2.
            set { _chartItemList = value; }
            get { return _chartItemList; }
        }

        public int LeftPadding
        {
            // X position where the first item segment, and the grey fill after it, start; the red
            // bar ignores it and starts at 0.
            set { _leftPadding = value; }
            get { return _leftPadding; }
        }

        public int RightPadding
        {
            set { _rightPadding = value; }
            get { return _rightPadding; }
        }

        public int BarMaxValue
        {
            // Number of bar units spanned by the bar; two units make one drawn segment, so 100
            // gives about 50 segments.
            set { _barMaxValue = value; }
            get { return _barMaxValue; }
        }

        #endregion

        #region Branding

        private void DoBranding()
        {
            Branding b = Branding.Instance;
            b.SetFont(this);
        }
        #endregion

        /// <summary>
        /// Multiplies by powers of 1024, so 5 Megabytes gives 5 × 1048576 = 5242880 bytes; an
        /// unlisted unit gives 0. Gigabyte values above about 17 billion exceed the ulong range.
        /// </summary>
        private ulong ConvertToBytes(ulong size, Unit unit)
        {
            ulong dataSize = 0;
            switch (unit)
            {
                case Unit.Bytes:
                    dataSize = size;
                    break;
                case Unit.Kilobytes:
                    dataSize = (size * 1024);
                    break;
                case Unit.Megabytes:
                    dataSize = (size * 1024 * 1024);
                    break;
                case Unit.Gigabytes:
                    dataSize = (size * 1024 * 1024 * 1024);
                    break;
                default:
                    break;
            }
            return dataSize;
        }

        /// <summary>
        /// This method displays the required disk space size on the backup page.
        /// </summary>
        /// <param name="size">The total size of the space required.</param>
        /// <param name="unit">The unit of the size.</param>
        public void DisplayRequiredSpace(ulong size, Unit unit)
        {
            try
            {
                ulong dataSize = 0;
                // For an unsigned size this is true only for zero, which shows "--" instead of a
                // formatted size.
                if (size <= 0)
                {
                    mRequiredSpaceLabel.Text = mRequiredLabelText + "--";
                }
                else
                {
                    dataSize = ConvertToBytes(size, unit);
                    mRequiredSpaceLabel.Text = mRequiredLabelText + Formatter.Instance.BytesToKBMBGB(dataSize);
                }
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// This method displays the avaialable space on the backup page.
        /// </summary>
        /// <param name="size">The size of the available space.</param>
        /// <param name="unit">The unit of size.</param>
        public void DisplayAvailableSpace(ulong size, Unit unit)
        {
            try
            {
                ulong dataSize = 0;
                if (size <= 0)
                {
                    // A zero available size is shown as a literal "0" rather than "--".
                    mAvailableLabel.Text = mAvailableLabelText + "0";
                }
                else
                {
                    dataSize = ConvertToBytes(size,unit);
                    mAvailableLabel.Text = mAvailableLabelText + Formatter.Instance.BytesToKBMBGB(dataSize);
                }
            }
            catch (Exception)
            {
            }
        }


        /// <summary>
        /// This method displays the backedup space on the backup page.
        /// </summary>
        /// <param name="size">The size of the available space.</param>
        /// <param name="unit">The unit of size.</param>
        public void DisplayBackedUpSpace(ulong size, Unit unit)
        {
            // The culture is applied again because this may run on a thread whose UI culture was
            // never set, and GetString reads it.
            if (ci != null)
                Thread.CurrentThread.CurrentUICulture = ci;
            ulong dataSize = 0;
            try
            {

                if (size <= 0)
                {
                    // Shares the required-space label. The next OnPaint call replaces this text
                    // with the required size unless BackupComplete is true.
                    mRequiredSpaceLabel.Text = resourcesFormStrings.GetString("BackedUp.Text") + "--";
                }
                else
                {
                    dataSize = ConvertToBytes(size, unit);
                    // Unlike the zero case, a ": " separator is inserted between the resource text
                    // and the size.
                    mRequiredSpaceLabel.Text = resourcesFormStrings.GetString("BackedUp.Text") + ": " + Formatter.Instance.BytesToKBMBGB(dataSize);
                }
            }
            catch
            {
            }
        }
        #region Overriden Methods

        /// <summary>
        /// This method is overriden to draw the backup bar.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnPaint(PaintEventArgs e)
        {
            try
            {
                base.OnPaint(e);

                if (_backupComplete)
                {
                    return;
                }
                System.Drawing.Pen gray = new System.Drawing.Pen(Color.Gray, 1);
                // Drawing uses barNumber parity: a segment is drawn only on even values. Starting
                // at 1, an item with BarValue 2 skips unit 1 and draws at unit 2, giving one
                // 8-pixel segment.
                int barNumber = 1;
                if (_maxDiskSpace == 0)
                {
                    // Starting past BarMaxValue makes each item loop stop after its first unit and
                    // forces the red branch below.
                    barNumber = BarMaxValue + 1;
                }
                double chartValueCounter = 0;
                int startIndex = LeftPadding;
                if ((ChartItemList != null) && (ChartItemList.Count > 0))
                {
                    e.Graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
                    e.Graphics.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
                    e.Graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
                    foreach (ChartItem item in ChartItemList)
                    {
                        // All ChartValue totals are summed even when their segments are cut off,
                        // so the required-space label reflects the full selection.
                        chartValueCounter += item.ChartValue;
                        //Every item with data gets at least one visible bar.
                        if ((item.ChartValue > 0) && (item.BarValue < 2))
                        {
                            item.BarValue = 2;
                        }
                        for (ulong i = 0; i < item.BarValue; i++)
                        {
                            if ((barNumber != 0 && (barNumber % 2) == 0))
                            {
		                        //Create a rectangle
                                RectangleF aa = new RectangleF(startIndex, 30, 8, 16);

                                using (LinearGradientBrush lgbb = new LinearGradientBrush(aa, item.ChartColors.ColorLeft,
                                                                            item.ChartColors.ColorRight,
                                                                            System.Drawing.Drawing2D.LinearGradientMode.Vertical))
                                {
                                    //Fill the rectange
                                    e.Graphics.FillRectangle(lgbb, aa);
                                    e.Graphics.DrawRectangle(gray, Rectangle.Round(aa));
                                }
                                startIndex += 8;
                            }
                            // The post-increment compares the old value, so the loop stops after
                            // the unit numbered BarMaxValue + 1 is consumed. This leaves barNumber
                            // above BarMaxValue and selects the red bar.
                            if (barNumber++ > BarMaxValue)
                            {
                                break;
                            }
                        }
                    }
                }
                //Show required space
                if (!BackupComplete)
                {
                    // BackupComplete is always false here because of the early return.
                    // Convert.ToUInt64 rounds the double to the nearest whole kilobyte, and a
                    // negative total throws, which the outer catch logs.
                    DisplayRequiredSpace(Convert.ToUInt64(chartValueCounter), Unit.Kilobytes);
                }

                if (barNumber > BarMaxValue)
                {
                    // Restarting at an even number from x = 0 makes the red bar cover units 2 to
                    // BarMaxValue + 2. With 100, that is 51 red segments, 408 pixels wide.
                    barNumber = 2;
                    startIndex = 0;
                    //Draw red bars to signify that the source space exceeds the destination space.
                    for (int i = 0; i <= BarMaxValue; i++)
                    {
                        if ((barNumber != 0 && (barNumber % 2) == 0))
                        {
                            RectangleF aa = new RectangleF(startIndex, 30, 8, 16);
                            using (LinearGradientBrush lgbb = new LinearGradientBrush(aa, Color.Red, Color.Red, System.Drawing.Drawing2D.LinearGradientMode.Vertical))
                            {
                                //Fill the rectange
                                e.Graphics.FillRectangle(lgbb, aa);
                                e.Graphics.DrawRectangle(gray, Rectangle.Round(aa));
                            }
                            startIndex += 8;
                        }
                        barNumber++;
                    }
                }
                else
                {
                    // Continues from the unit where the items stopped. With no items, barNumber 1
                    // and BarMaxValue 100 draw even units 2 to 98: 49 grey segments from x = 10.
                    for (int i = barNumber; i < BarMaxValue; i++)
                    {
                        if ((barNumber != 0 && (barNumber % 2) == 0))
                        {
                            RectangleF aa = new RectangleF(startIndex, 30, 8, 16);
                            using (LinearGradientBrush lgbb =
                                    new LinearGradientBrush(aa, Color.White,
                                             Color.DarkGray, LinearGradientMode.Vertical))
                            {
								//Gradient support
                            	System.Drawing.Drawing2D.ColorBlend cblend = new System.Drawing.Drawing2D.ColorBlend();
								// The loop fills positions 0, 0.5 and 1, so the top half stays
								// WhiteSmoke and the lower half fades to Gray; the colour count
								// must match the three positions.
								cblend.Positions = new float[3];
								int cnt = 0;
								for(float r = 0.0f; r <= 1.0f; r+= .5f)
								{
									cblend.Positions[cnt++] = r;
								}
								
								cblend.Colors = new Color[3] {Color.WhiteSmoke, Color.WhiteSmoke, Color.Gray};
								lgbb.InterpolationColors = cblend;
                                //Fill the rectange
                                e.Graphics.FillRectangle(lgbb, aa);
                                e.Graphics.DrawRectangle(gray, Rectangle.Round(aa));
                            }
                            startIndex += 8;
                        }
                        barNumber++;
                    }
                    
                }
               
            	// The shared outline pen is released once all three drawing paths are done.
            	gray.Dispose();
            }
            catch (Exception ex)
            {
                // Any exception while painting is logged here and the rest of that frame is not
                // drawn; the control itself stays usable.
                DBG.VERBOSE(ex.ToString());
            }
        }

        /// <summary>
        /// This method is overriden to dispose of the components.
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            // Managed components are released only on an explicit Dispose, not during
            // finalization.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Component Designer generated code

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Both labels show fixed resource prefixes followed by values written by the Display
        /// methods.
        /// </summary>
        private Label mRequiredSpaceLabel;
        private Label mAvailableLabel;

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(BackupBarCtrl));
            mRequiredSpaceLabel = new Label();
            mAvailableLabel = new Label();
            SuspendLayout();
            // 
            // mRequiredSpaceLabel
            // 
            resources.ApplyResources(mRequiredSpaceLabel, "mRequiredSpaceLabel");
            mRequiredSpaceLabel.ForeColor = Color.DimGray;
            mRequiredSpaceLabel.Name = "mRequiredSpaceLabel";
            // 
            // mAvailableLabel
            // 
            resources.ApplyResources(mAvailableLabel, "mAvailableLabel");
            mAvailableLabel.ForeColor = Color.DimGray;
            mAvailableLabel.Name = "mAvailableLabel";
            // 
            // BackupBarCtrl
            // 
            AutoScaleMode = AutoScaleMode.None;
            Controls.Add(mRequiredSpaceLabel);
            Controls.Add(mAvailableLabel);
            DoubleBuffered = true;
            resources.ApplyResources(this, "$this");
            Name = "BackupBarCtrl";
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion
    }
}
