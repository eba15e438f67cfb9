namespace Gartelix.Client.UI.OnlineAccount
{
    /// <summary>
    /// Show login screen event handler
    /// </summary>
    public delegate void ShowLoginScreenHandler();
}
