namespace Gartelix.Client.UI.OnlineAccount
{
    /// <summary>
    /// Signup Close delegate.
    /// </summary>
    public delegate void SignupCloseHandler();
}
