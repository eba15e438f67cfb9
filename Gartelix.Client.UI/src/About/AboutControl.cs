using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using Tanagra.Utility;

namespace Gartelix.Client.UI.About
{
   /// <summary>
   /// Summary description for AboutControl.
   /// </summary>
   public class AboutControl : UserControl
   {

      private System.ComponentModel.IContainer components;

      /// <summary>
      /// Static, so every instance shares it, and each construction overwrites it with that
      /// instance's Name, which InitializeComponent sets to "AboutControl".
      /// </summary>
      public static string CtrlKey = string.Empty;

       public delegate void AboutControlExitHandler();

       /// <summary>
       /// Subscriptions go into mExitClicked, and handlers get no sender or arguments.
       /// </summary>
       public event AboutControlExitHandler ExitClicked
       {
           add { mExitClicked += value; }
           remove { mExitClicked -= value; }
       }

       private PictureBox mPoweredByGartelixPic;
       private Label mConfigID;
       private Label mVersion;
       private Label mCopyright;
       private Label mProductName;
       private CustomButton mOKBtn;
       private PictureBox mLogoPic;
       private AboutControlExitHandler mExitClicked = null;

      public AboutControl()
         : base()
      {

         //
         // Required for Windows.Forms Class Composition Designer support
         //
         InitializeComponent();
         // DoBranding must follow InitializeComponent because it writes to the labels and pictures
         // created there.
         DoBranding();

            
         mVersion.Text = string.Format(FormStrings.AboutMessageVersion_Text, 
            VersionInfo.GetBuildVersion());
         // A freshly generated GUID string is passed as the fallback value for the "AnonymousID"
         // registry entry.
         string sConfig = (string)RegistryConfigInfo.Instance.GetValue("AnonymousID", Guid.NewGuid().ToString());
         mConfigID.Text = string.Format(FormStrings.AboutMessageConfigId_Text, sConfig);

         CtrlKey = this.Name.ToString();

      }

      private void mOKBtn_Click( object sender, EventArgs e )
      {
         // With no subscribers, clicking OK does nothing inside this control.
         if ( mExitClicked != null )
         {
            mExitClicked();
         }
      }

      private void DoBranding()
      {
         Branding b = Branding.Instance;

         b.SetFont(this);

         b.SetRegularTextColor( mProductName);
         b.SetRegularTextColor( mCopyright);
         b.SetRegularTextColor( mVersion);
         b.SetRegularTextColor( mConfigID);
         
         // The exact string "Sync" selects the sync logo and titles; any other product type uses
         // the default logo and the product name plus edition.
         if (ConfigManager.Instance.ProductType == "Sync")
         {
             b.SetImage(mLogoPic, Branding.ImageType.WindowSyncLogo);
         }
         else
         {
             b.SetImage(mLogoPic);
         }

         b.SetImage(mPoweredByGartelixPic, Branding.ImageType.AboutPoweredByGARTELIX);

         if (ConfigManager.Instance.ProductType == "Sync")
         {
             // The chained assignment sets both the control's Text and the label's first line,
             // then the second name is appended after a newline so the label shows two lines.
             Text = mProductName.Text = b.GetName(Branding.NameType.WindowSyncTitleCloud);
             mProductName.Text += "\n" +  b.GetName(Branding.NameType.WindowSyncTitleSearch);
         }
         else
         {
             Text = mProductName.Text = b.GetName(Branding.NameType.ProductName);
             mProductName.Text += "\n" + b.GetName(Branding.NameType.ProductNameEditionMcom);
         }

         mCopyright.Text = b.GetName(Branding.NameType.AboutCopyright);

         // Set the background image of the about window
         b.SetImage(this, Branding.ImageType.AboutBackground);

         // Set the okay button style
         mOKBtn.SetButtonStyle(CustomButton.ButtonStyle.ButtonStyleCancel);
      }

      /// <summary>
      /// Clean up any resources being used.
      /// </summary>
      protected override void Dispose( bool disposing )
      {
         if ( disposing )
         {
            if ( components != null )
            {
               components.Dispose();
            }
         }
         base.Dispose( disposing );
      }


