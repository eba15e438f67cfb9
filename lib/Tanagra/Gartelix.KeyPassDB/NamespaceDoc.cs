namespace Gartelix.KeyPassDB
{
    /// <summary>Marks the namespace of the password store; the backup settings control imports it and uses none.</summary>
    internal static class NamespaceDoc
    {
    }
}
