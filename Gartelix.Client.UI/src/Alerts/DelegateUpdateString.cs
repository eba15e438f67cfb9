namespace Gartelix.Client.UI.Alerts
{
    /// <summary>
    /// Defines a method that takes a new text to show, such as an alert's message.
    /// </summary>
    public delegate void DelegateUpdateString(string text);
}
