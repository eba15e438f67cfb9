/*
 * Shows a bordered drop target with an image and a label side by side, with AllowDrop on. On Load
 * the pair is centred across the control's width with a 5-pixel gap, and each is centred
 * vertically.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Gartelix.Client.UI.Configuration
{
    public class DragAndDropCtrl : UserControl
    {
        public DragAndDropCtrl()
        {
            InitializeComponent();
        }

        private void DragAndDropCtrl_Load(object sender, EventArgs e)
        {
            // Example: width 300, image 32 wide, label 100 wide gives X = (300 - 137) / 2 = 81;
            // with height 100 and image 32 high, Y = 34.
            mDragDropImage.Location = new Point(((this.Width - (mDragDropImage.Width + mDragDropLabel.Width + 5)) / 2), ((this.Height - mDragDropImage.Height) / 2));
            // The label starts 5 pixels past the image's right edge, matching the gap in the width
            // sum above; with the numbers above, X = 118.
            mDragDropLabel.Location = new Point(mDragDropImage.Location.X + mDragDropImage.Width + 5, (this.Height / 2) - (mDragDropLabel.Height / 2));
        }

        #region Generated component designer code
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DragAndDropCtrl));
            this.mDragDropLabel = new System.Windows.Forms.Label();
            this.mDragDropImage = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.mDragDropImage)).BeginInit();
            this.SuspendLayout();
            // 
            // mDragDropLabel
            // 
            resources.ApplyResources(this.mDragDropLabel, "mDragDropLabel");
            this.mDragDropLabel.ForeColor = System.Drawing.Color.FromArgb(119, 119, 119);
            this.mDragDropLabel.Name = "mDragDropLabel";
            // 
            // mDragDropImage
            // 
            this.mDragDropImage.Image = FormStrings.dragndropfolder;
            resources.ApplyResources(this.mDragDropImage, "mDragDropImage");
            this.mDragDropImage.Name = "mDragDropImage";
            this.mDragDropImage.TabStop = false;
            // 
            // DragAndDropCtrl
            // 
            this.AllowDrop = true;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(240, 250, 255);
            this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Controls.Add(this.mDragDropImage);
            this.Controls.Add(this.mDragDropLabel);
            this.DoubleBuffered = true;
            this.Name = "DragAndDropCtrl";
            this.Load += new System.EventHandler(this.DragAndDropCtrl_Load);
            ((System.ComponentModel.ISupportInitialize)(this.mDragDropImage)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private Label mDragDropLabel;
        private PictureBox mDragDropImage;
        #endregion
    }
}
