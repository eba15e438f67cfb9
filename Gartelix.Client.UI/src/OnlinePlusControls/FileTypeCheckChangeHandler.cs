namespace Gartelix.Client.UI.OnlinePlusControls
{
    /// <summary>
    /// Checkbox Change Handler
    /// </summary>
    public delegate void FileTypeCheckChangeHandler(System.Windows.Forms.CheckBox cb);
}
