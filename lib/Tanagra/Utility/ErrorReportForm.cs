using System;
using System.Drawing;
using System.Windows.Forms;

namespace Tanagra.Utility
{
    /// <summary>
    /// Tells the user the program hit an error and asks whether to send a report, with a box to
    /// describe what was being done. OK means send; the text goes to Report.Description.
    /// </summary>
    public class ErrorReportForm : Form
    {
        #region Members

        private readonly TextBox mDescription = new TextBox();

        #endregion

        #region Constructor

        public ErrorReportForm(Exception exception)
        {
            Report = new ErrorReport(exception);
            string product = Branding.Instance.GetName(Branding.NameType.ProductName);
            Text = product;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
            MaximizeBox = MinimizeBox = false;
            ClientSize = new Size(440, 250);

            Label message = new Label
            {
                Text = product + " ran into a problem: " + exception.Message + "\n\nSend a report? Describe what you were doing:",
                Bounds = new Rectangle(12, 12, 416, 70)
            };
            mDescription.Multiline = true;
            mDescription.ScrollBars = ScrollBars.Vertical;
            mDescription.Bounds = new Rectangle(12, 86, 416, 110);
            Button send = new Button { Text = "Send", DialogResult = DialogResult.OK, Bounds = new Rectangle(272, 210, 75, 26) };
            Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Bounds = new Rectangle(353, 210, 75, 26) };
            Controls.AddRange(new Control[] { message, mDescription, send, cancel });
            AcceptButton = send;
            CancelButton = cancel;
        }

        #endregion

        #region Properties

        /// <summary>
        /// The report; its Description is what the user wrote.
        /// </summary>
        public ErrorReport Report { get; private set; }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            Report.Description = mDescription.Text;
            base.OnFormClosed(e);
        }

        #endregion
    }
}
