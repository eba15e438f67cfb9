namespace Tanagra.Interop
{
    /// <summary>
    /// Parts of a window a mouse message hits.
    /// </summary>
    public enum HitType
    {
        HTCAPTION = 2
    }
}
