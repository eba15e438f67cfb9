// Stand-in for DevComponents.DotNetBar (a commercial WinForms control set): menu and panel items, shown through ToolStrip items.
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevComponents.DotNetBar
{
    #region SubItemsCollection

    /// <summary>
    /// The items of a bar, an item panel or a parent item. Tells its owner after every change so that the
    /// owner can show the items again.
    /// </summary>
    public class SubItemsCollection : CollectionBase
    {
        private readonly Action mChanged;

        internal SubItemsCollection(Action changed)
        {
            mChanged = changed;
        }

        public BaseItem this[int index]
        {
            get { return (BaseItem)List[index]; }
        }

        public int Add(BaseItem item)
        {
            return List.Add(item);
        }

        public void AddRange(BaseItem[] items)
        {
            foreach (BaseItem item in items)
            {
                List.Add(item);
            }
        }

        public void Remove(BaseItem item)
        {
            List.Remove(item);
        }

        protected override void OnInsertComplete(int index, object value)
        {
            ((BaseItem)value).mOwner = this;
            mChanged();
        }

        protected override void OnRemoveComplete(int index, object value)
        {
            ((BaseItem)value).mOwner = null;
            mChanged();
        }

        protected override void OnClear()
        {
            foreach (BaseItem item in List)
            {
                item.mOwner = null;
            }
        }

        protected override void OnClearComplete()
        {
            mChanged();
        }
    }

    #endregion

    #region BaseItem

    /// <summary>
    /// An item of a bar or item panel. It is shown by a ToolStrip item that its host asks for: a menu item
    /// (whose drop-down holds the sub-items) on a bar, a button on an item panel.
    /// </summary>
    public class BaseItem : Component
    {
        #region Fields

        internal SubItemsCollection mOwner;
        protected ToolStripItem mToolItem;
        private string mText = string.Empty;
        private bool mVisible = true;
        private bool mShowSubItems = true;

        #endregion

        public BaseItem()
        {
            SubItems = new SubItemsCollection(Apply);
        }

        #region Properties

        public string Name { get; set; }

        public string GlobalName { get; set; }

        public bool ThemeAware { get; set; }

        public SubItemsCollection SubItems { get; }

        public string Text
        {
            get { return mText; }
            set { mText = value ?? string.Empty; Apply(); }
        }

        public bool Visible
        {
            get { return mVisible; }
            set { mVisible = value; Apply(); }
        }

        /// <summary>Whether a click opens the sub-items; when false the item only raises Click.</summary>
        public bool ShowSubItems
        {
            get { return mShowSubItems; }
            set { mShowSubItems = value; Apply(); }
        }

        #endregion

        public event EventHandler Click;

        #region Methods

        /// <summary>The ToolStrip item that shows this item, made on first use: a menu item or a button.</summary>
        internal virtual ToolStripItem GetToolItem(bool menu)
        {
            if (mToolItem == null)
            {
                mToolItem = menu ? (ToolStripItem)new ToolStripMenuItem() : new ToolStripButton();
                mToolItem.DisplayStyle = ToolStripItemDisplayStyle.ImageAndText;
                mToolItem.Click += delegate { OnClick(EventArgs.Empty); };
                Apply();
            }
            return mToolItem;
        }

        /// <summary>Shows the item's state on its ToolStrip item, if it has one yet.</summary>
        protected virtual void Apply()
        {
            if (mToolItem == null)
            {
                return;
            }
            mToolItem.Name = Name;
            mToolItem.Text = mText;
            mToolItem.Available = mVisible;
            ToolStripMenuItem menuItem = mToolItem as ToolStripMenuItem;
            if (menuItem != null)
            {
                menuItem.DropDownItems.Clear();
                if (mShowSubItems)
                {
                    foreach (BaseItem item in SubItems)
                    {
                        menuItem.DropDownItems.Add(item.GetToolItem(true));
                    }
                }
            }
        }

        protected virtual void OnClick(EventArgs e)
        {
            if (Click != null)
            {
                Click(this, e);
            }
        }

        #endregion
    }

    #endregion

    #region ButtonItem

    /// <summary>A button or menu item with image, check state and option group.</summary>
    public class ButtonItem : BaseItem
    {
        #region Fields

        private Image mImage;
        private bool mChecked;
        private Color mForeColor = Color.Empty;

        #endregion

        public ButtonItem()
        {
        }

        public ButtonItem(string name, string text)
        {
            Name = name;
            Text = text;
        }

        #region Properties

        public eButtonStyle ButtonStyle { get; set; }

        public eImagePosition ImagePosition { get; set; }

        public int ImagePaddingHorizontal { get; set; }

        public ePersonalizedMenus PersonalizedMenus { get; set; }

        public Cursor Cursor { get; set; }

        /// <summary>Items of one option group are checked one at a time; clicking one checks it.</summary>
        public string OptionGroup { get; set; }

        /// <summary>Text colour while the mouse is over the item.</summary>
        public Color HotForeColor { get; set; } = Color.Empty;

        public Color ForeColor
        {
            get { return mForeColor; }
            set { mForeColor = value; Apply(); }
        }

        public Image Image
        {
            get { return mImage; }
            set { mImage = value; Apply(); }
        }

        /// <summary>Checking an item of an option group unchecks the others of that group.</summary>
        public bool Checked
        {
            get { return mChecked; }
            set
            {
                if (mChecked == value)
                {
                    return;
                }
                mChecked = value;
                if (value && !string.IsNullOrEmpty(OptionGroup) && mOwner != null)
                {
                    foreach (BaseItem item in mOwner)
                    {
                        ButtonItem other = item as ButtonItem;
                        if (other != null && other != this && other.OptionGroup == OptionGroup)
                        {
                            other.Checked = false;
                        }
                    }
                }
                Apply();
                if (CheckedChanged != null)
                {
                    CheckedChanged(this, EventArgs.Empty);
                }
            }
        }

        #endregion

        public event EventHandler CheckedChanged;

        #region Methods

        /// <summary>Also shows the hot text colour while the mouse is over the item.</summary>
        internal override ToolStripItem GetToolItem(bool menu)
        {
            bool made = mToolItem == null;
            ToolStripItem toolItem = base.GetToolItem(menu);
            if (made)
            {
                toolItem.MouseEnter += delegate { if (!HotForeColor.IsEmpty) toolItem.ForeColor = HotForeColor; };
                toolItem.MouseLeave += delegate { toolItem.ForeColor = mForeColor; };
            }
            return toolItem;
        }

        protected override void Apply()
        {
            base.Apply();
            if (mToolItem == null)
            {
                return;
            }
            mToolItem.Image = mImage;
            mToolItem.ForeColor = mForeColor;
            ToolStripMenuItem menuItem = mToolItem as ToolStripMenuItem;
            if (menuItem != null)
            {
                menuItem.Checked = mChecked;
            }
            ToolStripButton button = mToolItem as ToolStripButton;
            if (button != null)
            {
                button.Checked = mChecked;
            }
        }

        protected override void OnClick(EventArgs e)
        {
            if (!string.IsNullOrEmpty(OptionGroup))
            {
                Checked = true;
            }
            base.OnClick(e);
        }

        #endregion
    }

    #endregion
}