      #region Component Designer generated code
      /// <summary>
      /// Required method for Designer support - do not modify
      /// the contents of this method with the code editor.
      /// </summary>
       private void InitializeComponent()
       {
           System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AboutControl));
           this.mPoweredByGartelixPic = new System.Windows.Forms.PictureBox();
           this.mConfigID = new System.Windows.Forms.Label();
           this.mVersion = new System.Windows.Forms.Label();
           this.mCopyright = new System.Windows.Forms.Label();
           this.mProductName = new System.Windows.Forms.Label();
           this.mOKBtn = new Tanagra.Utility.CustomButton();
           this.mLogoPic = new System.Windows.Forms.PictureBox();
           ((System.ComponentModel.ISupportInitialize)(this.mPoweredByGartelixPic)).BeginInit();
           ((System.ComponentModel.ISupportInitialize)(this.mLogoPic)).BeginInit();
           this.SuspendLayout();
           // 
           // mPoweredByGartelixPic
           // 
           resources.ApplyResources(this.mPoweredByGartelixPic, "mPoweredByGartelixPic");
           this.mPoweredByGartelixPic.BackColor = System.Drawing.Color.Transparent;
           this.mPoweredByGartelixPic.Name = "mPoweredByGartelixPic";
           this.mPoweredByGartelixPic.TabStop = false;
           // 
           // mConfigID
           // 
           this.mConfigID.BackColor = System.Drawing.Color.Transparent;
           resources.ApplyResources(this.mConfigID, "mConfigID");
           this.mConfigID.Name = "mConfigID";
           // 
           // mVersion
           // 
           this.mVersion.BackColor = System.Drawing.Color.Transparent;
           resources.ApplyResources(this.mVersion, "mVersion");
           this.mVersion.Name = "mVersion";
           // 
           // mCopyright
           // 
           this.mCopyright.BackColor = System.Drawing.Color.Transparent;
           resources.ApplyResources(this.mCopyright, "mCopyright");
           this.mCopyright.Name = "mCopyright";
           // 
           // mProductName
           // 
           this.mProductName.BackColor = System.Drawing.Color.Transparent;
           resources.ApplyResources(this.mProductName, "mProductName");
           this.mProductName.Name = "mProductName";
           // 
           // mOKBtn
           // 
           resources.ApplyResources(this.mOKBtn, "mOKBtn");
           this.mOKBtn.BackColor = System.Drawing.Color.Transparent;
           this.mOKBtn.ClickImage = ((System.Drawing.Image)(resources.GetObject("mOKBtn.ClickImage")));
           this.mOKBtn.CornerRadius = 0;
           this.mOKBtn.Cursor = System.Windows.Forms.Cursors.Hand;
           this.mOKBtn.DialogResult = System.Windows.Forms.DialogResult.Cancel;
           this.mOKBtn.DisableImage = ((System.Drawing.Image)(resources.GetObject("mOKBtn.DisableImage")));
           this.mOKBtn.ForeColor = System.Drawing.Color.Black;
           this.mOKBtn.HoverImage = ((System.Drawing.Image)(resources.GetObject("mOKBtn.HoverImage")));
           this.mOKBtn.Name = "mOKBtn";
           this.mOKBtn.NormalImage = ((System.Drawing.Image)(resources.GetObject("mOKBtn.NormalImage")));
           this.mOKBtn.ShieldIcon = false;
           this.mOKBtn.Click += new System.EventHandler(this.mOKBtn_Click);
           // 
           // mLogoPic
           // 
           this.mLogoPic.BackColor = System.Drawing.Color.Transparent;
           this.mLogoPic.Image = Gartelix.Client.UI.FormStrings.splash_logo;
           resources.ApplyResources(this.mLogoPic, "mLogoPic");
           this.mLogoPic.Name = "mLogoPic";
           this.mLogoPic.TabStop = false;
           // 
           // AboutControl
           // 
           resources.ApplyResources(this, "$this");
           this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
           this.BackColor = System.Drawing.Color.WhiteSmoke;
           this.Controls.Add(this.mLogoPic);
           this.Controls.Add(this.mPoweredByGartelixPic);
           this.Controls.Add(this.mConfigID);
           this.Controls.Add(this.mVersion);
           this.Controls.Add(this.mCopyright);
           this.Controls.Add(this.mProductName);
           this.Controls.Add(this.mOKBtn);
           this.Name = "AboutControl";
           ((System.ComponentModel.ISupportInitialize)(this.mPoweredByGartelixPic)).EndInit();
           ((System.ComponentModel.ISupportInitialize)(this.mLogoPic)).EndInit();
           this.ResumeLayout(false);
           this.PerformLayout();

       }
       #endregion
   }
}
