using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Tanagra.Interop
{
    /// <summary>
    /// The window calls the program makes, done with WinForms on this host.
    /// </summary>
    public static class User32
    {
        private static readonly Dictionary<string, int> mMessages = new Dictionary<string, int>();

        /// <summary>
        /// Brings the window of this process with that handle to the front; false when there is none.
        /// </summary>
        public static bool SetForegroundWindow(int hWnd)
        {
            Form form = Control.FromHandle(new IntPtr(hWnd)) as Form;
            if (form == null)
            {
                return false;
            }
            form.Activate();
            return true;
        }

        /// <summary>
        /// A message id for the name, the same for each call with that name; ids start at 0xC000
        /// like registered window messages.
        /// </summary>
        public static int RegisterWindowMessage(string name)
        {
            lock (mMessages)
            {
                int id;
                if (!mMessages.TryGetValue(name, out id))
                {
                    id = 0xC000 + mMessages.Count;
                    mMessages[name] = id;
                }
                return id;
            }
        }
    }
}
