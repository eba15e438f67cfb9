namespace Gartelix.Client.UI.OnlineAccount
{
    /// <summary>
    /// Login Success delegate.
    /// </summary>
    public delegate void OnSuccessfulLoginhandler();
}
