/*
 * Shows a message panel with a back button: ShowInfo shows or hides it, and ShowOutOfSpaceInfo
 * fills the message with a byte size and shows it. Both work from any thread by running their UI
 * changes through Invoke when the caller is not on the control's thread. The first ShowInfo(true)
 * fills the label's format placeholder with the service display name, and the back button raises
 * backBtnClicked.
 */
using System;
using System.Windows.Forms;
using Tanagra.Utility;

namespace Gartelix.Client.UI.OnlinePlusControls
{
	public partial class InformationCtrl : UserControl
	{
		#region consts
		#endregion

		#region events
		public event backButtonHandler backBtnClicked;
		#endregion

		#region member variables
		/// <summary>
		/// Set after the first DoBranding so that the label's format string is filled only once; a
		/// second pass would format text whose placeholder is already used.
		/// </summary>
		bool mBranded = false;
		#endregion

		public InformationCtrl()
		{
			InitializeComponent();
			// Lets the designer's transparent BackColor and background image show the parent
			// behind this control.
			SetStyle(ControlStyles.SupportsTransparentBackColor,true);
		}

		void DoBranding()
		{
			Branding b = Branding.Instance;
			b.SetFont(this);

			mBackBtn.SetButtonStyle(CustomButton.ButtonStyle.BackStyle);

			//online service name
			string serviceName = b.GetName(Branding.NameType.ServiceDisplay);
			// The label's own text is the format string, so a resource text like "Welcome to {0}"
			// gets the branded service name in place of {0}.
			mDescLabel.Text = string.Format(mDescLabel.Text, serviceName);
		}

		/// <summary>
		/// msg is a format string whose {0} receives the size from Formatter; for example, "Need
		/// {0} free" becomes that sentence with the converted size.
		/// </summary>
		public void ShowOutOfSpaceInfo( ulong size, String msg )
		{
			// put the size in kb/mb/gb into the label
			System.Windows.Forms.MethodInvoker mi = null;
			// Any exception, from Invoke, formatting or the UI calls, is caught and dropped, so
			// the caller never learns whether the panel was shown.
			try
			{
				if (InvokeRequired)
				{
					if (mi == null)
					{
						mi = delegate
						{
							//set the label, size
							mDescLabel.Text = string.Format(msg,
                                Formatter.Instance.BytesToKBMBGB(size));

							// Show the info
							// Topmost.
							Visible = true;
							BringToFront();
						};
					}
					// Invoke blocks until the delegate has run on the UI thread, so the label and
					// visibility are set before this method returns.
					Invoke(mi);
				}
				else
				{
					mDescLabel.Text = string.Format(msg,
                        Formatter.Instance.BytesToKBMBGB(size));
					Visible = true;
					BringToFront();
				}
			}
			catch{}

		}
		public void ShowInfo(bool bShow)
		{
			System.Windows.Forms.MethodInvoker mi = null;
			try
			{
				if( InvokeRequired )
				{
					if( mi == null )
					{
						mi = delegate
						{
							if( bShow )
							{
								// Do any unlocalized branding.
								// we only need to do it
								// the first time.
								if (!mBranded)
								{
									DoBranding();
									mBranded = true;
								}

								BringToFront();
							}
							else
								SendToBack();
							
							// Visible is set after the z-order change, so hiding sends the panel
							// behind its siblings first.
							Visible = bShow;
						};
					}
					Invoke( mi );
				}
				else
				{
					if( bShow )
					{
						// Do any unlocalized branding.
						// we only need to do it
						// the first time.
                        if (!mBranded)
                        {
                        	DoBranding();
							mBranded = true;
                        }

						BringToFront();
					}
					else
						SendToBack();
					Visible = bShow;
				}
			}
			catch{}
		}

		private void mBackBtn_Click( object sender, EventArgs e )
		{
			// Raised with no arguments; nothing happens when no handler is attached.
			if( backBtnClicked != null )
				backBtnClicked();
		}
	}
}
