using System;

namespace Gartelix.Client.UI
{
    /// <summary>
    /// Carries the menu action chosen in the main window to the monitor shell.
    /// </summary>
    public class MenuItemEventArgs : EventArgs
    {
        private MenuItemAction mAction;

        public MenuItemEventArgs(MenuItemAction action)
        {
            mAction = action;
        }

        public MenuItemAction EnumMenuItemAction
        {
            get { return mAction; }
        }
    }
}
