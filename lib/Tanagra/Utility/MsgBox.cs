using System;
using System.Drawing;
using System.Windows.Forms;

namespace Tanagra.Utility
{
    /// <summary>
    /// The product's message box: an icon or picture, the text (optionally with a link that opens
    /// a web page), an optional "do not show again" box and up to a few buttons.
    /// </summary>
    public class MsgBox : Form
    {
        #region Enums

        /// <summary>
        /// The icon; the spellings the callers use for one icon are aliases.
        /// </summary>
        public enum MsgIcons
        {
            None,
            Error, ERROR = Error, MSG_ERROR = Error,
            Warning, WARNING = Warning, WARN = Warning, Warn = Warning, MSG_WARNING = Warning,
            Exclamation = Warning, EXCLAMATION = Warning, exclaim = Warning,
            Information, Info = Information,
            Question
        }

        /// <summary>
        /// The buttons; they combine, e.g. OkCancel = OK | Cancel. Help opens the link.
        /// </summary>
        [Flags]
        public enum MsgButtons
        {
            None = 0,
            OK = 1, Ok = OK,
            Cancel = 2,
            OkCancel = OK | Cancel,
            Yes = 4,
            No = 8,
            Help = 16
        }

        #endregion

        #region Members

        private readonly TableLayoutPanel mTable = new TableLayoutPanel();
        private readonly FlowLayoutPanel mButtons = new FlowLayoutPanel();
        private readonly LinkLabel mText = new LinkLabel();
        private readonly PictureBox mIcon = new PictureBox();
        private CheckBox mOptionBox = null;
        private readonly string mUrl;

        #endregion

        #region Constructors

        /// <summary>
        /// A box with an icon and standard buttons.
        /// </summary>
        /// <param name="linkText">Part of the text shown as a link to <paramref name="url"/>, or null.</param>
        /// <param name="optionText">Text of a check box under the message, or null for none.</param>
        public MsgBox(string title, string text, string linkText, string url, MsgIcons icon,
                      MsgButtons button1, MsgButtons button2, string optionText = null)
            : this(title, text, linkText, url, IconImage(icon))
        {
            AddButtons(button1 | button2);
            if (optionText != null)
            {
                mOptionBox = new CheckBox { Text = optionText, AutoSize = true };
                mTable.Controls.Add(mOptionBox, 1, 1);
            }
        }

        /// <summary>
        /// A box with a picture (or none) and OK, or two buttons with own texts that answer
        /// OK and Cancel.
        /// </summary>
        public MsgBox(string title, string text, string linkText, string url, Bitmap image,
                      string button1Text = null, string button2Text = null)
        {
            mUrl = url;
            Text = title;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MaximizeBox = MinimizeBox = ShowInTaskbar = false;
            AutoSize = true;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;
            Padding = new Padding(10);

            mTable.AutoSize = true;
            mTable.ColumnCount = 2;
            mTable.RowCount = 3;
            Controls.Add(mTable);

            mText.Text = text ?? String.Empty;
            mText.AutoSize = true;
            mText.MaximumSize = new Size(420, 0);
            mText.Margin = new Padding(6, 6, 6, 12);
            mText.LinkArea = new LinkArea(0, 0);
            int at = String.IsNullOrEmpty(linkText) ? -1 : mText.Text.IndexOf(linkText, StringComparison.Ordinal);
            if (at >= 0)
            {
                mText.LinkArea = new LinkArea(at, linkText.Length);
            }
            mText.LinkClicked += delegate { OpenLink(); };
            mTable.Controls.Add(mText, 1, 0);

            if (image != null)
            {
                mIcon.Image = image;
                mIcon.SizeMode = PictureBoxSizeMode.AutoSize;
                mTable.Controls.Add(mIcon, 0, 0);
            }

            mButtons.AutoSize = true;
            mButtons.FlowDirection = FlowDirection.RightToLeft;
            mButtons.Anchor = AnchorStyles.Right;
            mTable.Controls.Add(mButtons, 1, 2);

            if (button1Text != null || button2Text != null)
            {
                AddButton(button1Text ?? "OK", DialogResult.OK);
                AddButton(button2Text ?? "Cancel", DialogResult.Cancel);
            }
        }

        #endregion

        #region Show

        /// <summary>
        /// Shows a message box and returns the button that closed it.
        /// </summary>
        public static DialogResult ShowMsg(IWin32Window owner, string caption, string text, MsgIcons icon,
                                           MsgButtons button1, MsgButtons button2 = MsgButtons.None)
        {
            using (MsgBox box = new MsgBox(caption, text, null, null, icon, button1, button2))
            {
                return box.ShowMsg(owner);
            }
        }

        public DialogResult ShowMsg(IWin32Window owner)
        {
            if (mButtons.Controls.Count == 0)
            {
                AddButtons(MsgButtons.OK);
            }
            return owner == null ? ShowDialog() : ShowDialog(owner);
        }

        /// <summary>
        /// True when the user ticked the option box.
        /// </summary>
        public bool OptionBoxIsChecked()
        {
            return mOptionBox != null && mOptionBox.Checked;
        }

        #endregion

        #region Helpers

        private void AddButtons(MsgButtons buttons)
        {
            if ((buttons & MsgButtons.OK) != 0) AddButton("OK", DialogResult.OK);
            if ((buttons & MsgButtons.Yes) != 0) AddButton("Yes", DialogResult.Yes);
            if ((buttons & MsgButtons.No) != 0) AddButton("No", DialogResult.No);
            if ((buttons & MsgButtons.Cancel) != 0) AddButton("Cancel", DialogResult.Cancel);
            if ((buttons & MsgButtons.Help) != 0)
            {
                Button help = AddButton("Help", DialogResult.None);
                help.Click += delegate { OpenLink(); };
            }
        }

        private Button AddButton(string text, DialogResult result)
        {
            Button b = new Button { Text = text, DialogResult = result, AutoSize = true };
            // FlowDirection is right to left and the first child is rightmost: the last button added
            // goes rightmost, so OK stands left of Cancel.
            mButtons.Controls.Add(b);
            mButtons.Controls.SetChildIndex(b, 0);
            if (AcceptButton == null && result != DialogResult.None)
            {
                AcceptButton = b;
            }
            if (result == DialogResult.Cancel || result == DialogResult.No)
            {
                CancelButton = b;
            }
            return b;
        }

        private void OpenLink()
        {
            if (!String.IsNullOrEmpty(mUrl))
            {
                InternetBrowser.LaunchBrowser(mUrl);
            }
        }

        private static Bitmap IconImage(MsgIcons icon)
        {
            switch (icon)
            {
                case MsgIcons.Error: return SystemIcons.Error.ToBitmap();
                case MsgIcons.Warning: return SystemIcons.Warning.ToBitmap();
                case MsgIcons.Information: return SystemIcons.Information.ToBitmap();
                case MsgIcons.Question: return SystemIcons.Question.ToBitmap();
                default: return null;
            }
        }

        #endregion
    }
}
