namespace Gartelix.Client.UI.OnlineAccount
{
    /// <summary>
    /// Login Cancel delegate.
    /// </summary>
    public delegate void LoginCancelHandler();
}
