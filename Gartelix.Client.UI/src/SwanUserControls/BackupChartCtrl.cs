/*
 * Draws a bar chart of backup data by file type, with status labels, a status icon, a counter, an
 * information panel and a tooltip that lists the detected extensions under the pointer. The caller
 * fills ChartItemList, UsedDiskSpace, FileTypes and the status texts, then the control paints.
 * OnPaint lays out one bar per item, draws it as a rounded path, and stores each bar's rectangle
 * in the field for its file type. BackupChartCtrl_MouseMove hit-tests those stored rectangles and
 * hands the matching type to DisplayExtensions, which builds the tooltip from FileTypes. The
 * public setters can be called from any thread because they marshal onto the UI thread with
 * BeginInvoke. While the information panel is open, painting of the chart is skipped.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;
using Tanagra.Utility;
using System.ComponentModel;
using System.Resources;
using System.Reflection;
using System.Text;

namespace Gartelix.Client.UI.SwanUserControls
{
    public class BackupChartCtrl : UserControl
    {
        /// <summary>
        /// Horizontal layout defaults in pixels; OnPaint derives bar width and positions from these
        /// four values.
        /// </summary>
        private int _leftPadding = 20;
        private int _rightPadding = 20;
        private int _maxWidth = 450;
        private int _itemSpace = 50;
        /// <summary>
        /// Vertical anchor of the chart: the baseline is drawn at TopPadding - 15, bars grow upward
        /// from it, and icons and text are placed just below it.
        /// </summary>
        private int _topPadding = 200;
        private int _chartMaxValue = 100;
        /// <summary>
        /// Looks up localized strings such as the tooltip header by resource key.
        /// </summary>
        private ResourceManager resourcesFormStrings = new ResourceManager("Gartelix.Client.UI.FormStrings", Assembly.GetExecutingAssembly());

        public event MoreInfoHandler OnMoreInfoAction;

        private CultureInfo ci;
        private List<ChartItem> _chartItemList;
        private string _statusText;
        private string _smallStatusText;
        private double _maxDiskSpace;
        private double _usedDiskSpace;
        private Font _chartFont;
        private Image mScanningPic;

        /// <summary>
        /// True while the information panel is shown; OnPaint returns without drawing while it is
        /// set.
        /// </summary>
        bool mInfoDisplayed;

        /// <summary>
        /// Last drawn bar bounds per file type, written by OnPaint and hit-tested on mouse move. A
        /// type whose bar has never been drawn keeps an empty rectangle, which contains no point.
        /// </summary>
        RectangleF mRPhotos;
        RectangleF mRVideos;
        RectangleF mROthers;
        RectangleF mROffice;
        RectangleF mRSongs;

        /// <summary>
        /// Keyed by FileType; each value is itself a Hashtable whose keys are file extensions.
        /// </summary>
        Hashtable mFileTypes = null;
        /// <summary>
        /// Holds the tooltip text last shown, so that the same text is not shown again on every
        /// mouse move.
        /// </summary>
        StringBuilder mSb = new StringBuilder();

        private IContainer components;
        private Label mBigLabel;
        private Label mSmallLabel;
        private Label mCounterLabel;
        private PictureBox mInfoPictureBox;
        private InformationCtrl mInfoCtrl;
        private PictureBox mStatusPic;
        private LinkLabel mMoreInfoLinkLabel;
        private ToolTip toolTip1;

        #region Constructors
        public BackupChartCtrl()
        {
            // The UI culture is set before InitializeComponent so that the designer resources load
            // in the branded language; if the culture can't be created, the thread keeps its
            // current culture.
            try
            {
                // Pickup thread's culture for form stings
                ci = new CultureInfo(Branding.Instance.Language, false);
                Thread.CurrentThread.CurrentUICulture = ci;
            }
            catch { }

            InitializeComponent();

            mInfoCtrl.backBtnClicked += new backButtonHandler(mInfoCtrl_backBtnClicked);

            // Set some styles
            SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.ResizeRedraw, true);
            SetStyle(ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            UpdateStyles();

            // Keeps the designer's status image so that SetStatusImage(Spinning) can restore it
            // after another image has replaced it.
            mScanningPic = mStatusPic.Image;

            try
            {
                DoBranding();
            }
            catch
            { }

            // Built after DoBranding so that it takes the font family that branding set on this
            // control.
            _chartFont = new Font(Font.FontFamily, 7.5f, FontStyle.Bold);
        }
        #endregion
        #region Properties
        /// <summary>
        /// Lets callers find out whether the information panel is currently covering the chart.
        /// </summary>
        public bool InfoDisplayed
        {
            get
            {
                return mInfoDisplayed;
            }
        }
        public Hashtable FileTypes
        {
            get
            {
                return mFileTypes;
            }

            set
            {
                mFileTypes = value;
            }
        }

        public double MaxDiskSpace
        {
            get
            {
                return _maxDiskSpace;
            }
            set
            {
                _maxDiskSpace = value;
            }
        }
        public double UsedDiskSpace
        {
            get
            {
                return _usedDiskSpace;
            }
            set
            {
                _usedDiskSpace = value;
            }
        }
        /// <summary>
        /// Bars are drawn in list order from left to right; a null or empty list paints no chart at
        /// all.
        /// </summary>
        public List<ChartItem> ChartItemList
        {
            get
            {
                return _chartItemList;
            }
            set
            {
                _chartItemList = value;
            }
        }
        public int LeftPadding
        {
            get
            {
                return _leftPadding;
            }
            set
            {
                _leftPadding = value;
            }
        }
        public int RightPadding
        {
            get
            {
                return _rightPadding;
            }
            set
            {
                _rightPadding = value;
            }
        }
        public int TopPadding
        {
            get
            {
                return _topPadding;
            }
            set
            {
                _topPadding = value;
            }
        }
        public int MaxWidth
        {
            get
            {
                return _maxWidth;
            }
            set
            {
                _maxWidth = value;
            }
        }
        public int ItemSpace
        {
            get
            {
                return _itemSpace;
            }
            set
            {
                _itemSpace = value;
            }
        }
        public int ChartMaxValue
        {
            get
            {
                return _chartMaxValue;
            }
            set
            {
                _chartMaxValue = value;
            }
        }
        public string StatusText
        {
            get
            {
                return _statusText;
            }
            set
            {
                _statusText = value;
            }
        }
        public string SmallStatusText
        {
            get
            {
                return _smallStatusText;
            }
            set
            {
                _smallStatusText = value;
            }
        }
        #endregion

        private void DoBranding()
        {
            Branding b = Branding.Instance;
            b.SetFont(this);
        }
        #region General methods
        /// <summary>
        /// StatusText is stored first so that OnPaint, which copies it into the label, stays in
        /// step. BeginInvoke throws when no window handle exists yet, and that exception is
        /// swallowed here.
        /// </summary>
        public void SetBigLabel(string text)
        {
            StatusText = text;
            try
            {
                if (InvokeRequired)
                {
                    MethodInvoker method = delegate
                    {
                        mBigLabel.Text = text;
                    };
                    BeginInvoke(method);
                }
                else
                {
                    mBigLabel.Text = text;
                }
            }
            catch (Exception) { }
        }
        /// <summary>
        /// Returns the cached text rather than reading the label, so it can be called from any
        /// thread.
        /// </summary>
        public string GetBigLabel()
        {
            return StatusText;
        }
        public void ShowBigLabel(bool b)
        {
            try
            {
                if (InvokeRequired)
                {
                    MethodInvoker method = delegate
                    {
                        mBigLabel.Visible = b;
                    };
                    BeginInvoke(method);
                }
                else
                {
                    mBigLabel.Visible = b;
                }
            }
            catch (Exception) { }
        }
        /// <summary>
        /// Same pattern as SetBigLabel: the text is cached in SmallStatusText, then applied to the
        /// label on the UI thread.
        /// </summary>
        public void SetSmallLabel(string text)
        {
            SmallStatusText = text;
            try
            {
                if (InvokeRequired)
                {
                    MethodInvoker method = delegate
                    {
                        mSmallLabel.Text = text;
                    };
                    BeginInvoke(method);
                }
                else
                {
                    mSmallLabel.Text = text;
                }
            }
            catch (Exception) { }
        }
        public string GetSmallLabel()
        {
            return SmallStatusText;
        }
        public void ShowSmallLabel(bool b)
        {
            try
            {
                if (InvokeRequired)
                {
                    MethodInvoker method = delegate
                    {
                        mSmallLabel.Visible = b;
                    };
                    BeginInvoke(method);
                }
                else
                {
                    mSmallLabel.Visible = b;
                }
            }
            catch (Exception) { }
        }
        public void ShowMoreInfoLabel(bool b)
        {
            try
            {
                if (InvokeRequired)
                {
                    MethodInvoker method = delegate
                    {
                        mMoreInfoLinkLabel.Visible = b;
                    };
                    BeginInvoke(method);
                }
                else
                {
                    mMoreInfoLinkLabel.Visible = b;
                }
            }
            catch (Exception) { }
        }
        /// <summary>
        /// The counter is not cached anywhere; the label's Text is the only copy of the value.
        /// </summary>
        public void SetCounterLabel(int value)
        {
            try
            {
                if (InvokeRequired)
                {
                    MethodInvoker method = delegate
                    {
                        mCounterLabel.Text = value.ToString();
                    };
                    BeginInvoke(method);
                }
                else
                {
                    mCounterLabel.Text = value.ToString();
                }
            }
            catch (Exception) { }
        }
        /// <summary>
        /// Reads the label's Text directly, with no marshalling to the UI thread.
        /// </summary>
        public string GetCounterLabel()
        {
            return mCounterLabel.Text;
        }
        public void ShowCounterLabel(bool b)
        {
            try
            {
                if (InvokeRequired)
                {
                    MethodInvoker method = delegate
                    {
                        mCounterLabel.Visible = b;
                    };
                    BeginInvoke(method);
                }
                else
                {
                    mCounterLabel.Visible = b;
                }
            }
            catch (Exception) { }
        }
        /// <summary>
        /// Maps the status to an image. Alert and Error share the same error icon, Spinning
        /// restores the image captured in the constructor, and any other value clears the image.
        /// Whether an image ends up set is then passed to ShowStatusImage. Both branches run the
        /// same logic; only the thread they run on differs.
        /// </summary>
        public void SetStatusImage(StatusImage img)
        {
            try
            {
                if (InvokeRequired)
                {
                    MethodInvoker method = delegate
                    {
                        switch (img)
                        {
                            case StatusImage.Complete:
                                mStatusPic.Image = FormStrings.check24;
                                break;
                            case StatusImage.Warning:
                                mStatusPic.Image = FormStrings.warning24;
                                break;
                            case StatusImage.Alert:
                                mStatusPic.Image = FormStrings.error24;
                                break;
                            case StatusImage.Error:
                                mStatusPic.Image = FormStrings.error24;
                                break;
                            case StatusImage.Spinning:
                                mStatusPic.Image = mScanningPic;
                                break;
                            default:
                                mStatusPic.Image = null;
                                break;
                        }
                        bool visible = (mStatusPic.Image != null);
                        ShowStatusImage(visible);
                    };
                    BeginInvoke(method);
                }
                else
                {
                    switch (img)
                    {
                        case StatusImage.Complete:
                            mStatusPic.Image = FormStrings.check24;
                            break;
                        case StatusImage.Warning:
                            mStatusPic.Image = FormStrings.warning24;
                            break;
                        case StatusImage.Alert:
                            mStatusPic.Image = FormStrings.error24;
                            break;
                        case StatusImage.Error:
                            mStatusPic.Image = FormStrings.error24;
                            break;
                        case StatusImage.Spinning:
                            mStatusPic.Image = mScanningPic;
                            break;
                        default:
                            mStatusPic.Image = null;
                            break;
                    }
                    bool visible = (mStatusPic.Image != null);
                    ShowStatusImage(visible);
                }
            }
            catch (Exception) { }
        }
        public Image GetStatusImage()
        {
            return mStatusPic.Image;
        }
        public void ShowStatusImage(bool b)
        {
            try
            {
                if (InvokeRequired)
                {
                    MethodInvoker method = delegate
                    {
                        bool visible = mStatusPic.Visible;
                        if (visible != b)
                        {
                        }
                    };
                    BeginInvoke(method);
                }
                else
                {
                    bool visible = mStatusPic.Visible;
                    if (visible == b) { return; }
                }
            }
            catch (Exception) { }
        }
        #endregion
        #region UserDefined methods

        /// <summary>
        /// Stores rf in the hit-test field for ft; any value outside the five known types goes into
        /// the Others field.
        /// </summary>
        void AssignRectangleDIMForFileTypes(FileType ft, RectangleF rf)
        {
            FileType temp = ft;

            switch (temp)
            {
                case FileType.Photos:
                    mRPhotos = rf;
                    break;
                case FileType.Videos:
                    mRVideos = rf;
                    break;
                case FileType.Office:
                    mROffice = rf;
                    break;
                case FileType.Songs:
                    mRSongs = rf;
                    break;
                case FileType.Others:
                    mROthers = rf;
                    break;
                default:
                    mROthers = rf;
                    break;
            }
        }
        /// <summary>
        /// Layout example with the defaults (left 20, right 20, max width 450, item space 50) and 5
        /// items: chartWidth = 450 - 40 = 410 and eachBarWidth = (410 - 250) / 5 = 32 in integer
        /// division. When itemSpace * count exceeds chartWidth, the width comes out zero or
        /// negative; for 9 items it is (410 - 450) / 9 = -4.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            try
            {
                // While the information panel is shown, nothing is drawn.
                if (mInfoDisplayed) { return; }

                if (ChartItemList != null && ChartItemList.Count > 0)
                {
                    // The labels are refreshed from the cached texts on every paint, so text set
                    // through the properties shows up here too.
                    mBigLabel.Text = StatusText;
                    mSmallLabel.Text = SmallStatusText;

                    e.Graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
                    e.Graphics.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
                    e.Graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;

                    int numberOfBars = ChartItemList.Count;
                    int itemXStartPoint = _leftPadding;
                    int chartWidth = _maxWidth - (itemXStartPoint + _rightPadding);
                    int eachBarWidth = (chartWidth - (_itemSpace * numberOfBars)) / numberOfBars;

                    // The baseline runs from LeftPadding + 25 to the control's actual Width minus
                    // RightPadding + 25, so it follows Width rather than MaxWidth.
                    e.Graphics.DrawLine(Pens.PaleTurquoise, itemXStartPoint + 25, (TopPadding - 15), Width - (_rightPadding + 25), (TopPadding - 15));
                    // itemXStartPoint moves forward by _itemSpace before each bar and by
                    // eachBarWidth - 10 after it. With the example above, the first bar starts at
                    // 70 - 15 = 55, then 70 + 32 - 10 = 92, so the next bar starts at 142 - 15 =
                    // 127.
                    foreach (ChartItem ci in ChartItemList)
                    {
                        // gives space to draw next item
                        itemXStartPoint = itemXStartPoint + _itemSpace;

                        // Height is the item's ChartValue as a percent of UsedDiskSpace / 1024,
                        // one pixel per percent. For example, ChartValue 5 with UsedDiskSpace 2048
                        // gives 5 * 100 / 2 = 250, which is capped at 100. Convert.ToInt32 rounds
                        // to the nearest integer, with halves going to even.
                        int chartMaxHeight = 0;
                        if (UsedDiskSpace > 0)
                        {
                            double valueInPercent = ((ci.ChartValue * 100d) / (UsedDiskSpace / 1024));
                            chartMaxHeight = Convert.ToInt32(valueInPercent);
                        }

                        if (chartMaxHeight >= 100)
                        {
                            chartMaxHeight = 100;
                        }

                        // Any nonzero value gets at least 3 pixels so that it stays visible. For
                        // example, 0.01 against 1024 gives 1%, which is raised to 3.
                        if ((ci.ChartValue > 0) && (chartMaxHeight < 3))
                        {
                            chartMaxHeight = 3;
                        }

                        // Zero-height bars are neither drawn nor recorded, so the rectangle for
                        // that type keeps its previous value.
                        if (chartMaxHeight > 0)
                        {
                            RectangleF cirf = ci.CRectangle;
                            cirf.X = itemXStartPoint - 15;
                            // Bars hang upward from the baseline. With TopPadding 200 and height
                            // 100, Y = 185 - 100 = 85.
                            cirf.Y = (TopPadding - 15) - chartMaxHeight;
                            cirf.Width = eachBarWidth;
                            cirf.Height = chartMaxHeight;

                            if (ci.FileType == FileType.Photos)
                            {
                                mRPhotos = cirf;
                            }
                            if (ci.FileType == FileType.Videos)
                            {
                                mRVideos = cirf;
                            }
                            if (ci.FileType == FileType.Office)
                            {
                                mROffice = cirf;
                            }
                            if (ci.FileType == FileType.Songs)
                            {
                                mRSongs = cirf;
                            }
                            if (ci.FileType == FileType.Others)
                            {
                                mROthers = cirf;
                            }

                            // The path owns GDI+ resources and is disposed once it has been
                            // filled.
                            System.Drawing.Drawing2D.GraphicsPath gpath = Generate_RoundedRectangle_GraphicsPath(cirf, 3f);
                            e.Graphics.FillPath(ci.LGBrushChart, gpath);

                            gpath.Dispose();
                        }

                                                
                        // show the bar image
                        if (ci.FileTypeImage != null)
                        {
                            int imgWidth = ci.FileTypeImage.Width;
                            // Centers the icon inside the bar's width, just below the baseline.
                            int xPointImage = (itemXStartPoint - 15) + ((eachBarWidth - imgWidth) / 2);

                            e.Graphics.DrawImage(ci.FileTypeImage, xPointImage, (TopPadding - 12));
                        }

                        // show the bar text
                        SizeF sizef = e.Graphics.MeasureString(ci.SizeText, _chartFont);
                        float stringWidthSizeText = sizef.Width;
                        float xPointSizeText = (itemXStartPoint - 15)
                            + ((eachBarWidth - stringWidthSizeText) / 2);
                        e.Graphics.DrawString(ci.SizeText, _chartFont, Brushes.White,
                            xPointSizeText, (TopPadding + 18));

                        SizeF sizef1 = e.Graphics.MeasureString(ci.LabelText, _chartFont);
                        float stringWidthLabelText = sizef1.Width;
                        float xPointLabelText = (itemXStartPoint - 15)
                            + ((eachBarWidth - stringWidthLabelText) / 2);

                        e.Graphics.DrawString(ci.LabelText, _chartFont, Brushes.White,
                            xPointLabelText, (TopPadding + 33));

                        itemXStartPoint = itemXStartPoint + eachBarWidth - 10;
                    }
                }
            }
            catch (Exception) { }
        }
        /// <summary>
        /// Traces a closed path clockwise through four corner arcs: top-right (starting at 270°),
        /// bottom-right, bottom-left and top-left, each sweeping 90°. The straight edges between
        /// them are filled in by the path's implicit lines.
        /// </summary>
        System.Drawing.Drawing2D.GraphicsPath Generate_RoundedRectangle_GraphicsPath(RectangleF rect, float radius)
        {

            float diameter = radius * 2.0F;

            float x = rect.X;
            float y = rect.Y;
            float width = rect.Width;
            float height = rect.Height;

            // making rectangle continuos on x & y axises
            width = width - 1;
            height = height - 1;

            // creating required arc
            System.Drawing.Drawing2D.GraphicsPath path = new System.Drawing.Drawing2D.GraphicsPath();

            path.AddArc(x + width - (radius * 2), y, diameter, diameter, 270, 90);
            path.AddArc(x + width - (radius * 2), y + height - (radius * 2), diameter, diameter, 0, 90);
            path.AddArc(x, y + height - (radius * 2), diameter, diameter, 90, 90);
            path.AddArc(x, y, diameter, diameter, 180, 90);

            path.CloseFigure();

            return path;
        }

        public void ShowInformation(bool visible)
        {
            mInfoCtrl.ShowInfo(visible);
        }
        #endregion
        #region Call Backs
        /// <summary>
        /// Hides the panel and clears the flag so that the next paint draws the chart again.
        /// </summary>
        private void mInfoCtrl_backBtnClicked()
        {
            ShowInformation(false);
            mInfoDisplayed = false;
        }
        /// <summary>
        /// The flag is set before the panel is shown, so any paint triggered along the way already
        /// skips the chart.
        /// </summary>
        private void mInfoPictureBox_Click(object sender, EventArgs e)
        {
            mInfoDisplayed = true;
            ShowInformation(true);
        }
        /// <summary>
        /// Raises OnMoreInfoAction only when a handler is attached; without one, the click does
        /// nothing.
        /// </summary>
        private void mMoreInfoLinkLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // invokes the VC's method for More Information Screen
            if (OnMoreInfoAction != null)
            {
                OnMoreInfoAction();
            }
        }

        // shows the backup stop due to out of space message
        public void ShowOutOfSpaceError(ulong size, string msg)
        {
            // Passes the size and message straight to the information control.
            mInfoCtrl.ShowInfoOutOfSpace(size, msg);
        }
        #endregion
        #region mouse Move on bar charts

        /// <summary>
        /// Builds the tooltip text: a localized header line, then up to 10 extensions with leading
        /// and trailing dots removed, upper-cased and joined by commas. Hashtable order is not
        /// defined, so the order of the extensions is not fixed. For example, keys ".jpg" and
        /// ".png" give "JPG,PNG," and the final Trim(',') leaves "JPG,PNG".
        /// </summary>
        private void DisplayExtensions(FileType ft, Point p)
        {
            StringBuilder sb = new StringBuilder();
            int i = 0;

            try
            {
                // If FileTypes is null or a value is not a Hashtable, the exception is logged by
                // the catch below and no tooltip is shown.
                Hashtable ht = (Hashtable)mFileTypes[ft];
                if ((ht != null) && (ht.Count > 0))
                {
                    sb.AppendLine(resourcesFormStrings.GetString("DetectedFileTypes.Text"));
                    foreach (DictionaryEntry entry in ht)
                    {
                        if (i >= 10) { break; }
                        sb.AppendFormat("{0}{1}", entry.Key.ToString().Trim(new char[] { '.' }).ToUpper(), ",");
                        i++;
                    }
                }
                // "..." is appended once 10 entries have been taken, even when there were exactly
                // 10. The comma before it is kept, because Trim only strips commas at the ends.
                if (i >= 10) { sb.Append("..."); }
                // The tooltip is shown only when its text changes, so hovering within one bar does
                // not re-show it on every mouse move.
                if (mSb.ToString() != sb.ToString())
                {
                    mSb.Remove(0, mSb.Length);
                    mSb.Append(sb.ToString());
                    toolTip1.Show(mSb.ToString().Trim(new char[] { ',' }), this, p);
                }
            }
            catch (Exception ex)
            {
                DBG.VERBOSE(ex.ToString());
            }
        }
        /// <summary>
        /// The tooltip anchor is 30 pixels above the pointer. Rectangles are tested in a fixed
        /// order (Photos, Videos, Songs, Office, Others) and the first hit wins.
        /// </summary>
        private void BackupChartCtrl_MouseMove(object sender, MouseEventArgs e)
        {
            Point p = new Point(e.X, e.Y - 30);
            if (mRPhotos.Contains(e.X, e.Y)) { this.DisplayExtensions(FileType.Photos, p); return; }
            if (mRVideos.Contains(e.X, e.Y)) { this.DisplayExtensions(FileType.Videos, p); return; }
            if (mRSongs.Contains(e.X, e.Y)) { this.DisplayExtensions(FileType.Songs, p); return; }
            if (mROffice.Contains(e.X, e.Y)) { this.DisplayExtensions(FileType.Office, p); return; }
            if (mROthers.Contains(e.X, e.Y)) { this.DisplayExtensions(FileType.Others, p); return; }

            // Outside every bar, the cached text is cleared so that re-entering the same bar shows
            // its tooltip again, and an empty tooltip replaces the current one.
            mSb.Remove(0, mSb.Length);
            toolTip1.Show(string.Empty, this);
        }
        #endregion
        #region Component Designer generated code
        /// <summary>
        /// Disposes the designer container, which holds toolTip1, before the base control releases
        /// its own resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Localized sizes and positions come from resources.ApplyResources under each control's
        /// name. The tooltip delays of 0 make it appear at once, and it hides after 5000 ms. The
        /// BeginInit/EndInit pairs bracket the setup of the picture boxes.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(BackupChartCtrl));
            this.mBigLabel = new Label();
            this.mSmallLabel = new Label();
            this.mCounterLabel = new Label();
            this.mInfoPictureBox = new PictureBox();
            this.mStatusPic = new PictureBox();
            this.mMoreInfoLinkLabel = new LinkLabel();
            this.toolTip1 = new ToolTip(this.components);
            this.mInfoCtrl = new InformationCtrl();
            ((ISupportInitialize)(this.mInfoPictureBox)).BeginInit();
            ((ISupportInitialize)(this.mStatusPic)).BeginInit();
            this.SuspendLayout();
            // 
            // mBigLabel
            // 
            this.mBigLabel.BackColor = Color.Transparent;
            resources.ApplyResources(this.mBigLabel, "mBigLabel");
            this.mBigLabel.ForeColor = Color.White;
            this.mBigLabel.Name = "mBigLabel";
            this.mBigLabel.Tag = "   ";
            // 
            // mSmallLabel
            // 
            this.mSmallLabel.BackColor = Color.Transparent;
            resources.ApplyResources(this.mSmallLabel, "mSmallLabel");
            this.mSmallLabel.ForeColor = Color.White;
            this.mSmallLabel.Name = "mSmallLabel";
            this.mSmallLabel.Tag = "   ";
            // 
            // mCounterLabel
            // 
            this.mCounterLabel.BackColor = Color.Transparent;
            resources.ApplyResources(this.mCounterLabel, "mCounterLabel");
            this.mCounterLabel.ForeColor = Color.White;
            this.mCounterLabel.Name = "mCounterLabel";
            this.mCounterLabel.Tag = "   ";
            // 
            // mInfoPictureBox
            // 
            this.mInfoPictureBox.BackColor = Color.Transparent;
            this.mInfoPictureBox.Cursor = Cursors.Hand;
            this.mInfoPictureBox.Image = FormStrings.icon_info;
            resources.ApplyResources(this.mInfoPictureBox, "mInfoPictureBox");
            this.mInfoPictureBox.Name = "mInfoPictureBox";
            this.mInfoPictureBox.TabStop = false;
            this.mInfoPictureBox.Click += new EventHandler(this.mInfoPictureBox_Click);
            // 
            // mStatusPic
            // 
            this.mStatusPic.BackColor = Color.Transparent;
            resources.ApplyResources(this.mStatusPic, "mStatusPic");
            this.mStatusPic.Name = "mStatusPic";
            this.mStatusPic.TabStop = false;
            // 
            // mMoreInfoLinkLabel
            // 
            this.mMoreInfoLinkLabel.ActiveLinkColor = Color.White;
            this.mMoreInfoLinkLabel.BackColor = Color.Transparent;
            resources.ApplyResources(this.mMoreInfoLinkLabel, "mMoreInfoLinkLabel");
            this.mMoreInfoLinkLabel.ForeColor = Color.White;
            this.mMoreInfoLinkLabel.LinkColor = Color.White;
            this.mMoreInfoLinkLabel.Name = "mMoreInfoLinkLabel";
            this.mMoreInfoLinkLabel.TabStop = true;
            this.mMoreInfoLinkLabel.VisitedLinkColor = Color.White;
            this.mMoreInfoLinkLabel.LinkClicked += new LinkLabelLinkClickedEventHandler(this.mMoreInfoLinkLabel_LinkClicked);
            // 
            // toolTip1
            // 
            this.toolTip1.AutomaticDelay = 0;
            this.toolTip1.AutoPopDelay = 5000;
            this.toolTip1.InitialDelay = 0;
            this.toolTip1.ReshowDelay = 0;
            // 
            // mInfoCtrl
            // 
            this.mInfoCtrl.BackColor = Color.Transparent;
            resources.ApplyResources(this.mInfoCtrl, "mInfoCtrl");
            this.mInfoCtrl.Name = "mInfoCtrl";
            this.mInfoCtrl.backBtnClicked += new backButtonHandler(this.mInfoCtrl_backBtnClicked);
            // 
            // BackupChartCtrl
            // 
            this.AutoScaleMode = AutoScaleMode.Inherit;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.mMoreInfoLinkLabel);
            this.Controls.Add(this.mStatusPic);
            this.Controls.Add(this.mInfoPictureBox);
            this.Controls.Add(this.mCounterLabel);
            this.Controls.Add(this.mSmallLabel);
            this.Controls.Add(this.mBigLabel);
            this.Controls.Add(this.mInfoCtrl);
            this.DoubleBuffered = true;
            this.Name = "BackupChartCtrl";
            this.MouseMove += new MouseEventHandler(this.BackupChartCtrl_MouseMove);
            ((ISupportInitialize)(this.mInfoPictureBox)).EndInit();
            ((ISupportInitialize)(this.mStatusPic)).EndInit();
            this.ResumeLayout(false);
        }
        #endregion
    }
}
