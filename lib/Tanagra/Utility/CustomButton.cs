using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Tanagra.Utility
{
    /// <summary>
    /// A button drawn from four state images (normal, hover, pressed, disabled) with its text on
    /// top, optionally with rounded corners and the elevation shield. Without an image for the
    /// state it draws as a plain button.
    /// </summary>
    public class CustomButton : Button
    {
        #region Enums

        /// <summary>
        /// Branded looks of a button; SetButtonStyle takes the images
        /// &lt;Style&gt;_Normal, _Hover, _Click and _Disable from the Images of Branding.xml.
        /// Spellings of one look are aliases.
        /// </summary>
        public enum ButtonStyle
        {
            Default, Normal = Default, NormalDefault = Default, STANDARD_STYLE = Default,
            OK, OKButton = OK, Style_OK = OK, ButtonStyleSystemOK = OK,
            CancelButton, ButtonStyleCancel = CancelButton, CancelCancelStyle = CancelButton, Style_OKCancel_Cancel = CancelButton,
            Primary, PrimaryButton = Primary,
            Secondary, SecondaryButton = Secondary,
            Blue, BLUE = Blue,
            BROWSE, FOLDER_BROWSE, Average, BIG, BackStyle, BitmapButton, BrightGreen, Continue, ImageAndText,
            Left, Right, Mini, Navigation, NextNextStyle, SHORT_THIN_STYLE, Style1, Style2, ThreeImage,
            WizardBackForward, WizardNextFinish, _3DShadow
        }

        #endregion

        #region Members

        private bool mHover = false;
        private bool mPressed = false;
        private bool mShieldIcon = false;
        private int mCornerRadius = 0;

        #endregion

        #region Properties

        public Image NormalImage { get; set; }
        public Image HoverImage { get; set; }
        public Image ClickImage { get; set; }
        public Image DisableImage { get; set; }

        /// <summary>
        /// Radius of the rounded corners in pixels; 0 gives square corners.
        /// </summary>
        [DefaultValue(0)]
        public int CornerRadius
        {
            get { return mCornerRadius; }
            set { mCornerRadius = value; UpdateRegion(); Invalidate(); }
        }

        /// <summary>
        /// Draws the shield that tells the action needs administrator rights.
        /// </summary>
        [DefaultValue(false)]
        public bool ShieldIcon
        {
            get { return mShieldIcon; }
            set { mShieldIcon = value; Invalidate(); }
        }

        #endregion

        #region Style

        /// <summary>
        /// Applies the branded images of a style; images the brand lacks stay as they are.
        /// </summary>
        public void SetButtonStyle(ButtonStyle style)
        {
            Branding b = Branding.Instance;
            NormalImage = b.FindImage(style, "_Normal") ?? NormalImage;
            HoverImage = b.FindImage(style, "_Hover") ?? HoverImage;
            ClickImage = b.FindImage(style, "_Click") ?? ClickImage;
            DisableImage = b.FindImage(style, "_Disable") ?? DisableImage;
            Invalidate();
        }

        public void SetFont(Font font)
        {
            Font = font;
        }

        #endregion

        #region Painting

        protected override void OnMouseEnter(EventArgs e) { mHover = true; Invalidate(); base.OnMouseEnter(e); }
        protected override void OnMouseLeave(EventArgs e) { mHover = false; mPressed = false; Invalidate(); base.OnMouseLeave(e); }
        protected override void OnMouseDown(MouseEventArgs e) { mPressed = true; Invalidate(); base.OnMouseDown(e); }
        protected override void OnMouseUp(MouseEventArgs e) { mPressed = false; Invalidate(); base.OnMouseUp(e); }
        protected override void OnSizeChanged(EventArgs e) { base.OnSizeChanged(e); UpdateRegion(); }

        protected override void OnPaint(PaintEventArgs e)
        {
            Image img = !Enabled ? DisableImage : mPressed ? ClickImage : mHover ? HoverImage : NormalImage;
            img = img ?? NormalImage;
            if (img == null)
            {
                base.OnPaint(e);
            }
            else
            {
                // A transparent parent shows the colour of the first opaque control behind it.
                Control back = Parent;
                while (back != null && back.BackColor.A < 255)
                {
                    back = back.Parent;
                }
                if (back != null)
                {
                    e.Graphics.Clear(back.BackColor);
                }
                e.Graphics.DrawImage(img, ClientRectangle);
                TextRenderer.DrawText(e.Graphics, Text, Font, ClientRectangle, Enabled ? ForeColor : SystemColors.GrayText,
                                      TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.WordBreak);
            }
            if (mShieldIcon)
            {
                int size = Math.Min(16, Height - 4);
                e.Graphics.DrawIcon(SystemIcons.Shield, new Rectangle(4, (Height - size) / 2, size, size));
            }
        }

        private void UpdateRegion()
        {
            if (mCornerRadius <= 0 || Width <= 0 || Height <= 0)
            {
                Region = null;
                return;
            }
            int d = Math.Min(mCornerRadius * 2, Math.Min(Width, Height));
            GraphicsPath path = new GraphicsPath();
            path.AddArc(0, 0, d, d, 180, 90);
            path.AddArc(Width - d, 0, d, d, 270, 90);
            path.AddArc(Width - d, Height - d, d, d, 0, 90);
            path.AddArc(0, Height - d, d, d, 90, 90);
            path.CloseFigure();
            Region = new Region(path);
        }

        #endregion
    }
}
