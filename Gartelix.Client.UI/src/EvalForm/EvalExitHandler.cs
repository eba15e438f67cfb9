namespace Gartelix.Client.UI.EvalForm
{
	/// <summary>
	/// Defines the method that handles the eval exit coming from the eval form.
	/// </summary>
	public delegate void EvalExitHandler();
}
