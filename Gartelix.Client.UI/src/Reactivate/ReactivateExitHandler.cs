namespace Gartelix.Client.UI.Reactivate
{
	/// <summary>
	/// Defines the method that handles the reactivate exit coming from the reactivate form.
	/// </summary>
	public delegate void ReactivateExitHandler();
}
