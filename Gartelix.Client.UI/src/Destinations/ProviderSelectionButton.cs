/*
 * A clickable tile that shows one provider's picture and label and can be shown as selected. The
 * constructor first builds the two child controls from the control's resources. It then picks the
 * highlight image: the branding image for the destination-selection highlight if there is one, or
 * otherwise an image from the shared form-strings resources. Setting IsSelected swaps the tile's
 * background between that highlight and no image, so the owner only toggles the flag to mark a
 * choice.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Tanagra.Utility;

namespace Gartelix.Client.UI.Destinations
{
	public class ProviderSelectionButton : UserControl
	{
		public PictureBox ProviderImage;
		public Label ProviderLabel;
		

		private Container components = null;
		private bool mIsSelected = false;
		private Image mHighlightImage = null;
		
		public bool IsSelected
		{
			get { return mIsSelected; }
			// The highlight was fixed once in the constructor, so changing the branding afterwards
			// does not affect an existing tile.
			set
			{
				mIsSelected = value;
				BackgroundImage = mIsSelected ? mHighlightImage : null;
			}
		}

		

		#region Windows.Form / UserControl Code
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ProviderSelectionButton));
			this.ProviderImage = new System.Windows.Forms.PictureBox();
			this.ProviderLabel = new System.Windows.Forms.Label();
			((System.ComponentModel.ISupportInitialize)(this.ProviderImage)).BeginInit();
			this.SuspendLayout();
			// 
			// ProviderImage
			// 
			this.ProviderImage.BackColor = System.Drawing.Color.Transparent;
			resources.ApplyResources(this.ProviderImage, "ProviderImage");
			this.ProviderImage.Name = "ProviderImage";
			this.ProviderImage.TabStop = false;
			// 
			// ProviderLabel
			// 
			this.ProviderLabel.BackColor = System.Drawing.Color.Transparent;
			resources.ApplyResources(this.ProviderLabel, "ProviderLabel");
			this.ProviderLabel.Name = "ProviderLabel";
			// 
			// ProviderSelectionButton
			// 
			this.Controls.Add(this.ProviderLabel);
			this.Controls.Add(this.ProviderImage);
			this.Name = "ProviderSelectionButton";
			resources.ApplyResources(this, "$this");
			((System.ComponentModel.ISupportInitialize)(this.ProviderImage)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Field initializers run before the constructor body, so this manager is ready when
		/// DoBranding reads the fallback image.
		/// </summary>
		System.Resources.ResourceManager resourcesFormStrings = new System.Resources.ResourceManager("Gartelix.Client.UI.FormStrings", System.Reflection.Assembly.GetExecutingAssembly());
		public ProviderSelectionButton()
		{
			InitializeComponent();

			DoBranding();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
		#region Form Specific Code
		private void DoBranding()
		{
			Branding b = Branding.Instance;
			Image img = b.GetImage(Branding.ImageType.SelectDestinationHighlight);
			if (img != null)
			{
				mHighlightImage = img;
				return;
			}
			else
				mHighlightImage = (Image)resourcesFormStrings.GetObject("SelectedProviderHighlight.Image");
		}
		#endregion
	}
}
