namespace Gartelix.Client.UI.OnlineAccount
{
    /// <summary>
    /// Login Close delegate.
    /// </summary>
    public delegate void LoginCloseHandler();
}
