namespace Gartelix.Client.UI.OnlinePlusControls
{
    /// <summary>
    /// Bar Update File Item
    /// </summary>
    public delegate void UpdateBarFileItemHandler(FileType ft, ulong size, Unit unit);
}
