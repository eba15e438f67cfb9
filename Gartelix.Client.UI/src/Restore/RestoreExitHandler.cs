namespace Gartelix.Client.UI.Restore
{
	/// <summary>
	/// Defines the method that handles the restore exit.
	/// </summary>
	public delegate void RestoreExitHandler();
}
