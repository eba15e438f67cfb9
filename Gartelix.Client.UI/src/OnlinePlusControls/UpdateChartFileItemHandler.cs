namespace Gartelix.Client.UI.OnlinePlusControls
{
    /// <summary>
    /// Chart Update File Item
    /// </summary>
    public delegate void UpdateChartFileItemHandler(FileType ft, ulong size, Unit unit);
}
