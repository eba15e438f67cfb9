/*
 * Draws a five-column bar chart of how much space each file category uses, along with status
 * labels, a status picture, a countdown label, a rescan link and an information panel overlay.
 * Callers feed sizes through UpdateFileItem or ResetChart, which store each category's kilobyte
 * value and size text and invalidate the control. OnPaint then scales each bar against
 * UsedDiskSpace and remembers the drawn rectangles, which MouseMove hit-tests to show a tooltip of
 * extensions from FileTallyHT. The mInfoDisplayed flag is shared state: while it is set, both
 * painting and updates are skipped. StartCounter drives a one-second timer that raises
 * OnCounDownFinished once the count drops below zero.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Text;
using System.Windows.Forms;
using Tanagra.Utility;

namespace Gartelix.Client.UI.OnlinePlusControls
{
	/// <summary>
	/// Chart items live in a list indexed by the integer value of FileType, so every lookup by
	/// category depends on that cast landing inside the five-element list.
	/// </summary>
	public class OnlinePlusChartCtrl : UserControl
	{
		#region Private Variables

		/// <summary>
		/// Layout defaults in pixels. With MaxWidth 450, both paddings at 20 and ItemSpace 50, each
		/// of the five bars is (410 - 250) / 5 = 32 pixels wide.
		/// </summary>
		private int _leftPadding = 20;
		private int _rightPadding = 20;
		private int _maxWidth = 450;
		private int _itemSpace = 50;
		/// <summary>
		/// Y of the category labels. The chart baseline is drawn 25 pixels above it, at 175 by
		/// default.
		/// </summary>
		private int _topPadding = 200;
		private int _chartMaxValue = 100;
		private bool _checkBoxPresent = false;

		/// <summary>
		/// Filled with five placeholders and then replaced per category by InitializeFileTypeItems.
		/// </summary>
		private List<ChartItem> _chartItemList = null;
		private string _statusText = null;
		private string _smallStatusText = null;
		private double _maxDiskSpace = 0;
		private double _usedDiskSpace = 0;
		private Font _chartFont = null;

		private InformationCtrl mInfoCtrl = null;
		/// <summary>
		/// One buffer reused by every DisplayExtensions call, which clears it first.
		/// </summary>
		private StringBuilder mSb = new StringBuilder();
		/// <summary>
		/// Keeps the designer's original status picture so that StatusImage.Spinning can restore it
		/// after another image has replaced it.
		/// </summary>
		private Image mScanningPic = null;
		/// <summary>
		/// While true, OnPaint draws no chart and UpdateFileItem ignores new sizes. Only
		/// mInfoCtrl_backBtnClick sets it back to false.
		/// </summary>
		private bool mInfoDisplayed = false;

		/// <summary>
		/// Last painted rectangle of each category's bar, used for hover hit-testing. A bar that is
		/// not drawn keeps its previous rectangle, which starts out empty.
		/// </summary>
		private RectangleF mRPhotos;
		private RectangleF mRVideos;
		private RectangleF mROthers;
		private RectangleF mROffice;
		private RectangleF mRSongs;
		/// <summary>
		/// Outer table keyed by FileType. Each inner Hashtable has extension strings as keys, and
		/// only those keys are read.
		/// </summary>
		private Hashtable mFileTallyHT = null;

		private CounterHandler counterHandler = null;
		private RescanHandler rescanHandler = null;
		private MoreInfoHandler moreInfoHandler = null;
		private FileTypeClickHandler fileTypeClickHandler = null;
		private FileTypeCheckChangeHandler fileTypeCheckChangeHandler = null;
		#endregion

		#region PublicEvents
		/// <summary>
		/// Custom accessors keep each subscriber list in a private delegate field, which the
		/// control null-checks and invokes directly.
		/// </summary>
		public event CounterHandler OnCounDownFinished
		{
			add
			{
				counterHandler += value;
			}
			remove
			{
				counterHandler -= value;
			}
		}

		public event RescanHandler OnRescanStart
		{
			add
			{
				rescanHandler += value;
			}
			remove
			{
				rescanHandler -= value;
			}
		}

		public event MoreInfoHandler OnMoreInfoAction
		{
			add
			{
				moreInfoHandler += value;
			}
			remove
			{
				moreInfoHandler -= value;
			}
		}

		public event FileTypeClickHandler OnFileTypeClicked
		{
			add
			{
				fileTypeClickHandler += value;
			}
			remove
			{
				fileTypeClickHandler -= value;
			}
		}

		public event FileTypeCheckChangeHandler OnFileTypeCheckedChanged
		{
			add
			{
				fileTypeCheckChangeHandler += value;
			}
			remove
			{
				fileTypeCheckChangeHandler -= value;
			}
		}
		#endregion

		#region PublicProperties
		public bool InfoDisplayed
		{
			get { return mInfoDisplayed; }
		}


        public Hashtable FileTallyHT
        {
			get { return mFileTallyHT;}
			set { mFileTallyHT = value ;}
		}


		public double MaxDiskSpace
		{
			get { return _maxDiskSpace; }
			set { _maxDiskSpace = value; }
		}


		/// <summary>
		/// Treated as bytes: OnPaint divides it by 1024 before comparing it with each item's
		/// kilobyte ChartValue. At zero or below, no bars are drawn.
		/// </summary>
		public double UsedDiskSpace
		{
			get { return _usedDiskSpace; }
			set { _usedDiskSpace = value; }
		}


		/// <summary>
		/// Returns the live list, so callers that change it affect what the next paint draws.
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


		public int TopPadding
		{
			get { return _topPadding; }
			set { _topPadding = value; }
		}

		public int MaxWidth
		{
			get { return _maxWidth; }
			set { _maxWidth = value; }
		}

		public int ItemSpace
		{
			get { return _itemSpace; }
			set { _itemSpace = value; }
		}

		public int ChartMaxValue
		{
			get { return _chartMaxValue; }
			set { _chartMaxValue = value; }
		}

		/// <summary>
		/// Copied onto mActionLabel only during OnPaint, so a new value shows after the next
		/// repaint and only while the chart is not suppressed.
		/// </summary>
		public string StatusText
		{
			set { _statusText = value; }
			get { return _statusText; }
		}


		public string SmallStatusText
		{
			get { return _smallStatusText; }
			set { _smallStatusText = value; }
		}

		#endregion

		#region FormString
		/// <summary>
		/// Supplies the localized heading string used in the extension tooltip.
		/// </summary>
		System.Resources.ResourceManager resourcesFormStrings = new System.Resources.ResourceManager("Gartelix.Client.UI.FormStrings", System.Reflection.Assembly.GetExecutingAssembly());
		#endregion

		#region contructor

		/// <summary>
		/// Behaves like the bool overload with checkboxes enabled.
		/// </summary>
		public OnlinePlusChartCtrl()
		{
			_checkBoxPresent = true;
			InitializeComponent();

			this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
			this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			this.SetStyle(ControlStyles.ResizeRedraw, true);
			this.SetStyle(ControlStyles.UserPaint, true);
			this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);
			this.UpdateStyles();

			InitializeInfoCtrl();

			InitializeFileTypeItems();
			// Captured after InitializeComponent so that it holds the designer image before
			// SetStatusImage can change it.
			mScanningPic = mStatusPic.Image;
			// Built from this.Font after InitializeComponent has applied resources, so it follows
			// the designer font family.
			_chartFont = new Font(this.Font.FontFamily, 7.5f, FontStyle.Bold);
		}

		public OnlinePlusChartCtrl(bool checkbox)
		{
			// Decides whether OnlinePlusChartCtrl_Load creates one checkbox per category.
			_checkBoxPresent = checkbox;
			InitializeComponent();

			this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
			this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			this.SetStyle(ControlStyles.ResizeRedraw, true);
			this.SetStyle(ControlStyles.UserPaint, true);
			this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);
			this.UpdateStyles();

			InitializeInfoCtrl();

			InitializeFileTypeItems();
			mScanningPic = mStatusPic.Image;
			_chartFont = new Font(this.Font.FontFamily, 7.5f, FontStyle.Bold);


		}

		#endregion

		#region IntializeInfoCtrl
		/// <summary>
		/// Applies the font settings of the shared Branding instance to this control.
		/// </summary>
		private void DoBranding()
		{
			Branding b = Branding.Instance;
			b.SetFont(this);
		}


		/// <summary>
		/// Creates the information overlay as a hidden child at a fixed position. Its back button
		/// is the only path that clears mInfoDisplayed.
		/// </summary>
		private void InitializeInfoCtrl()
		{
			mInfoCtrl = new InformationCtrl();
			mInfoCtrl.backBtnClicked += new backButtonHandler(mInfoCtrl_backBtnClick);
			mInfoCtrl.Visible = false;
			mInfoCtrl.Parent = this;
			mInfoCtrl.Left = 37;
			mInfoCtrl.Top = 35;
		}
		#endregion

		#region Public Methods
		/// <summary>
		/// Like the other Show and Set methods here, it marshals to the UI thread with a
		/// synchronous Invoke when called from another thread. Any failure, such as calling after
		/// the handle is destroyed, is swallowed.
		/// </summary>
		public void SetCounterLabel(int value)
		{
			try
			{
				if(this.InvokeRequired)
				{
					MethodInvoker method=delegate()
					{
						mCounterLabel.Text = value.ToString();
					};
					this.Invoke(method);
				}
				else
				{
					mCounterLabel.Text = value.ToString();
				}
			}
			catch (Exception)
			{
				// ignore
			}
		}

		public void SetStatusImage(StatusImage img)
		{
			try
			{
				if (this.InvokeRequired)
				{
					MethodInvoker method = delegate()
					{
						// Alert and Error share the same image. Spinning restores the captured
						// designer picture, and any other value clears the image.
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

						// The picture box is visible only when an image was assigned.
						// ShowStatusImage runs on the UI thread here, so it does not invoke again.
						bool b = mStatusPic.Image != null ? true : false;
						ShowStatusImage(b);
					};
					this.Invoke(method);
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

					bool b = mStatusPic.Image != null ? true : false;
					ShowStatusImage(b);
				}
			}
			catch (Exception e)
			{
				DBG.ERROR("OnlineChartCtrl::SetStatusImage" + e.ToString());
			}
		}

		public void SetFileTypeChecked(FileType ft, bool check)
		{
			try
			{
				// Checkboxes are named after FileType.ToString() in OnlinePlusChartCtrl_Load.
				// Before Load runs, the lookup returns null, and the resulting exception is only
				// logged.
				CheckBox cb = (CheckBox)this.Controls[ft.ToString()];
				cb.Checked = check;

			}
			catch (Exception e)
			{
				DBG.ERROR("IsChecked() Failed " + e.ToString());
			}
		}


		/// <summary>
		/// Returns false when the checkbox cannot be found or read, including before Load has
		/// created it.
		/// </summary>
		public bool IsChecked(FileType ft)
		{
			bool check = false;
			try
			{
				CheckBox cb = (CheckBox)this.Controls[ft.ToString()];
				check = cb.Checked;
			}
			catch (Exception e)
			{
				DBG.ERROR("IsChecked() Failed " + e.ToString());
			}
			return check;
		}

		public string GetCounterLabel()
		{
			return mCounterLabel.Text;
		}


		public Image GetStatusImage()
		{
			return mStatusPic.Image;
		}


		public void ShowRescanLink(bool b)
		{
			mRescanLinkLabel.Visible = b;
		}


		public void ShowMoreInfoLabel(bool b)
		{
			try
			{
				if (this.InvokeRequired)
				{
					MethodInvoker method = delegate()
					{
						mMoreInfoLinkLabel.Visible = b;
					};
					this.Invoke(method);
				}
				else
				{
					mMoreInfoLinkLabel.Visible = b;
				}
			}
			catch (Exception e)
			{
				DBG.ERROR("OnlineChartCtrl::ShowMoreInfoLabel" + e.ToString());
			}
		}


		public void ShowCounterLabel(bool b)
		{
			try
			{
				if (this.InvokeRequired)
				{
					MethodInvoker method = delegate()
					{
						mCounterLabel.Visible = b;
					};
					this.Invoke(method);
				}
				else
				{
					mCounterLabel.Visible = b;
				}
			}
			catch (Exception e)
			{
				DBG.ERROR("OnlineChartCtrl::ShowCounterLabel" + e.ToString());
			}
		}

		public void ShowOutOfSpaceError(ulong size, string msg)
		{
			mInfoCtrl.ShowOutOfSpaceInfo(size, msg);
		}

		/// <summary>
		/// Shows or hides the overlay without touching mInfoDisplayed. Callers that want painting
		/// suppressed must set that flag themselves.
		/// </summary>
		public void ShowInformation(bool b)
		{
			mInfoCtrl.Visible = b;
			mInfoCtrl.ShowInfo(b);
		}


		public void ShowStatusImage(bool b)
		{
			try
			{
				if (this.InvokeRequired)
				{
					MethodInvoker method = delegate()
					{
						mStatusPic.Visible = b;
					};
					this.Invoke(method);
				}
				else
				{
					mStatusPic.Visible = b;
				}
			}
			catch (Exception e)
			{
				DBG.ERROR("OnlineChartCtrl::ShowStatusImage" + e.ToString());
			}
		}

		/// <summary>
		/// Uses BeginInvoke, so a call from another thread returns before the link state changes,
		/// unlike the other setters' Invoke.
		/// </summary>
		public void EnableLinkLabel(bool enable)
		{
			if (mRescanLinkLabel.InvokeRequired)
			{
				MethodInvoker method = delegate()
				{
					mRescanLinkLabel.Enabled = enable;
				};

				this.BeginInvoke(method);
			}
			else
			{
				mRescanLinkLabel.Enabled = enable;
			}

		}

		#endregion
		#region Private Method
		protected override void OnPaint(PaintEventArgs e)
		{
			try
			{
				// While the info panel is displayed, the chart is not drawn and the status labels
				// are not refreshed.
				if (mInfoDisplayed)
				{
					return;
				}

				if (ChartItemList != null && ChartItemList.Count > 0)
				{
					mActionLabel.Text = StatusText;
					mStatusLabel.Text = SmallStatusText;

					e.Graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
					e.Graphics.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
					e.Graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;

					int itemCount = ChartItemList.Count;
					int leftPos = _leftPadding;
					int graphWidth = MaxWidth - (LeftPadding + RightPadding);
					// Integer division. The default 450-pixel layout gives (410 - 250) / 5 = 32.
					int width = ((graphWidth - (ItemSpace * itemCount)) / itemCount);


					// Baseline that the bars stand on, at TopPadding - 25, running from 45 pixels
					// in to 45 pixels before the right edge.
					e.Graphics.DrawLine(Pens.PaleTurquoise, leftPos + 25, TopPadding - 25, (this.Width - (_rightPadding + 25)), TopPadding - 25);


					foreach (ChartItem fi in ChartItemList)
					{
						// Each step advances ItemSpace, and the end of the loop adds width - 10.
						// With defaults, bars start at X 55, 127, 199, 271 and 343.
						leftPos = leftPos + ItemSpace;
						int height = 0;

						if (UsedDiskSpace > 0)
						{
							// ChartValue is in KB and UsedDiskSpace is converted from bytes to KB,
							// so the ratio is a percentage drawn one pixel per percent. For
							// example, 512000 KB out of 1048576000 bytes (1024000 KB) gives a
							// 50-pixel bar.
							double ratio = ((double)fi.ChartValue) * 100.0 / (UsedDiskSpace / 1024.0);
							height = Convert.ToInt32(ratio);
						}

						if (height >= 100)
						{
							height = 100;
						}


						// Any non-zero category gets at least a 3-pixel sliver, so tiny sizes stay
						// visible.
						if (fi.ChartValue > 0 && height < 3)
						{
							height = 3;
						}

						if (height > 0)
						{
							// The rectangle is a copy of the item's CRectangle value. The item
							// itself is not changed, and only the mR fields remember the drawn
							// position.
							RectangleF rect = fi.CRectangle;
							rect.X = leftPos - 15;
							rect.Y = TopPadding - 25 - height;
							rect.Width = width;
							rect.Height = height;

							if (fi.FileType == FileType.Photos)
							{
								mRPhotos = rect;

							}
							if (fi.FileType == FileType.Videos)
							{
								mRVideos = rect;

							}
							if (fi.FileType == FileType.Office)
							{
								mROffice = rect;

							}
							if (fi.FileType == FileType.Songs)
							{
								mRSongs = rect;

							}

							if (fi.FileType == FileType.Others)
							{
								mROthers = rect;
							}

							GraphicsPath p = Generate_RoundedRectangle_GraphicsPath(rect, 3);
							// The gradient brushes are anchored at fixed control coordinates in a
							// 32-pixel band set when each item is created, not at this rectangle.
							e.Graphics.FillPath(fi.LGBrushChart, p);
							p.Dispose();
						}

						if (fi.FileTypeImage != null)
						{
							int compt = fi.FileTypeImage.Width;
							// Centres the icon under the bar. The icon, the size text and the
							// label are drawn even when the bar height is 0.
							int imgpos = leftPos - 15 + ((width - compt) / 2);

							e.Graphics.DrawImage(fi.FileTypeImage, imgpos, TopPadding - 22);
						}

						float imgWidth = e.Graphics.MeasureString(fi.SizeText, _chartFont).Width;
						float startpos = leftPos - 15 + ((width - imgWidth) / 2.0f);

						e.Graphics.DrawString(fi.SizeText, _chartFont, System.Drawing.Brushes.White, startpos, TopPadding + 8);

						float wordWidth = e.Graphics.MeasureString(fi.LabelText, _chartFont).Width;
						float iStartpos = leftPos - 15 + ((width - wordWidth) / 2.0f);
						e.Graphics.DrawString(fi.LabelText, _chartFont, System.Drawing.Brushes.White, iStartpos, TopPadding + 23);

						leftPos = leftPos + width - 10;

					}
				}


			}
			catch (Exception er)
			{
				// An exception here, for instance from Convert.ToInt32 on a huge ratio, ends
				// painting for the remaining items and is only logged.
				DBG.VERBOSE(er.ToString());
			}
		}


		/// <summary>
		/// Width and height are reduced by 1 so that the outline stays within the rectangle's
		/// pixels. The four arcs run clockwise from the top-right corner, and CloseFigure joins the
		/// straight edges.
		/// </summary>
		private GraphicsPath Generate_RoundedRectangle_GraphicsPath(RectangleF rect, float radius)
		{
			float x = rect.X;
			float y = rect.Y;
			float width = rect.Width;
			float height = rect.Height;

			GraphicsPath gp = new GraphicsPath();
			width--;
			height--;

			gp.AddArc(x + width - (radius * 2), y, radius * 2, radius * 2, 270, 90);
			gp.AddArc(x + width - (radius * 2), y + height - (radius * 2), radius * 2, radius * 2, 0, 90);
			gp.AddArc(x, y + height - (radius * 2), radius * 2, radius * 2, 90, 90);
			gp.AddArc(x, y, radius * 2, radius * 2, 180, 90);
			gp.CloseFigure();

			return gp;
		}

		private void mInfoCtrl_backBtnClick()
		{
			ShowInformation(false);
			mInfoDisplayed = false;
		}

		private void mInfoPictureBox_Click(object sender, EventArgs e)
		{
			mInfoDisplayed = true;
			ShowInformation(true);
		}

		/// <summary>
		/// Sets the suppression flag only when a subscriber exists. It stays set until the info
		/// panel's back button is used.
		/// </summary>
		private void mMoreInfoLinkLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			if (moreInfoHandler != null)
			{
				mInfoDisplayed = true;
				moreInfoHandler();
			}
		}

		private void OnlineChartCtrl_MouseMove(object sender, MouseEventArgs e)
		{
			// The tooltip is placed 30 pixels above the cursor. If several stored rectangles
			// contain the point, each one shows a tooltip in turn and the last shown remains.
			Point p = new Point(e.X, e.Y - 30);

			if (mRPhotos.Contains(e.X, e.Y))
			{
				DisplayExtensions(FileType.Photos, p);
			}

			if (mRVideos.Contains(e.X, e.Y))
			{
				DisplayExtensions(FileType.Videos, p);
			}

			if (mRSongs.Contains(e.X, e.Y))
			{
				DisplayExtensions(FileType.Songs, p);
			}

			if (mROffice.Contains(e.X, e.Y))
			{
				DisplayExtensions(FileType.Office, p);
			}

			if (mROthers.Contains(e.X, e.Y))
			{
				DisplayExtensions(FileType.Others, p);
			}
		}

		/// <summary>
		/// Integer division truncates: 1500 bytes gives 1 KB. An unrecognized unit returns 0.
		/// </summary>
		private ulong ConvertToKiloBytes(ulong size, Unit unit)
		{
			ulong returnValue = 0;
			switch (unit)
			{
				case Unit.Bytes:
					returnValue = (size / 1024);
					break;
				case Unit.Kilobytes:
					returnValue = size;
					break;
				case Unit.Megabytes:
					returnValue = size * 1024;
					break;
				case Unit.Gigabytes:
					returnValue = size * 1024 * 1024;
					break;
				default:
					break;
			}

			return returnValue;
		}

		private void DisplayExtensions(FileType ft, Point p)
		{
			// Clears the shared buffer so that text from an earlier hover does not carry over.
			mSb.Remove(0, mSb.Length);
			try
			{
				if (mFileTallyHT != null)
				{
					Hashtable htInner = (Hashtable)mFileTallyHT[ft];
					int count = 0;
					if (htInner != null && htInner.Count > 0)
					{
						mSb.AppendLine(resourcesFormStrings.GetString("DetectedFileTypes.Text"));

						// Hashtable order is unspecified, so which ten extensions appear can vary.
						// Each key loses its surrounding dots and is upper-cased, so ".jpg"
						// becomes "JPG,".
						foreach (DictionaryEntry d in htInner)
						{
							if (count >= 10)
							{
								break;
							}

							mSb.AppendFormat("{0}{1}", d.Key.ToString().Trim(new char[] { '.' }).ToUpper(), ",");
							count++;
						}

					}

					// Ten or more entries add "..." even when there are exactly ten. The final
					// trim then removes only leading and trailing commas, giving for example
					// "JPG,PNG" or "JPG,...,PNG,...".
					if (count >= 10)
					{
						mSb.Append("...");
					}


					toolTip1.Show(mSb.ToString().Trim(new char[] { ',' }), this, p, 2000);
				}
			}
			catch (Exception e)
			{
				DBG.VERBOSE(e.ToString());
			}
		}

		/// <summary>
		/// The five placeholders exist so that the Add*Item methods can assign by index. Without
		/// them, the indexer would throw, and the empty catch would leave the list partly filled.
		/// </summary>
		private void InitializeFileTypeItems()
		{
			try
			{

				_chartItemList = new List<ChartItem>();
				_chartItemList.Add(new ChartItem());
				_chartItemList.Add(new ChartItem());
				_chartItemList.Add(new ChartItem());
				_chartItemList.Add(new ChartItem());
				_chartItemList.Add(new ChartItem());

				AddPhotoItem();
				AddVideoItem();
				AddSongItem();
				AddOfficeItem();
				AddOtherItem();
			}
			catch
			{
			}
		}

		public void AddPhotoItem()
		{
			// Each Add*Item method replaces its category's slot with a zero-sized item showing "0"
			// plus the GB label.
			_chartItemList[(int)FileType.Photos] = new ChartItem
			{
				FileType = FileType.Photos,
				LabelText = FormStrings.Pictures_Text,
				SizeText = string.Format("{0} {1}", 0, FormStrings.GB_Text),
				ChartValue = 0,
				TotalSize = 0,
				BarValue = 0,
				ChartColors = new ColorPair(Color.SteelBlue, Color.Cyan),
				FileTypeImage = FormStrings.smartpicks_photos,
				CRectangle = new RectangleF(),
				LGBrushChart = new LinearGradientBrush(new RectangleF(127, 0, 32, 100),
					Color.SteelBlue,
					Color.Cyan,
					LinearGradientMode.Horizontal)
			};
		}

		public void AddVideoItem()
		{
			_chartItemList[(int)FileType.Videos] = new ChartItem
			{
				FileType = FileType.Videos,
				LabelText = FormStrings.Videos_Text,
				SizeText = string.Format("{0} {1}", 0, FormStrings.GB_Text),
				ChartValue = 0,
				TotalSize = 0,
				BarValue = 0,
				ChartColors = new ColorPair(Color.LimeGreen, Color.GreenYellow),
				FileTypeImage = FormStrings.smartpicks_videos,
				CRectangle = new RectangleF(),
				LGBrushChart = new LinearGradientBrush(new RectangleF(237, 0, 32, 100),
					Color.LimeGreen,
					Color.GreenYellow,
					LinearGradientMode.Horizontal)
			};
		}

		public void AddOfficeItem()
		{
			_chartItemList[(int)FileType.Office] = new ChartItem
			{
				FileType = FileType.Office,
				LabelText = FormStrings.Documents_Text,
				SizeText = string.Format("{0} {1}", 0, FormStrings.GB_Text),
				ChartValue = 0,
				TotalSize = 0,
				BarValue = 0,
				ChartColors = new ColorPair(Color.DeepPink, Color.Pink),
				FileTypeImage = FormStrings.smartpicks_office,
				CRectangle = new RectangleF(),
				LGBrushChart = new LinearGradientBrush(new RectangleF(55, 0, 32, 100),
					Color.DeepPink,
					Color.Pink,
					LinearGradientMode.Horizontal)
			};
		}

		public void AddSongItem()
		{
			_chartItemList[(int)FileType.Songs] = new ChartItem
			{
				FileType = FileType.Songs,
				LabelText = FormStrings.Music_Text,
				SizeText = string.Format("{0} {1}", 0, FormStrings.GB_Text),
				ChartValue = 0,
				TotalSize = 0,
				BarValue = 0,
				ChartColors = new ColorPair(Color.Orange, Color.PaleGoldenrod),
				FileTypeImage = FormStrings.smartpicks_songs,
				CRectangle = new RectangleF(),
				LGBrushChart = new LinearGradientBrush(new RectangleF(199, 0, 32, 100),
					Color.Orange,
					Color.PaleGoldenrod,
					LinearGradientMode.Horizontal)
			};
		}

		public void AddOtherItem()
		{
			_chartItemList[(int)FileType.Others] = new ChartItem
			{
				FileType = FileType.Others,
				LabelText = FormStrings.Others_Text,
				SizeText = string.Format("{0} {1}", 0, FormStrings.GB_Text),
				ChartValue = 0,
				TotalSize = 0,
				BarValue = 0,
				ChartColors = new ColorPair(Color.Gold, Color.Yellow),
				FileTypeImage = FormStrings.smartpicks_others,
				CRectangle = new RectangleF(),
				LGBrushChart = new LinearGradientBrush(new RectangleF(343, 0, 32, 100),
					Color.Gold,
					Color.Yellow,
					LinearGradientMode.Horizontal)
			};
		}

		/// <summary>
		/// Zeroes every category through UpdateFileItem, so it is also ignored while the info panel
		/// is displayed.
		/// </summary>
		public void ResetChart()
		{
			UpdateFileItem(FileType.Office, 0, Unit.Bytes);
			UpdateFileItem(FileType.Others, 0, Unit.Bytes);
			UpdateFileItem(FileType.Photos, 0, Unit.Bytes);
			UpdateFileItem(FileType.Songs, 0, Unit.Bytes);
			UpdateFileItem(FileType.Videos, 0, Unit.Bytes);
		}

		public void UpdateFileItem(FileType ft, ulong size, Unit unit)
		{
			// Updates arriving while the info panel is shown are dropped, not queued.
			if (mInfoDisplayed)
			{
				return;
			}

			try
			{
				// Bytes are truncated: 1500 bytes becomes 1 KB, and anything under 1024 bytes
				// becomes 0 and draws no bar. SizeText is formatted from the size in bytes.
				ulong kbsize = ConvertToKiloBytes(size, unit);

				// Non-byte units are turned back into bytes from the truncated KB value: 2 MB
				// becomes 2048 KB and then 2097152 bytes.
				_chartItemList[(int)ft].SizeText = Formatter.Instance.BytesToKBMBGB(unit == Unit.Bytes ? size : kbsize * 1024);
				_chartItemList[(int)ft].ChartValue = kbsize;

				this.Invalidate();
			}
			catch (Exception err)
			{
				DBG.WARNING(err.ToString());
			}
		}

		/// <summary>
		/// The count is kept as a string in the timer's Tag. mCounter_Tick reads it and writes it
		/// back on each one-second tick.
		/// </summary>
		public void StartCounter(int count)
		{
			mCounter.Tag = Convert.ToString(count);
			ShowCounterLabel(true);
			mCounter.Start();
		}
		#endregion

		#region Private Events

		private void mCounter_Tick(object sender, EventArgs e)
		{
			try
			{
				// An empty Tag marks the countdown as finished, so any further ticks do nothing.
				if (!(String.IsNullOrEmpty(mCounter.Tag.ToString())))
				{
					int value = Convert.ToInt32(mCounter.Tag);
					// For a count of 3, ticks display 3, 2, 1 and 0. The fifth tick reads -1,
					// stops the timer, hides the label and raises the finished event.
					if (value < 0)
					{

						mCounter.Tag = "";
						mCounter.Stop();
						ShowCounterLabel(false);
						if (counterHandler != null)
						{
							counterHandler();
						}
					}
					else
					{
						SetCounterLabel(value);
						mCounter.Tag = Convert.ToString(value = value - 1);
						
					}
				}

			}
			catch (Exception ex)
			{
				// A Tag that cannot be parsed stops the timer without raising the finished event.
				mCounter.Stop();
				DBG.ERROR(ex.ToString());
			}
		}

		/// <summary>
		/// Runs when the control is loaded, so the checkboxes do not exist until then.
		/// </summary>
		private void OnlinePlusChartCtrl_Load(object sender, EventArgs e)
		{
			if (_checkBoxPresent)
			{
				int leftPos = _leftPadding;
				int graphWidth = MaxWidth - (LeftPadding + RightPadding);

				foreach (ChartItem ci in ChartItemList)
				{
					CheckBox c = new CheckBox();
					// The name is what SetFileTypeChecked and IsChecked use to find the box.
					c.Name = ci.FileType.ToString();
					c.CheckedChanged += new EventHandler(FileType_Check);
					c.Tag = ci;
					// The handler is already attached, but a new box is unchecked, so this
					// assignment raises no CheckedChanged event.
					c.Checked = false;
					c.Width = 12;
					c.Height = 12;
					this.Controls.Add(c);
					// Steps of ItemSpace + _leftPadding place the boxes at X 70, 140, 210, 280 and
					// 350, and at Y 240 with defaults.
					leftPos = leftPos + ItemSpace + _leftPadding;
					c.Location = new Point(leftPos - 20, TopPadding + 40);
				}
			}
		}

		private void FileType_Click(object sender, EventArgs e)
		{
			// Forwards the sender as a CheckBox, which is null if the sender is some other
			// control.
			CheckBox cb = sender as CheckBox;
			if (fileTypeClickHandler != null)
			{
				fileTypeClickHandler(cb);
			}
		}

		private void FileType_Check(object sender, EventArgs e)
		{
			CheckBox cb = sender as CheckBox;
			if (fileTypeCheckChangeHandler != null)
			{
				fileTypeCheckChangeHandler(cb);
			}
		}

		private void mRescanLinkLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			// Disabled before the handler runs, so repeated clicks do nothing until someone calls
			// EnableLinkLabel(true).
			EnableLinkLabel(false);

			if (rescanHandler != null)
			{
				rescanHandler();
			}
		}


		#endregion

		#region Component Designer generated code

		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.Label mActionLabel;
		private System.Windows.Forms.Label mStatusLabel;
		private System.Windows.Forms.Label mCounterLabel;
		private System.Windows.Forms.PictureBox mInfoPictureBox;
		private System.Windows.Forms.PictureBox mStatusPic;
		private System.Windows.Forms.LinkLabel mMoreInfoLinkLabel;
		private System.Windows.Forms.ToolTip toolTip1;
		private System.Windows.Forms.Timer mCounter;
		private System.Windows.Forms.LinkLabel mRescanLinkLabel;

		/// <summary>
		/// Disposes the designer container, which holds the tooltip and the timer.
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
		/// Designer layout. Positions and texts come from the resource file, the timer ticks every
		/// 1000 ms, and the Load and MouseMove handlers are attached here.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OnlinePlusChartCtrl));
			this.mActionLabel = new System.Windows.Forms.Label();
			this.mStatusLabel = new System.Windows.Forms.Label();
			this.mCounterLabel = new System.Windows.Forms.Label();
			this.mInfoPictureBox = new System.Windows.Forms.PictureBox();
			this.mStatusPic = new System.Windows.Forms.PictureBox();
			this.mMoreInfoLinkLabel = new System.Windows.Forms.LinkLabel();
			this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
			this.mCounter = new System.Windows.Forms.Timer(this.components);
			this.mRescanLinkLabel = new System.Windows.Forms.LinkLabel();
			((System.ComponentModel.ISupportInitialize)(this.mInfoPictureBox)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.mStatusPic)).BeginInit();
			this.SuspendLayout();
			// 
			// mActionLabel
			// 
			this.mActionLabel.BackColor = System.Drawing.Color.Transparent;
			resources.ApplyResources(this.mActionLabel, "mActionLabel");
			this.mActionLabel.ForeColor = System.Drawing.Color.White;
			this.mActionLabel.Name = "mActionLabel";
			this.mActionLabel.Tag = "   ";
			// 
			// mStatusLabel
			// 
			this.mStatusLabel.BackColor = System.Drawing.Color.Transparent;
			resources.ApplyResources(this.mStatusLabel, "mStatusLabel");
			this.mStatusLabel.ForeColor = System.Drawing.Color.White;
			this.mStatusLabel.Name = "mStatusLabel";
			this.mStatusLabel.Tag = "   ";
			// 
			// mCounterLabel
			// 
			this.mCounterLabel.BackColor = System.Drawing.Color.Transparent;
			resources.ApplyResources(this.mCounterLabel, "mCounterLabel");
			this.mCounterLabel.ForeColor = System.Drawing.Color.White;
			this.mCounterLabel.Name = "mCounterLabel";
			this.mCounterLabel.Tag = "   ";
			// 
			// mInfoPictureBox
			// 
			this.mInfoPictureBox.BackColor = System.Drawing.Color.Transparent;
			this.mInfoPictureBox.Cursor = System.Windows.Forms.Cursors.Hand;
			this.mInfoPictureBox.Image = FormStrings.icon_info;
			resources.ApplyResources(this.mInfoPictureBox, "mInfoPictureBox");
			this.mInfoPictureBox.Name = "mInfoPictureBox";
			this.mInfoPictureBox.TabStop = false;
			this.mInfoPictureBox.Click += new System.EventHandler(this.mInfoPictureBox_Click);
			// 
			// mStatusPic
			// 
			this.mStatusPic.BackColor = System.Drawing.Color.Transparent;
			resources.ApplyResources(this.mStatusPic, "mStatusPic");
			this.mStatusPic.Name = "mStatusPic";
			this.mStatusPic.TabStop = false;
			// 
			// mMoreInfoLinkLabel
			// 
			this.mMoreInfoLinkLabel.ActiveLinkColor = System.Drawing.Color.White;
			this.mMoreInfoLinkLabel.BackColor = System.Drawing.Color.Transparent;
			resources.ApplyResources(this.mMoreInfoLinkLabel, "mMoreInfoLinkLabel");
			this.mMoreInfoLinkLabel.ForeColor = System.Drawing.Color.White;
			this.mMoreInfoLinkLabel.LinkColor = System.Drawing.Color.White;
			this.mMoreInfoLinkLabel.Name = "mMoreInfoLinkLabel";
			this.mMoreInfoLinkLabel.TabStop = true;
			this.mMoreInfoLinkLabel.VisitedLinkColor = System.Drawing.Color.White;
			this.mMoreInfoLinkLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.mMoreInfoLinkLabel_LinkClicked);
			// 
			// mCounter
			// 
			this.mCounter.Interval = 1000;
			this.mCounter.Tag = " ";
			this.mCounter.Tick += new System.EventHandler(this.mCounter_Tick);
			// 
			// mRescanLinkLabel
			// 
			resources.ApplyResources(this.mRescanLinkLabel, "mRescanLinkLabel");
			this.mRescanLinkLabel.BackColor = System.Drawing.Color.Transparent;
			this.mRescanLinkLabel.ForeColor = System.Drawing.Color.White;
			this.mRescanLinkLabel.LinkColor = System.Drawing.Color.White;
			this.mRescanLinkLabel.Name = "mRescanLinkLabel";
			this.mRescanLinkLabel.TabStop = true;
			this.mRescanLinkLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.mRescanLinkLabel_LinkClicked);
			// 
			// OnlinePlusChartCtrl
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.mRescanLinkLabel);
			this.Controls.Add(this.mMoreInfoLinkLabel);
			this.Controls.Add(this.mStatusPic);
			this.Controls.Add(this.mInfoPictureBox);
			this.Controls.Add(this.mCounterLabel);
			this.Controls.Add(this.mStatusLabel);
			this.Controls.Add(this.mActionLabel);
			this.DoubleBuffered = true;
			this.Name = "OnlinePlusChartCtrl";
			this.Load += new System.EventHandler(this.OnlinePlusChartCtrl_Load);
			this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.OnlineChartCtrl_MouseMove);
			((System.ComponentModel.ISupportInitialize)(this.mInfoPictureBox)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.mStatusPic)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion
	}
}
