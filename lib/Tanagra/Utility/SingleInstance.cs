using System;
using System.IO;
using System.Windows.Forms;

namespace Tanagra.Utility
{
    /// <summary>
    /// Lets one process per application identifier run. The first holds an exclusively locked
    /// file &lt;id&gt;.lock in the temp folder and watches &lt;id&gt;.raise beside it; a later one finds
    /// the lock taken and touches the raise file, upon which the first brings its window to the front.
    /// </summary>
    public class SingleInstance : IDisposable
    {
        #region Members

        private readonly string mLockPath;
        private readonly string mRaisePath;
        private FileStream mLock = null;
        private FileSystemWatcher mWatcher = null;

        #endregion

        #region Constructor

        public SingleInstance(string applicationIdentifier)
        {
            string name = String.Join("_", applicationIdentifier.Split(Path.GetInvalidFileNameChars()));
            mLockPath = Path.Combine(Path.GetTempPath(), name + ".lock");
            mRaisePath = Path.Combine(Path.GetTempPath(), name + ".raise");
            try
            {
                mLock = new FileStream(mLockPath, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.None);
                // The share mode guards this process; the byte lock guards against other processes.
                mLock.Lock(0, 1);
            }
            catch (IOException)
            {
                if (mLock != null)
                {
                    mLock.Dispose();
                    mLock = null;
                }
                return;
            }
            mWatcher = new FileSystemWatcher(Path.GetTempPath(), name + ".raise");
            mWatcher.Created += OnRaise;
            mWatcher.Changed += OnRaise;
            mWatcher.EnableRaisingEvents = true;
        }

        #endregion

        #region Instance

        /// <summary>
        /// True when this is the only instance (it holds the lock).
        /// </summary>
        public bool IsSingleInstance
        {
            get { return mLock != null; }
        }

        /// <summary>
        /// Asks the running instance to bring its window to the front.
        /// </summary>
        public void RaiseOtherProcess()
        {
            try
            {
                File.WriteAllText(mRaisePath, DateTime.Now.Ticks.ToString());
            }
            catch (Exception ex)
            {
                DBG.ERROR("### SingleInstance::RaiseOtherProcess() - " + ex.Message);
            }
        }

        /// <summary>
        /// Raised on a worker thread when another instance asks for the window; without a
        /// handler the first visible form is brought to the front.
        /// </summary>
        public static event EventHandler Raised;

        private void OnRaise(object sender, FileSystemEventArgs e)
        {
            DBG.INFO("SingleInstance::OnRaise() - another instance asks for the window");
            if (Raised != null)
            {
                Raised(this, EventArgs.Empty);
                return;
            }
            foreach (Form form in Application.OpenForms)
            {
                if (form.Visible)
                {
                    form.BeginInvoke(new MethodInvoker(delegate
                    {
                        if (form.WindowState == FormWindowState.Minimized)
                        {
                            form.WindowState = FormWindowState.Normal;
                        }
                        form.Activate();
                    }));
                    return;
                }
            }
        }

        public void Dispose()
        {
            if (mWatcher != null)
            {
                mWatcher.Dispose();
                mWatcher = null;
            }
            if (mLock != null)
            {
                mLock.Dispose();
                mLock = null;
                File.Delete(mLockPath);
            }
        }

        #endregion
    }
}
