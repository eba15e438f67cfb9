using Gartelix.Client.UI;
using Gartelix.Client.UI.Alerts;
using Xunit;

namespace Gartelix.Tests
{
    public class UIEnumJoinTests
    {
        [Fact]
        public void WhatTheMainWindowRaisesIsWhatTheShellHandles()
        {
            // Menu: SwanForm raises the left name, BackupLiteMonitorShell switches on the right one.
            Assert.Equal(MenuItemAction.Remove, MenuItemAction.RemoveBackup);
            Assert.Equal(MenuItemAction.PauseSystemIdle, MenuItemAction.PauseBackupUntilSystemIsIdle);
            Assert.Equal(MenuItemAction.Help, MenuItemAction.QuickStartGuide);
            // The start button's action reaches the shell as CreateBackup.
            Assert.Equal(UIAction.CreateBackup, UIAction.START);
            // The shell's states land on the main window's cases.
            Assert.Equal(UIState.Resume, UIState.BackingUpWithDestinationAvailableAndNotLost);
            Assert.Equal(ExpireAlertForm.ButtonType.PURCHASE, ExpireAlertForm.ButtonType.BuyNow);
        }
    }
}
