/*
 * Declares a delegate type whose handlers take one check box.
 */
namespace Gartelix.Client.UI.OnlinePlusControls
{
    public delegate void FileTypeClickHandler(System.Windows.Forms.CheckBox cb);
}
