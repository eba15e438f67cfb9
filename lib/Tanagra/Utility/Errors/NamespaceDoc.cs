namespace Tanagra.Utility.Errors
{
    /// <summary>Marks the namespace of the error types; the online provider imports it and uses none yet.</summary>
    internal static class NamespaceDoc
    {
    }
}
