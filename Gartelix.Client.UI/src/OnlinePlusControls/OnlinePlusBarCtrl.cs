/*
 * Draws a horizontal segmented usage bar, split by file category, with one block for every two
 * percentage points. Callers pass sizes to UpdateFileItem. It converts each size to kilobytes,
 * stores it in one of five ChartItem slots filled at construction, works out that slot's BarValue
 * as a percentage of MaxDiskSpace, and invalidates the control. OnPaint then walks the slots in
 * list order, drawing 8 by 16 pixel gradient blocks in each category's colours and padding the
 * rest with gray blocks up to BarMaxValue. When the summed BarValue exceeds BarMaxValue, it raises
 * OnOutOfSpace and paints the whole bar red instead.
 */
#region

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Tanagra.Utility;

#endregion

namespace Gartelix.Client.UI.OnlinePlusControls
{
    public class OnlinePlusBarCtrl : UserControl
    {
        private IContainer components;
        /// <summary>
        /// Sized for the five categories, but the constructor replaces this list with a new one
        /// holding five placeholders.
        /// </summary>
        private List<ChartItem> _chartItemList = new List<ChartItem>(5);
        /// <summary>
        /// Capacity of the bar in percentage units; two units make one drawn block, so the default
        /// 100 gives about 50 blocks of 8 pixels each.
        /// </summary>
        private int _barMaxValue = 100;

        #region events

        /// <summary>
        /// Backing delegate for OnOutOfSpace; OnPaint invokes it directly after a null check.
        /// </summary>
        private OutOfSpaceHandler mOnOutOfSpace;

        /// <summary>
        /// Raised from OnPaint each time a paint finds the summed BarValue above BarMaxValue, so it
        /// can fire repeatedly while the bar stays full.
        /// </summary>
        public event OutOfSpaceHandler OnOutOfSpace
        {
            // Synchronized locks on the control instance, so handlers added or removed from
            // different threads cannot overwrite each other's change to the delegate.
            [MethodImpl(MethodImplOptions.Synchronized)]add { mOnOutOfSpace += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]remove { mOnOutOfSpace -= value; }
        }

        #endregion

        #region delegates

        /// <summary>
        /// Takes no arguments; handlers must read the state they need from the control or
        /// elsewhere.
        /// </summary>
        public delegate void OutOfSpaceHandler();

        #endregion

        #region Public Members
        /// <summary>
        /// Horizontal offset of the first block in the normal paint path; the red out-of-space path
        /// starts at 0 instead.
        /// </summary>
        private int _leftPadding;
        private int _rightPadding;

        /// <summary>
        /// UpdateFileItem divides this by 1024 to compare it with kilobyte values, so it is
        /// expected in bytes; a value of zero or less stops BarValue updates entirely.
        /// </summary>
        private double _maxDiskSpace;

        public double MaxDiskSpace
        {
            get { return _maxDiskSpace; }
            set { _maxDiskSpace = value; }
        }
        private double _usedDiskSpace;

        public double UsedDiskSpace
        {
            get { return _usedDiskSpace; }
            set { _usedDiskSpace = value; }
        }

        /// <summary>
        /// Getter only, but the items themselves are mutable; each slot's index equals the integer
        /// value of its FileType.
        /// </summary>
        public List<ChartItem> ChartItemList
        {
            get { return _chartItemList; }
        }

        public int LeftPadding
        {
            get { return _leftPadding; }
            set { _leftPadding = value; }
        }

        public int RightPadding
        {
            get { return _rightPadding; }
            set { _rightPadding = value; }
        }

        public int BarMaxValue
        {
            get { return _barMaxValue; }
            set { _barMaxValue = value; }
        }
        #endregion

