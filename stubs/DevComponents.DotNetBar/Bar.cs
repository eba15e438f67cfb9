// Stand-in for DevComponents.DotNetBar (a commercial WinForms control set): Bar (a menu bar) and ItemPanel (a list of buttons), over ToolStrip.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevComponents.DotNetBar
{
    #region Bar

    /// <summary>
    /// A menu bar: its items show on a MenuStrip at its left, and a click on an item with sub-items opens them
    /// in a drop-down. Controls added to the bar stand in front of the strip.
    /// </summary>
    public class Bar : Control, ISupportInitialize
    {
        #region Fields

        private readonly MenuStrip mStrip = new MenuStrip();

        #endregion

        public Bar()
        {
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            Items = new SubItemsCollection(ShowItems);
            mStrip.Dock = DockStyle.None;
            mStrip.AutoSize = true;
            mStrip.Location = Point.Empty;
            mStrip.BackColor = Color.Transparent;
            Controls.Add(mStrip);
        }

        #region Properties

        public SubItemsCollection Items { get; }

        /// <summary>
        /// ColorScheme and the properties after it, up to ThemeAware, are only stored and read
        /// nowhere in this stub, while in DotNetBar they shape how the bar looks, docks and lays
        /// out its items.
        /// </summary>
        public ColorScheme ColorScheme { get; set; } = new ColorScheme();

        public eDockSide DockSide { get; set; }

        public eDotNetBarStyle Style { get; set; }

        public bool EqualButtonSize { get; set; }

        public int ItemSpacing { get; set; }

        public bool MenuBar { get; set; }

        public bool Stretch { get; set; }

        public bool TabNavigation { get; set; }

        public bool ThemeAware { get; set; }

        protected override Size DefaultSize
        {
            get { return new Size(200, 24); }
        }

        #endregion

        #region Methods

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }

        private void ShowItems()
        {
            mStrip.Items.Clear();
            foreach (BaseItem item in Items)
            {
                mStrip.Items.Add(item.GetToolItem(true));
            }
        }

        protected override void OnControlAdded(ControlEventArgs e)
        {
            base.OnControlAdded(e);
            if (e.Control != mStrip)
            {
                e.Control.BringToFront();
            }
        }

        protected override void OnBackgroundImageChanged(EventArgs e)
        {
            base.OnBackgroundImageChanged(e);
            mStrip.BackgroundImage = BackgroundImage;
        }

        protected override void OnBackColorChanged(EventArgs e)
        {
            base.OnBackColorChanged(e);
            mStrip.BackColor = BackColor;
        }

        #endregion
    }

    #endregion

    #region ItemPanel

    /// <summary>
    /// A panel listing button items (vertically or side by side) on a ToolStrip; items of one option group
    /// act as one exclusive choice.
    /// </summary>
    public class ItemPanel : Control
    {
        #region Fields

        private readonly ToolStrip mStrip = new ToolStrip();

        #endregion

        public ItemPanel()
        {
            Items = new SubItemsCollection(ShowItems);
            mStrip.Dock = DockStyle.Fill;
            mStrip.GripStyle = ToolStripGripStyle.Hidden;
            mStrip.LayoutStyle = ToolStripLayoutStyle.HorizontalStackWithOverflow;
            Controls.Add(mStrip);
        }

        #region Properties

        public SubItemsCollection Items { get; }

        public ElementStyle BackgroundStyle { get; } = new ElementStyle();

        /// <summary>
        /// Style is only stored in this stub and changes nothing, while in DotNetBar it picks the
        /// visual style the panel is drawn with.
        /// </summary>
        public eDotNetBarStyle Style { get; set; }

        /// <summary>Stored only.</summary>
        public string LicenseKey { get; set; }

        public eOrientation LayoutOrientation
        {
            get { return mStrip.LayoutStyle == ToolStripLayoutStyle.VerticalStackWithOverflow ? eOrientation.Vertical : eOrientation.Horizontal; }
            set { mStrip.LayoutStyle = value == eOrientation.Vertical ? ToolStripLayoutStyle.VerticalStackWithOverflow : ToolStripLayoutStyle.HorizontalStackWithOverflow; }
        }

        #endregion

        #region Methods

        /// <summary>The first checked button item, or null.</summary>
        public ButtonItem GetChecked()
        {
            foreach (BaseItem item in Items)
            {
                ButtonItem button = item as ButtonItem;
                if (button != null && button.Checked)
                {
                    return button;
                }
            }
            return null;
        }

        /// <summary>The item of the given name, or null.</summary>
        public BaseItem GetItem(string name)
        {
            foreach (BaseItem item in Items)
            {
                if (item.Name == name)
                {
                    return item;
                }
            }
            return null;
        }

        private void ShowItems()
        {
            mStrip.Items.Clear();
            foreach (BaseItem item in Items)
            {
                mStrip.Items.Add(item.GetToolItem(false));
            }
        }

        /// <summary>Applies the background style: back colour, padding and border widths.</summary>
        protected override void OnLayout(LayoutEventArgs levent)
        {
            ElementStyle s = BackgroundStyle;
            if (!s.BackColor.IsEmpty)
            {
                mStrip.BackColor = s.BackColor;
            }
            Padding = new Padding(s.PaddingLeft + BorderWidth(s.BorderLeft, s.BorderLeftWidth), s.PaddingTop + BorderWidth(s.BorderTop, s.BorderTopWidth),
                s.PaddingRight + BorderWidth(s.BorderRight, s.BorderRightWidth), s.PaddingBottom + BorderWidth(s.BorderBottom, s.BorderBottomWidth));
            base.OnLayout(levent);
        }

        private static int BorderWidth(eStyleBorderType type, int width)
        {
            return type == eStyleBorderType.None ? 0 : width;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            ElementStyle s = BackgroundStyle;
            if (s.BorderColor.IsEmpty)
            {
                return;
            }
            using (Brush brush = new SolidBrush(s.BorderColor))
            {
                e.Graphics.FillRectangle(brush, 0, 0, BorderWidth(s.BorderLeft, s.BorderLeftWidth), Height);
                e.Graphics.FillRectangle(brush, 0, 0, ClientSize.Width, BorderWidth(s.BorderTop, s.BorderTopWidth));
                int right = BorderWidth(s.BorderRight, s.BorderRightWidth);
                e.Graphics.FillRectangle(brush, ClientSize.Width - right, 0, right, Height);
                int bottom = BorderWidth(s.BorderBottom, s.BorderBottomWidth);
                e.Graphics.FillRectangle(brush, 0, ClientSize.Height - bottom, ClientSize.Width, bottom);
            }
        }

        #endregion
    }

    #endregion
}
