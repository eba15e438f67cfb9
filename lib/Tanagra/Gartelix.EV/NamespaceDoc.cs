namespace Gartelix.EV
{
    /// <summary>Marks the namespace that the destination control imports; its DestinationItem is Gartelix.Client.UI.DestinationItem.</summary>
    internal static class NamespaceDoc
    {
    }
}
