namespace Gartelix.Common
{
    /// <summary>
    /// The dashboard service's name for the product log; it writes to <see cref="Tanagra.Utility.DBG"/>.
    /// </summary>
    public static class DBG
    {
        public static void INFO(string msg) { Tanagra.Utility.DBG.INFO(msg); }
        public static void WARNING(string msg) { Tanagra.Utility.DBG.WARNING(msg); }
        public static void ERROR(string msg) { Tanagra.Utility.DBG.ERROR(msg); }
        public static void VERBOSE(string msg) { Tanagra.Utility.DBG.VERBOSE(msg); }
    }
}
