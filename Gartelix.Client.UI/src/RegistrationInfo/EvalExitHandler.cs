namespace Gartelix.Client.UI.RegistrationInfo
{
	/// <summary>
	/// Defines the method that handles the eval exit coming from the register form.
	/// </summary>
	public delegate void EvalExitHandler();
}
