// Stand-in for Vista.Api (Vista-style shell dialogs and controls): FolderBrowserDialog over System.Windows.Forms.FolderBrowserDialog.
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Vista.Api
{
    /// <summary>A folder picker; hands every call on to the WinForms folder browser.</summary>
    public class FolderBrowserDialog : Component
    {
        #region Fields

        private readonly System.Windows.Forms.FolderBrowserDialog mDialog = new System.Windows.Forms.FolderBrowserDialog();

        #endregion

        #region Properties

        public string Description
        {
            get { return mDialog.Description; }
            set { mDialog.Description = value; }
        }

        public Environment.SpecialFolder RootFolder
        {
            get { return mDialog.RootFolder; }
            set { mDialog.RootFolder = value; }
        }

        public string SelectedPath
        {
            get { return mDialog.SelectedPath; }
            set { mDialog.SelectedPath = value; }
        }

        #endregion

        #region Methods

        public DialogResult ShowDialog()
        {
            return mDialog.ShowDialog();
        }

        public DialogResult ShowDialog(IWin32Window owner)
        {
            return mDialog.ShowDialog(owner);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                mDialog.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion
    }
}