        public OnlinePlusBarCtrl()
        {
            InitializeComponent();

            // Double buffering with all painting in WM_PAINT avoids flicker from a separate
            // background erase; ResizeRedraw repaints on size changes and UserPaint routes drawing
            // through OnPaint.
            SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.ResizeRedraw, true);
            SetStyle(ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            // Applies the style bits set above to the underlying window.
            UpdateStyles();
            // Must run before any UpdateFileItem call, because UpdateFileItem indexes into the
            // list this fills.
            InitializeFileTypeItems();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            try
            {
                base.OnPaint(e);
                // chartPos counts percentage units walked so far, starting at 1; a block is drawn
                // only at even positions, so two units give one block and the odd/even phase
                // carries over from one item to the next.
                int chartPos = 1;
                double totalsize = 0;
                int x = this._leftPadding;

                Pen p = new Pen(Color.Gray, 1.0F);
                if (ChartItemList != null && ChartItemList.Count > 0)
                {
                    e.Graphics.TextRenderingHint = TextRenderingHint.AntiAlias;
                    e.Graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
                    e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
                    int itemCount = ChartItemList.Count;

                    foreach (ChartItem chartitem in ChartItemList)
                    {
                        totalsize = totalsize + chartitem.ChartValue;
                        // A non-zero category always shows at least one block: 0.3 percent becomes
                        // BarValue 1 after Ceiling, then 2 here. The raised value is written back
                        // to the item.
                        if (chartitem.ChartValue > 0 && chartitem.BarValue < 2)
                        {
                            chartitem.BarValue = 2;
                        }
                        // Example from chartPos 1: BarValue 3 visits positions 1, 2 and 3 and
                        // draws one block at 2; the next item then starts at 4 and draws on its
                        // first step.
                        for (ulong i = 0; i < chartitem.BarValue; i++)
                        {
                            if ((chartPos != 0) && (chartPos%2 == 0))
                            {
                                RectangleF rect = new RectangleF(x, 0, 8, 16);
                                using (LinearGradientBrush lgbrush = new LinearGradientBrush(rect,
                                                                                             chartitem.ChartColors.ColorLeft,
                                                                                             chartitem.ChartColors.ColorRight,
                                                                                             LinearGradientMode.Vertical))
                                {
                                    e.Graphics.FillRectangle(lgbrush, rect);
                                    e.Graphics.DrawRectangle(p, Rectangle.Round(rect));
                                }
                                x = x + 8;
                            }
                            chartPos = chartPos + 1;
                        }
                    }
                }
                // After the loop chartPos is 1 plus the sum of all BarValues; for example, values
                // 30, 50 and 25 give 106, which exceeds the default 100.
                if (chartPos > BarMaxValue)
                {
                    // The event is raised before the red bar is drawn.
                    if (mOnOutOfSpace != null)
                    {
                        mOnOutOfSpace();
                    }
                    //generate event so BackupStatsDlg can refresh values from backend.

                    chartPos = 2;
                    // The red bar restarts at x 0, ignoring LeftPadding, and paints over the
                    // category blocks already drawn in this pass.
                    x = 0;

                    // Inclusive bound: with BarMaxValue 100 the loop visits positions 2 through
                    // 102 and draws 51 red blocks.
                    for (int i = 0; i <= BarMaxValue; i++)
                    {
                        if ((chartPos != 0) && (chartPos%2 == 0))
                        {
                            RectangleF rect = new RectangleF(x, 0, 8, 16);
                            using (
                                LinearGradientBrush lgbrush = new LinearGradientBrush(rect, Color.Red, Color.Red,
                                                                                      LinearGradientMode.Vertical))
                            {
                                e.Graphics.FillRectangle(lgbrush, rect);
                                e.Graphics.DrawRectangle(p, Rectangle.Round(rect));
                            }
                            x = x + 8;
                        }
                        chartPos = chartPos + 1;
                    }
                }
                else
                {
                    // Fills the unused remainder. If BarValues sum to 40, chartPos is 41, the loop
                    // covers 41 to 99, and gray blocks appear at the 29 even positions 42 to 98,
                    // after 20 coloured ones. chartPos is incremented alongside i, so the two stay
                    // equal.
                    for (int i = chartPos; i < BarMaxValue; i++)
                    {
                        if ((chartPos != 0) && (chartPos%2 == 0))
                        {
                            RectangleF rect = new RectangleF(x, 0, 8, 16);
                            using (LinearGradientBrush lgbrush = new LinearGradientBrush(rect, Color.White,
                                                                                         Color.DarkGray,
                                                                                         LinearGradientMode.Vertical))
                            {
                                // Stops are built at 0, 0.5 and 1, filling the three-entry array
                                // exactly; on this vertical brush the top half stays WhiteSmoke
                                // and the bottom half fades to Gray.
                                ColorBlend cblend = new ColorBlend();
                                cblend.Positions = new float[3];
                                int _pc = 0;
                                for (float _p = 0f; _p <= 1f; _p += 0.5f)
                                {
                                    cblend.Positions[_pc++] = _p;
                                }
                                cblend.Colors = new Color[] {Color.WhiteSmoke, Color.WhiteSmoke, Color.Gray};

                                // Setting InterpolationColors replaces the White to DarkGray pair
                                // passed to the brush constructor.
                                lgbrush.InterpolationColors = cblend;

                                e.Graphics.FillRectangle(lgbrush, rect);
                                e.Graphics.DrawRectangle(p, Rectangle.Round(rect));
                            }
                            x = x + 8;
                        }
                        chartPos = chartPos + 1;
                    }
                }
                // Released only after all three drawing paths have used it.
                p.Dispose();
            }
            catch (Exception exp)
            {
                // Any drawing failure is logged as text via DBG.VERBOSE and swallowed, so the
                // control stays up with a partly drawn bar.
                DBG.VERBOSE(exp.ToString());
            }
        }


