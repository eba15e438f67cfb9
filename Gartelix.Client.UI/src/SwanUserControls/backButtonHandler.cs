/*
 * Declares a parameterless, void delegate type for these user controls.
 */
namespace Gartelix.Client.UI.SwanUserControls
{
    public delegate void backButtonHandler();
}
