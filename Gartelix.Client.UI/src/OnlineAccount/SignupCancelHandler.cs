namespace Gartelix.Client.UI.OnlineAccount
{
    /// <summary>
    /// Signup Cancel delegate.
    /// </summary>
    public delegate void SignupCancelHandler();
}
