namespace Gartelix.Client.UI.Reactivate
{
    /// <summary>
    /// The type of flow to impose on the controls on the reactivate form.
    /// </summary>
    enum UIFlow
    {
        /// <summary>
        /// Reactivation occurs when the reactivate form buy button is pressed and form returns.
        /// </summary>
        ReactivateManually = 0,

        /// <summary>
        /// Reactivation occurs when the validate button is selected in the dashboard.
        /// </summary>
        ReactivateThroughValidate = 1
    }
}
