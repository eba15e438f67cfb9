// Stand-in for DevComponents.DotNetBar (a commercial WinForms control set): ComboBoxEx, TextBoxX, ProgressBarX and ComboItem over the WinForms controls.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevComponents.DotNetBar.Controls
{
    #region ComboBoxEx

    /// <summary>A combo box; when owner-drawn it draws its items' text itself.</summary>
    public class ComboBoxEx : ComboBox
    {
        /// <summary>Stored only.</summary>
        public Color FocusHighlightColor { get; set; }

        public eDotNetBarStyle Style { get; set; }

        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            e.DrawBackground();
            if (e.Index >= 0)
            {
                TextRenderer.DrawText(e.Graphics, GetItemText(Items[e.Index]), e.Font, e.Bounds, e.ForeColor, TextFormatFlags.VerticalCenter | TextFormatFlags.Left);
            }
            e.DrawFocusRectangle();
            base.OnDrawItem(e);
        }
    }

    #endregion

    #region TextBoxX

    /// <summary>Settings of a button inside a TextBoxX: a small clickable label docked at its right.</summary>
    public class InputButtonSettings
    {
        internal readonly Label mButton = new Label();

        internal InputButtonSettings()
        {
            mButton.Dock = DockStyle.Right;
            mButton.TextAlign = ContentAlignment.MiddleCenter;
            mButton.BackColor = SystemColors.Control;
            mButton.Cursor = Cursors.Default;
            mButton.Visible = false;
        }

        public Image Image
        {
            get { return mButton.Image; }
            set { mButton.Image = value; Fit(); }
        }

        public string Text
        {
            get { return mButton.Text; }
            set { mButton.Text = value; Fit(); }
        }

        public bool Visible
        {
            get { return mButton.Visible; }
            set { mButton.Visible = value; }
        }

        /// <summary>Makes the button as wide as its image or text.</summary>
        private void Fit()
        {
            int imageWidth = mButton.Image == null ? 0 : mButton.Image.Width;
            mButton.Width = Math.Max(imageWidth, TextRenderer.MeasureText(mButton.Text, mButton.Font).Width) + 8;
        }
    }

    /// <summary>A text box with up to two buttons inside it, each raising its own click event.</summary>
    public class TextBoxX : TextBox
    {
        public TextBoxX()
        {
            ButtonCustom.mButton.Click += delegate { if (ButtonCustomClick != null) ButtonCustomClick(this, EventArgs.Empty); };
            ButtonCustom2.mButton.Click += delegate { if (ButtonCustom2Click != null) ButtonCustom2Click(this, EventArgs.Empty); };
            Controls.Add(ButtonCustom.mButton);
            Controls.Add(ButtonCustom2.mButton);
        }

        /// <summary>Stored only.</summary>
        public ElementStyle Border { get; } = new ElementStyle();

        public InputButtonSettings ButtonCustom { get; } = new InputButtonSettings();

        public InputButtonSettings ButtonCustom2 { get; } = new InputButtonSettings();

        public event EventHandler ButtonCustomClick;

        public event EventHandler ButtonCustom2Click;
    }

    #endregion

    #region ProgressBarX

    /// <summary>A progress bar whose chunk colour is its fore colour.</summary>
    public class ProgressBarX : ProgressBar
    {
        public Color ChunkColor
        {
            get { return ForeColor; }
            set { ForeColor = value; }
        }

        /// <summary>Stored only.</summary>
        public Color ChunkColor2 { get; set; }

        public new eDotNetBarStyle Style { get; set; }
    }

    #endregion
}

namespace DevComponents.Editors
{
    /// <summary>An item of a combo box; shows its text.</summary>
    public class ComboItem : Component
    {
        public string Text { get; set; }

        public override string ToString()
        {
            return Text;
        }
    }
}
