namespace Tanagra.DataClad.Operations.Registration
{
    /// <summary>
    /// Kinds of online account; the login handler takes the kind as a number.
    /// </summary>
    public static class AccountType
    {
        public const int Backup = 1;
    }
}