        /// <summary>
        /// Converts to kilobytes with integer arithmetic and 1024 as the factor. Bytes are divided
        /// and truncated, so 1500 bytes give 1 and anything under 1024 gives 0. A unit outside the
        /// four cases returns 0.
        /// </summary>
        private ulong ConvertToKiloBytes(ulong size, Unit unit)
        {
            ulong ResultSize = 0;
            switch (unit)
            {
                case Unit.Bytes:
                    ResultSize = size/1024;
                    break;
                case Unit.Kilobytes:
                    ResultSize = size;
                    break;
                case Unit.Megabytes:
                    ResultSize = size*1024;
                    break;
                case Unit.Gigabytes:
                    ResultSize = size*1024*1024;
                    break;
            }
            return ResultSize;
        }

        /// <summary>
        /// Five empty placeholders are added first because the Add methods assign through the List
        /// indexer, which requires the index to already exist. Each FileType's integer value must
        /// be under 5, or that assignment throws ArgumentOutOfRangeException.
        /// </summary>
        private void InitializeFileTypeItems()
        {
            _chartItemList = new List<ChartItem>();
            _chartItemList.Add(new ChartItem());
            _chartItemList.Add(new ChartItem());
            _chartItemList.Add(new ChartItem());
            _chartItemList.Add(new ChartItem());
            _chartItemList.Add(new ChartItem());


            // Call order does not matter, since each method writes only to its own slot.
            AddPhotoItem();
            AddVideoItem();
            AddSongItem();
            AddOfficeItem();
            AddOtherItem();
        }

        /// <summary>
        /// Replaces the Photos slot with a zeroed item labelled "0" plus the GB text, discarding
        /// any size already stored there. OnPaint draws from ChartColors, not from LGBrushChart or
        /// CRectangle.
        /// </summary>
        public void AddPhotoItem()
        {
            ChartItemList[Convert.ToInt32(FileType.Photos)] = new ChartItem
                                                                  {
                                                                      FileType = FileType.Photos,
                                                                      LabelText = FormStrings.Pictures_Text,
                                                                      SizeText =
                                                                          String.Format("{0} {1}", 0,
                                                                                        FormStrings.GB_Text),
                                                                      ChartValue = 0,
                                                                      TotalSize = 0,
                                                                      BarValue = 0,
                                                                      ChartColors =
                                                                          new ColorPair(Color.SteelBlue, Color.Cyan),
                                                                      FileTypeImage = FormStrings.smartpicks_photos,
                                                                      CRectangle = new Rectangle(),
                                                                      LGBrushChart =
                                                                          new LinearGradientBrush(
                                                                          new RectangleF(127, 0, 32, 100),
                                                                          Color.SteelBlue, Color.Cyan,
                                                                          LinearGradientMode.Horizontal)
                                                                  };
        }

        /// <summary>
        /// Same pattern as AddPhotoItem for the Videos slot, using green colours.
        /// </summary>
        public void AddVideoItem()
        {
            ChartItemList[Convert.ToInt32(FileType.Videos)] = new ChartItem
                                                                  {
                                                                      FileType = FileType.Videos,
                                                                      LabelText = FormStrings.Videos_Text,
                                                                      SizeText =
                                                                          String.Format("{0} {1}", 0,
                                                                                        FormStrings.GB_Text),
                                                                      ChartValue = 0,
                                                                      TotalSize = 0,
                                                                      BarValue = 0,
                                                                      ChartColors =
                                                                          new ColorPair(Color.LimeGreen, Color.GreenYellow),
                                                                      FileTypeImage = FormStrings.smartpicks_videos,
                                                                      CRectangle = new Rectangle(),
                                                                      LGBrushChart =
                                                                          new LinearGradientBrush(
                                                                          new RectangleF(237, 0, 32, 100),
                                                                          Color.LimeGreen, Color.GreenYellow,
                                                                          LinearGradientMode.Horizontal)
                                                                  };
        }

        /// <summary>
        /// Same pattern as AddPhotoItem for the Office slot, using pink colours and the Documents
        /// label.
        /// </summary>
        public void AddOfficeItem()
        {
            ChartItemList[Convert.ToInt32(FileType.Office)] = new ChartItem
                                                                  {
                                                                      FileType = FileType.Office,
                                                                      LabelText = FormStrings.Documents_Text,
                                                                      SizeText =
                                                                          String.Format("{0} {1}", 0,
                                                                                        FormStrings.GB_Text),
                                                                      ChartValue = 0,
                                                                      TotalSize = 0,
                                                                      BarValue = 0,
                                                                      ChartColors =
                                                                          new ColorPair(Color.DeepPink, Color.Pink),
                                                                      FileTypeImage = FormStrings.smartpicks_office,
                                                                      CRectangle = new Rectangle(),
                                                                      LGBrushChart =
                                                                          new LinearGradientBrush(
                                                                          new RectangleF(55, 0, 32, 100), Color.DeepPink,
                                                                          Color.Pink, LinearGradientMode.Horizontal)
                                                                  };
        }

