// Stand-in for DevComponents.DotNetBar (a commercial WinForms control set): PanelEx, ExpandablePanel, the tab control, LabelX and Office2007Form.
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace DevComponents.DotNetBar
{
    #region PanelEx

    /// <summary>A panel painted from its style: a gradient of BackColor1 to BackColor2 and a border on the chosen sides.</summary>
    public class PanelEx : Panel
    {
        public PanelEx()
        {
            ResizeRedraw = true;
            DoubleBuffered = true;
        }

        #region Properties

        public ItemStyle Style { get; } = new ItemStyle();

        /// <summary>Stored only.</summary>
        public ItemStyle StyleMouseOver { get; } = new ItemStyle();

        /// <summary>
        /// Stored only in this stub. In DotNetBar it chooses the built-in colour scheme that a
        /// panel takes its scheme-part colours from.
        /// </summary>
        public eDotNetBarStyle ColorSchemeStyle { get; set; }

        public Color CanvasColor { get; set; }

        #endregion

        #region Methods

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            base.OnPaintBackground(e);
            Color color1 = Style.BackColor1.Color;
            if (color1.IsEmpty || ClientSize.Width == 0 || ClientSize.Height == 0)
            {
                return;
            }
            using (Brush brush = new LinearGradientBrush(ClientRectangle, color1, Style.BackColor2.Or(color1), Style.GradientAngle))
            {
                e.Graphics.FillRectangle(brush, ClientRectangle);
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (Style.Border == eBorderType.None)
            {
                return;
            }
            int right = ClientSize.Width - 1;
            int bottom = ClientSize.Height - 1;
            eBorderSide sides = Style.BorderSide;
            // In this stub the border is always one pixel wide, and SingleLine and RaisedInner are
            // drawn the same way, whatever Style.BorderWidth holds. DotNetBar draws RaisedInner as
            // a raised, three-dimensional edge and uses the border width.
            using (Pen pen = new Pen(Style.BorderColor.Or(SystemColors.ControlDark)))
            {
                if ((sides & eBorderSide.Left) != 0) e.Graphics.DrawLine(pen, 0, 0, 0, bottom);
                if ((sides & eBorderSide.Top) != 0) e.Graphics.DrawLine(pen, 0, 0, right, 0);
                if ((sides & eBorderSide.Right) != 0) e.Graphics.DrawLine(pen, right, 0, right, bottom);
                if ((sides & eBorderSide.Bottom) != 0) e.Graphics.DrawLine(pen, 0, bottom, right, bottom);
            }
        }

        #endregion
    }

    #endregion

    #region ExpandablePanel

    /// <summary>
    /// A panel with a title bar; collapsed, only the title shows. A click on the title toggles it when
    /// ExpandOnTitleClick is set.
    /// </summary>
    public class ExpandablePanel : PanelEx
    {
        #region Fields

        private readonly Label mTitle = new Label();
        private bool mExpanded = true;
        private int mExpandedHeight;

        #endregion

        public ExpandablePanel()
        {
            mTitle.Dock = DockStyle.Top;
            mTitle.Height = 26;
            mTitle.TextAlign = ContentAlignment.MiddleCenter;
            mTitle.Click += delegate { if (ExpandOnTitleClick) Expanded = !Expanded; };
            Controls.Add(mTitle);
        }

        #region Properties

        public ItemStyle TitleStyle { get; } = new ItemStyle();

        public bool ExpandOnTitleClick { get; set; }

        public string TitleText
        {
            get { return mTitle.Text; }
            set { mTitle.Text = value; }
        }

        /// <summary>Collapsing keeps the height to come back to.</summary>
        public bool Expanded
        {
            get { return mExpanded; }
            set
            {
                if (mExpanded == value)
                {
                    return;
                }
                mExpanded = value;
                if (value)
                {
                    Height = mExpandedHeight;
                }
                else
                {
                    mExpandedHeight = Height;
                    Height = mTitle.Height;
                }
                if (ExpandedChanged != null)
                {
                    ExpandedChanged(this, new ExpandedChangeEventArgs());
                }
            }
        }

        #endregion

        public event ExpandChangeEventHandler ExpandedChanged;

        #region Methods

        /// <summary>The title docks first, so that docked content goes below it.</summary>
        protected override void OnControlAdded(ControlEventArgs e)
        {
            base.OnControlAdded(e);
            mTitle.SendToBack();
        }

        /// <summary>Shows the title style: font, text colour, back colour and alignment.</summary>
        protected override void OnLayout(LayoutEventArgs levent)
        {
            ItemStyle s = TitleStyle;
            if (s.Font != null)
            {
                mTitle.Font = s.Font;
            }
            mTitle.ForeColor = s.ForeColor.Or(ForeColor);
            mTitle.BackColor = s.BackColor1.Or(SystemColors.Control);
            mTitle.TextAlign = s.Alignment == StringAlignment.Near ? ContentAlignment.MiddleLeft
                : s.Alignment == StringAlignment.Far ? ContentAlignment.MiddleRight : ContentAlignment.MiddleCenter;
            mTitle.BorderStyle = s.Border == eBorderType.None ? BorderStyle.None : BorderStyle.FixedSingle;
            base.OnLayout(levent);
        }

        #endregion
    }

    #endregion

    #region Tab control

    /// <summary>The tabs of a tab control.</summary>
    public class TabsCollection : CollectionBase
    {
        private readonly TabControl mOwner;

        internal TabsCollection(TabControl owner)
        {
            mOwner = owner;
        }

        public TabItem this[int index]
        {
            get { return (TabItem)List[index]; }
        }

        public int Add(TabItem tab)
        {
            return List.Add(tab);
        }

        public int IndexOf(TabItem tab)
        {
            return List.IndexOf(tab);
        }

        protected override void OnInsertComplete(int index, object value)
        {
            mOwner.AddTab((TabItem)value);
        }
    }

    /// <summary>A tab: a button on the tab strip that shows its attached panel.</summary>
    public class TabItem : Component
    {
        internal readonly ToolStripButton mButton = new ToolStripButton();

        public TabItem(IContainer container)
        {
            container.Add(this);
        }

        public string Name { get; set; }

        public Control AttachedControl { get; set; }

        public string Text
        {
            get { return mButton.Text; }
            set { mButton.Text = value; }
        }

        public Color BackColor
        {
            get { return mButton.BackColor; }
            set { mButton.BackColor = value; }
        }

        /// <summary>Stored only.</summary>
        public Color BackColor2 { get; set; }
    }

    /// <summary>The panel a tab shows; it fills the tab control below the strip.</summary>
    public class TabControlPanel : PanelEx
    {
        public TabControlPanel()
        {
            Dock = DockStyle.Fill;
        }

        public TabItem TabItem { get; set; }
    }

    /// <summary>A tab control: a strip of tab buttons on top and the selected tab's panel below.</summary>
    public class TabControl : Control, ISupportInitialize
    {
        #region Fields

        private readonly ToolStrip mStrip = new ToolStrip();
        private TabItem mSelectedTab;
        private int mSelectedTabIndex;
        private Size mFixedTabSize;

        #endregion

        public TabControl()
        {
            Tabs = new TabsCollection(this);
            mStrip.Dock = DockStyle.Top;
            mStrip.GripStyle = ToolStripGripStyle.Hidden;
            Controls.Add(mStrip);
        }

        #region Properties

        public TabsCollection Tabs { get; }

        public TabColorScheme ColorScheme { get; } = new TabColorScheme();

        public eTabStripStyle Style { get; set; }

        public eTabLayoutType TabLayoutType { get; set; }

        /// <summary>
        /// Stored only in this stub, so tabs keep their order. In DotNetBar it lets the user drag a
        /// tab to a new place on the strip.
        /// </summary>
        public bool CanReorderTabs { get; set; }

        public int TabScrollRepeatInterval { get; set; }

        public Font SelectedTabFont { get; set; }

        public Size FixedTabSize
        {
            get { return mFixedTabSize; }
            set
            {
                mFixedTabSize = value;
                foreach (TabItem tab in Tabs)
                {
                    SizeButton(tab);
                }
            }
        }

        /// <summary>Selecting a tab shows its panel, hides the others and marks its button.</summary>
        public TabItem SelectedTab
        {
            get { return mSelectedTab; }
            set
            {
                mSelectedTab = value;
                foreach (TabItem tab in Tabs)
                {
                    bool selected = tab == value;
                    tab.mButton.Checked = selected;
                    tab.mButton.Font = selected && SelectedTabFont != null ? SelectedTabFont : Font;
                    if (tab.AttachedControl != null)
                    {
                        tab.AttachedControl.Visible = selected;
                    }
                }
            }
        }

        public int SelectedTabIndex
        {
            get { return mSelectedTab == null ? mSelectedTabIndex : Tabs.IndexOf(mSelectedTab); }
            set
            {
                mSelectedTabIndex = value;
                if (value >= 0 && value < Tabs.Count)
                {
                    SelectedTab = Tabs[value];
                }
            }
        }

        #endregion

        #region Methods

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }

        internal void AddTab(TabItem tab)
        {
            SizeButton(tab);
            tab.mButton.Click += delegate { SelectedTab = tab; };
            mStrip.Items.Add(tab.mButton);
            SelectedTabIndex = mSelectedTab == null ? mSelectedTabIndex : Tabs.IndexOf(mSelectedTab);
        }

        private void SizeButton(TabItem tab)
        {
            tab.mButton.AutoSize = mFixedTabSize.IsEmpty;
            if (!mFixedTabSize.IsEmpty)
            {
                tab.mButton.Size = mFixedTabSize;
            }
        }

        /// <summary>The strip docks first, so that the filling panels go below it.</summary>
        protected override void OnControlAdded(ControlEventArgs e)
        {
            base.OnControlAdded(e);
            mStrip.SendToBack();
        }

        #endregion
    }

    #endregion

    #region LabelX and Office2007Form

    /// <summary>A label.</summary>
    public class LabelX : Label
    {
    }

    /// <summary>A form.</summary>
    public class Office2007Form : Form
    {
    }

    #endregion
}
