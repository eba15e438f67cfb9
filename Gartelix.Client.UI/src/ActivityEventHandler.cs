namespace Gartelix.Client.UI
{
    /// <summary>
    /// Defines the method that will handle a backup plan's activity notices.
    /// </summary>
    public delegate void ActivityEventHandler(object sender, BackUpActivityEventArgs args);
}