        /// <summary>
        /// Same pattern as AddPhotoItem for the Songs slot, using orange colours and the Music
        /// label.
        /// </summary>
        public void AddSongItem()
        {
            ChartItemList[Convert.ToInt32(FileType.Songs)] = new ChartItem
                                                                 {
                                                                     FileType = FileType.Songs,
                                                                     LabelText = FormStrings.Music_Text,
                                                                     SizeText =
                                                                         String.Format("{0} {1}", 0,
                                                                                       FormStrings.GB_Text),
                                                                     ChartValue = 0,
                                                                     TotalSize = 0,
                                                                     BarValue = 0,
                                                                     ChartColors =
                                                                         new ColorPair(Color.Orange, Color.PaleGoldenrod),
                                                                     FileTypeImage = FormStrings.smartpicks_songs,
                                                                     CRectangle = new Rectangle(),
                                                                     LGBrushChart =
                                                                         new LinearGradientBrush(
                                                                         new RectangleF(199, 0, 32, 100), Color.Orange,
                                                                         Color.PaleGoldenrod, LinearGradientMode.Horizontal)
                                                                 };
        }

        /// <summary>
        /// Same pattern as AddPhotoItem for the Others slot, using gold colours.
        /// </summary>
        public void AddOtherItem()
        {
            ChartItemList[Convert.ToInt32(FileType.Others)] = new ChartItem
                                                                  {
                                                                      FileType = FileType.Others,
                                                                      LabelText = FormStrings.Others_Text,
                                                                      SizeText =
                                                                          String.Format("{0} {1}", 0,
                                                                                        FormStrings.GB_Text),
                                                                      ChartValue = 0,
                                                                      TotalSize = 0,
                                                                      BarValue = 0,
                                                                      ChartColors =
                                                                          new ColorPair(Color.Gold, Color.Yellow),
                                                                      FileTypeImage = FormStrings.smartpicks_others,
                                                                      CRectangle = new Rectangle(),
                                                                      LGBrushChart =
                                                                          new LinearGradientBrush(
                                                                          new RectangleF(343, 0, 32, 100), Color.Gold,
                                                                          Color.Yellow, LinearGradientMode.Horizontal)
                                                                  };
        }

        /// <summary>
        /// Zeroes all five categories. Because ChartValue becomes 0, OnPaint no longer forces the
        /// two-unit minimum, so the bar shows only gray blocks. BarValues are cleared only when
        /// MaxDiskSpace is positive.
        /// </summary>
        public void ResetBar()
        {
            UpdateFileItem(FileType.Office, 0, Unit.Bytes);
            UpdateFileItem(FileType.Others, 0, Unit.Bytes);
            UpdateFileItem(FileType.Photos, 0, Unit.Bytes);
            UpdateFileItem(FileType.Songs, 0, Unit.Bytes);
            UpdateFileItem(FileType.Videos, 0, Unit.Bytes);
        }

        /// <summary>
        /// ChartValue is always updated; BarValue and the repaint request follow only when
        /// MaxDiskSpace is positive.
        /// </summary>
        public void UpdateFileItem(FileType ft, ulong size, Unit unit)
        {
            ulong kilobytes = ConvertToKiloBytes(size, unit);

            ChartItemList[Convert.ToInt32(ft)].ChartValue = kilobytes;

            if (MaxDiskSpace > 0)
            {
                // Example: 512 MB gives 524288 KB; with MaxDiskSpace 2147483648 the divisor is
                // 2097152, so the result is 25 percent.
                double diskSpacePercentage = (kilobytes*100d)/(MaxDiskSpace/1024);

                // Ceiling rounds any fraction up, so 0.1 percent becomes 1; the cast to ulong
                // expects a non-negative result.
                ChartItemList[Convert.ToInt32(ft)].BarValue = (ulong) (Math.Ceiling(diskSpacePercentage));
                // Invalidate only queues a repaint, so the new BarValue appears on the next
                // OnPaint.
                Invalidate();
            }
        }


        #region Windows Form Designer generated code

        /// <summary>
        ///   Required method for Designer support - do not modify
        ///   the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof (OnlinePlusBarCtrl));
            SuspendLayout();
            // 
            // OnlinePlusBarCtrl
            // 
            AutoScaleMode = AutoScaleMode.None;
            DoubleBuffered = true;
            resources.ApplyResources(this, "$this");
            Name = "OnlinePlusBarCtrl";
            ResumeLayout(false);
        }

        /// <summary>
        /// Releases the designer container if one was created, then the base control's resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion
    }
}
