namespace Gartelix.Storage
{
    /// <summary>Marks the namespace of the storage types; the destination control imports it and uses none.</summary>
    internal static class NamespaceDoc
    {
    }
}
