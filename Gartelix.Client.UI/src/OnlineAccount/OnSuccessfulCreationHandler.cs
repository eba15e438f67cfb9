namespace Gartelix.Client.UI.OnlineAccount
{
    /// <summary>
    /// Login signup delegate
    /// </summary>
    public delegate void OnSuccessfulCreationHandler();
}
