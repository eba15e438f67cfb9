/*
 * Declares a parameterless delegate type that returns no value.
 */
namespace Gartelix.Client.UI.OnlinePlusControls
{
    public delegate void OutOfSpaceHandler();
}
