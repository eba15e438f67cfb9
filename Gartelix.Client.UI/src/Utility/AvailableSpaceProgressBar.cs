namespace Gartelix.Client.UI.Utility
{
    /// <summary>
    /// Marked not CLS-compliant because the public range and size properties are ulong.
    /// </summary>
    [System.CLSCompliant(false)]
    public class AvailableSpaceProgressBar : System.Windows.Forms.UserControl
    {
        #region Constructors/Destructors
        /// <summary>
        /// A bar with two segments plus tick marks and labels: used space from the left, then the
        /// planned Value beyond it, drawn in the error colour once the total passes Maximum.
        /// </summary>
        public AvailableSpaceProgressBar()
        {
            InitializeComponent();

            // These styles apply to this control itself; the three child panels do the actual
            // drawing in their own Paint handlers.
            this.SetStyle
                (System.Windows.Forms.ControlStyles.UserPaint |
                System.Windows.Forms.ControlStyles.AllPaintingInWmPaint |
                System.Windows.Forms.ControlStyles.DoubleBuffer,
                true);
            // Makes the new styles take effect on a window that may already exist.
            this.UpdateStyles();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // A failure in base teardown is logged through DBG.ERROR instead of escaping Dispose.
            try
            {
                base.Dispose(disposing);
            }
            catch (System.Exception e)
            {
                Tanagra.Utility.DBG.ERROR(e.ToString());
            }
        }
        #endregion

        #region Private Variables

        /// <summary>
        /// These labels are only refreshed by SetMinimum and SetMaximum; assigning Minimum or
        /// Maximum directly leaves the old text on screen.
        /// </summary>
        private string szMinimum = "0";
        private string szMaximum = "0";
        private string szHalf = "0";

        private System.Drawing.Color clrBarColorUsed = System.Drawing.Color.Blue;
        private System.Drawing.Color clrBarColorValue = System.Drawing.Color.LightBlue;
        private System.Drawing.Color clrBarColorValueError = System.Drawing.Color.Red;

        private bool bDrawBorders = true;
        private bool bDrawOutline = true;

        private System.Windows.Forms.Panel PanelBar;
        private System.Windows.Forms.Panel PanelHash;
        private System.Windows.Forms.Panel PanelText;

        /// <summary>
        /// The setters keep iMinimum &lt;= iMaximum. iUsed is clamped into that range only when
        /// Used is assigned; changing Minimum or Maximum later does not re-clamp it.
        /// </summary>
        private ulong iMinimum = 0;
        private ulong iMaximum = 0;
        private ulong iUsed = 0;
        private ulong iValue = 0;

        private System.ComponentModel.Container components = null; // Needed by the Designer
        #endregion

        #region Public Methods
        /// <summary>
        /// Main property for the object to receive the hosting minimum value. Should use SetMinimum when setting the initial value so that the tickmarks are drawn correctly.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public ulong Minimum
        {
            get 
            {
                return iMinimum;
            }
            set 
            {
                // Raising the minimum above the maximum drags the maximum up with it, e.g. max 100
                // and Minimum = 150 gives min 150, max 150.
                if (value > iMaximum)
                    iMaximum = value;
                iMinimum = value;

                PanelBar.Invalidate();
                PanelHash.Invalidate();
                PanelText.Invalidate();
            }
        }
        /// <summary>
        /// Method to set minimum value and to update the visual display of the max value
        /// </summary>
        /// <param name="minimum"></param>
        public void SetMinimum(ulong minimum)
        {
            // The property setter only queues a repaint, so setting the label afterwards still
            // shows the new text on the next paint.
            this.Minimum = minimum;
            this.szMinimum = Tanagra.Utility.Formatter.Instance.BytesToKBMBGB(minimum);
        }

        /// <summary>
        /// Main property for the object to receive the hosting maximum value. Should use SetMaximum when setting the initial value so that the tickmarks are drawn correctly.
        /// </summary>
        public ulong Maximum
        {
            get 
            {
                return iMaximum;
            }
            set 
            {
                // Lowering the maximum below the minimum drags the minimum down with it, e.g. min
                // 50 and Maximum = 20 gives min 20, max 20.
                if (value < iMinimum)
                    iMinimum = value;
                iMaximum = value;

                PanelBar.Invalidate();
                PanelHash.Invalidate();
                PanelText.Invalidate();
            }
        }
        /// <summary>
        /// Method to set maximum value and to update the visual display of the max value and the midpoint value
        /// </summary>
        /// <param name="maximum"></param>
        public void SetMaximum(ulong maximum)
        {
            this.Maximum = maximum;
            this.szMaximum = Tanagra.Utility.Formatter.Instance.BytesToKBMBGB(maximum);
            // The midpoint label uses integer division, e.g. maximum 1001 is labelled from 500.
            this.szHalf = Tanagra.Utility.Formatter.Instance.BytesToKBMBGB(maximum / 2);
        }
        
        /// <summary>
        /// Main property to control how much of the control is already used
        /// </summary>
        public ulong Used
        {
            get 
            {
                return iUsed;
            }
            set 
            {
                // Clamped into the current range, e.g. min 0, max 100, Used = 150 stores 100. Only
                // the bar repaints because ticks and labels do not depend on it.
                if (value < iMinimum)
                    iUsed = iMinimum;
                else if (value > iMaximum)
                    iUsed = iMaximum;
                else
                    iUsed = value;

                PanelBar.Invalidate();
            }
        }

        /// <summary>
        /// Main property to set the value of the used space by the control
        /// </summary>
        public ulong Value
        {
            get 
            {
                return iValue;
            }
            // Value is not clamped to Maximum; letting Used plus Value pass it is what switches
            // the bar to the error colour.
            set 
            {
                if (value < 0)
                    iValue = 0;
                else
                    iValue = value;
                
                PanelBar.Invalidate();
            }
        }

        /// <summary>
        /// Main property to set the color of the Used space portion of the control
        /// </summary>
        public System.Drawing.Color ProgressBarColorUsed
        {
            get 
            {
                return clrBarColorUsed;
            }
            set 
            {
                clrBarColorUsed = value;
                PanelBar.Invalidate();
            }
        }
        /// <summary>
        /// Main property to set the color of the Value space portion of the control
        /// </summary>
        public System.Drawing.Color ProgressBarColorValue
        {
            get 
            {
                return clrBarColorValue;
            }
            set 
            {
                clrBarColorValue = value;
                PanelBar.Invalidate();
            }
        }
        /// <summary>
        /// Main property to set the error color of the Value space portion of the space when it goes outside the Maximum value
        /// </summary>
        public System.Drawing.Color ProgressBarColorValueError
        {
            get 
            {
                return clrBarColorValueError;
            }
            set 
            {
                clrBarColorValueError = value;
                PanelBar.Invalidate();
            }   
        }
        #endregion

        #region Display Properties
        /// <summary>
        /// Internal property to figure out if we are to be in error mode and to spit out the correct color
        /// </summary>
        private System.Drawing.Color CurColor
        {
            get 
            {
                // Error colour when the total passes the maximum, e.g. max 100, used 70, value 40
                // gives 110 > 100.
                System.Drawing.Color curClr = (iValue + iUsed > iMaximum) ? clrBarColorValueError : clrBarColorValue;
                return curClr;
            }
        }

        /// <summary>
        /// Show a border around the display elements
        /// </summary>
        public bool DrawBorders
        {
            get
            {
                return bDrawBorders;
            }
            set
            {
                bDrawBorders = value;
                PanelBar.Invalidate();
                PanelHash.Invalidate();
                PanelText.Invalidate();
            }
        }
        /// <summary>
        /// Show a border around the components of the object
        /// </summary>
        public bool DrawOutline
        {
            get
            {
                return bDrawOutline;
            }
            set
            {
                bDrawOutline = value;
                PanelBar.Invalidate();
                PanelText.Invalidate();
            }
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Does nothing unless DrawBorders is set, so the text outline also needs DrawBorders on as
        /// well as DrawOutline.
        /// </summary>
        private void DrawBorder(System.Drawing.Graphics grfx, System.Windows.Forms.Control control)
        {
            if (!bDrawBorders)
                return;

            // Stock pens are 1 wide; subtracting it keeps the right and bottom lines inside the
            // client area, e.g. width 200 puts the right line at x = 199.
            int lineWidth = (int)System.Drawing.Pens.White.Width;
            //Draw top, left, bottom, right border lines

            grfx.DrawLine(System.Drawing.Pens.DarkGray,
                new System.Drawing.Point(control.ClientRectangle.Left, control.ClientRectangle.Top),
                new System.Drawing.Point(control.ClientRectangle.Width - lineWidth, control.ClientRectangle.Top));

            grfx.DrawLine(System.Drawing.Pens.DarkGray,
            new System.Drawing.Point(control.ClientRectangle.Left, control.ClientRectangle.Top),
            new System.Drawing.Point(control.ClientRectangle.Left, control.ClientRectangle.Height - lineWidth));

            grfx.DrawLine(System.Drawing.Pens.DarkGray,
            new System.Drawing.Point(control.ClientRectangle.Left, control.ClientRectangle.Height - lineWidth),
            new System.Drawing.Point(control.ClientRectangle.Width - lineWidth, control.ClientRectangle.Height - lineWidth));

            grfx.DrawLine(System.Drawing.Pens.DarkGray,
            new System.Drawing.Point(control.ClientRectangle.Width - lineWidth, control.ClientRectangle.Top),
            new System.Drawing.Point(control.ClientRectangle.Width - lineWidth, control.ClientRectangle.Height - lineWidth));
        }

        private void PanelBar_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
        {
            System.Drawing.Graphics grfx = e.Graphics;

            System.Drawing.SolidBrush brushUsed = new System.Drawing.SolidBrush(clrBarColorUsed);

            // Fraction of the range already used, e.g. min 0, max 1000, used 250 gives 0.25, which
            // is 50 px on a 200 px bar. An empty range gives 0.
            float fPer = ((iMaximum - iMinimum) == 0) ? 0 : ((float)(iUsed - iMinimum) / (float)(iMaximum - iMinimum));
            System.Drawing.Rectangle rectUsed = PanelBar.ClientRectangle;
            rectUsed.Width = (int)(rectUsed.Width * fPer);

            grfx.FillRectangle(brushUsed, rectUsed);

            int iPrevPart = rectUsed.Width;

            System.Drawing.SolidBrush brushValue = new System.Drawing.SolidBrush(this.CurColor);
            // Cumulative fraction up to the end of the planned segment, e.g. used 250 plus value
            // 250 gives 0.5, which is 100 px.
            fPer = ((float)(iUsed + iValue - iMinimum) / (float)(iMaximum - iMinimum));

            System.Drawing.Rectangle rectValue = PanelBar.ClientRectangle;
            rectValue.Width = (int)(rectValue.Width * fPer);
            // Shift the segment to start where the used part ended, e.g. 100 px total minus 50 px
            // used leaves a 50 px segment starting at x = 50.
            rectValue.X += iPrevPart;
            rectValue.Width -= iPrevPart;

            //try/catch added in case fPer and/or bar width is so small that you can't see what's being shown so an exception
            //is thrown when trying to paint a rectangle that is too small.
            try
            {
                grfx.FillRectangle(brushValue, rectValue);
            }
            catch
            {
            }

            //draw a border around it
            try
            {
                DrawBorder(grfx, PanelBar);
            }
            catch
            {
            }
        }

        private void PanelHash_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
        {
            // Eight divisions give nine tick lines, including both ends.
            const int Divisions = 8;
            System.Drawing.Graphics grfx = e.Graphics;

            int iWidth;
            int iHeight;
            int j;
            int spot;

            System.Drawing.Rectangle rect = PanelHash.ClientRectangle;

            // Width minus 4 together with the +1 offset keeps the last tick inside the border,
            // e.g. width 204 gives ticks at 1, 26, ... 201.
            iWidth = rect.Width - 4;
            iHeight = PanelHash.ClientRectangle.Height;

            for (j = 0; j < (Divisions + 1); j++)
            {
                // Float division so spacing is not truncated before multiplying, e.g. 100 px gives
                // ticks at 0, 12, 25, 37, 50...
                spot = (int)(j * (iWidth / (float)Divisions));

                grfx.DrawLine(System.Drawing.Pens.Black,
                    new System.Drawing.Point(spot + 1, 2),
                    new System.Drawing.Point(spot + 1, iHeight));
            }
            DrawBorder(grfx, PanelHash);
        }

        /// <summary>
        /// All three labels share one rectangle and differ only in alignment, so they sit under the
        /// left, middle and right ticks.
        /// </summary>
        private void PanelText_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
        {
            System.Drawing.Graphics grfx = e.Graphics;

            System.Drawing.SolidBrush brushFont = new System.Drawing.SolidBrush(System.Drawing.Color.Black);
            System.Drawing.Rectangle rect = PanelText.ClientRectangle;

            System.Drawing.Font font = new System.Drawing.Font("Tahoma", 8);

            System.Drawing.StringFormat format = new System.Drawing.StringFormat();

            // Draw Min
            format.Alignment = System.Drawing.StringAlignment.Near;
            grfx.DrawString(szMinimum, font, brushFont, rect, format);

            // Draw Max
            format.Alignment = System.Drawing.StringAlignment.Far;
            grfx.DrawString(szMaximum, font, brushFont, rect, format);

            // Draw Half
            format.Alignment = System.Drawing.StringAlignment.Center;
            grfx.DrawString(szHalf, font, brushFont, rect, format);

            if (this.bDrawOutline)
            {
                try
                {
                    DrawBorder(grfx, PanelText);
                }
                catch
                {
                }
            }
        }
        #endregion

        #region Component Designer generated code
        // This method is required for Windows Forms designer support.
        // Do not change the method contents inside the source code editor. The Forms designer might
        // not be able to load this method if it was changed manually.
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AvailableSpaceProgressBar));
            this.PanelBar = new System.Windows.Forms.Panel();
            this.PanelHash = new System.Windows.Forms.Panel();
            this.PanelText = new System.Windows.Forms.Panel();
            this.SuspendLayout();
            // 
            // PanelBar
            // 

            resources.ApplyResources(this.PanelBar, "PanelBar");
            this.PanelBar.Name = "PanelBar";
            this.PanelBar.Paint += new System.Windows.Forms.PaintEventHandler(this.PanelBar_Paint);
            // 
            // PanelHash
            // 

            resources.ApplyResources(this.PanelHash, "PanelHash");
            this.PanelHash.Name = "PanelHash";
            this.PanelHash.Paint += new System.Windows.Forms.PaintEventHandler(this.PanelHash_Paint);
            // 
            // PanelText
            // 

            resources.ApplyResources(this.PanelText, "PanelText");
            this.PanelText.Name = "PanelText";
            this.PanelText.Paint += new System.Windows.Forms.PaintEventHandler(this.PanelText_Paint);
            // 
            // AvailableSpaceProgressBar
            // 
            this.Controls.Add(this.PanelText);
            this.Controls.Add(this.PanelHash);
            this.Controls.Add(this.PanelBar);

            this.Name = "AvailableSpaceProgressBar";

            resources.ApplyResources(this, "$this");
            this.Resize += new System.EventHandler(this.AvailableSpaceProgressBar_Resize);
            this.SizeChanged += new System.EventHandler(this.AvailableSpaceProgressBar_SizeChanged);
            this.ResumeLayout(false);
        }
        #endregion

        /// <summary>
        /// Every drawn width is proportional to the panel size, so any size change repaints all
        /// three panels.
        /// </summary>
        private void AvailableSpaceProgressBar_Resize(object sender, System.EventArgs e)
        {
            PanelBar.Invalidate();
            PanelHash.Invalidate();
            PanelText.Invalidate();
        }

        private void AvailableSpaceProgressBar_SizeChanged(object sender, System.EventArgs e)
        {
            PanelBar.Invalidate();
            PanelHash.Invalidate();
            PanelText.Invalidate();
        }
    }
}
