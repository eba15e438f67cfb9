/*
 * Declares a parameterless, void delegate type for this control namespace.
 */
namespace Gartelix.Client.UI.OnlinePlusControls
{
    public delegate void backButtonHandler();
}
